/*
 * Drives the in-game HUD panel. Each frame it checks the main character's health, and while the
 * health ratio is at or below 30% it stretches four border sprites to the screen anchors held by
 * UIMsgReceive and pulses their panel's alpha faster as health drops. Helper methods slide panels
 * with iTween toward x = 0 or to the left or right anchor edge; the outward slides call startPos
 * on this object when they finish. The trade, team-invite and JYL icons share one pattern: a Show
 * method activates the icon and restarts a named 15-second coroutine that hides it, and a click
 * handler acts through the UIMsgReceive found on Global.mUIReceive and then hides the icon.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TableTool;

public class GamePanelController: MonoBehaviour
{
	public UIMsgReceive _UIMsgReceive;
    public bool mIsShowTask = false;
	public UIAnchor JoystickAnchor;
	public GameObject Joystick;
	public UIAnchor rotaryAnchor;
	public RotaryContrillers _rotaryContrillers;
    public UIPanel mLessLifeWarnUIPanel;
    public GameObject mLessLifeWarnBgL;
    public GameObject mLessLifeWarnBgR;
    public GameObject mLessLifeWarnBgT;
    public GameObject mLessLifeWarnBgB;
    public GameObject mTransactionIcon;
    public GameObject mTeamInviteIncon;
    public GameObject mJYLIcon;
    public UISprite mJYLHead;
    private bool mShowFlag = false;
    private bool mHideFlag = false;
    /// <summary>
    /// True while the warning alpha is fading down and false while it is fading up; Update flips it
    /// when alpha reaches 1 or 0.
    /// </summary>
    private bool mChangeFlag = false;
    /// <summary>
    /// Alpha change per second for the warning pulse, chosen again every frame from the health
    /// ratio.
    /// </summary>
    private float mSpeed = 0f;

	void Update()
	{
        //快死的时候边框警醒
        if (Global.mInterClient != null && Global.mInterClient.mMainCharacter.mHp > 0 && (float)Global.mInterClient.mMainCharacter.mHp / Global.mInterClient.mMainCharacter.mMaxHp <= 0.3f)
        {
            // The outer test already limits the ratio to (0, 0.3], so one of these branches always
            // applies. For example, 25 of 200 HP is 0.125, which gives speed 1.5, so a full fade
            // in or out takes about 0.67 s.
            if ((float)Global.mInterClient.mMainCharacter.mHp / Global.mInterClient.mMainCharacter.mMaxHp <= 0.1f)
                mSpeed = 2f;
            else if ((float)Global.mInterClient.mMainCharacter.mHp / Global.mInterClient.mMainCharacter.mMaxHp <= 0.2f)
                mSpeed = 1.5f;
            else if ((float)Global.mInterClient.mMainCharacter.mHp / Global.mInterClient.mMainCharacter.mMaxHp <= 0.3f)
                mSpeed = 1f;

            // The borders are resized every frame from the UIMsgReceive anchors so they follow the
            // current screen edges. The left and right sprites take the vertical span as their x
            // scale, and the top and bottom sprites take the horizontal span.
            mLessLifeWarnBgL.transform.localPosition = new Vector3(_UIMsgReceive.leftAnchor.transform.localPosition.x, 0f, 0f);
            mLessLifeWarnBgL.transform.localScale = new Vector3(Mathf.Abs(_UIMsgReceive.TopAnchor.transform.localPosition.y - _UIMsgReceive.DownAnchor.transform.localPosition.y), mLessLifeWarnBgL.transform.localScale.y, 1f);
            mLessLifeWarnBgR.transform.localPosition = new Vector3(_UIMsgReceive.rightAnchor.transform.localPosition.x, 0f, 0f);
            mLessLifeWarnBgR.transform.localScale = new Vector3(Mathf.Abs(_UIMsgReceive.TopAnchor.transform.localPosition.y - _UIMsgReceive.DownAnchor.transform.localPosition.y), mLessLifeWarnBgR.transform.localScale.y, 1f);
            mLessLifeWarnBgT.transform.localPosition = new Vector3(0f, _UIMsgReceive.TopAnchor.transform.localPosition.y, 0f);
            mLessLifeWarnBgT.transform.localScale = new Vector3(Mathf.Abs(_UIMsgReceive.rightAnchor.transform.localPosition.x - _UIMsgReceive.leftAnchor.transform.localPosition.x), mLessLifeWarnBgT.transform.localScale.y, 1f);
            mLessLifeWarnBgB.transform.localPosition = new Vector3(0f, _UIMsgReceive.DownAnchor.transform.localPosition.y, 0f);
            mLessLifeWarnBgB.transform.localScale = new Vector3(Mathf.Abs(_UIMsgReceive.rightAnchor.transform.localPosition.x - _UIMsgReceive.leftAnchor.transform.localPosition.x), mLessLifeWarnBgB.transform.localScale.y, 1f);
           

            // Ping-pong fade: alpha rises by mSpeed per second until it reaches 1, then
            // mChangeFlag flips and alpha falls back to 0, where the flag flips again. At speed 2
            // one full up-and-down cycle lasts about one second.
            if (!mChangeFlag && mLessLifeWarnUIPanel.alpha < 1f)
            {
                mLessLifeWarnUIPanel.alpha += Time.deltaTime * mSpeed;
                if (mLessLifeWarnUIPanel.alpha >= 1f)
                    mChangeFlag = true;
            }
            else if (mChangeFlag && mLessLifeWarnUIPanel.alpha > 0f)
            {
                mLessLifeWarnUIPanel.alpha -= Time.deltaTime * mSpeed;
                if (mLessLifeWarnUIPanel.alpha <= 0f)
                    mChangeFlag = false;
            }
        }
        else
        {
            // Both values are reset here, including at zero HP or when there is no client yet, so
            // the next warning starts by fading in from fully transparent.
            mChangeFlag = false;
            mLessLifeWarnUIPanel.alpha = 0;
        }
	}

    //主界面
    private void ShowPanel()
    {
    }

    //摇杆与按钮切换
    private void ChangJoystaic(bool isJoyLeft)
    {
        // Returns early when the joystick already sits on the requested side, as read from the
        // static RotaryContrillers.JoyDir, so a repeated call does not mirror the layout back.
        if ( isJoyLeft && RotaryContrillers.JoyDir == RotaryContrillers.Dir.Left 
            || !isJoyLeft && RotaryContrillers.JoyDir == RotaryContrillers.Dir.Right)
            return;
        
        // This is the rotary controller's own Transform, not a copy; the mirroring below builds
        // the new Vector3 from its current values before assigning it.
        Transform mOldRotaryContrillers = _rotaryContrillers.gameObject.transform;
        if (isJoyLeft)
        {
            JoystickAnchor.side = UIAnchor.Side.BottomLeft;
            rotaryAnchor.side = UIAnchor.Side.BottomRight;
            // The joystick and rotary anchors swap corners, and the joystick's x is set to +194 or
            // -194 from its anchor. The rotary controller's x is negated, so a value of 150
            // becomes -150.
            Joystick.transform.localPosition = new Vector3(194, Joystick.transform.localPosition.y, Joystick.transform.localPosition.z);
        }
        else
        {
            JoystickAnchor.side = UIAnchor.Side.BottomRight;
            rotaryAnchor.side = UIAnchor.Side.BottomLeft;
            Joystick.transform.localPosition = new Vector3(-194, Joystick.transform.localPosition.y, Joystick.transform.localPosition.z);
        } 
        _rotaryContrillers.gameObject.transform.localPosition = new Vector3(-mOldRotaryContrillers.localPosition.x, mOldRotaryContrillers.localPosition.y, mOldRotaryContrillers.localPosition.z);
        _rotaryContrillers.ChangeJoyDir();
        // Clearing this flag makes UIJoystick.Update re-cache its transform and local position on
        // its next frame, after this move.
        Joystick.GetComponent<UIJoystick>().isAnchorTran = false;
    }

    //界面弹出
    private void inMove(GameObject obj)
    {
        // Every slide helper moves the object in local space over 0.3 s with linear easing and
        // keeps the current y and z; this one brings the object to x = 0.
        iTween.MoveTo(obj, iTween.Hash("position", new Vector3(0, obj.transform.localPosition.y, obj.transform.localPosition.z), "islocal", true, "time", 0.3f, "EaseType", iTween.EaseType.linear));
    }

    //界面弹出至左边
    private void inMoveToLeftScreen(GameObject obj)
    {
        // The left anchor's local x is used as the left screen edge; this is the only helper that
        // checks obj for null.
        float MinusWidth = _UIMsgReceive.leftAnchor.transform.localPosition.x;
        if (obj != null) iTween.MoveTo(obj, iTween.Hash("position", new Vector3(MinusWidth, obj.transform.localPosition.y, obj.transform.localPosition.z), "islocal", true, "time", 0.3f, "EaseType", iTween.EaseType.linear));
    }

    //界面弹出
    private void inMoveToRightScreen(GameObject obj)
    {
        float MinusWidth = _UIMsgReceive.rightAnchor.transform.localPosition.x;
        iTween.MoveTo(obj, iTween.Hash("position", new Vector3(MinusWidth, obj.transform.localPosition.y, obj.transform.localPosition.z), "islocal", true, "time", 0.3f, "EaseType", iTween.EaseType.linear));
    }

    //界面消失
    private void outMove(GameObject obj)
    {
        float MinusWidth = _UIMsgReceive.leftAnchor.transform.localPosition.x;
        // When the tween finishes, iTween calls startPos on this GameObject with obj as the
        // argument, which puts obj's y back to 0.
        iTween.MoveTo(obj, iTween.Hash("position", new Vector3(MinusWidth, obj.transform.localPosition.y, obj.transform.localPosition.z), "islocal", true, "time", 0.3f, "EaseType", iTween.EaseType.linear, "oncomplete", "startPos", "oncompleteparams", obj, "oncompletetarget", this.gameObject));
    }

    //界面消失
    private void outMoveToRightScreen(GameObject obj)
    {
        Debug.Log("outMoveToRightScreen");
        float MinusWidth = _UIMsgReceive.rightAnchor.transform.localPosition.x;
        iTween.MoveTo(obj, iTween.Hash("position", new Vector3(MinusWidth, obj.transform.localPosition.y, obj.transform.localPosition.z), "islocal", true, "time", 0.3f, "EaseType", iTween.EaseType.linear, "oncomplete", "startPos", "oncompleteparams", obj, "oncompletetarget", this.gameObject));
    }

    //重新设置位置
    private void startPos(GameObject obj)
    {
        // Keeps x and z and only puts y back to 0, so the panel stays at whatever edge the slide
        // left it.
        obj.transform.localPosition = new Vector3(obj.transform.localPosition.x, 0f, obj.transform.localPosition.z);
    }

    #region 交易
    public void ShowTransactionIcon()
    {
        mTransactionIcon.SetActive(true);
        // A coroutine started by name can only be stopped by that same name, so both calls use the
        // string form. Repeated calls restart the 15-second timer instead of stacking timers.
        StopCoroutine("DelayCloseTransactionIcon");
        StartCoroutine("DelayCloseTransactionIcon");
    }

    IEnumerator DelayCloseTransactionIcon()
    {
        yield return new WaitForSeconds(15);
        mTransactionIcon.SetActive(false);
    }

    public void OnTransactionClick()
    {
        UIMsgReceive uimr = Global.mUIReceive.GetComponent<UIMsgReceive>();
        uimr.OtherPlayerTradeInvite();
        mTransactionIcon.SetActive(false);
    }
    #endregion

    #region 组队
    /// <summary>
    /// Holds the invite data from the latest ShowTeamInviteIcon call until the icon is clicked; a
    /// newer invite overwrites it.
    /// </summary>
    private object teamInviteParam;
    public void ShowTeamInviteIcon(object param)
    {
        teamInviteParam = param;
        mTeamInviteIncon.SetActive(true);
        StopCoroutine("DelayCloseTeamInviteIcon");
        StartCoroutine("DelayCloseTeamInviteIcon");
    }

    IEnumerator DelayCloseTeamInviteIcon()
    {
        yield return new WaitForSeconds(15);
        mTeamInviteIncon.SetActive(false);
    }

    public void OnTeamInviteClick()
    {
        UIMsgReceive uimr = Global.mUIReceive.GetComponent<UIMsgReceive>();
        if(teamInviteParam!=null)
        {
            // The stored parameter goes to the panel loader with loadTEAMINVITE as the callback.
            // It is then cleared, so a second click without a new invite loads nothing.
            uimr.loadAssetBundle("teaminvitepanel", uimr.loadTEAMINVITE, teamInviteParam);
            teamInviteParam = null;
        }
        mTeamInviteIncon.SetActive(false);
    }
    #endregion

    #region 军衔令
    public void ShowJYLIcon(string head)
    {
        mJYLIcon.SetActive(true);
        // The head string is used directly as the sprite name.
        mJYLHead.spriteName = head;
        StopCoroutine("DelayCloseJYLIcon");
        StartCoroutine("DelayCloseJYLIcon");
    }
    IEnumerator DelayCloseJYLIcon()
    {
        yield return new WaitForSeconds(15);
        // On timeout, a link-text event is sent through XmlDataParse and JYLPanel's parameters are
        // cleared before the icon is hidden. A click stops this coroutine first, so this path does
        // not run after a click.
        XmlDataParse.mInstance.ParseLinkText("event:clienttalk_cancel10112",string.Empty,false,0);
        JYLPanel.ClearParam();
        mJYLIcon.SetActive(false);
    }
    public void OnJYLIconClick()
    {
        UIMsgReceive uimr = Global.mUIReceive.GetComponent<UIMsgReceive>();
        StopCoroutine("DelayCloseJYLIcon");
        uimr.LoadJYL();
        mJYLIcon.SetActive(false);
    }
    #endregion
}
