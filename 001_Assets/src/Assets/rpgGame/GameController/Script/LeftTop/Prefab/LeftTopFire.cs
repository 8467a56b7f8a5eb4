/*
 * Animates a flame sprite: every mGap seconds of unscaled time it moves ping-pong through frames
 * Fire00001 to Fire00004 and back, with alpha set to the main character's level times 0.05.
 */
using UnityEngine;

public class LeftTopFire : MonoBehaviour
{
    public float mGap = 0.04f;
    public UISprite mFireSprite;
    private float Sp_time = 0.0f;
    private int mCount = 4;
    private int mFireID = 1;
    private bool mUp = true;



    void FixedUpdate()
    {
        if (Global.mInterClient == null
            || Global.mInterClient.mMainCharacter == null)
            return;
        Sp_time += Time.deltaTime / Time.timeScale;
        if (Sp_time > mGap)
        {
            mFireSprite.alpha = (Global.mInterClient.mMainCharacter.mLevel) * 0.05f;

            mFireSprite.spriteName = "Fire0000" + mFireID;
            if (mUp == true)
            {
                mFireID++;
                if (mFireID == mCount)
                {
                    mUp = false;
                }
            }
            else
            {
                mFireID--;
                if (mFireID == 1)
                {
                    mUp = true;
                }
            }
            // Subtracting the gap instead of zeroing keeps leftover time, so frame pacing does not
            // drift.
            Sp_time -= mGap;
        }
    
    }
}
