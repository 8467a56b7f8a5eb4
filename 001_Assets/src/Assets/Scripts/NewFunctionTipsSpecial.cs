/*
 * Pops up a tip naming a newly opened function. Init sets the name and icon sprite and scales the
 * tip up from a tenth over 0.3 s. After ShowTime seconds, or on a click, it plays the button
 * sound, destroys itself and, if a task is in progress, resumes fetching tasks.
 */
using UnityEngine;

// 新功能开启的大提示 (预制体 NewFunction/NewFunctionTipsSpecial): 弹出功能名, 点一下或过几秒关掉, 做任务中就接着做
public class NewFunctionTipsSpecial : MonoBehaviour
{
    public UILabel mNameLabel;          //功能名
    public UISprite mIcon;              //功能图标 (图标名即功能名)
    public float ShowTime = 5f;

    float mTime;
    bool mClosed;

    /// <summary>
    /// name 开启的功能 (如 "元神系统")
    /// </summary>
    public void Init(string name)
    {
        mNameLabel.text = name;
        if (mIcon != null)
            mIcon.spriteName = name;
        transform.localScale = new Vector3(0.1f, 0.1f, 1f);
        TweenScale.Begin(gameObject, 0.3f, Vector3.one);
        mTime = 0f;
    }

    void Update()
    {
        // Dividing by timeScale counts real time: at timeScale 0.5 a scaled delta of 0.1 adds 0.2.
        mTime += Time.deltaTime / Time.timeScale;
        if (mTime >= ShowTime)
            OnClick();
    }

    void OnClick()
    {
        // Destroy takes effect at the end of the frame, so this flag keeps a click and the timeout
        // in the same frame from closing twice.
        if (mClosed)
            return;
        Global.OpenCloseSound();
        DestroyTheEnd();
        if (DisplayMap.mIsDoingTask)
            Global.mUIReceive.GetComponent<UIMsgReceive>()._xmlDataParse.StartToGetTask();
    }

    /// <summary>
    /// 关掉 (退回登录、断线时也调用)
    /// </summary>
    public void DestroyTheEnd()
    {
        mClosed = true;
        Destroy(gameObject);
    }
}
