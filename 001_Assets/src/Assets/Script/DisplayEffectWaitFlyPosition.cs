/*
 * Waits a fixed time, then flies a cloned sprite to a map position and plays an airborne effect
 * there. After 0.74 seconds, TheUpdate starts the fly stage once. The fly stage's completion moves
 * the draw point to where the sprite landed and starts the position stage. The position stage's
 * completion releases the sprite, reports completion and tears down. The sprite's
 * DisplayEffectMapFly drives everything through the _WaitFlyPosition slot.
 */
using UnityEngine;

public class DisplayEffectWaitFlyPosition : DisplayEffect
{
    public DisplayEffectMCFlyPosition mFly = new DisplayEffectMCFlyPosition();
    public DisplayEffectMCAirPosition mPosition = new DisplayEffectMCAirPosition();
    private Vector3 TargetTransform;
    private DisplayEffectMapFly mMapFly = new DisplayEffectMapFly();
    /// <summary>
    /// Seconds accumulated in TheUpdate, adding deltaTime divided by timeScale each update.
    /// </summary>
    public float mWaitTimer;
    /// <summary>
    /// Set once the wait has triggered, so the fly stage starts only once.
    /// </summary>
    public bool mWaitBool;
    public void Display_EffectWaitFlyPosition(Eff param)
    {
        Display_Effect(param);
        mFly.Display_EffectMCFlyPosition(param, 2);
        mPosition.Display_EffectMCAirPosition(param, 3);
    }

    public override void TheInit()
    {
        base.TheInit();
        DisplayObjectPlayer objOwn = DisplayMap.mLayerMid.find_object(this.mParam.ownerID) as DisplayObjectPlayer;
        if (objOwn == null)
        {
            return;
        }
        GameObject Effect = GameMsgReceive.CloneAttackEffect();
        Effect.transform.parent = Global.mGameReceive.transform;
        Effect.transform.localPosition = objOwn.gameObject.transform.localPosition - objOwn.Clothing_sprite.gameObject.transform.localPosition / 2;
        // Same start point as the cloned sprite: the owner's position minus half the
        // Clothing_sprite offset.
        TargetTransform = objOwn.gameObject.transform.localPosition - objOwn.Clothing_sprite.gameObject.transform.localPosition / 2;
        tk2dSprite sp = Effect.GetComponent<tk2dSprite>();
        mMapFly = Effect.GetComponent<DisplayEffectMapFly>();
        mMapFly._WaitFlyPosition = this;
        mFly.EffectObj = sp;
        mPosition.EffectObj = sp;
        mPosition.isAddEffect = false;
        mFly.complete = processComplete2;
        mPosition.complete = processComplete3;
        mFly.TheInit();
        mPosition.TheInit();
    }

    public override void DestroyTheEnd()
    {
        mFly.DestroyTheEnd();
        mFly = null;
        mPosition.DestroyTheEnd();
        mPosition = null;        
        base.DestroyTheEnd();
    }

    public override void TheUpdate()
    {
        mWaitTimer += Time.deltaTime / Time.timeScale;
        // The check is strictly greater than 0.74. At 60 updates of one sixtieth each with
        // timeScale 1, the 45th update reaches 0.75 and starts the fly.
        if (mWaitTimer > 0.74f && mWaitBool == false)
        {
            mWaitBool = true;
            processComplete1();
        }
        // Both stages are drawn each update, whether started or not.
        mFly.Draw(null, (int)TargetTransform.x, (int)TargetTransform.y);
        mPosition.Draw(null, (int)TargetTransform.x, (int)TargetTransform.y);
        mFly.TheUpdate();
        mPosition.TheUpdate();
        base.TheUpdate();

    }

    public override void start()
    {
        base.start();
    }

    private void processComplete1()
    {
        mFly.start();
    }

    private void processComplete2()
    {        
        TargetTransform = mMapFly.gameObject.transform.localPosition;
        mPosition.start();
    }

    private void processComplete3()
    {        
        mMapFly.gameObject.SetActive(false);
        GameMsgReceive.DestroyAttackEffect(mMapFly.gameObject);
        // mFly and mPosition share one sprite, so mFly's EffectObj is the same component.
        dispatchComplete(mFly.EffectObj);
        this.DestroyTheEnd();
    }
}
