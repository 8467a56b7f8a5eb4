/*
 * Chains three animations on one cloned effect sprite: an owner cast, a flight, and an airborne
 * effect at a map position. Each stage's complete callback starts the next. The last callback
 * hides and releases the sprite, reports completion with it and tears down all three. The sprite's
 * DisplayEffectMapFly points back here and calls TheUpdate, which draws every stage at
 * TargetTransform before updating them.
 */
using UnityEngine;

public class DisplayEffectOwnerFlyPosition : DisplayEffect
{
    public DisplayEffectMCOwner mOwner = new DisplayEffectMCOwner();
    public DisplayEffectMCFlyPosition mFly = new DisplayEffectMCFlyPosition();
    public DisplayEffectMCAirPosition mPosition = new DisplayEffectMCAirPosition();
    private Vector3 TargetTransform;
    private DisplayEffectMapFly mMapFly = new DisplayEffectMapFly();

    public void Display_EffectOwnerFlyPosition(Eff param)
    {
        Display_Effect(param);
        // Resources 1, 2 and 3 select the animation for each stage.
        mOwner.Display_EffectMCOwner(param, 1);
        mFly.Display_EffectMCFlyPosition(param, 2);
        mPosition.Display_EffectMCAirPosition(param, 3);
    }

    public override void TheInit()
    {
        base.TheInit();
        DisplayObjectPlayer objOwn = DisplayMap.mLayerMid.find_object(this.mParam.ownerID) as DisplayObjectPlayer;
        // With no owner player, no sprite is cloned and no stage callbacks are set.
        if (objOwn == null)
            return;
        GameObject Effect = GameMsgReceive.CloneAttackEffect();
        Effect.transform.parent = Global.mGameReceive.transform;
        // Starts at the player's position minus half the Clothing_sprite's local offset. A player
        // at (100, 50) with the sprite at (0, 40) gives (100, 30).
        Effect.transform.localPosition = objOwn.gameObject.transform.localPosition - objOwn.Clothing_sprite.gameObject.transform.localPosition / 2;
        TargetTransform = objOwn.gameObject.transform.localPosition - objOwn.Clothing_sprite.gameObject.transform.localPosition / 2;
        tk2dSprite sp = Effect.GetComponent<tk2dSprite>();
        mMapFly = Effect.GetComponent<DisplayEffectMapFly>();
        mMapFly._OwnerFlyPosition = this;
        mOwner.complete = processComplete1;
        mFly.complete = processComplete2;
        mPosition.complete = processComplete3;
        // The owner and position stages stay off any player's effect list and draw only through
        // TheUpdate here.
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
        // Each stage is torn down and its reference dropped before the base cleanup.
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
        // All three stages are drawn each update at the same point, whether started or not.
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
        // Only the first stage starts here. The others start from completion callbacks.
        mOwner.start();
        base.start();
    }

    private void processComplete1()
    {
        mFly.start();
    }

    private void processComplete2()
    {
        // The position stage begins where the flying sprite stopped, with z forced to -200.
        TargetTransform = new Vector3(mMapFly.transform.localPosition.x, mMapFly.transform.localPosition.y, -200);;
        mPosition.start();
    }

    private void processComplete3()
    {       
        // The order is: sprite hidden and released, completion reported with the shared sprite,
        // then the stages destroyed.
        mMapFly.gameObject.SetActive(false);
        GameMsgReceive.DestroyAttackEffect(mMapFly.gameObject);
        dispatchComplete(mPosition.EffectObj);
        this.DestroyTheEnd();
    }
}
