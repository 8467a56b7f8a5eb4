/*
 * Steps one frame per TheUpdate while playing and draws the current frame into EffectObj on Draw.
 * Looping is decided in TheUpdate at the last frame: it repeats forever under mLoopLock, repeats
 * while mLoop counts down, or else dispatches completion. Draw only positions the sprite;
 * DrawFrame picks the frame image and mirrors high directions.
 */
using UnityEngine;
using GarteRel;

// 一段技能特效序列帧 (e/资源id/段号): 每次TheUpdate走一帧, Draw把当前帧放进EffectObj.
// 播完: mLoopLock 一直循环, mLoop 还剩几遍, 否则 dispatchComplete.
public class DisplayEffectMC : DisplayEffect
{
    /// <summary>
    /// This fallback keeps an effect with no animation data finishing after a fixed number of
    /// updates instead of never.
    /// </summary>
    public const int DEFAULT_FRAME_COUNT = 12;    // 没有vda数据时的帧数

    public tk2dSprite EffectObj;
    public DisplayAnim mAnim;
    public int mCurrentDir;
    public int mCurrentFrame;
    public int mLoop;
    public bool mLoopLock;

    public void Display_EffectMC(Eff param, int resID)
    {
        Display_Effect(param);
        // A nonzero eff.resID overrides skill_type as the resource folder. For example, skill 401
        // with resID 0 and segment 1 loads "e/401/1".
        int res = param.resID != 0 ? param.resID : param.skill_type;
        // With no loader, mAnim stays null, so FrameCount uses the default and DrawFrame draws
        // nothing.
        if (DisplayMap.mAnimLoader != null)
        {
            mAnim = DisplayMap.mAnimLoader.LoadAnim("e/" + res + "/" + resID, false);
        }
    }

    public int FrameCount()
    {
        if (mAnim != null && mAnim.mFrameCount > 0)
        {
            return mAnim.mFrameCount;
        }
        return DEFAULT_FRAME_COUNT;
    }

    public override void start()
    {
        base.start();
        mCurrentFrame = 0;
    }

    public override void TheUpdate()
    {
        base.TheUpdate();
        if (!mPlayFlag)
        {
            return;
        }
        // With 12 frames, the frame goes 0 through 11. The update that would pass 11 loops or
        // completes instead.
        if (mCurrentFrame + 1 < FrameCount())
        {
            mCurrentFrame++;
            return;
        }
        // mLoop counts extra plays, so mLoop = 2 plays the sequence three times. mLoopLock ignores
        // mLoop and never completes.
        if (mLoopLock || mLoop > 0)
        {
            if (!mLoopLock)
            {
                mLoop--;
            }
            mCurrentFrame = 0;
            return;
        }
        // The frame is reset before completion so a replay starts at frame 0.
        mCurrentFrame = 0;
        dispatchComplete(EffectObj);
    }

    // owner: 特效挂在角色身上 (EffectObj是它的子节点, 不挪); 为null时 x, y 是在"Game"下的位置
    public virtual void Draw(DisplayPixesObject owner, int x, int y)
    {
        if (!mPlayFlag)
        {
            return;
        }
        // The owner's own effect sprite is borrowed only when none was assigned.
        if (EffectObj == null && owner != null)
        {
            EffectObj = owner.mEffect;
        }
        if (EffectObj == null)
        {
            return;
        }
        Transform t = EffectObj.transform;
        if (owner == null)
        {
            t.localPosition = new Vector3(x, y, t.localPosition.z);
        }
        else if (t.parent != owner.transform && owner.transform != null)
        {
            t.localPosition = new Vector3(owner.transform.localPosition.x, owner.transform.localPosition.y, t.localPosition.z);
        }
        DrawFrame();
    }

    protected void DrawFrame()
    {
        if (mAnim == null || EffectObj == null)
        {
            return;
        }
        tk2dSpriteCollectionData data = mAnim.GetGameObject();
        int id = mAnim.GetIndex(mCurrentDir, mCurrentFrame);
        // Nothing is flipped when there is no sprite data, no frame index, or SetSprite fails. The
        // frame index is used as the sprite name.
        if (data == null || id < 0 || !EffectObj.SetSprite(data, id.ToString()))
        {
            return;
        }
        // 5个方向的图, 左边的镜像
        int dir = Mathf.Clamp(mCurrentDir, 0, Mathf.Max(mAnim.mDirCount - 1, 0));
        Vector3 scale = EffectObj.transform.localScale;
        scale.x = Mathf.Abs(scale.x) * (dir > 4 ? -1 : 1);
        EffectObj.transform.localScale = scale;
    }
}
