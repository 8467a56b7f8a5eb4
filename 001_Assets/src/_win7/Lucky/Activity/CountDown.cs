/*
 * Counts down whole seconds for one activity and shows them as mm:ss. On reaching zero it clears
 * the label and tells the controller to flag that activity.
 */
using UnityEngine;

/// <summary>
/// 活动倒计时 (在线奖励): 时间到了通知 ActivityController 显示该活动
/// </summary>
public class CountDown : MonoBehaviour
{
    public UILabel mTimeLabel;
    public bool isFinishCountDown = true;   //没有倒计时或倒计时已完

    private int mLeftTime;
    private int mActivityID;
    private ActivityController mController;

    /// <summary>
    /// 开始倒计时
    /// </summary>
    /// <param name="seconds">剩余秒数</param>
    /// <param name="id">活动ID</param>
    /// <param name="controller">时间到后通知的活动面板</param>
    public void GetTime(int seconds, int id, ActivityController controller)
    {
        mLeftTime = seconds;
        mActivityID = id;
        mController = controller;
        isFinishCountDown = false;
        ShowTime();
        // Cancelling first means a second GetTime restarts the count instead of running two
        // timers.
        CancelInvoke("Tick");
        InvokeRepeating("Tick", 1.0f, 1.0f);
    }

    void Tick()
    {
        mLeftTime--;
        if (mLeftTime > 0)
        {
            ShowTime();
            return;
        }
        CancelInvoke("Tick");
        mTimeLabel.text = string.Empty;
        isFinishCountDown = true;
        if (mController != null)
        {
            mController.AddNewFlag(mActivityID);
        }
    }

    void ShowTime()
    {
        // Example: 125 seconds shows as 02:05.
        int minute = mLeftTime / 60;
        int second = mLeftTime % 60;
        mTimeLabel.text = minute.ToString("00") + ":" + second.ToString("00");
    }

    /// <summary>
    /// Disabling stops the count without finishing it, so isFinishCountDown stays false; only
    /// another GetTime starts it again.
    /// </summary>
    void OnDisable()
    {
        CancelInvoke("Tick");
    }
}
