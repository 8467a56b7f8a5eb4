/*
 * Flips mItemTip through sprites "0001" to "0004" every 0.2 real-time seconds; mFrame starts at
 * 0.2, so the first frame is set on the first Update.
 */
using UnityEngine;

public class AttributeItemTip : MonoBehaviour {

    public UISprite mItemTip;
    float mFrame = 0.2f;
    int mItemTipFrame = 1;

    void Update()
    {

        mFrame += Time.deltaTime / Time.timeScale;
        if (mFrame >= 0.2f)
        {

            mItemTip.spriteName = "000" + mItemTipFrame;
            mFrame = 0;
            mItemTipFrame++;
            mItemTipFrame = mItemTipFrame >= 5 ? 1 : mItemTipFrame;
        }
 

    }
}
