/*
 * Plays a skill effect over a map cell at (paramX * 48, -paramY * 32), parented under the game
 * receiver rather than a map layer. When isAddEffect is set, TheInit borrows an attack-effect
 * object, places it at z -200, takes its tk2dSprite as EffectObj and links its DisplayEffectMapFly
 * back here. TheUpdate draws at the cell on each update and returns the object through
 * DestroyTheEnd once playback stops.
 */
using UnityEngine;

// 技能格子上空的一段特效 (不进地图层, 和 DisplayEffectMCPosition 不同).
// isAddEffect: 自己借一个攻击特效物体放在格子上, 由它的 DisplayEffectMapFly 驱动; 否则由组合特效 Draw/TheUpdate.
public class DisplayEffectMCAirPosition : DisplayEffectMC
{
    public bool isAddEffect = true;
    private GameObject mEffect;
    private Vector2 mCan = Vector2.zero;

    public void Display_EffectMCAirPosition(Eff param, int resID)
    {
        Display_EffectMC(param, resID);
    }

    public override void TheInit()
    {
        base.TheInit();
        // Cell to pixel uses 48 per column and 32 per row, with y negated so rows go downward:
        // paramX 2, paramY 3 gives (96, -96).
        mCan = new Vector2(this.mParam.paramX * 48, -this.mParam.paramY * 32);
        if (isAddEffect == true)
        {
            mEffect = GameMsgReceive.CloneAttackEffect();
            mEffect.transform.parent = Global.mGameReceive.transform;
            mEffect.transform.localPosition = new Vector3(mCan.x, mCan.y, -200);
            EffectObj = mEffect.GetComponent<tk2dSprite>();
            DisplayEffectMapFly mapFly = mEffect.GetComponent<DisplayEffectMapFly>();
            if (mapFly != null)
            {
                mapFly._MCAirPosition = this;
            }
        }
    }

    public override void TheUpdate()
    {
        // Taken before base.TheUpdate so that mPlayFlag going from true to false during this
        // update can be detected.
        bool playing = mPlayFlag;
        if (mEffect != null)
        {
            Draw(null, (int)mCan.x, (int)mCan.y);
        }
        base.TheUpdate();
        if (playing && !mPlayFlag && mEffect != null)
        {
            DestroyTheEnd();    // 播完还回物体
        }
    }

    public override void DestroyTheEnd()
    {
        if (mEffect != null)
        {
            DisplayEffectMapFly mapFly = mEffect.GetComponent<DisplayEffectMapFly>();
            // The back link is cleared only while it still points here, so a link set by another
            // effect is left alone.
            if (mapFly != null && mapFly._MCAirPosition == this)
            {
                mapFly._MCAirPosition = null;
            }
            mEffect.SetActive(false);
            GameMsgReceive.DestroyAttackEffect(mEffect);
            mEffect = null;
        }
        base.DestroyTheEnd();
    }
}
