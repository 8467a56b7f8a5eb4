/*
 * On start, gives every non-null label in mLabelList the shared Global.QiangHuaFont bitmap font,
 * assigning it only when the current font differs.
 */
using UnityEngine;
using System.Collections.Generic;
public class QiangHuaFont : MonoBehaviour
{
    public List<UILabel> mLabelList;
    // Use this for initialization
    void Start()
    {
        if (mLabelList.Count > 0)
        {
            foreach (UILabel lb in mLabelList)
            {
                if (lb != null)
                {
                    if (lb.bitmapFont != Global.QiangHuaFont) lb.bitmapFont = Global.QiangHuaFont;
                }
            }
        }
    }
}
