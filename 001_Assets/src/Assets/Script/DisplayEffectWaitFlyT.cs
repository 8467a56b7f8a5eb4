/*
 * Wraps a single fly-to-target animation using resource 2 and forwards initialisation and updates
 * to it. Both start and teardown run only the base methods.
 */
using UnityEngine;

public class DisplayEffectWaitFlyT : DisplayEffect
{
    public DisplayEffectMCFlyTarget mFly = new DisplayEffectMCFlyTarget();

    public void Display_EffectWaitFlyT(Eff param)
    {
        Display_Effect(param);
        mFly.Display_EffectMCFlyTarget(param, 2);
    }

    public override void TheInit()
    {
        base.TheInit();
        mFly.TheInit();
    }

    public override void DestroyTheEnd()
    {
        base.DestroyTheEnd();
    }

    public override void TheUpdate()
    {
        // Advances the fly stage before the base update on each call.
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
