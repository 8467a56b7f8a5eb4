/*
 * Wraps a single fly-to-position animation using resource 2 and forwards initialisation, updates
 * and teardown to it. start runs only the base start, so the fly stage is not started from here.
 */
using UnityEngine;

public class DisplayEffectWaitFlyP : DisplayEffect
{
    public DisplayEffectMCFlyPosition mFly = new DisplayEffectMCFlyPosition();

    public void Display_EffectWaitFlyP(Eff param)
    {
        mFly.Display_EffectMCFlyPosition(param, 2);
    }

    public override void TheInit()
    {
        base.TheInit();
        mFly.TheInit();
    }

    public override void DestroyTheEnd()
    {
        mFly.DestroyTheEnd();
        mFly = null;
        base.DestroyTheEnd();
    }

    public override void TheUpdate()
    {
        // mFly is null after DestroyTheEnd, and this check stops later updates from touching it.
        if (mFly != null)
        {
            mFly.TheUpdate();
        }
        base.TheUpdate();
    }

    public override void start()
    {
        base.start();
    }
}
