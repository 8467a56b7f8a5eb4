/*
 * Cycles a sprite through numbered frames named mHead followed by the frame index, on either a
 * UISprite or a tk2dSprite as mSpriteType selects. Update adds real time, and each time mSpeed has
 * passed it shows the next frame, wrapping back to 0 after mCount. When mEffectPlayTimeCount is
 * nonzero and that much play time has built up, playback stops; if mDelay is set, the sprite is
 * also hidden for mDelayTime and then the cycle restarts.
 */
using UnityEngine;

public class TipsEffectUV : MonoBehaviour
{
    public enum SpriteType
    {
        UIsprite,
        TK2DSprite
    }

    public SpriteType mSpriteType;

    public string mHead = string.Empty;
    public tk2dSprite mEffecTk2DSprite;
    public UISprite mEffectSprite;
    public bool mDelay;
    public float mDelayTime;
    public float mEffectPlayTimeCount;

    float mEffectPlayTime;

    public int mCount;

    public float mSpeed;
    public int mEffectFrame;
    float mEffectTime;

    void Update()
    {
        // Time.deltaTime is already scaled, so dividing by timeScale gives real time: a deltaTime
        // of 0.01 at timeScale 0.5 adds 0.02.
        mEffectTime += Time.deltaTime / Time.timeScale;

        // A count of 0 means the animation loops without end.
        if (mEffectPlayTimeCount == 0 || mEffectPlayTime < mEffectPlayTimeCount)
        {
            if (mEffectTime >= mSpeed)
            {
                // Play time grows by the whole wait since the last swap, not by a single frame's
                // delta.
                mEffectPlayTime += mEffectTime;

                if (mSpriteType == SpriteType.UIsprite)
                {
                    mEffectSprite.spriteName = mHead + mEffectFrame;
                }
                else
                {
                    mEffecTk2DSprite.SetSprite(mHead + mEffectFrame);
                }

                mEffectTime = 0;
                mEffectFrame++;

                // Frames run from 0 through mCount inclusive, so with mCount 3 the names are head0
                // to head3.
                if (mEffectFrame > mCount)
                {
                    mEffectFrame = 0;
                }
            }
        }
        else
        {
            // Without mDelay, once the play time is reached the last frame shown stays on screen
            // and never changes.
            if (mDelay)
            {
                if(mSpriteType == SpriteType.UIsprite)
                {
                    mEffectSprite.enabled = false;
                }
                else
                {
                    mEffecTk2DSprite.enabled = false;
                }

                // mEffectTime keeps counting from the last frame swap, so the delay is measured
                // from that swap.
                if (mEffectTime >= mDelayTime)
                {
                    mEffectTime = 0;
                    mEffectPlayTime = 0;

                    if (mSpriteType == SpriteType.UIsprite)
                    {
                        mEffectSprite.enabled = true;
                    }
                    else
                    {
                        mEffecTk2DSprite.enabled = true;
                    }
                }
            }
        }
    }
}
