/*
 * Each render, the effect object hands its pixel position, converted to screen coordinates by
 * DisplayMap, to its DisplayEffectMC. On teardown it drops the effect before the base cleanup.
 */
using UnityEngine;

public class DisplayObjectEffect : DisplayPixesObject
{

    public DisplayEffectMC mEffect;

    public override void DestroyTheEnd(bool _destroy)
    {
        mEffect = null;
        base.DestroyTheEnd(_destroy);
    }

    public void DestroyTheEnd()
    {
        DestroyTheEnd(true);
    }

    public override void render()
    {
        if (mEffect != null)
        {
            mEffect.Draw(this, DisplayMap.Pixel2ScreenX(mPixelPositionX), DisplayMap.Pixel2ScreenY(mPixelPositionY));
        }
    }
}
