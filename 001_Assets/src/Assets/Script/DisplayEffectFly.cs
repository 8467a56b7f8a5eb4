/*
 * Plays only a flight sequence from the caster toward its target. TheInit borrows a pooled
 * attack-effect object, parents it under the game receiver, places it at the caster, and links its
 * DisplayEffectMapFly back through _OnlyFly. mFly draws into that object's tk2dSprite on each
 * TheUpdate. When mFly completes, processComplete dispatches completion and DestroyTheEnd unlinks
 * the object and returns it to the pool.
 */
using UnityEngine;

// 只有飞行段的特效 (如怪物的远程攻击): 从施法者飞向目标, 到了就结束.
// 借一个攻击特效物体, 由它的 DisplayEffectMapFly (_OnlyFly) 驱动.
public class DisplayEffectFly : DisplayEffect
{
    public DisplayEffectMCFlyTarget mFly = new DisplayEffectMCFlyTarget();
    private Vector3 StartTransform;
    private GameObject Effect;

    public void Display_EffectFly(Eff param)
    {
        Display_Effect(param);
        mFly.Display_EffectMCFlyTarget(param, 1);
    }

    public override void TheInit()
    {
        base.TheInit();
        DisplayObjectPlayer objOwn = DisplayMap.mLayerMid.find_object(this.mParam.ownerID) as DisplayObjectPlayer;
        Effect = GameMsgReceive.CloneAttackEffect();
        Effect.transform.parent = Global.mGameReceive.transform;
        // If the caster is gone, StartTransform stays at its default, the zero vector.
        if (objOwn != null)
        {
            StartTransform = objOwn.gameObject.transform.localPosition;
        }
        Effect.transform.localPosition = StartTransform;
        DisplayEffectMapFly mapFly = Effect.GetComponent<DisplayEffectMapFly>();
        if (mapFly != null)
        {
            mapFly._OnlyFly = this;
        }
        // The sprite and completion callback must be set before mFly.TheInit.
        mFly.EffectObj = Effect.GetComponent<tk2dSprite>();
        mFly.complete = processComplete;
        mFly.TheInit();
    }

    public override void start()
    {
        mFly.start();
        base.start();
    }

    public override void TheUpdate()
    {
        // mFly is null after DestroyTheEnd, so later updates skip drawing.
        if (mFly != null)
        {
            mFly.Draw(null, (int)StartTransform.x, (int)StartTransform.y);
            mFly.TheUpdate();
        }
        base.TheUpdate();
    }

    private void processComplete()
    {
        // Completion is dispatched before teardown, because DestroyTheEnd sets mFly to null.
        dispatchComplete(mFly.EffectObj);
        this.DestroyTheEnd();
    }

    public override void DestroyTheEnd()
    {
        if (mFly != null)
        {
            mFly.DestroyTheEnd();
            mFly = null;
        }
        if (Effect != null)
        {
            DisplayEffectMapFly mapFly = Effect.GetComponent<DisplayEffectMapFly>();
            // The link is cleared only if it still points here, in case the pooled object already
            // serves another effect.
            if (mapFly != null && mapFly._OnlyFly == this)
            {
                mapFly._OnlyFly = null;
            }
            // The object is deactivated before it goes back to the pool through
            // DestroyAttackEffect.
            Effect.SetActive(false);
            GameMsgReceive.DestroyAttackEffect(Effect);
            Effect = null;
        }
        base.DestroyTheEnd();
    }
}
