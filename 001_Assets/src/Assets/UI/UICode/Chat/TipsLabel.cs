/*
 * Fades a tip label in, holds it for ShowTime and fades it out, driven each frame by mStatus and
 * the timer mTime. At zero alpha it removes itself from its ChatMessage's TipLabelArr and destroys
 * its object.
 */
using UnityEngine;

// 屏幕上飘的一条提示: 淡入, 停留, 淡出后销毁 (位置由 ChatMessage 往上推)
public class TipsLabel : MonoBehaviour
{
    public enum LabelStat
    {
        FadeIn,
        Show,
        MoveOut,
    }

    public ChatMessage _ChatMessage;
    public UILabel Label;
    public float FadeInSp = 0.01f;      //淡入时每一步的间隔
    public float ShowTime = 3f;         //停留时间
    public float FadeStep = 0.05f;      //每一步的透明度
    public LabelStat mStatus = LabelStat.FadeIn;

    float mTime;

    void Start()
    {
        if (mStatus == LabelStat.FadeIn)
            Label.alpha = 0f;
    }

    /// <summary>
    /// 按当前状态重新开始计时 (ChatMessage 把最早的一条设为 MoveOut 后调用)
    /// </summary>
    public void Init()
    {
        mTime = 0f;
    }

    void Update()
    {
        // Dividing by timeScale keeps the timing in real seconds whatever the game's time scale
        // is.
        mTime += Time.deltaTime / Time.timeScale;
        switch (mStatus)
        {
            case LabelStat.FadeIn:
                // The loop catches up on long frames: with FadeInSp 0.01, a 0.05 s frame adds five
                // steps of 0.05 alpha.
                while (mTime >= FadeInSp && mStatus == LabelStat.FadeIn)
                {
                    mTime -= FadeInSp;
                    Label.alpha = Mathf.Min(1f, Label.alpha + FadeStep);
                    if (Label.alpha >= 1f)
                    {
                        mStatus = LabelStat.Show;
                        mTime = 0f;
                    }
                }
                break;
            case LabelStat.Show:
                if (mTime >= ShowTime)
                {
                    mStatus = LabelStat.MoveOut;
                    mTime = 0f;
                }
                break;
            case LabelStat.MoveOut:
                // Fading out is per frame, not per second: with FadeStep 0.05 it takes 20 frames.
                Label.alpha -= FadeStep;
                if (Label.alpha <= 0f)
                {
                    if (_ChatMessage != null)
                        _ChatMessage.TipLabelArr.Remove(this);
                    Destroy(gameObject);
                }
                break;
        }
    }
}
