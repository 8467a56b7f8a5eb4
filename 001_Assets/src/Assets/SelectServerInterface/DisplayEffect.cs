/*
 * Holds the state of one displayed effect. Display_Effect stores its Eff parameters and start
 * marks it playing. dispatchComplete clears that flag, puts Global's blank texture on the sprite's
 * material and invokes the complete callback. DestroyTheEnd drops the parameters.
 */
using UnityEngine;
using GarteRel;

public class DisplayEffect {

    public delegate void DOComplete();

    public Eff mParam;

    public DisplayEffect.DOComplete complete;

    public bool mPlayFlag = false;

    public int mNewUpdateTick = 0;

    public int mNewUpdateGap = 40;


    public void TheNewUpdate(int tick)
    {
        // A zero counter counts as unset, so the first call only seeds it with tick; later calls
        // step it by mNewUpdateGap until it passes tick. For example, 100 and then 185 gives steps
        // at 100, 140 and 180.
        if (mNewUpdateTick == 0)
            mNewUpdateTick = tick;

        while (mNewUpdateTick < tick)
        {
            if (this.mParam != null)
            {
            }
            mNewUpdateTick += mNewUpdateGap;
        }
    }

    /// <summary>
    /// 显示Effect
    /// </summary>
    /// <param name="param"></param>
    public void Display_Effect(Eff param)
    {
        this.mParam = param;
    }

    internal void dispatchComplete(tk2dSprite EffectObj)
    {
        mPlayFlag = false;
        Texture2D bgTex = Global.getBlankBg();
        if (null != bgTex && null != EffectObj)
        {
            EffectObj.gameObject.GetComponent<Renderer>().material.mainTexture = bgTex;
        }

        if(complete != null)
        {
            complete.Invoke();
        }
        bgTex = null;
    }

    internal void dispatchInit()
    {
    }

    public virtual void TheInit()
    {
    }

    public virtual void start()
    {
        mPlayFlag = true;
    }

    public virtual void TheUpdate()
    {

    }

    public virtual void DestroyTheEnd()
    {
        this.mParam = null;
        mPlayFlag = false;
    }
}
