/*
 * On start, gives every non-null label in mLabelList the shared Global.mFont14 bitmap font,
 * assigning it only where the font differs.
 */
using UnityEngine;
using System.Collections.Generic;
public class FontTest : MonoBehaviour
{
    public List<UILabel> mLabelList;
    private void Start()
    {
        if (mLabelList.Count > 0)
        {
            foreach (UILabel lb in mLabelList)
            {
                if (lb != null)
                {
                    if (lb.bitmapFont != Global.mFont14) lb.bitmapFont = Global.mFont14;
                }
            }
        }
    }
}
