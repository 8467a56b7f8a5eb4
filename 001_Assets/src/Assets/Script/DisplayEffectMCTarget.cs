/*
 * Attaches an animated effect to the player named by paramID, not the owner, with its direction
 * fixed at 0. Teardown detaches it again, and isAddEffect false skips the attach.
 */
using UnityEngine;

public class DisplayEffectMCTarget : DisplayEffectMC
{
    public bool isAddEffect = true;

    public void Display_EffectMCTarget(Eff param, int resID)
    {
        Display_EffectMC(param, resID);
    }

    public override void TheInit()
    {
        base.TheInit();
        if (this.isAddEffect == false)
        {
            return;
        }
        DisplayObjectPlayer obj = DisplayMap.mLayerMid.find_object(this.mParam.paramID) as DisplayObjectPlayer;
        if (obj != null)
        {
            this.mCurrentDir = 0;
            obj.add_effect(this);
        }
    }

    public override void DestroyTheEnd()
    {
        // Uses the same paramID lookup again. If that player is gone, removal is skipped and the
        // base cleanup still runs.
        DisplayObjectPlayer obj = DisplayMap.mLayerMid.find_object(this.mParam.paramID) as DisplayObjectPlayer;
        if (obj != null)
        {
            obj.remove_effect(this);
        }
        base.DestroyTheEnd();
    }
}
