/*
 * Moves an effect sprite from a start point toward a target at FLY_SPEED pixels per update,
 * looping its frames, and reports completion when it lands. The start is the x, y of the first
 * Draw while playing, or else the sprite's own local position on the first TheUpdate. mFlying
 * marks that the start has been taken; TheInit, start and landing clear it. Draw places the sprite
 * and faces it toward the target. TheUpdate advances mPos and calls dispatchComplete, with
 * EffectObj on arrival or with null when there is no sprite.
 */
using UnityEngine;

// 飞行段: 从第一次Draw给的起点飞到技能的格子 (paramX, paramY), 飞行中循环播放, 到了 dispatchComplete.
// EffectObj 所在的物体跟着飞, 下一段从它的位置接着播.
public class DisplayEffectMCFlyPosition : DisplayEffectMC
{
    public const int FLY_SPEED = 16;    // 每次更新飞的像素

    protected Vector2 mPos;
    protected bool mFlying;

    public void Display_EffectMCFlyPosition(Eff param, int resID)
    {
        Display_EffectMC(param, resID);
    }

    public override void TheInit()
    {
        base.TheInit();
        mFlying = false;
    }

    public override void start()
    {
        base.start();
        mFlying = false;
    }

    // 目标在"Game"下的位置
    public virtual Vector2 TargetPosition()
    {
        return new Vector2(this.mParam.paramX * 48, -this.mParam.paramY * 32);
    }

    public override void Draw(DisplayPixesObject owner, int x, int y)
    {
        if (!mPlayFlag || EffectObj == null)
        {
            return;
        }
        if (!mFlying)
        {
            mPos = new Vector2(x, y);
            mFlying = true;
        }
        Vector2 target = TargetPosition();
        // dy is mPos.y - target.y, so it is positive when the target lies lower on screen,
        // matching the negated row axis of TargetPosition.
        mCurrentDir = ToolsDirHelper.Diff2Dir((int)(target.x - mPos.x), (int)(mPos.y - target.y));
        Transform t = EffectObj.transform;
        t.localPosition = new Vector3(mPos.x, mPos.y, t.localPosition.z);
        DrawFrame();
    }

    public override void TheUpdate()
    {
        if (!mPlayFlag)
        {
            return;
        }
        if (!mFlying)
        {
            if (EffectObj == null)
            {
                dispatchComplete(null);
                return;
            }
            mPos = new Vector2(EffectObj.transform.localPosition.x, EffectObj.transform.localPosition.y);
            mFlying = true;
        }
        Vector2 target = TargetPosition();
        Vector2 d = target - mPos;
        // Within one step it snaps to the target instead of overshooting: at 10 pixels away it
        // lands exactly rather than passing 6 beyond.
        if (d.magnitude <= FLY_SPEED)
        {
            mPos = target;
            if (EffectObj != null)
            {
                Transform t = EffectObj.transform;
                t.localPosition = new Vector3(target.x, target.y, t.localPosition.z);
            }
            mFlying = false;
            // The looping frame is reset before completion is reported.
            mCurrentFrame = 0;
            dispatchComplete(EffectObj);
            return;
        }
        // A step of fixed length along the direction: d = (30, 40) has magnitude 50, so mPos moves
        // by (9.6, 12.8).
        mPos += d.normalized * FLY_SPEED;
        // Frames wrap with modulo so the animation loops while flying; FrameCount must not be
        // zero.
        mCurrentFrame = (mCurrentFrame + 1) % FrameCount();
    }
}
