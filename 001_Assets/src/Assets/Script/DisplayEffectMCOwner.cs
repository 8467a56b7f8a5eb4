/*
 * Attaches an animated effect to the player named by the effect's ownerID and copies that player's
 * facing. Teardown detaches it again.
 */
using UnityEngine;

public class DisplayEffectMCOwner : DisplayEffectMC
{
    /// <summary>
    /// When false, TheInit runs only the base setup. Composite effects clear it so that the
    /// animation draws only on their own shared sprite.
    /// </summary>
    public bool isAddEffect = true;

    public void Display_EffectMCOwner(Eff param, int resID)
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
        if (this.mParam != null)
        {
            // A missing or non-player object leaves the effect unattached, with no error.
            DisplayObjectPlayer obj = DisplayMap.mLayerMid.find_object(this.mParam.ownerID) as DisplayObjectPlayer;
            if (obj != null)
            {
                this.mCurrentDir = obj.mPlayer.mCurrentDir;
                obj.add_effect(this);
                // Skill type 412 sets mLoopLock. Other types leave it unchanged.
                if (this.mParam.skill_type == 412)
                {
                    this.mLoopLock = true;
                }
            }
        }
        else
        {
            Debug.Log("Eff.mParam == null");
        }
    }

    public override void DestroyTheEnd()
    {
        // The owner is looked up again here, so removal is skipped if the owner has since left the
        // layer.
        DisplayObjectPlayer obj = DisplayMap.mLayerMid.find_object(this.mParam.ownerID) as DisplayObjectPlayer;
        if (obj != null)
        {
            obj.remove_effect(this);
        }
        base.DestroyTheEnd();
    }
}
