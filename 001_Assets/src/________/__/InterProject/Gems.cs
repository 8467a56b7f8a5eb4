/*
 * Plain data holder for gems: type, level, position, count, bind flag and texture.
 */
using UnityEngine;

public class Gems
{
	public int TypeID;
    public int Pos;
    public int Type;
    public int Level;
    public int Num;
    public bool Bind;
    public Texture mTex;
}
