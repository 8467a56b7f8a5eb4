using UnityEngine;

/// <summary>
/// Plain data record; no field is validated or range-checked here.
/// </summary>
public class Feathers 
{
    public int TypeID;		//typeid
    public int Pos;   		//存储位置
    public int Num;	  		//物品数量
    public bool Bind;  	//绑定状态
    public int Level;  		//物品等级
    public Texture mTex;
}
