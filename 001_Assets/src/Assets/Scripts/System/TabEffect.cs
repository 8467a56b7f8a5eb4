/*
 * Plays one alpha pulse on a tk2d sprite. PlayEffect resets the timers, makes the sprite
 * transparent, scales it to 117 and arms one cycle. Update then raises alpha to opaque and lowers
 * it back to zero before stopping.
 */
using UnityEngine;

public class TabEffect : MonoBehaviour {

    public tk2dSprite mTk2DSprite;
    private int mCount;

    private Transform mMyTransform;

    private TabEffect.EffectStatus mEffectStatus;


    private float mFadeInTime;
    private float mFadeOutTime;

    /// <summary>
    /// Each step waits for more than its interval, then moves alpha by 0.1. A fade in therefore
    /// takes about ten steps of 0.01 s and a fade out about ten of 0.03 s, with at most one step
    /// per frame.
    /// </summary>
    private float mFadeOutSp = 0.03f;
    private float mFadeOutSize = 0.1f;

    private float mFadeInSp = 0.01f;
    private float mFadeInSize = 0.1f;

    public void PlayEffect()
    {
        if (this.mMyTransform == null)
        {
            this.mMyTransform = transform;
        }
        this.mFadeInTime = 0f;
        this.mFadeOutTime = 0f;
        this.mTk2DSprite.color = new Color(1f, 1f, 1f, 0f);
        this.mMyTransform.localScale = new Vector3(117f, 117f, 1f);
        // A call during a fade out restarts from fade in. An mCount of 1 means a single in-and-out
        // cycle.
        if (this.mEffectStatus == TabEffect.EffectStatus.FadeOut)
        {
            this.mEffectStatus = TabEffect.EffectStatus.FadeIn;
        }
        this.mCount = 1;
    }

    void Update()
    {
        // mCount drops to zero at the end of a fade out, stopping updates until PlayEffect is
        // called again.
        if (this.mCount <= 0)
        {
            return;
        }
        switch (this.mEffectStatus)
        {
            case TabEffect.EffectStatus.FadeIn:
                this.mFadeInTime = this.mFadeInTime + (Time.deltaTime / Time.timeScale);
                if (this.mFadeInTime > this.mFadeInSp)
                {
                    this.mFadeInTime = 0f;
                    this.mTk2DSprite.color += new Color(0f, 0f, 0f, this.mFadeInSize);
                    // Alpha is snapped to exactly 1 or 0 at each turning point, so repeated 0.1
                    // steps leave no small overshoot.
                    if (this.mTk2DSprite.color.a >= 1f)
                    {
                        this.mTk2DSprite.color = Color.white;
                        this.mEffectStatus = TabEffect.EffectStatus.FadeOut;
                    }
                }
                break;
            case TabEffect.EffectStatus.FadeOut:
                this.mFadeOutTime = this.mFadeOutTime + (Time.deltaTime / Time.timeScale);
                if (this.mFadeOutTime > this.mFadeOutSp)
                {
                    this.mFadeOutTime = 0f;
                    this.mTk2DSprite.color -= new Color(0f, 0f, 0f, this.mFadeOutSize);
                    if (this.mTk2DSprite.color.a <= 0f)
                    {
                        this.mTk2DSprite.color = new Color(1f, 1f, 1f, 0f);
                        this.mEffectStatus = TabEffect.EffectStatus.FadeIn;
                        this.mCount--;
                    }
                }
                break;
        }
    }

    private enum EffectStatus
    {
        FadeIn,
        FadeOut
    }
}
