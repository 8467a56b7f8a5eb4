using UnityEngine;

/// <summary>
/// Data record; AddLuckPoint is stored as given, with no range check.
/// </summary>
public class LuckyItems
{
    public int TypeID;        //typeid
    public int Pos;           //存储位置
    public int Num;           //物品数量
    public bool Bind;    //绑定状态
    public int AddLuckPoint;  //增加幸运值
    public Texture mTex;
}
