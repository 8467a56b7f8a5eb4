/*
 * Field-only effect record referenced from Action.eff; skill_name starts as an empty string rather
 * than null.
 */
using UnityEngine;

public class Eff
{
    public string skill_name = string.Empty;
    public int skill_type;
    public int skill_type2;

    public int paramX;
    public int paramY;
    public int resID;
    public int turnDir;
    public uint paramID;
    public uint ownerID;

    public bool local;
}
