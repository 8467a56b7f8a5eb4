/*
 * Drives the top-left HUD. It shows the main character's money, power, level, portrait and VIP
 * state, blinks a warning when a skill is aimed while in attack mode 101, and manages a grid of
 * notice buttons for mail, daily, trade, activity and the little-map button. Most values are read
 * from Global.mInterClient.mMainCharacter, so the refresh methods expect that character to exist.
 * Calling start() resets the panel and schedules the first full refresh 0.5 s later. After that,
 * Update re-checks VIP state about once per second and closes the mode panel on a later mouse
 * release. Notice buttons are toggled through SetActivityButtonStatus, which re-lays out the grid
 * on every call, and the activity button hides itself when its 300-tick countdown ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Text.RegularExpressions;
using System.Security.Cryptography;
using System;
using Utils;
using System.Diagnostics;
using Stage;
using InterMsg;
using GarteRel;
using UnityEngine.SceneManagement;
using MapEditor;


public class LeftTopController : MonoBehaviour 
{
    /// <summary>
    /// Assigned in Start, so it stays null until this component's Start has run.
    /// </summary>
    public static LeftTopController Instance;  
    public UIMsgReceive _UIMsgReceive;
    public GameObject offlineTips;

    public GameObject emailTips;
    
    public List<UISprite> levelSpriteList;

    public UIGrid powerGrid;
    public List<UISprite> powerSpriteList;

    public UISprite PeaceMode;
    public UISprite PeaceModeBg;
    public UISprite PeaceModeBg2;

    public UISprite Portrait;

    public UISprite VipButtonBg;

    public UISprite mLeftTopBG;
    public UISprite mLeftTopBG2;

    private GameObject ModePanel;

    public UILabel Label_Coin;
    public UILabel Label_GameMoney;

    /// <summary>
    /// Accumulates unscaled frame time so Update refreshes the VIP state about once per second.
    /// </summary>
    private float mUpdateTime;


    /// <summary>
    /// Holds 0 or 1, recomputed each second from UIMsgReceive.VIPTIME and turned into a VIP button
    /// sprite by VipStatusChange.
    /// </summary>
    private int VipStatus;

    /// <summary>
    /// Becomes true on the first mouse release after the mode panel exists, and the next release
    /// destroys the panel, so the click that opened the panel does not also close it.
    /// </summary>
    private bool ModePanelOver;


    public GameObject TsakButton;

    

    public GameObject BuffButton;


    public UISprite VipButtonEffect;
    public GameObject VipButtonEffecObj;
    public GameObject VipButtonEffectT;
    float VipButtonEffectTime;
    int VipButtonEffectStatus = 1;

    public GameObject RolePanel;


    bool isShowMovies = false;


    bool RolePanelHide;//是否开启影藏

    float AttackModePromptTime;//切换攻击模式提示动画进行中，倒计时

    public UILabel mEmailNumLab;
    public GameObject mEmailGo;

    public GameObject mEveryDayButton;
    public GameObject mTransactionButton;
    public GameObject mActivityButton;

    public UIGrid mActivityButtonList;
    public UIAnchor mActivityButtonListAnchor;

    /// <summary>
    /// Seconds left on the activity countdown. WatitingActivity sets it to 300, and
    /// SetActivityButtonStatus_Ac treats a positive value as a countdown still running.
    /// </summary>
    private int mActivityMsg_Time;
    /// <summary>
    /// Index 0..6 of the colour the countdown label cycles through, advanced on each tick.
    /// </summary>
    private int mActivityMsg_Color;
    public UILabel mActivityMsg_Label;

    /// <summary>
    /// Parameter of the current activity notice, compared to detect a new notice and forwarded by
    /// OpenActivity.
    /// </summary>
    private string mActivityMsg_Ac = string.Empty;

    private int unreadEmailCount = 0;//未读邮件


    void Start()
    {
        Instance = this;

        isShowMovies = true;
    }

    public void UpdateEmailTips(int unreadEmailCount)
    {
        // Stores the count and shows the mail tip only when there is unread mail and the offline
        // tip is hidden, so the offline tip takes precedence.
        this.unreadEmailCount = unreadEmailCount;
        if (!offlineTips.activeSelf && unreadEmailCount > 0)
        {
            emailTips.SetActive(true);
        }
        else
        {
            emailTips.SetActive(false);
        }
    }

    public void UpdateOfflineTips(bool active)
    {
        if (active)
        {
            // 推送过来的状态为小退，表示角色掉线还未被杀掉
            offlineTips.SetActive(true);
            // Hides the mail tip while the player is offline; switching the offline tip off later
            // does not bring the mail tip back, which waits for the next UpdateEmailTips call.
            emailTips.SetActive(false);
        }
        else
        {
            offlineTips.SetActive(false);
        }
    }
    
    public void ClearCritText()
    {

        // GetComponentsInChildren without arguments returns only active RisingText components in
        // this object's hierarchy, so inactive ones survive.
        foreach (RisingText text in transform.GetComponentsInChildren<RisingText>())
        {
            Destroy(text.gameObject);
        }
    }

    public void UpdateMoney()
    {
        if (Global.mInterClient == null 
            || Global.mInterClient.mMainCharacter == null)
            return;

        // Both currencies are formatted the same way. Values up to 9999 are shown as they are.
        // From 10000 the value is shown as whole ten-thousands with a w suffix. Above 99999999 it
        // is shown as a count of 100000000, then e, then the remaining ten-thousands. For example
        // 123456789 gives i = 1, remainder 23456789, j = 2345, so "1e2345w", and 56789 gives "5w";
        // digits below the ten-thousands place are dropped.
        int MoneyCount = Global.mInterClient.mMainCharacter.mGameMoney;
        int i = 0;
        int j = 0;
        if (MoneyCount > 99999999)
        {
            i = MoneyCount / 100000000;
            MoneyCount = MoneyCount - i * 100000000;
            j = MoneyCount / 10000;
            Label_GameMoney.text = i + "e" + j + "w";
        }
        else if (MoneyCount > 9999)
        {
            j = MoneyCount / 10000;
            Label_GameMoney.text = j + "w";
        }
        else
        {
            Label_GameMoney.text = MoneyCount.ToString();
        }

        MoneyCount = Global.mInterClient.mMainCharacter.mVCoin;
        if (MoneyCount > 99999999)
        {
            i = MoneyCount / 100000000;
            MoneyCount = MoneyCount - i * 100000000;
            j = MoneyCount / 10000;
            Label_Coin.text = i + "e" + j + "w";
        }
        else if (MoneyCount > 9999)
        {
            j = MoneyCount / 10000;
            Label_Coin.text = j + "w";
        }
        else
        {
            Label_Coin.text = MoneyCount.ToString();
        }
    }


    // Page Start
    public void start()
    {
        // Lowercase start is not Unity's Start and must be called explicitly. The full refresh is
        // delayed 0.5 s by wait. The lines below run at once: they stop a running attack-mode
        // blink, restore the peace backgrounds to steady display, hide the trade and activity
        // buttons and forget the activity parameter. The activity countdown coroutine is left
        // running.
        StartCoroutine(wait());
        // Stopping by name works because AttackModePrompt starts this coroutine with the same
        // string.
        StopCoroutine("AttackModePromptUpdate");
        AttackModePromptTime = 0;
        PeaceModeBg.alpha = 1;
        PeaceModeBg2.alpha = 0;
        mTransactionButton.SetActive(false);
        mActivityButton.SetActive(false);
        mActivityMsg_Ac = string.Empty;
    }

    IEnumerator wait()
    {
        yield return new WaitForSeconds(0.5f);
        // mMainCharacter must be set by the time the delay ends. The second background is fully
        // shown only when the reborn level is above zero.
        if (Global.mInterClient.mMainCharacter.mRebornLevel > 0)
            mLeftTopBG2.alpha = 1;
        else
            mLeftTopBG2.alpha = 0;
        VipStatusChange();
        SetPortrait();
        // Every page start sends attack mode 101 to the client, the code modeButton uses for the
        // peace button.
        modeButton("0.PeaceButton");
        UpdatePower();
        UpdateLevel();

        string nameRole = Global.mInterClient.mMainCharacter.mName;
        if (nameRole != null && nameRole != string.Empty)
        {
            Regex r = new Regex("【(.*?)区】");
            Match m = r.Match(nameRole);
            if (r != null && !string.IsNullOrEmpty(m.Value))
            {
                nameRole = nameRole.Replace(m.Value, string.Empty);
            }
        }
    }

    public void UpdatePower()
    {
        // Shows mAllce as one sprite per decimal digit, each sprite named after its digit
        // character, then hides the leftover sprites and lets the grid close the gap. For 4521,
        // sprites 0 to 3 get "4", "5", "2" and "1" and the rest are hidden. powerSpriteList needs
        // at least as many entries as the number has digits.
        string power = Global.mInterClient.mMainCharacter.mAllce.ToString();
        int iNum = power.Length;
        int iCount = powerSpriteList.Count;
        for (int i = 0; i < iNum; i++)
        {
            string spriteName = power.Substring(i, 1);
            powerSpriteList[i].spriteName = spriteName;
            powerSpriteList[i].gameObject.SetActive(true);
        }
        for (int i = iNum; i < iCount; i++)
        {
            powerSpriteList[i].gameObject.SetActive(false);
        }
        powerGrid.Reposition();
    }

    public void UpdateLevel()
    {
        // All digit sprites are hidden first so only those set below stay visible; a level with
        // four or more digits matches no case and leaves them all hidden.
        foreach (UISprite sprite in this.levelSpriteList)
        {
            sprite.gameObject.SetActive(false);
        }
        string level = Global.mInterClient.mMainCharacter.mLevel.ToString();

        // Digits are placed by hand around x = 0 at y = 8: a single digit is centred, two digits
        // sit at -6 and 6, and three digits sit at -14.6, 0 and 13.
        switch (level.Length)
        {
            case 1:
                levelSpriteList[0].spriteName = level;
                levelSpriteList[0].gameObject.transform.localPosition = new Vector3(0, 8, 1);
                levelSpriteList[0].gameObject.SetActive(true);
                break;
            case 2:
                levelSpriteList[0].spriteName = level.Substring(0, 1);
                levelSpriteList[0].gameObject.transform.localPosition = new Vector3(-6, 8, 1);
                levelSpriteList[0].gameObject.SetActive(true);
                levelSpriteList[1].spriteName = level.Substring(1, 1);
                levelSpriteList[1].gameObject.transform.localPosition = new Vector3(6, 8, 1);
                levelSpriteList[1].gameObject.SetActive(true);
                break;
            case 3:
                levelSpriteList[0].spriteName = level.Substring(0, 1);
                levelSpriteList[0].gameObject.transform.localPosition = new Vector3(-14.6f, 8, 1);
                levelSpriteList[0].gameObject.SetActive(true);
                levelSpriteList[1].spriteName = level.Substring(1, 1);
                levelSpriteList[1].gameObject.transform.localPosition = new Vector3(0, 8, 1);
                levelSpriteList[1].gameObject.SetActive(true);
                levelSpriteList[2].spriteName = level.Substring(2, 1);
                levelSpriteList[2].gameObject.transform.localPosition = new Vector3(13, 8, 1);
                levelSpriteList[2].gameObject.SetActive(true);
                break;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (Global.mInterClient == null
            || Global.mInterClient.mMainCharacter == null)
            return;

        // Dividing by timeScale turns scaled frame time back into real time, so the one-second
        // check keeps pace under slow motion or speed-up.
        mUpdateTime += Time.deltaTime / Time.timeScale;

        if (mUpdateTime > 1.0f)
        {
            mUpdateTime = 0.0f;
            // VipStatusChange compares before assigning, so this once-per-second call only changes
            // the sprite when the status has actually flipped.
            VipStatus = UIMsgReceive.VIPTIME > 0 ? 1 : 0;
            VipStatusChange();

        }

        if (ModePanel != null)
        {
            if (Input.GetMouseButtonUp(0) && ModePanelOver)
            {
                Destroy(ModePanel);
                ModePanelOver = false;
            }
            else if (!ModePanelOver)
            {
                ModePanelOver = Input.GetMouseButtonUp(0) ? true : false;
            }
        }
    }

    void VipStatusChange()
    {
        switch (VipStatus)
        {
            case 0:
                if (VipButtonBg.spriteName != "VIP_c")
                {
                    VipButtonBg.spriteName = "VIP_c";
                }
                break;
            case 1:
                if (VipButtonBg.spriteName != "VIP_b")
                {
                    VipButtonBg.spriteName = "VIP_b";
                }
                break;
        }
    }

    public void modeButton(string str)
    {
        // Maps mode-panel button names to the attack mode codes sent to the client; any other
        // string sends nothing.
        switch (str)
        {
            case "5.AllButton":
                Global.mInterClient.ChangeAttackMode(100);
                break;
            case "2.CampButton":
                Global.mInterClient.ChangeAttackMode(105);
                break;
            case "1.EvilButton":
                Global.mInterClient.ChangeAttackMode(104);
                break;
            case "3.GuildButton":
                Global.mInterClient.ChangeAttackMode(103);
                break;
            case "0.PeaceButton":
                Global.mInterClient.ChangeAttackMode(101);
                break;
            case "4.TeamButton":
                Global.mInterClient.ChangeAttackMode(102);
                break;

        }
    }
    
    //技能施放提示，不是特定区域技能提示切换为安全模式
	public void AttackModePrompt(int SkillID)
	{
		// Returns without prompting when there is no main character, no target holder or no
		// current attack target.
		if(Global.mInterClient.mMainCharacter == null || DisplayMap.mTarget == null || DisplayMap.mTarget.AttackTarget == null)
		{
			return;
		}
		
		//只有在安全模式下才提示
		if(Global.mInterClient.mMainCharacter.mAttackMode != 101
            || DisplayMap.mTarget.AttackTarget.mObjectType != 501
            || AllTarget(SkillID))
            return;

        // The prompt is also skipped when the target's object type is not 501 or when AllTarget
        // lists the skill. A new prompt sets a 3 s timer and starts the blink coroutine. If a
        // blink is already running, only the timer is reset, so repeated casts extend one blink
        // instead of stacking coroutines.
        if (AttackModePromptTime <= 0)
        {
            AttackModePromptTime = 3.0f;
            StartCoroutine("AttackModePromptUpdate");
        }
        else
        {
            AttackModePromptTime = 3.0f;
        }
	}
    
    IEnumerator AttackModePromptUpdate()
    {
        // Cross-fades PeaceModeBg and PeaceModeBg2 by 0.05 per frame in opposite directions and
        // turns around at 0.05 and 0.95. One half-cycle from alpha 1 therefore takes about 19
        // frames.
        bool alphaUp = false;
        while (AttackModePromptTime > 0f)
        {
            AttackModePromptTime -= Time.deltaTime / Time.timeScale;
            if (alphaUp)//提示效果：从强到弱闪烁
            {
                PeaceModeBg.alpha += 0.05f;
                PeaceModeBg2.alpha -= 0.05f;
            }
            else
            {
                PeaceModeBg.alpha -= 0.05f;
                PeaceModeBg2.alpha += 0.05f;
            }

            if (PeaceModeBg.alpha <= 0.05f)
            {
                alphaUp = true;
            }
            else if (PeaceModeBg.alpha >= 0.95f)
            {
                if (AttackModePromptTime < 0.2f)//结束不用继续从暗闪烁显示
                {
                    AttackModePromptTime = 0f;
                    PeaceModeBg.alpha = 1;
                    PeaceModeBg2.alpha = 0;
                }
                else
                    alphaUp = false;
            }

            if (AttackModePromptTime <= 0 && PeaceModeBg.alpha != 1f) //结束时，补齐到常亮显示
            {
                // Re-extends the timer by the frames needed to climb back to 1 at 0.05 per frame,
                // plus 20 frames if the fade is still dimming. For alpha 0.5 while brightening,
                // that is 10 frames times deltaTime. The loop then ends through the 0.95 branch
                // above, which sets both alphas to 1 and 0.
                AttackModePromptTime = (1 - PeaceModeBg.alpha) / 0.05f * Time.deltaTime;
                if (!alphaUp)
                    AttackModePromptTime += 20.0f * Time.deltaTime;
            }
            // Yielding a value that is not a wait instruction resumes on the next frame, so each
            // fade step runs once per frame.
            yield return false;
        }
        yield return false;
    }

    // 转生升级
    public void RebornlevelUp()
    {
        // Skipped when the reborn background is already fully shown.
        if (mLeftTopBG2.alpha < 1)
            StartCoroutine("RebornlevelUpUpdate");
    }

    IEnumerator RebornlevelUpUpdate()
    {
        yield return new WaitForSeconds(3.0f);
        // After a 3 s delay the reborn background fades in by 0.025 per frame, 40 frames from 0,
        // and is set to exactly 1 at the end.
        bool alphaUp = true;
        while (alphaUp)
        {
            mLeftTopBG2.alpha += 0.025f;
            if (mLeftTopBG2.alpha >= 1)
            {
                alphaUp = false;
                mLeftTopBG2.alpha = 1;
            }
            yield return null;
        }
    }

    public bool AllTarget(int SkillID)
    {
        // Skill IDs listed here return true, which makes AttackModePrompt skip the warning.
        switch (SkillID)
        {
            case 507:
            case 508:
            case 509:
            case 512:
            case 408:
                return true;
            default:
                return false;
        }
    }

    public void HideRolePanel(bool Hide)
    {
        // Hiding first destroys an open mode panel, then slides RolePanel to local y = 530 and
        // BuffButton to local x = 64. Showing slides only RolePanel back to y = 0 and leaves
        // BuffButton where it is.
        if (Hide)
        {
            if (ModePanel != null)
            {
                Destroy(ModePanel);
                ModePanelOver = false;
            }

            iTween.MoveTo(RolePanel, iTween.Hash(
                    "position", new Vector3(RolePanel.transform.localPosition.x, 530f, RolePanel.transform.localPosition.z),
                    "time", 0.7f, "EaseType", iTween.EaseType.easeOutBack, "islocal", true));

            iTween.MoveTo(BuffButton, iTween.Hash(
                    "position", new Vector3(64, BuffButton.transform.localPosition.y, BuffButton.transform.localPosition.z),
                    "time", 0.5f, "EaseType", iTween.EaseType.easeInOutBack, "islocal", true));

            RolePanelHide = true;
        }
        else
        {
            iTween.MoveTo(RolePanel, iTween.Hash(
                    "position", new Vector3(RolePanel.transform.localPosition.x, 0f, RolePanel.transform.localPosition.z),
                    "time", 0.4f, "EaseType", iTween.EaseType.linear, "islocal", true));
            RolePanelHide = false;
        }
    }

    private void SetPortrait()
    {
        int iJob = Global.mInterClient.mMainCharacter.mJob;
        int iGender = Global.mInterClient.mMainCharacter.mGender;
        // Gender 200 or 201 combined with job 100, 101 or 102 selects one of six portraits; any
        // other combination keeps the current sprite.
        if (iGender == 200)
        {
            switch (iJob)
            {
                case 100:
                    Portrait.spriteName = "MalePriests";
                    break;
                case 101:
                    Portrait.spriteName = "MaleMaster";
                    break;
                case 102:
                    Portrait.spriteName = "MaleSoldiers";
                    break;
            }
        }
        else if (iGender == 201)
        {
            switch (iJob)
            {
                case 100:
                    Portrait.spriteName = "FemalePriests";
                    break;
                case 101:
                    Portrait.spriteName = "FemaleMaster";
                    break;
                case 102:
                    Portrait.spriteName = "FemaleSoldiers";
                    break;
            }
        }
    }

    /// <summary>
    /// 设置左上按钮状态
    /// </summary>
    /// <param name="param">"Activity", param="result"</param>
    public void SetActivityButtonStatus_Ac(string param)
    {
        // With the same parameter while the countdown runs, the button is just shown again. A new
        // parameter is remembered, the 300-tick countdown restarts and the button is shown. The
        // same parameter after the countdown has ended does nothing, so the button stays hidden.
        if (mActivityMsg_Ac == param && mActivityMsg_Time > 0)
        {
            var _paramicon = new Dictionary<string, bool>
                {
                    {"Activity", true},
                    
                };
            SetActivityButtonStatus(_paramicon);
        }
        else if (mActivityMsg_Ac != param)
        {
            mActivityMsg_Ac = param;
            // Stopping by name before starting keeps only one countdown alive; both calls use the
            // string form, so they refer to the same coroutine.
            StopCoroutine("WatitingActivity");
            StartCoroutine("WatitingActivity");
            var _paramicon = new Dictionary<string, bool>
                {
                    {"Activity", true},
                    
                };
            SetActivityButtonStatus(_paramicon);
        }
    }

    IEnumerator WatitingActivity()
    {
        mActivityMsg_Time = 300;
        // Counts down in seconds of scaled time. deltaTime accumulates, and each time it passes 1
        // s one tick is taken off, the remainder is kept and the label is redrawn. At zero the
        // activity button is hidden.
        float _time = 0;
        while (mActivityMsg_Time > 0)
        {
            _time += Time.deltaTime;
            if (_time > 1.0f)
            {
                _time -= 1.0f;
                mActivityMsg_Time--;
                SetmActivityMsgTime();
            }
            yield return null;
        }

        var _paramicon = new Dictionary<string, bool>
                {
                    {"Activity", false},
                    
                };
        SetActivityButtonStatus(_paramicon);
    }

    private void SetmActivityMsgTime()
    {
        int _minute = 00;
        int _second = 00;
        string _minutetemp = string.Empty;
        string _secondtem = string.Empty;

        if (mActivityMsg_Time < 60)
        {
            _minute = 0;
            _minutetemp = "00";
        }
        else
        {
            // Formats the remaining time as mm:ss with two-digit padding; 125 gives minute 2 and
            // second 5, shown as "02:05".
            _minute = (int)(mActivityMsg_Time / 60);
            _minutetemp = _minute > 9 ? _minute.ToString() : "0" + _minute;
        }
        
        _second = (int)(mActivityMsg_Time - _minute * 60);
        _secondtem = _second > 9 ? _second.ToString() : "0" + _second;
        mActivityMsg_Label.text = _minutetemp + ":" + _secondtem;

        // The colour index advances on every tick and wraps from 6 back to 0, so the label cycles
        // through seven colours.
        mActivityMsg_Color++;
        mActivityMsg_Color = mActivityMsg_Color > 6 ? 0 : mActivityMsg_Color;
        switch (mActivityMsg_Color)
        { 
            case 0:
                mActivityMsg_Label.color = new Color32(255, 0, 0, 255);
                break;
            case 1:
                mActivityMsg_Label.color = new Color32(255, 102, 0, 255);
                break;
            case 2:
                mActivityMsg_Label.color = new Color32(12, 0, 255, 255);
                break;
            case 3:
                mActivityMsg_Label.color = new Color32(255, 0, 240, 255);
                break;
            case 4:
                mActivityMsg_Label.color = new Color32(252, 255, 0, 255);
                break;
            case 5:
                mActivityMsg_Label.color = new Color32(0, 255, 0, 255);
                break;
            case 6:
                mActivityMsg_Label.color = new Color32(0, 255, 222, 255);
                break;
        }
    }

    /// <summary>
    /// 设置左上按钮状态
    /// </summary>
    /// <param name="param">"EMail" "EveryDay" "Transaction" "Activity" 参数"isShow"</param>
    public void SetActivityButtonStatus(Dictionary<string, bool> param)
    {
        // Each recognised key shows or hides its button according to its value, and any other key
        // is ignored. The grid is repositioned afterwards, even for an empty dictionary, so the
        // active buttons close up.
        foreach (string key in param.Keys)
        {
            switch (key)
            {
                case "EMail":
                    if (param[key])
                    {
                        mEmailGo.SetActive(true);
                    }
                    else
                    {
                        mEmailGo.SetActive(false);
                    }
                    break;
                case "EveryDay":
                    if (param[key])
                    {
                        mEveryDayButton.SetActive(true);
                    }
                    else
                    {
                        mEveryDayButton.SetActive(false);
                    }
                    break;
                case "OffTime":
                    if (param[key])
                    {
                        // Moves the little-map button under the same parent as the daily button so
                        // the grid lays it out with the other notice buttons.
                        _UIMsgReceive.littleMap.OffTimeButton.transform.parent = mEveryDayButton.transform.parent;
                        _UIMsgReceive.littleMap.OffTimeButton.SetActive(true);
                    }
                    else
                    {
                        _UIMsgReceive.littleMap.OffTimeButton.SetActive(false);
                    }
                    break;

                case "Transaction":
                    if (param[key])
                    {
                        mTransactionButton.SetActive(true);
                    }
                    else
                    {
                        mTransactionButton.SetActive(false);
                    }
                    break;

                case "Activity":
                    if (param[key])
                    {
                        mActivityButton.SetActive(true);
                    }
                    else
                    {
                        mActivityButton.SetActive(false);
                    }
                    break;
            }
        }
        


        mActivityButtonList.Reposition();
    }

    public void SetActivityButtonPos(bool left)
    {
        // Anchors the button grid to the left or right edge, inset 60 units toward the centre,
        // with the grid pivot on the same side.
        if (left)
        { 
            mActivityButtonListAnchor.side = UIAnchor.Side.Left;
            mActivityButtonList.transform.localPosition = new Vector3(60, 0, 0);
            mActivityButtonList.pivot = UIWidget.Pivot.Left;
        }
        else
        {
            mActivityButtonListAnchor.side = UIAnchor.Side.Right;
            mActivityButtonList.transform.localPosition = new Vector3(-60, 0, 0);
            mActivityButtonList.pivot = UIWidget.Pivot.Right;
        }
        mActivityButtonList.enabled = true;
    }

    public void Portrait_Click()
    {
        // Sends msgType 1 with direction 0 through SendMessage. Closs_Shortcut sends the same type
        // with direction 1 as a direct call, and only when ShortcutBarController.PanelStatus is
        // non-zero.
        Msgparam msgparam = new Msgparam();
        msgparam.msgType = 1;
        msgparam.msgDirection= 0;
        _UIMsgReceive.SendMessage("uiToui", msgparam);
    }

    public void Closs_Shortcut()
    {
        if (ShortcutBarController.PanelStatus != 0)
        {
            Msgparam rs = new Msgparam();
            rs.msgType = 1;
            rs.msgDirection = 1;
            _UIMsgReceive.uiToui(rs);
        }
    }

    public void Vip_Click()
    {
        Msgparam msgparam = new Msgparam();
        msgparam.msgType = 5888;
        Global.mUIReceive.SendMessage("uiToui", msgparam);
    }

    public void ChongZhi_Click()
    {
        Msgparam msgparam = new Msgparam();
        msgparam.msgType = 5890;
        Global.mUIReceive.SendMessage("uiToui", msgparam);
    }

    public void ShowModePanel()
    {
        // Builds the panel only while ModePanel is null. Update and HideRolePanel destroy it,
        // after which the reference compares equal to null and a later call builds a new one. Init
        // hands this object to the panel's buttons as their message target.
        if (ModePanel == null)
        {
            ModePanel = (GameObject)Instantiate(Resources.Load("GameController/Prefab/LeftTop/Prefab/OtherPanel"));
            ModePanel.transform.parent = transform; 
            ModePanel.transform.localPosition = new Vector3(305,-118,-40);
            ModePanel.transform.localScale = Vector3.one;
            LeftTopOther Other = ModePanel.GetComponent<LeftTopOther>();
            Other.leftTop_Panel = gameObject;
            Other.Init();
        }
    }

    /// <summary>
    /// 打开邮箱界面
    /// </summary>
    public void OpenEmail()
    {
        Msgparam FireStageMSG = new Msgparam();
        FireStageMSG.msgType = 14592;
        Global.mUIReceive.SendMessage("uiToui", FireStageMSG);
    }

    /// <summary>
    /// 打开每日礼包
    /// </summary>
    public void OpenEveyDay()
    {
        Msgparam FireStageMSG = new Msgparam();
        FireStageMSG.msgType = 13572;
        FireStageMSG.msgDirection = 0;
        Global.mUIReceive.SendMessage("uiToui", FireStageMSG);
    }
    /// <summary>
    /// 打开交易邀请
    /// </summary>
    public void OpenTransaction()
    {
        _UIMsgReceive.OtherPlayerTradeInvite();
        var _paramicon = new Dictionary<string, bool>
                {
                    {"Transaction", false},
                    
                };
        SetActivityButtonStatus(_paramicon);
    }
    /// <summary>
    /// 打开活动按钮
    /// </summary>
    public void OpenActivity()
    {
        Msgparam FireStageMSG = new Msgparam();
        FireStageMSG.msgType = 4883;
        // Forwards the parameter stored by SetActivityButtonStatus_Ac, then hides the activity
        // button; the countdown itself keeps running.
        FireStageMSG.param = mActivityMsg_Ac;
        _UIMsgReceive.uiToui(FireStageMSG);

        var _paramicon = new Dictionary<string, bool>
                {
                    {"Activity", false},
                    
                };
        SetActivityButtonStatus(_paramicon);
    }

    public void ClickSound()
    {
        Global.OpenCloseSound();
    }
    
    public void OnEmailTipsClick()
    {
        Msgparam FireStageMSG = new Msgparam();
        FireStageMSG.msgType = 14592;
        Global.mUIReceive.SendMessage("uiToui", FireStageMSG);
    }
    
    public void OnOfflineTipsClick()
    {
        Global.mInterClient.IconTalk("lxgj", string.Empty, "100");
    }
}
