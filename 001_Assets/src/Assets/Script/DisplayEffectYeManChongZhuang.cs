/*
 * Plays a charge animation on the owner while making the owner walk in direction turnDir toward
 * paramX, paramY. TheUpdate advances the animation in fixed 0.04-second steps against accumulated
 * time. Whenever a step leaves the animation on frame 10, it turns the player to turnDir; if
 * skill_type2 is set, it also fires a follow-up attack built from these parameters. Teardown only
 * logs a message.
 */
using UnityEngine;

public class DisplayEffectYeManChongZhuang : DisplayEffectMC
{
    private float Sp_time;
    private float mTick;
    /// <summary>
    /// Step size in seconds; each base update uses up one step.
    /// </summary>
    private float mGap = 0.04f;

    public void Display_EffectYeManChongZhuang(Eff param)
    {
        Display_EffectMC(param, 1);
    }

    public override void TheInit()
    {
        base.TheInit();
        DisplayObjectPlayer objOwn = DisplayMap.mLayerMid.find_object(this.mParam.ownerID) as DisplayObjectPlayer;
        if (objOwn != null)
        {
            objOwn.add_effect(this);
            objOwn.walk(this.mParam.turnDir, this.mParam.paramX, this.mParam.paramY);
        }
        // The direction comes from turnDir even when the owner is missing.
        mCurrentDir = this.mParam.turnDir;
        mPlayFlag = true;
    }

    public override void TheUpdate()
    {
        // This is a catch-up loop. With mTick at 0 and 0.1 seconds accumulated, steps run at 0,
        // 0.04 and 0.08, leaving mTick at 0.12.
        Sp_time += Time.deltaTime / Time.timeScale;
        while (mTick < Sp_time)
        {
            base.TheUpdate();
            // Checked after every step, so the turn and the follow-up happen on each step that
            // leaves the animation on frame 10.
            if (this.mCurrentFrame == 10)
            {
                DisplayObjectPlayer player = DisplayMap.mLayerMid.find_object(this.mParam.ownerID) as DisplayObjectPlayer;
                if (player != null)
                {
                    player.trun(this.mParam.turnDir);
                    player.mPlayer.Direction = this.mParam.turnDir;
                    if (this.mParam.skill_type2 != 0)
                    {
                        Eff eff = new Eff();
                        eff.skill_type = this.mParam.skill_type2;
                        // The skill type and resource ID both come from skill_type2. The owner and
                        // cell are copied, and other fields keep their defaults.
                        eff.resID = this.mParam.skill_type2;
                        eff.ownerID = this.mParam.ownerID;
                        eff.paramX = this.mParam.paramX;
                        eff.paramY = this.mParam.paramY;
                        player.attack(eff);
                    }
                }
            }
            mTick += mGap;
        }
    }

    public override void DestroyTheEnd()
    {
        Debug.Log("DestroyTheEnd");
    }
}
