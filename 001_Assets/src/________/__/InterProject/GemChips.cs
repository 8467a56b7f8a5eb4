using UnityEngine;

/// <summary>
/// Data record like Feathers but without a Level field.
/// </summary>
public class GemChips
{
	public int TypeID;        //typeid
    public int Pos;           //存储位置
    public int Num;           //物品数量
    public bool Bind;    //绑定状态
    public Texture mTex;
}
