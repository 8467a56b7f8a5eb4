/*
 * Runs a step-by-step on-screen guide. For the guide chosen in mType, it opens or waits for a game
 * panel, then highlights one control at a time with a pulsing Kuang texture, a bobbing arrow and a
 * label. Start launches the first step. Update animates the highlight and polls StartCheck flags
 * until the awaited panel exists. Kuang_Click, the public click handler, advances the flow.
 * GuildSteps is the shared counter: each polling block that fires clears its flag and increments
 * it, and Kuang_Click reads it to decide whether to re-arm a flag, open a panel, show the next
 * highlight, or send QUITGUILDTIPS to end the guide.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using InterMsg;

public class GuildTips : MonoBehaviour
{
    /// <summary>
    /// Start sizes this collider to 1.5 times the span between the screen anchors of _UIMsgReceive.
    /// Start disables it when mNewFunctionTipsSpecial is set or for LeaveFB, and Kuang_Click
    /// disables it on the last OpenGuild step.
    /// </summary>
    public BoxCollider BG;

    public UILabel TipsLabel;
    public GameObject StaticArrow;
    public UITexture MovedArrow;
    /// <summary>
    /// Pixels added to or taken from Kuang.width each frame while it pulses. With the default 3,
    /// the Kuang variant goes from 260 down to 194 in 22 frames and back up in 22 more.
    /// </summary>
    public int KuangChangeSpeed = 3;

    /// <summary>
    /// Kuang is the texture that is shown and resized. mKuang and mRound only supply its
    /// mainTexture, which Update copies according to mKuangType whenever Kuang.mainTexture is null.
    /// </summary>
    public UITexture Kuang;
    public UITexture mKuang;
    public UITexture mRound;
    /// <summary>
    /// Holds either "Kuang" or "Round", and StartAnim overwrites it for every highlight. Any other
    /// value matches none of the switches in StartAnim or Update, so the Kuang is neither textured
    /// nor resized.
    /// </summary>
    public string mKuangType = "Kuang";

    /// <summary>
    /// These are the pulse limits for Kuang.width. StartAnim replaces both values in its Kuang and
    /// Round branches, so inspector values stop mattering once a highlight is shown.
    /// </summary>
    public int maxKuangSize = 260;
    public int minKuangSize = 194;

    public UITexture TipsFontBG;

    public XmlDataParse _XmlDataParse;
    public UIMsgReceive _UIMsgReceive;

    /// <summary>
    /// Selects which guide this instance runs. Start reads it once to pick the first action, and
    /// Kuang_Click, StartAnim and some Update steps keep branching on it.
    /// </summary>
    public GuildType mType;

    /// <summary>
    /// Per-frame rise of MovedArrow and per-frame drop of its alpha. With 1.5 and 0.02, the arrow
    /// passes local y 40 after 27 frames (at 40.5) with alpha about 0.46, then snaps back to the
    /// origin at full alpha.
    /// </summary>
    public float ArrowMoveSpeed = 1.5f;
    public float ArrowAlphaSpeed = 0.02f;

    private int QiangHuaCount;
    /// <summary>
    /// Position in the current guide's sequence, starting at 0, and each guide gives the numbers
    /// its own meaning. Fallback branches jump it ahead (to 3, 5 or 6) so that the next click lands
    /// on the guide's closing step.
    /// </summary>
    private int GuildSteps;
    /// <summary>
    /// The Kuang height when its width equals minKuangSize. Update computes the height as width *
    /// KuangHeight / minKuangSize, so the shape keeps its ratio while it pulses.
    /// </summary>
    private int KuangHeight;
    /// <summary>
    /// Pulse direction flags. StartAnim starts with shrinking, and Update swaps the pair when the
    /// width crosses a limit.
    /// </summary>
    private bool KuangSizeup;
    private bool KuangSizedown;
    /// <summary>
    /// Gates the arrow animation and the Kuang pulse in Update. StartAnim sets it and Kuang_Click
    /// clears it.
    /// </summary>
    private bool StartChangeArrow;
    private bool StartChangeKuangSize;
    /// <summary>
    /// Each StartCheck flag arms one polling block in Update. The block waits until its panel
    /// reference on _UIMsgReceive is non-null (and, for some, until its data is loaded), then
    /// clears the flag, advances GuildSteps and shows the next highlight. Kuang_Click re-arms these
    /// flags.
    /// </summary>
    private bool StartCheckSignPanel;
    private bool StartCheckQiangHuaPanel;
    private bool StartCheckEquipPanel;
    private bool StartCheckPortableShop;
    private bool StartCheckLevelGift;
    private bool StartCheckOnLineGift;
    private bool StartCheckSkillPanel;
    private bool StartCheckSpiritPanel;
    private bool StartCheckMountPanel;

    private bool StartCheckBonusPanel;
    private bool StartCheckBonusDepotPanel;

    /// <summary>
    /// While this is true and Temp is set, Update moves Kuang over Temp every frame, so the
    /// highlight follows a target that moves or scrolls.
    /// </summary>
    private bool StartSetPos;
    private Transform Temp;

    /// <summary>
    /// The skill item picked on step 2 of the OpenSkill guide and clicked on step 3. It stays null
    /// when no item qualifies, and that null selects the fallback branch.
    /// </summary>
    private skillItem mSkill;

    /// <summary>
    /// Sets the layer depth and the collider, clears positions, then starts the chosen guide.
    /// Panel-based guides raise a StartCheck flag and ask _UIMsgReceive to open the panel, while
    /// the other guides highlight a control straight away with StartAnim.
    /// </summary>
    void Start()
    {
        // Depth 55 is also the value ShowAnim restores after its wait. LeaveFB lowers it to 5
        // further down.
        _UIMsgReceive.SetDepth(gameObject,55,0);
        if (_UIMsgReceive.mNewFunctionTipsSpecial != null)
        {
            BG.enabled = false;
        }
        // Uses the local positions of the four anchors: the width is (right - left) * 1.5 and the
        // height is (top - down) * 1.5, with a depth of 1.
        BG.size = new Vector3((_UIMsgReceive.rightAnchor.transform.localPosition.x - _UIMsgReceive.leftAnchor.transform.localPosition.x) * 1.5f,
                              (_UIMsgReceive.TopAnchor.transform.localPosition.y - _UIMsgReceive.DownAnchor.transform.localPosition.y) * 1.5f, 1f);
        // Resets the arrow, Kuang and text background to the world origin before the first target
        // is applied.
        StaticArrow.transform.position = Kuang.gameObject.transform.position = TipsFontBG.transform.position = Vector3.zero;
        GuildSteps = 0;

        GarteRel.Msgparam mp = new GarteRel.Msgparam();
        // For panel guides, the flag is raised before the open message, so the Update check is
        // armed whenever the panel appears.
        switch (mType) 
        {
            case GuildTips.GuildType.SignInGuild:
                StartCheckSignPanel = true;
                mp.msgDirection = 1;
                mp.msgType = UIMsgType.SHOW_EVERY_DAY_PANEL;
                _UIMsgReceive.uiToui(mp);
                break;
            case GuildTips.GuildType.QiangHuaGuild:
                StartCheckQiangHuaPanel = true;
                mp.msgType = UIMsgType.SHOWFURNACEPANEL;
                mp.param = 1;
                _UIMsgReceive.uiToui(mp);
                break;
            case GuildTips.GuildType.OneKeySell:
                // OneKeySell, OpenGuild, OpenSkill, OpenSpirit and OpenMount all start by pointing
                // at DieExp. Their first click opens the shortcut bar if needed and moves the
                // highlight to one of its buttons.
                StartAnim(_UIMsgReceive.DieExp.transform, "Top", "点击快捷栏", "Round");
                break;
            case GuildTips.GuildType.LevelGift:
                StartCheckLevelGift = true;
                mp.msgType = UIMsgType.SHOW_FULI_PANEL;
                mp.param = (int)Fuli.Reward_Type.LevelGift;
                _UIMsgReceive.uiToui(mp);
                break;
            case GuildTips.GuildType.OnLineGift:
                StartCheckOnLineGift = true;
                mp.msgType = UIMsgType.SHOW_FULI_PANEL;
                mp.param = (int)Fuli.Reward_Type.OnLineGift;
                _UIMsgReceive.uiToui(mp);
                break;
            // Disables the collider and drops the depth to 5 before pointing left at the leave
            // button on the little map.
            case GuildType.LeaveFB:
                BG.enabled = false;
                _UIMsgReceive.SetDepth(gameObject, 5, 0);
                StartAnim(_UIMsgReceive.littleMap.mLeaveButton.transform, "Left", "点击离开", "Round");
                break;
            case GuildType.OpenGuild:
                StartAnim(_UIMsgReceive.DieExp.transform, "Top", "点击快捷栏", "Round");
                break;
            case GuildType.OpenSkill:
                StartAnim(_UIMsgReceive.DieExp.transform, "Top", "点击快捷栏", "Round");
                break;
            case GuildType.OpenSpirit:
                StartAnim(_UIMsgReceive.DieExp.transform, "Top", "点击快捷栏", "Round"); 
                break;
            case GuildType.OpenMount:
                StartAnim(_UIMsgReceive.DieExp.transform, "Top", "点击快捷栏", "Round");
                break;
            case GuildType.AutoHook:
                StartAnim(_UIMsgReceive.mShortcutBar.mHookButton.transform, "Top", "点击挂机", "Round");
                break;
            // Stops the main target's movement and the hook controller. It calls PickUpMapPanel
            // when ShowRightTop is false, then points down at the BZButton of the right-top icons.
            case GuildType.XunBao:
                DisplayMap.mTarget.StopMove();
                GameMsgReceive mMsgReceive = Global.mGameReceive.GetComponent<GameMsgReceive>();
                mMsgReceive._hookController.StopHook();
                if (!_UIMsgReceive.littleMap.ShowRightTop) 
			    {
				    _UIMsgReceive.littleMap.PickUpMapPanel();
			    }

                StartAnim(_UIMsgReceive.littleMap._RightTopIcon.BZButton.transform, "Down", "点击宝藏", "Round"); 
                break;
        }
    }

    /// <summary>
    /// Runs three animation parts (arrow bob, Kuang pulse, Kuang following its target), then the
    /// polling blocks for each guide. The blocks are independent ifs in a fixed order, so a block
    /// that raises another flag can let a later block fire in the same frame, as treasure step 4
    /// does for the depot.
    /// </summary>
    void Update()
    {
        if (StartChangeArrow)
        {
            if (!StaticArrow.activeSelf)
            {
                StaticArrow.SetActive(true);
            }
            // Arrow loop: the arrow rises by ArrowMoveSpeed and fades by ArrowAlphaSpeed each
            // frame. Once local y passes 40, it resets to the origin at full alpha.
            if (MovedArrow.transform.localPosition.y > 40f)
            {
                MovedArrow.transform.localPosition = Vector3.zero;
                MovedArrow.alpha = 1;
            }
            else
            {
                MovedArrow.transform.localPosition = new Vector3(MovedArrow.transform.localPosition.x,
                                                                 MovedArrow.transform.localPosition.y + ArrowMoveSpeed,
                                                                 MovedArrow.transform.localPosition.z);
                if (MovedArrow.alpha < 0)
                {
                    MovedArrow.alpha = 0;
                }
                else
                {
                    MovedArrow.alpha -= ArrowAlphaSpeed;
                }
            }
        }
        if (StartChangeKuangSize)
        {
            // Kuang_Click clears mainTexture, so the texture is picked again here from mKuangType.
            // This lets consecutive highlights switch between the Kuang and Round looks.
            if (Kuang.mainTexture == null)
            {
                switch (mKuangType) 
                {
                    case "Kuang":
                        Kuang.mainTexture = mKuang.mainTexture;
                        break;
                    case "Round":
                        Kuang.mainTexture = mRound.mainTexture;
                        break;
                }
            }
            if (KuangSizeup)
            {
                switch (mKuangType)
                {
                    case "Kuang":
                        Kuang.width += KuangChangeSpeed;
                        // Integer arithmetic: at width 260 with KuangHeight 81 and minKuangSize
                        // 194, height = 21060 / 194 = 108. At width 194 it is exactly 81.
                        Kuang.height = Kuang.width * KuangHeight / minKuangSize;
                        break;
                    case "Round":
                        // Round keeps width and height equal. Shrinking from 192 in steps of 3, it
                        // reaches 126 rather than 127 before turning, then climbs back to 192.
                        Kuang.width = Kuang.height += KuangChangeSpeed;
                        break;
                }
                // The limit test runs after the resize, so the width can pass a limit by up to
                // KuangChangeSpeed - 1 before it turns.
                if (Kuang.width >= maxKuangSize)
                {
                    KuangSizeup = false;
                    KuangSizedown = true;
                }
            }
            else if (KuangSizedown)
            {
                switch (mKuangType)
                {
                    case"Kuang":
                        Kuang.width -= KuangChangeSpeed;
                        Kuang.height = Kuang.width * KuangHeight / minKuangSize;
                        break;
                    case "Round":
                        Kuang.width = Kuang.height -= KuangChangeSpeed;
                        break;
                }
                if (Kuang.width <= minKuangSize)
                {
                    KuangSizedown = false;
                    KuangSizeup = true;
                }
            }
        }
        // Takes the target's world x and y but keeps the Kuang's own z, then adjusts the result in
        // local space.
        if (StartSetPos&&Temp!=null)
        {
            Kuang.gameObject.transform.position = new Vector3(Temp.position.x, Temp.position.y, Kuang.gameObject.transform.position.z);
            // A target named 10-Close is shifted left and down by half the width and height of the
            // _GamePanelOut sprite. The two-argument Vector3 also sets local z to 0.
            if (Temp.name == "10-Close")
            {
                UISprite mt = _UIMsgReceive._GamePanelOut.GetComponent<UISprite>();
                Kuang.gameObject.transform.localPosition = new Vector3(Kuang.gameObject.transform.localPosition.x - mt.width / 2,Kuang.gameObject.transform.localPosition.y - mt.height / 2);
            }
            else
            {
                // For other targets, local x and y are kept and local z is forced to 0.
                Kuang.gameObject.transform.localPosition = new Vector3(Kuang.gameObject.transform.localPosition.x, Kuang.gameObject.transform.localPosition.y, 0);
            }
        }

        #region  每日签到
        // Sign-in waits for the every-day panel and its GetData flag. Step 1 highlights the claim
        // button if HasCouldLQ is set; otherwise it alerts, jumps GuildSteps to 3 and points at
        // close. Step 2 claims through LingQu_Click and moves to 3, where Kuang_Click ends the
        // guide.
        if (StartCheckSignPanel && _UIMsgReceive.everydayPanel != null)
        {
            EveryDay mEveryDay = _UIMsgReceive.everydayPanel.GetComponent<EveryDay>();
            if (mEveryDay.GetData)
            {
                StartCheckSignPanel = false;
                GuildSteps++;
                switch (GuildSteps)
                {
                    case 1:
                        if (mEveryDay.HasCouldLQ != null)
                        {
                            StartAnim(mEveryDay.LingQuButtonBG.transform.parent, "Top", "点击领取", "Kuang");
                        }
                        else
                        {
                            Global.Alert("您今日已经签到过啦！");
                            GuildSteps = 3;
                            StartAnim(_UIMsgReceive._GamePanelOut.transform, "Down", "点击关闭", "Round");
                        }
                        break;
                    case 2:
                        if (mEveryDay.HasCouldLQ != null)
                        {
                            mEveryDay.LingQu_Click();
                        }
                        GuildSteps++;
                        StartAnim(_UIMsgReceive._GamePanelOut.transform, "Down", "点击关闭", "Round");
                        break;
                }
            }
        }
        #endregion


        #region 炼器:强化预处理
        // Enhancement needs the smelter panel, its ZBQHPanel, and a QiangHua whose It.Item is set.
        // Steps 1 to 3 walk through the stone choice and the button. Steps 4, 5 and 6 each enhance
        // once after checking level and money, so the guide enhances up to three times before
        // pointing at close on step 6.
        if (StartCheckQiangHuaPanel && _UIMsgReceive.smelterPanel != null)
        {
            Smelter mSmelter = _UIMsgReceive.smelterPanel.GetComponent<Smelter>();
            if (mSmelter.ZBQHPanel != null)
            {
                QiangHua mQiangHua = mSmelter.ZBQHPanel.GetComponent<QiangHua>();
                if (mQiangHua != null && mQiangHua.It != null && mQiangHua.It.Item != null)
                {
                    StartCheckQiangHuaPanel = false;
                    GuildSteps++;
                    switch (GuildSteps)
                    {
                        case 1:
                            StartAnim(mQiangHua.BlackStoneTex[0].transform, "Down", "点击强化石", "Round");
                            break;
                        case 2:
                            mQiangHua.ShowStoneClick(1);
                            // GuildTipsPos is treated as 1-based, and values of 0 or below fall
                            // back to the first stone. For example, GuildTipsPos 3 highlights
                            // EightStoneTex[2].
                            int mTimes = 0;
                            if (mQiangHua.GuildTipsPos > 0)
                            {
                                mTimes = mQiangHua.GuildTipsPos - 1;
                            }
                            // ShowAnim lowers the depth to 0 and waits 0.3 seconds before
                            // highlighting.
                            StartCoroutine(ShowAnim(mQiangHua.EightStoneTex[mTimes].transform, "Top", 0.3f, "选择强化石", "Round"));
                            break;
                        case 3:
                            mQiangHua.ShowStoneClick(0);
                            StartCoroutine(ShowAnim(mQiangHua.mQianghuaButtonBg.transform, "Top", 0.3f, "点击强化", "Kuang"));
                            break;
                        case 4:
                        case 5:
                        case 6:
                            // If either check fails, an alert is shown and QUITGUILDTIPS is sent,
                            // ending the guide without another highlight.
                            if (((InterGhost)Global.mInterClient.mMainCharacter).mLevel < mQiangHua.NeededLevel)
                            {
                                Global.Alert("等级不足,无法强化!");
                                GarteRel.Msgparam Mp = new GarteRel.Msgparam();
                                Mp.msgType = UIMsgType.QUITGUILDTIPS;
                                _UIMsgReceive.uiToui(Mp);
                            }
                            else if (((InterGhost)Global.mInterClient.mMainCharacter).mGameMoney +
                                     Global.mInterClient.mMainCharacter.mGameMoneyBind < mQiangHua.NeededGold)
                            {
                                Global.Alert("金币不足,无法强化!");
                                GarteRel.Msgparam Mp = new GarteRel.Msgparam();
                                Mp.msgType = UIMsgType.QUITGUILDTIPS;
                                _UIMsgReceive.uiToui(Mp);
                            }
                            else
                            {
                                mQiangHua.QiangHuaClick();
                                // Steps 4 and 5 point at the enhance button again after 1.5
                                // seconds. Step 6 points at close, and the next click quits.
                                if (GuildSteps == 6)
                                {
                                    StartCoroutine(ShowAnim(_UIMsgReceive._GamePanelOut.transform, "Down", 1.5f, "点击关闭", "Round"));
                                }
                                else
                                {
                                    StartCoroutine(ShowAnim(mQiangHua.mQianghuaButtonBg.transform, "Top", 1.5f, "点击强化", "Kuang"));
                                }
                            }
                            break;
                    }
                }
            }
        }
        #endregion


        #region 随身商店售卖预处理
        // One-key sell: the equip and portable-shop blocks fire as soon as their panel reference
        // exists, without a data flag. The equip block acts only on step 2 (after the backpack
        // click on step 1). The shop block highlights the sell button on step 3 and sells on step
        // 4.
        if (StartCheckEquipPanel && _UIMsgReceive.equipPanel != null)
        {
            Equip mEquip = _UIMsgReceive.equipPanel.GetComponent<Equip>();
            StartCheckEquipPanel = false;
            GuildSteps++;
            switch (GuildSteps)
            {
                case 2:
                    StartAnim(mEquip.PortableButton.transform, "Top", "点击随身商店", "Kuang");
                    break;
            }
            
        }
        if (StartCheckPortableShop && _UIMsgReceive.mPortableShop != null)
        {
            PortableShop mPortableShop = _UIMsgReceive.mPortableShop.GetComponent<PortableShop>();
            StartCheckPortableShop = false;
            GuildSteps++;
            switch (GuildSteps)
            {
                case 3:
                    StartAnim(mPortableShop.OneKeySellButton.transform, "Top", "点击一键出售", "Kuang");
                    break;
                // Sells and points at close; Kuang_Click sends QUITGUILDTIPS on step 4.
                case 4:
                    mPortableShop.Sell();
                    StartAnim(_UIMsgReceive._GamePanelOut.transform, "Down", "点击关闭", "Round");
                    break;
            }
        }
        #endregion

        #region 等级礼包预处理
        // The level gift block has the same shape as sign-in. Its fallback adds 2 so step 1
        // becomes 3, and claiming goes through HasCouldLQ.LingQu.
        if (StartCheckLevelGift && _UIMsgReceive.fuliPanel!=null)
        {
            Fuli mFuli = _UIMsgReceive.fuliPanel.GetComponent<Fuli>();
            if (mFuli.GetData)
            {
                StartCheckLevelGift = false;
                GuildSteps++;
                switch (GuildSteps)
                {
                    case 1:
                        if (mFuli.HasCouldLQ != null)
                        {
                            StartAnim(mFuli.HasCouldLQ.LQButtonBG.transform.parent, "Top", "点击领取", "Kuang");
                        }
                        else
                        {
                            Global.Alert("没有可领取的等级礼包！");
                            GuildSteps += 2;
                            StartAnim(_UIMsgReceive._GamePanelOut.transform, "Down", "点击关闭", "Round");
                        }
                        break;
                    case 2:
                        if (mFuli.HasCouldLQ != null)
                        {
                            mFuli.HasCouldLQ.LingQu();
                        }
                        GuildSteps++;
                        StartAnim(_UIMsgReceive._GamePanelOut.transform, "Down", "点击关闭", "Round");
                        break;
                }
            }
        }
        #endregion

        #region 在线礼包预处理
        // The online gift block matches the level gift block except for the alert text and the
        // OnLineLinQu call. Both read the same fuliPanel, and Start picks the gift kind through
        // the message param.
        if (StartCheckOnLineGift && _UIMsgReceive.fuliPanel != null)
        {
            Fuli mFuli = _UIMsgReceive.fuliPanel.GetComponent<Fuli>();
            if (mFuli.GetData)
            {
                StartCheckOnLineGift = false;
                GuildSteps++;
                switch (GuildSteps)
                {
                    case 1:
                        if (mFuli.HasCouldLQ != null)
                        {
                            StartAnim(mFuli.HasCouldLQ.LQButtonBG.transform.parent, "Top", "点击领取", "Kuang");
                        }
                        else
                        {
                            Global.Alert("没有可领取的在线礼包！");
                            GuildSteps += 2;
                            StartAnim(_UIMsgReceive._GamePanelOut.transform, "Down", "点击关闭", "Round");
                        }
                        break;
                    case 2:
                        if (mFuli.HasCouldLQ != null)
                        {
                            mFuli.HasCouldLQ.OnLineLinQu();
                        }
                        GuildSteps++;
                        StartAnim(_UIMsgReceive._GamePanelOut.transform, "Down", "点击关闭", "Round");
                        break;
                }
            }
        }
        #endregion

        #region 技能预处理
        // Skill waits for the skill panel's GetData. Step 2 picks a skill and scrolls to it, step
        // 3 selects it and points at equip, step 4 equips it onto the rotary, and step 5 clicks
        // the first rotary button and points at close.
        if (StartCheckSkillPanel&&_UIMsgReceive.skillPanel!=null)
        {
            Skill mSkillPanel = _UIMsgReceive.skillPanel.GetComponent<Skill>();
            if (mSkillPanel.GetData)
            {
                StartCheckSkillPanel = false;
                GuildSteps++;
                switch (GuildSteps)
                {
                    case 2:
                        // Takes the first item that is active, has skill type 0, and whose ID is
                        // neither 100 nor 800. The break stops the scan at that item.
                        for (int i = 0; i < mSkillPanel.ItemArr.Count; i++)
                        {
                            if (mSkillPanel.ItemArr[i].mSkillDetail.mSkillType == 0 && mSkillPanel.ItemArr[i].mSkillDetail.mSkillID != 100
                                && mSkillPanel.ItemArr[i].mSkillDetail.mSkillID != 800
                                && mSkillPanel.ItemArr[i].mSkillDetail.mIsActive)
                            {
                                mSkill = mSkillPanel.ItemArr[i];
                                int mTemp =1;
                                // The item's list position is read from the part of its name
                                // before the first '_'.
                                int.TryParse(mSkill.name.Split('_')[0], out mTemp);
                                // Scroll value for that position: the first item, or a list of
                                // fewer than 6 items, scrolls to 0. A position within the last 5
                                // scrolls to 1, and anything else is linear in between. For
                                // example, 10 items at position 3 give 1/5 * 2 = 0.4, and position
                                // 7 exceeds 10 - 5, giving 1.
                                if (mTemp == 1 || mSkillPanel.ItemArr.Count < 6)
                                {
                                    mSkillPanel.mScroll.value = 0f;
                                }
                                else if (mTemp > mSkillPanel.ItemArr.Count - 5)
                                {
                                    mSkillPanel.mScroll.value = 1f;
                                }
                                else
                                {
                                    mSkillPanel.mScroll.value = 1f / (mSkillPanel.ItemArr.Count - 5) * (mTemp - 1);
                                }
                                // StartAnim runs after 0.25 seconds. With OpenSkill on step 2 it
                                // uses the wide Kuang, 594 wide and 594 * 106 / 528 = 119 high.
                                StartCoroutine(ShowAnim(mSkillPanel.ItemArr[i].transform, "Top", 0.25f, "选择主动技能", "Kuang"));
                                break;
                            }
                        }
                        // When no item matched, it alerts, adds 3 to reach step 5, and points at
                        // close so the next click quits.
                        if (mSkill == null)
                        {
                            Global.Alert("没有可装备的技能！");
                            GuildSteps += 3;
                            StartAnim(_UIMsgReceive._GamePanelOut.transform, "Down", "点击关闭", "Round");
                        }
                        break;
                    case 3:
                        mSkillPanel.ClickSkill(mSkill.transform, mSkill.mSkillDetail);
                        StartAnim(mSkillPanel.mCurSkillOtherButtonSprite.transform, "Top", "点击装备", "Kuang");
                        break;
                    case 4:
                        #region 技能按钮回复原位
                        // Rotates the rotary with Up when RotaryStatus is 2 and with Down when it
                        // is 3. Other values are left alone before FitOutSkill.
                        switch (_UIMsgReceive.Rotary.RotaryStatus)
                        {
                            case 2:
                                _UIMsgReceive.Rotary.rotary("Up");
                                break;
                            case 3:
                                _UIMsgReceive.Rotary.rotary("Down");
                                break;
                        }
                        #endregion
                        mSkillPanel.FitOutSkill();
                        StartAnim(_UIMsgReceive.Rotary.ButtonTrans[0].transform, "Top", "装备技能", "Round");
                        break;
                    case 5:
                        #region 技能按钮回复原位
                        // Clicks the first rotary button through its RotaryButton component, then
                        // calls enterSkillSelect.
                        RotaryButton mRotaryButton;
                        mRotaryButton = _UIMsgReceive.Rotary.ButtonTrans[0].GetComponent<RotaryButton>();
                        mRotaryButton.OnClick();
                        #endregion
                        mSkillPanel.enterSkillSelect();
                        StartAnim(_UIMsgReceive._GamePanelOut.transform, "Down", "点击关闭", "Round");
                        break;
                }
            }
        }
        #endregion

        #region 元神预处理
        // Spirit fires once the panel has a Spirit component. Step 2 points at gongjibg, step 3 at
        // LevelUpButton, and step 4 sends IconTalk and points at close.
        if (StartCheckSpiritPanel && _UIMsgReceive.spiritPanel != null)
        {
            Spirit mSpiritPanel = _UIMsgReceive.spiritPanel.GetComponent<Spirit>();
            if (mSpiritPanel != null)
            {
                StartCheckSpiritPanel = false;
                GuildSteps++;
                switch (GuildSteps)
                {
                    case 2:
                        StartAnim(mSpiritPanel.gongjibg.transform, "Top", "选择攻击境界", "Round");
                        break;
                    case 3:
                        StartAnim(mSpiritPanel.LevelUpButton, "Top", "点击提升按钮", "Kuang");
                        break;
                    case 4:
                        Global.mInterClient.IconTalk("ys", string.Empty, "key");
                        StartAnim(_UIMsgReceive._GamePanelOut.transform, "Down", "点击关闭", "Round");
                        break;
                }
            }
        }
        #endregion

        #region 坐骑预处理
        // Mount: step 2 points at the slider, and step 3 calls OneKeyUp and re-raises the flag so
        // polling continues. While isOneKeyUping is true, the default case re-arms each frame and
        // GuildSteps keeps rising. For that reason, both here and in Kuang_Click, the last step is
        // a default case rather than a fixed number.
        if (StartCheckMountPanel && _UIMsgReceive.MountPanel != null)
        {
            Mount mMount = _UIMsgReceive.MountPanel.GetComponent<Mount>();
            if (mMount != null)
            {
                StartCheckMountPanel = false;
                GuildSteps++;
                switch (GuildSteps)
                {
                    case 2:
                        StartAnim(mMount.mUISlider.transform, "Top", "点击一键提升", "Kuang");
                        break;
                    case 3:
                        mMount.OneKeyUp();
                        StartCheckMountPanel = true;
                        break;
                    default:
                        if (mMount.isOneKeyUping)
                        {
                            StartCheckMountPanel = true;
                        }
                        else
                        {
                            StartCheckMountPanel = false;
                            StartAnim(_UIMsgReceive._GamePanelOut.transform, "Down", "点击关闭", "Round");
                        }
                        break;
                }
            }
        }
        #endregion

        #region 寻宝预处理
        // Treasure: step 1 points at the single dig option with the tall Kuang. Step 2 digs if
        // mDigNum reaches NeedDigNum, or else alerts and jumps to 6 so the close click quits. Step
        // 3 points at the depot button, and step 4 opens the depot and arms the depot block.
        if (StartCheckBonusPanel && _UIMsgReceive.bonusPanel != null)
        {
            TreasureDig mBonusPanel = _UIMsgReceive.bonusPanel.GetComponent<TreasureDig>();
            if (mBonusPanel != null)
            {
                StartCheckBonusPanel = false;
                GuildSteps++;
                switch (GuildSteps)
                {
                    case 1:
                        StartAnim(mBonusPanel.OneDigType.transform.parent, "Top", "点击寻宝", "Kuang");
                        break;
                    case 2:
                        if (mBonusPanel.mDigNum >= mBonusPanel.NeedDigNum)
                        {
                            mBonusPanel.One_Treasure();
                            // Close is highlighted after a 2 second wait.
                            StartCoroutine(ShowAnim(_UIMsgReceive._GamePanelOut.transform, "Down", 2f, "点击关闭", "Round"));
                        }
                        else
                        {
                            Global.Alert("洛阳铲不足，以后再来吧");
                            GuildSteps = 6;
                            StartAnim(_UIMsgReceive._GamePanelOut.transform, "Down", "点击关闭", "Round");
                        }
                        break;
                    case 3:
                        StartAnim(mBonusPanel.mDepotButton, "Top", "点击仓库", "Round");
                        break;
                    case 4:
                        mBonusPanel.BounsDepot();
                        StartCheckBonusDepotPanel = true;
                        break;
                }
            }
        }

        // Depot: step 5 points at the take-all button, and step 6 takes the items and points at
        // close. Because this block runs after the treasure block, a depot reference that already
        // exists is picked up in the same frame that step 4 arms it.
        if (StartCheckBonusDepotPanel && _UIMsgReceive.mBonusDepot != null)
        {
            StartCheckBonusDepotPanel = false;
            GuildSteps++;
            switch (GuildSteps)
            {
                case 5:
                    StartAnim(_UIMsgReceive.mBonusDepot.PutAllToEquipButton.transform, "Top", "点击取出", "Kuang");
                    break;
                case 6:
                    _UIMsgReceive.mBonusDepot.GetBonusItem();
                    StartAnim(_UIMsgReceive._GamePanelOut.transform, "Down", "点击关闭", "Round");
                    break;
            }
            
        }
        #endregion
    }

    /// <summary>
    /// 开始动画
    /// </summary>
    private void StartAnim(Transform mTran, string ArrowDirect, string Desp = "", string KuangType = "Kuang") 
    {
        // Highlights mTran. It resets the moving arrow, makes Temp the target that Update follows,
        // sizes the Kuang for KuangType, and places the static arrow and text background for
        // ArrowDirect. It then restarts the pulse from the largest size and sets the label. Its
        // size choices read mType and GuildSteps as they stand when it runs, and every caller here
        // advances GuildSteps before calling it.
        MovedArrow.transform.localPosition = Vector3.zero;
        MovedArrow.alpha = 1;

        Temp = mTran;
        StartSetPos = true;

        mKuangType = KuangType;
        switch (KuangType)
        {
            case "Kuang":
                // There are two special sizes, both with a 22-pixel border: OpenSkill on step 2,
                // and XunBao on step 1, which is 240 wide and 240 * 300 / 200 = 360 high.
                // Everything else uses 260/194/81 with no border.
                if (mType == GuildType.OpenSkill && GuildSteps == 2)
                {
                    maxKuangSize = 594;
                    minKuangSize = 528;
                    KuangHeight = 106;
                    Kuang.border = new Vector4(22, 22, 22, 22);
                }
                else if (mType == GuildType.XunBao && GuildSteps == 1)
                {
                    maxKuangSize = 240;
                    minKuangSize = 200;
                    KuangHeight = 300;
                    Kuang.border = new Vector4(22, 22, 22, 22);
                }
                else
                {
                    maxKuangSize = 260;
                    minKuangSize = 194;
                    KuangHeight = 81;
                    Kuang.border = new Vector4(0, 0, 0, 0);
                }
                // Starts at the maximum width; Update shrinks it first because KuangSizedown is
                // set below.
                Kuang.width = maxKuangSize;
                Kuang.height = Kuang.width * KuangHeight / minKuangSize;
                // Only Top and Down are handled for Kuang. Any other direction leaves the arrow
                // and text background where the previous highlight put them.
                switch (ArrowDirect)
                {
                    case "Top":
                        // The taller XunBao box moves the arrow up to 225 instead of 125.
                        if (mType == GuildType.XunBao && GuildSteps == 1)
                        {
                            StaticArrow.transform.localPosition = new Vector3(0f, 225f, 0f);
                        }
                        else
                        {
                            StaticArrow.transform.localPosition = new Vector3(0f, 125f, 0f);
                        }
                        StaticArrow.transform.eulerAngles = new Vector3(0f, 0f, 180);

                        TipsFontBG.transform.localPosition = new Vector3(0, -80f, 0f);
                        break;
                    case "Down":
                        StaticArrow.transform.localPosition = new Vector3(0f, -125f, 0f);
                        StaticArrow.transform.eulerAngles = new Vector3(0f, 0f, 0f);

                        TipsFontBG.transform.localPosition = new Vector3(0, 80f, 0f);
                        break;
                }
                break;
            // Round is always square, shrinking from 192 toward 127, and does not use KuangHeight.
            case "Round":
                maxKuangSize = 192;
                minKuangSize = 127;
                Kuang.width = Kuang.height = maxKuangSize;
                switch (ArrowDirect)
                {
                    case "Top":
                        StaticArrow.transform.localPosition = new Vector3(0f, 145f, 0f);
                        StaticArrow.transform.eulerAngles = new Vector3(0f, 0f, 180);
                        TipsFontBG.transform.localPosition = new Vector3(0, -100f, 0f);
                        break;
                    case "Down":
                        StaticArrow.transform.localPosition = new Vector3( 0f, -145f, 0f);
                        StaticArrow.transform.eulerAngles = new Vector3(0f, 0f, 0f);
                        TipsFontBG.transform.localPosition = new Vector3(0, 100f, 0f);
                        break;
                    // Left places the arrow at x -130 turned -90 degrees. Only the Round branch
                    // handles it, which is how LeaveFB calls it.
                    case "Left":
                        StaticArrow.transform.localPosition = new Vector3(-130f, 0f, 0f);
                        StaticArrow.transform.eulerAngles = new Vector3(0f, 0f, -90f);
                        TipsFontBG.transform.localPosition = new Vector3(0, 100f, 0f);
                        break;
                }
                break;
        }
        
        // Both animations restart only after the new limits and sizes are set, so the first Update
        // frame works from them.
        StartChangeArrow = StartChangeKuangSize = true;
        KuangSizeup = false;
        KuangSizedown = true;
        // An empty Desp keeps the previous label text. The label's parent is shown only for XunBao
        // and is hidden for every other guide.
        if (!string.IsNullOrEmpty(Desp))
        {
            TipsLabel.text = Desp;
            if (mType == GuildType.XunBao)
            {
                TipsLabel.transform.parent.gameObject.SetActive(true);
            }
            else
            {
                TipsLabel.transform.parent.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Delayed StartAnim: drops the layer depth to 0 for the wait, restores 55, then highlights.
    /// Callers use it right after an action such as a stone pick, an enhancement, a dig or a
    /// scroll.
    /// </summary>
    private IEnumerator ShowAnim(Transform mTran, string ArrowDirect,float time, string Desp = "", string KuangType = "Kuang")
    {
        _UIMsgReceive.SetDepth(gameObject, 0, 0);
        yield return new WaitForSeconds(time);
        _UIMsgReceive.SetDepth(gameObject, 55, 0);
        StartAnim(mTran, ArrowDirect, Desp, KuangType);
    }

    /// <summary>
    /// Stops and hides the current highlight, then advances the active guide. Depending on
    /// GuildSteps, it re-arms a StartCheck flag, opens a panel, shows the next highlight directly,
    /// or sends QUITGUILDTIPS on that guide's last step.
    /// </summary>
    public void Kuang_Click()
    {
        KuangSizedown =KuangSizeup =StartChangeKuangSize = StartChangeArrow = false;
        // Clearing the texture makes Update pick it again from mKuangType for the next highlight.
        Kuang.mainTexture = null;
        StaticArrow.SetActive(false);
        TipsFontBG.gameObject.SetActive(false);
        TipsFontBG.transform.position = Kuang.gameObject.transform.position = Vector3.zero;
        // Stops Update from moving Kuang back onto the old target.
        StartSetPos = false;
        Global.OpenCloseSound();
        GarteRel.Msgparam mp = new GarteRel.Msgparam();
        switch (mType)
        {
            
            case GuildTips.GuildType.SignInGuild:
                switch (GuildSteps)
                {
                    case 1:
                    case 2:
                        StartCheckSignPanel = true;
                        break;
                    case 3:
                        mp.msgType = UIMsgType.QUITGUILDTIPS;
                        _UIMsgReceive.uiToui(mp);
                        break;
                }
                break;
            case GuildTips.GuildType.QiangHuaGuild:
                switch (GuildSteps)
                {
                    case 1:
                    case 2:
                    case 3:
                    case 4:
                    case 5:
                        StartCheckQiangHuaPanel = true;
                        break;
                    case 6:
                        mp.msgType = UIMsgType.QUITGUILDTIPS;
                        _UIMsgReceive.uiToui(mp);
                        break;
                }
                break;
            case GuildTips.GuildType.OneKeySell:
                switch (GuildSteps)
                {
                    case 0:
                        // Sends SHORTCUTBAR with direction 0 only while PanelStatus is 0; in
                        // either case it then points at ItemButton[1].
                        if (ShortcutBarController.PanelStatus == 0)
                        {
                            mp.msgType = UIMsgType.SHORTCUTBAR;
                            mp.msgDirection = 0;
                            _UIMsgReceive.uiToui(mp);
                        }

                        GuildSteps++;
                        StartAnim(_UIMsgReceive.mShortcutBar.ItemButton[1].transform, "Top", "点击背包", "Round");
                        break;
                    case 1:
                        StartCheckEquipPanel = true;
                        mp.msgType = UIMsgType.SHOWEQUIPPANEL;
                        _UIMsgReceive.uiToui(mp);
                        break;
                    case 2:
                        StartCheckPortableShop = true;
                        mp.msgType = UIMsgType.SHOW_PORTABLE_SHOP;
                        // This step goes through Global.mUIReceive.SendMessage rather than calling
                        // uiToui directly. Unity's SendMessage calls every uiToui method on that
                        // object's components by name.
                        Global.mUIReceive.SendMessage("uiToui", mp);
                        break;
                    // Step 3 only re-arms the shop block, whose step 4 sells and points at close.
                    case 3:
                        StartCheckPortableShop = true;
                        break;
                    case 4:
                        mp.msgType = UIMsgType.QUITGUILDTIPS;
                        _UIMsgReceive.uiToui(mp);
                        break;
                }
                break;
            case GuildTips.GuildType.LevelGift:
                switch (GuildSteps)
                {
                    case 1:
                    case 2:
                        StartCheckLevelGift = true;
                        break;
                    case 3:
                        mp.msgType = UIMsgType.QUITGUILDTIPS;
                        _UIMsgReceive.uiToui(mp);
                        break;
                }
                break;
            case GuildTips.GuildType.OnLineGift:
                switch (GuildSteps)
                {
                    case 1:
                    case 2:
                        StartCheckOnLineGift = true;
                        break;
                    case 3:
                        mp.msgType = UIMsgType.QUITGUILDTIPS;
                        _UIMsgReceive.uiToui(mp);
                        break;
                }
                break;
            // LeaveFB: the first click shows the leave prompt, moves this panel to sorting layer
            // Layer 3, and points at the prompt's 2_Commit child. The second click calls
            // SureLeaveFB. This guide sends no QUITGUILDTIPS.
            case GuildTips.GuildType.LeaveFB:
                switch (GuildSteps)
                {
                    case 0:
                        GuildSteps++;
                        _UIMsgReceive.littleMap.mLeaveTips.SetActive(true);
                        this.transform.GetComponent<UIPanel>().sortingLayerName = "Layer 3";
                        StartAnim(_UIMsgReceive.littleMap.mLeaveTips.transform.FindChild("2_Commit"), "Down", "点击确定", "Kuang");
                        break;
                    case 1:
                        _UIMsgReceive.littleMap.SureLeaveFB();
                        break;
                }
                break;
            case GuildType.OpenGuild:
                switch (GuildSteps)
                {
                    case 0:
                        if (ShortcutBarController.PanelStatus == 0)
                        {
                            mp.msgType = UIMsgType.SHORTCUTBAR;
                            mp.msgDirection = 0;
                            _UIMsgReceive.uiToui(mp);
                        }

                        GuildSteps++;
                        StartAnim(_UIMsgReceive.mShortcutBar.ItemButton[4].transform, "Top", "点击公会", "Round");
                        break;
                    case 1:
                        // OpenGuild ends by disabling the collider and opening the guild panel,
                        // and it has no later step.
                        BG.enabled = false;
                        mp.msgType = UIMsgType.SHOW_GUILD_PANEL;
                        _UIMsgReceive.uiToui(mp);
                        break;
                }
                break;
            // Steps 2 to 4 only re-arm the skill block. Step 5 is reached either normally or
            // through the +3 jump when no skill qualifies.
            case GuildType.OpenSkill:
                switch (GuildSteps)
                {
                    case 0:
                        if (ShortcutBarController.PanelStatus == 0)
                        {
                            mp.msgType = UIMsgType.SHORTCUTBAR;
                            mp.msgDirection = 0;
                            _UIMsgReceive.uiToui(mp);
                        }

                        GuildSteps++;
                        StartAnim(_UIMsgReceive.mShortcutBar.ItemButton[2].transform, "Top", "点击技能", "Round");
                        break;
                    case 1:
                        StartCheckSkillPanel = true;
                        mp.msgType = UIMsgType.SHOW_SKILL_PANEL;
                        _UIMsgReceive.uiToui(mp);
                        break;
                    case 2:
                    case 3:
                    case 4:
                        StartCheckSkillPanel = true;
                        break;
                    case 5:
                        mp.msgType = UIMsgType.QUITGUILDTIPS;
                        _UIMsgReceive.uiToui(mp);
                        break;
                }
                break;
            case GuildType.OpenSpirit:
                switch (GuildSteps)
                {
                    case 0:
                        if (ShortcutBarController.PanelStatus == 0)
                        {
                            mp.msgType = UIMsgType.SHORTCUTBAR;
                            mp.msgDirection = 0;
                            _UIMsgReceive.uiToui(mp);
                        }

                        GuildSteps++;
                        StartAnim(_UIMsgReceive.mShortcutBar.ItemButton[10].transform, "Top", "点击元神", "Round");
                        break;
                    case 1:
                        StartCheckSpiritPanel = true;
                        mp.msgType = UIMsgType.SHOW_SPIRIT_PANEL;
                        _UIMsgReceive.uiToui(mp);
                        break;
                    case 2:
                    case 3:
                        StartCheckSpiritPanel = true;
                        break;
                    case 4:
                        mp.msgType = UIMsgType.QUITGUILDTIPS;
                        _UIMsgReceive.uiToui(mp);
                        break;
                }
                break;
            // Step 1 asks for the mount panel through IconTalk rather than a uiToui message.
            case GuildType.OpenMount:
                switch (GuildSteps)
                {
                    case 0:
                        if (ShortcutBarController.PanelStatus == 0)
                        {
                            mp.msgType = UIMsgType.SHORTCUTBAR;
                            mp.msgDirection = 0;
                            _UIMsgReceive.uiToui(mp);
                        }
                        GuildSteps++;
                        StartAnim(_UIMsgReceive.mShortcutBar.ItemButton[9].transform, "Top", "点击坐骑", "Round");
                        break;
                    case 1:
                        StartCheckMountPanel = true;
                        Global.mInterClient.IconTalk("MountSystem", string.Empty, "100");
                        break;
                    case 2:
                        StartCheckMountPanel = true;
                        break;
                    // The default case catches any step from 3 upward, because GuildSteps keeps
                    // climbing while the one-key upgrade runs.
                    default:
                        mp.msgType = UIMsgType.QUITGUILDTIPS;
                        _UIMsgReceive.uiToui(mp);
                        break;
                }
                break;
            case GuildType.AutoHook:
                mp.msgType = UIMsgType.QUITGUILDTIPS;
                _UIMsgReceive.uiToui(mp);
                break;
            // XunBao: the click on step 2 sends CLOSEBONUS and still re-arms the bonus block,
            // which on step 3 needs bonusPanel to stay non-null before it points at the depot
            // button. Step 4 has no case because the depot block follows without a click.
            case GuildType.XunBao:
                switch (GuildSteps)
                {
                    case 0:
                        mp.msgType = UIMsgType.OPENBONUS;
                        _UIMsgReceive.uiToui(mp);
                        StartCheckBonusPanel = true;
                        break;
                    case 1:
                    case 3:
                        StartCheckBonusPanel = true;
                        break;
                    case 2:
                        mp.msgType = UIMsgType.CLOSEBONUS;
                        _UIMsgReceive.uiToui(mp);
                        StartCheckBonusPanel = true;
                        break;
                    case 5:
                        StartCheckBonusDepotPanel = true;
                        break;
                    case 6:
                        mp.msgType = UIMsgType.QUITGUILDTIPS;
                        _UIMsgReceive.uiToui(mp);
                        break;
                }
                break;
        }
    }

    /// <summary>
    /// Unity serializes mType by its integer value, so inserting or reordering members changes
    /// which guide existing scene objects run.
    /// </summary>
    public enum GuildType
    {
        SignInGuild,
        QiangHuaGuild,
        OneKeySell,
        LevelGift,
        OnLineGift,
        LeaveFB,
        OpenGuild,
        OpenSkill,
        OpenSpirit,
        OpenMount,
        AutoHook,
        XunBao
    }
}
