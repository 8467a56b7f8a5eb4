/*
 * Plays a two-stage effect on the owning player. The first animation runs on a cloned effect
 * sprite parented to the player. When it completes, a second owner effect sharing that sprite
 * starts, and its completion tears everything down. The player holds one such effect in MoFaDun
 * and MoFaDunEffect; a new one destroys the old sprite and ends the old owner effect before taking
 * their place. The sprite is hidden for non-main players when the visible-player cap is reached or
 * players are hidden.
 */
using UnityEngine;

public class DisplayEffectMoFaDun : DisplayEffectMC
{
    private GameObject Effect;
    private DisplayObjectPlayer objectOwner;
    private DisplayEffectMCOwner effectMcOwner = new DisplayEffectMCOwner();

    /// <summary>
    /// The first stage uses resource 1 and the inner owner effect uses resource 2.
    /// </summary>
    public void Display_EffectMoFaDun(Eff param, int resID)
    {
        Display_EffectMC(param, 1);
        effectMcOwner.Display_EffectMCOwner(param, 2);
    }

    public override void TheInit()
    {
        base.TheInit();
        this.objectOwner = DisplayMap.mLayerMid.find_object(this.mParam.ownerID) as DisplayObjectPlayer;
        if (this.objectOwner != null)
        {
            this.mCurrentDir = objectOwner.mPlayer.mCurrentDir;
            this.objectOwner.add_effect(this);
            Effect = GameMsgReceive.CloneAttackEffect();
            Effect.transform.parent = objectOwner.gameObject.transform;
            // Places the sprite at the player's origin, pushed to z -100 in the player's local
            // space.
            Effect.transform.localPosition = new Vector3(0, 0, -100);
            this.EffectObj =Effect.GetComponent<tk2dSprite>();
            // Both stages draw through this same sprite component.
            effectMcOwner.EffectObj = this.EffectObj;

            // complete is rewired as the stages progress: first to Nextstart, then to
            // DestroyTheEnd inside Nextstart.
            complete = Nextstart;
            // When a sprite from an earlier effect exists, that GameObject is destroyed and its
            // owner effect ended.
            if (objectOwner.MoFaDunEffect != null)
            {
                MonoBehaviour.Destroy(objectOwner.MoFaDunEffect);
                if (objectOwner.MoFaDun != null)
                {
                    objectOwner.MoFaDun.DestroyTheEnd();
                }
            }
            // Stores the inner owner effect rather than this object, so a later replacement ends
            // the second stage.
            objectOwner.MoFaDun  = effectMcOwner;
            objectOwner.MoFaDunEffect = Effect;
            // && binds tighter than ||. The sprite hides when a cap is set (not -1) and UnHideObjs
            // has reached it, or whenever PlayerHide is set, and in either case only for a
            // non-main player.
            if (DisplayMap.mShowPlayerNum != -1 && DisplayMap.mLayerMid.UnHideObjs.Count >= DisplayMap.mShowPlayerNum || DisplayMap.PlayerHide)
            {
                if (objectOwner.mIsMain == 0)
                {
                    objectOwner.MoFaDunEffect.gameObject.SetActive(false);
                }
            }
            mPlayFlag = true;
        }
    }

    void Nextstart()
    {
        // If the sprite was never cloned because the owner was missing, the effect ends instead of
        // starting stage two.
        if (Effect != null)
        {
            Effect.name = "MoFaDun";
            effectMcOwner.start();
            effectMcOwner.TheInit();
            complete = DestroyTheEnd;
        }
        else
        {
            DestroyTheEnd();
        }
    }

    public override void DestroyTheEnd()
    {
        DisplayObjectPlayer obj = DisplayMap.mLayerMid.find_object(this.mParam.ownerID) as DisplayObjectPlayer;
        if (obj != null)
        {
            obj.remove_effect(this);
        }
        if (Effect != null)
        {
            Effect.SetActive(false);
            // The sprite is deactivated before it is handed back through DestroyAttackEffect.
            GameMsgReceive.DestroyAttackEffect(Effect);
        }
        base.DestroyTheEnd();
    }
}
