/*
 * A list entry for an NPC: SetData shows the name and keeps id, type and x/y coordinates in public
 * fields.
 */
using UnityEngine;

public class NpcTargetItem : MonoBehaviour {

    public UILabel mNameLab;

    public uint mID;

    public int mType;

    public int mX;

    public int mY;

    public void SetData(string name, uint id, int type, int x, int y)
    {
        this.mNameLab.text = name;
        this.mID = id;
        this.mType = type;
        this.mX = x;
        this.mY = y;
    }
}
