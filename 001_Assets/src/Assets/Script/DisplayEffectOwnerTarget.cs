/*
 * Plays an owner animation and then an effect on the player named by paramID, both on one cloned
 * sprite driven through DisplayEffectMapFly's _OwnerTarget slot. The owner stage draws at the
 * target's local position captured at init. The target stage follows the target each update, or a
 * cell from paramX and paramY if there is none. When the target stage completes, it releases the
 * sprite, reports completion and tears both stages down.
 */
using UnityEngine;

public class DisplayEffectOwnerTarget : DisplayEffect
{
    public DisplayEffectMCOwner mOwnerEffect = new DisplayEffectMCOwner();
    public DisplayEffectMCTarget mTargetEffect = new DisplayEffectMCTarget();
    private Vector3 TargetTransform;
    private DisplayObjectPlayer target;
    private DisplayEffectMapFly mMapFly = new DisplayEffectMapFly();
    public void Display_EffectOwnerTarget(Eff param)
    {
        Display_Effect(param);
        mOwnerEffect.Display_EffectMCOwner(param, 1);
        mTargetEffect.Display_EffectMCTarget(param, 2);
    }

    public override void TheInit()
    {
        base.TheInit();
        DisplayObjectPlayer objOwn = DisplayMap.mLayerMid.find_object(this.mParam.ownerID) as DisplayObjectPlayer;
        // The target is kept so that each update can follow it.
        target = DisplayMap.mLayerMid.find_object(this.mParam.paramID) as DisplayObjectPlayer;
        GameObject Effect = GameMsgReceive.CloneAttackEffect();
        Effect.transform.parent = Global.mGameReceive.transform;
        // With no target, TargetTransform keeps its default zero vector, so the sprite starts at
        // the parent's origin.
        if (target != null)
        {
            TargetTransform = target.transform.localPosition;           
        }
        Effect.transform.localPosition = TargetTransform;
        tk2dSprite sp = Effect.GetComponent<tk2dSprite>();
        mMapFly = Effect.GetComponent<DisplayEffectMapFly>();
        mMapFly._OwnerTarget = this;
        mOwnerEffect.EffectObj = sp;
        mTargetEffect.EffectObj = sp;
        mOwnerEffect.isAddEffect = false;
        mTargetEffect.isAddEffect = false;
        mOwnerEffect.complete = processComplete1;
        mTargetEffect.complete = processComplete3;
        mOwnerEffect.TheInit();
        mTargetEffect.TheInit();
    }

    public override void DestroyTheEnd()
    {
        mOwnerEffect.DestroyTheEnd();
        mOwnerEffect = null;
        mTargetEffect.DestroyTheEnd();
        mTargetEffect = null;
        base.DestroyTheEnd();
    }
    public override void TheUpdate()
    {
        this.mOwnerEffect.Draw(null, (int)TargetTransform.x, (int)TargetTransform.y);
        if (target != null)
        {
            // Draws at the target's pixel position with Y negated.
            this.mTargetEffect.Draw(null, target.mPixelPositionX, -target.mPixelPositionY);
        }
        else
        {
            // Fallback when there is no target: paramX 3 and paramY 2 draw at (144, -64).
            this.mTargetEffect.Draw(null, this.mParam.paramX * 48, -this.mParam.paramY * 32);
        }

        this.mOwnerEffect.TheUpdate();
        this.mTargetEffect.TheUpdate();
    }

    public override void start()
    {
        mOwnerEffect.start();
        base.start();
    }

    private void processComplete1()
    {
        mTargetEffect.start();
    }

    private void processComplete3()
    {
        mMapFly.gameObject.SetActive(false);
        GameMsgReceive.DestroyAttackEffect(mMapFly.gameObject);
        dispatchComplete(mOwnerEffect.EffectObj);
        // Clears target so the finished effect no longer holds the player.
        target = null;
        this.DestroyTheEnd();
    }

}
