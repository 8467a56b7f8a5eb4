/*
 * Runs the same three-stage chain as the fly-to-position effect, but its last stage is a
 * DisplayEffectMCTarget aimed at the player in paramID. The cloned sprite starts exactly at the
 * owner's position. It is driven through DisplayEffectMapFly's _OwnerFlyTarget slot, which comes
 * first in that component's order. The sprite is kept in Effect so the final callback can release
 * it directly.
 */
using UnityEngine;

public class DisplayEffectOwnerFlyTarget : DisplayEffect
{
    public DisplayEffectMCOwner mOwner = new DisplayEffectMCOwner();
    public DisplayEffectMCFlyTarget mFly = new DisplayEffectMCFlyTarget();
    public DisplayEffectMCTarget mPosition = new DisplayEffectMCTarget();
    private Vector3 TargetTransform;
    private GameObject Effect;
    private DisplayEffectMapFly mMapFly = new DisplayEffectMapFly();
    public void Display_EffectOwnerFlyTarget(Eff param)
    {
        Display_Effect(param);
        mOwner.Display_EffectMCOwner(param, 1);
        mFly.Display_EffectMCFlyTarget(param, 2);
        mPosition.Display_EffectMCTarget(param, 3);
    }

    public override void TheInit()
    {
        DisplayObjectPlayer objOwn = DisplayMap.mLayerMid.find_object(this.mParam.ownerID) as DisplayObjectPlayer;
        if (objOwn == null)
            return;
        Effect = GameMsgReceive.CloneAttackEffect();
        Effect.transform.parent = Global.mGameReceive.transform;
        // There is no Clothing_sprite offset here; the sprite and the draw point both start at the
        // owner's local position.
        Effect.transform.localPosition = objOwn.gameObject.transform.localPosition;
        TargetTransform = objOwn.gameObject.transform.localPosition;
        tk2dSprite sp = Effect.GetComponent<tk2dSprite>();
        mMapFly = Effect.GetComponent<DisplayEffectMapFly>();
        mMapFly._OwnerFlyTarget = this;
        mOwner.complete = processComplete1;
        mFly.complete = processComplete2;
        mPosition.complete = processComplete3;
        // The owner and target stages are kept off any player's effect list, so only TheUpdate
        // below draws them.
        mOwner.isAddEffect = false;
        mOwner.EffectObj = sp;
        mFly.EffectObj = sp;
        mPosition.isAddEffect = false;
        mPosition.EffectObj = sp;
        mOwner.TheInit();
        mFly.TheInit();
        mPosition.TheInit();
    }

    public override void DestroyTheEnd()
    {
        mOwner.DestroyTheEnd();
        mOwner = null;
        mFly.DestroyTheEnd();
        mFly = null;
        mPosition.DestroyTheEnd();
        mPosition = null;
        base.DestroyTheEnd();
    }
    public override void TheUpdate()
    {
        // Until processComplete2 runs, every stage draws at the owner's position; after it, they
        // draw where the fly sprite stopped.
        mOwner.Draw(null, (int)TargetTransform.x, (int)TargetTransform.y);
        mFly.Draw(null, (int)TargetTransform.x, (int)TargetTransform.y);
        mPosition.Draw(null, (int)TargetTransform.x, (int)TargetTransform.y);

        mOwner.TheUpdate();
        mFly.TheUpdate();
        mPosition.TheUpdate();

        base.TheUpdate();
    }

    public override void start()
    {
        // Only stage one starts here. Stages two and three start from completion callbacks.
        mOwner.start();
        base.start();
    }

    private void processComplete1()
    {
        mFly.start();
    }

    private void processComplete2()
    {
        // Keeps the fly sprite's own z, unlike the position variant.
        TargetTransform = mMapFly.transform.localPosition;
        mPosition.start();
    }

    private void processComplete3()
    {
        // Effect is cleared after release. dispatchComplete still receives the sprite component
        // through mPosition.EffectObj.
        Effect.SetActive(false);
        GameMsgReceive.DestroyAttackEffect(Effect);
        Effect = null;

        dispatchComplete(mPosition.EffectObj);
        this.DestroyTheEnd();
    }

}
