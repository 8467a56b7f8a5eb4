/*
 * On start, switches every non-null label in mLabelList to Global.UpGradeFont and applies one
 * fixed style: size 26, one white line, top-right pivot, no gradient or effect, and -3 spacing.
 */
using UnityEngine;
using System.Collections.Generic;
public class UpGradeFont : MonoBehaviour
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
                    // Styling happens only together with the font swap, so a label already using
                    // Global.UpGradeFont keeps its own size, pivot, color and spacing.
                    if (lb.bitmapFont != Global.UpGradeFont)
                    {
                        lb.bitmapFont = Global.UpGradeFont;
                        lb.fontSize = 26;
                        lb.overflowMethod = UILabel.Overflow.ResizeFreely;
                        lb.alignment = NGUIText.Alignment.Automatic;
                        lb.applyGradient = false;
                        lb.effectStyle = UILabel.Effect.None;
                        lb.useFloatSpacing = false;
                        lb.spacingX = -3;
                        lb.maxLineCount = 1;
                        lb.color = Color.white;
                        lb.pivot = UIWidget.Pivot.TopRight;
                    }
                }
            }
        }
    }
}
