/*
 * Shows the remaining membership time and the daily reward button. Start displays
 * UIMsgReceive.VIPTIME and asks the server for fresh info, and Update re-reads that value once a
 * second. setTime and setDrawStatus together enable the button only for a member who has not yet
 * claimed.
 */
using UnityEngine;

// 会员面板: 剩余会员时间, 领取每日会员奖励
public class VIP : MonoBehaviour {

    public UILabel mTimeLabel;                 // 剩余时间
    public UILabel mStateLabel;                // 会员状态
    public GameObject mDrawButton;             // 领取按钮
    public UISprite mDrawButtonBG;

    public int mFromID = -1;                   // 从哪里打开 (关闭时 VIPPANEL_OUT 据此返回)

    private int mVipTime;
    private int mDrawStatus;
    private float mTick;

    void Start()
    {
        setTime(UIMsgReceive.VIPTIME);
        // 向服务器要会员时间和领取状态 (回 VIP_RECEIVE_STAMP / VIP_RECEIVE_DRAW)
        Global.mInterClient.GetVipinfo(((InterMsg.InterGhost)Global.mInterClient.mMainCharacter).mVip);
    }

    void Update()
    {
        // 面板开着时每秒跟着 UIMsgReceive 的倒计时走
        mTick += Time.deltaTime / Time.timeScale;
        if (mTick >= 1f)
        {
            mTick = 0;
            // Only redraws when the shared countdown has changed since the last display.
            if (UIMsgReceive.VIPTIME != mVipTime)
                setTime(UIMsgReceive.VIPTIME);
        }
    }

    /// <summary>
    /// 剩余会员时间 (秒), 小于等于 0 为不是会员
    /// </summary>
    public void setTime(int seconds)
    {
        mVipTime = seconds;
        if (seconds > 0)
        {
            // Example: 90061 seconds is 1 day; the 3661 left give 1 hour, and the 61 left give 1
            // minute.
            int day = seconds / 86400;
            int hour = seconds % 86400 / 3600;
            int minute = seconds % 3600 / 60;
            mTimeLabel.text = day + "天" + hour + "小时" + minute + "分";
            mStateLabel.text = "[00ff00]会员中[-]";
        }
        else
        {
            mTimeLabel.text = "0天0小时0分";
            mStateLabel.text = "[ff0000]未开通[-]";
        }
        // Re-evaluates the button with the new time, since claiming needs mVipTime above 0.
        setDrawStatus(mDrawStatus);
    }

    /// <summary>
    /// 领取状态: 0 未领取, 其他为已领取
    /// </summary>
    public void setDrawStatus(int draw)
    {
        mDrawStatus = draw;
        bool canDraw = mVipTime > 0 && draw == 0;
        mDrawButton.GetComponent<Collider>().enabled = canDraw;
        mDrawButtonBG.spriteName = canDraw ? "lingqu" : "yilingqu";
    }

    // 领取每日会员奖励 (回 VIP_RECEIVE_DRAW)
    void Draw_Click()
    {
        Global.OpenCloseSound();
        // Same check as the button, in case a click arrives while the state disallows it.
        if (mVipTime <= 0 || mDrawStatus != 0)
            return;
        Global.mInterClient.ReqToDraw(0, 0, 0);
    }
}
