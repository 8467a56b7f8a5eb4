/*
 * A list entry for a player target: SetData fills the level, HP and name labels and stores id and
 * type.
 */
using UnityEngine;

public class PlayerTargetItem : MonoBehaviour {

    public UILabel mLevelLab;
    public UILabel mHPLab;
    public UILabel mNameLab;

    public uint mID;

    public int mType;

    public void SetData(string level, string hp, string name, uint id, int type)
    {
        // Only type 502 changes the name color and trims the name with RemoveLastNum. Other types
        // keep the label's current color.
        if (type == 502)
        {
            this.mNameLab.color = new Color(0.003921569f, 0.6f, 0.13333334f);
        }
        this.mLevelLab.text = level;
        this.mHPLab.text = hp;
        //尸体后面会跟一个数字，这里去掉
        if (type == 502)
        {
            this.mNameLab.text = Global.mUIReceive.GetComponent<UIMsgReceive>().RemoveLastNum(name);
        }
        else
        {
            this.mNameLab.text = name;
        }
        this.mID = id;
        this.mType = type;
    }
}
