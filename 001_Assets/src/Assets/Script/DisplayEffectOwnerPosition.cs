/*
 * Chains an owner animation and an airborne position effect. When the owner stage completes, the
 * position stage starts. When that completes, the effect reports completion with the owner stage's
 * sprite and tears both stages down. The owner stage draws on the player's existing mEffect sprite
 * rather than a cloned one.
 */
using UnityEngine;

public class DisplayEffectOwnerPosition : DisplayEffect
{
    public DisplayEffectMCOwner mOwner = new DisplayEffectMCOwner();
    public DisplayEffectMCAirPosition mPosition = new DisplayEffectMCAirPosition();

    public void Display_EffectOwnerPosition(Eff param)
    {
        Display_Effect(param);
        mOwner.Display_EffectMCOwner(param, 1);
        mPosition.Display_EffectMCAirPosition(param, 2);
    }

    public override void TheInit()
    {
        base.TheInit();
        DisplayObjectPlayer objOwn = DisplayMap.mLayerMid.find_object(this.mParam.ownerID) as DisplayObjectPlayer;
        // Without an owner player, the stages get no callbacks and the chain does not advance.
        if (objOwn == null)
            return;
        // Reuses the player's own mEffect sprite instead of cloning one.
        mOwner.EffectObj = objOwn.mEffect;
        mOwner.complete = processComplete1;
        mPosition.complete = processComplete3;
        mOwner.TheInit();
        mPosition.TheInit();
    }

    public override void DestroyTheEnd()
    {
        mOwner.DestroyTheEnd();
        mOwner = null;
        mPosition.DestroyTheEnd();
        mPosition = null;
        base.DestroyTheEnd();
    }

    public override void TheUpdate()
    {
        mOwner.TheUpdate();
        mPosition.TheUpdate();
        base.TheUpdate();
    }

    public override void start()
    {
        mOwner.start();
        base.start();
    }

    private void processComplete1()
    {
        mPosition.start();
    }

    private void processComplete3()
    {
        // Reports the owner stage's sprite, the only sprite this class assigns.
        dispatchComplete(mOwner.EffectObj);
        this.DestroyTheEnd();
    }

}
