/*
 * Builds UI panels from loaded prefabs. Each loader has the (prefab, param) shape of an
 * AssetInfo.loadAssetBundleComplete callback, as loadLogin shows when it passes loadLoading to
 * loadAssetBundle. Most loaders first check an open flag, and often that UIPanelState equals a
 * matching constant; all but loadTaskTips also require the field that holds their panel to be
 * null, so a repeated callback does nothing while that panel exists. The new object is parented
 * under a container such as BGController, Windows or Login, its local scale and position are
 * reset, and param is cast to what the panel's component expects. The login-flow loaders close one
 * another's panels through ClosePanel and restart the login sound through PlayDengLuSound.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class UIMsgReceive : MonoBehaviour
{
    private void loadEightDiagrams(UnityEngine.Object prefab, object param)
    {
        // The prefab is used only when all three conditions hold: the state is EIGHTDIAGRAMS, the
        // open flag is set and no instance exists yet. Otherwise the loaded prefab is dropped, so
        // a late or repeated callback cannot stack a second panel.
        if ((UIPanelState == EIGHTDIAGRAMS) && eightDiagramsOpenFlag && (eightDiagramsPanel == null))
        {
            this.eightDiagramsPanel = (GameObject)UnityEngine.Object.Instantiate(prefab);
            Global.UIOpenSound();
            // Setting transform.parent keeps the object's world transform, so the local scale and
            // position are set explicitly right after reparenting. Here the panel is placed at a
            // fixed local offset of -17 on y inside BGController.
            this.eightDiagramsPanel.transform.parent = this.BGController.transform;
            this.eightDiagramsPanel.transform.localScale = Vector3.one;
            this.eightDiagramsPanel.transform.localPosition = new Vector3(0f, -17f, 0f);
            this.JiaZai.SetActive(false);
            this._GamePanelOut.OutTarget = GamePanelOut.PanelName.QUITEIGHTDIAGRAMSPANEL;
            EightDiagrams component = this.eightDiagramsPanel.GetComponent<EightDiagrams>();
            component.mItemTipPanel = this.itemTipPanel;
            component.UpdateUI();
            // param is unboxed straight to int, so it must be a boxed int. A null param throws
            // NullReferenceException and any other boxed type throws InvalidCastException, after
            // the panel has already been instantiated.
            component.mFromID = (int) param;
        }
    }

    private void loadImperialHegemony(UnityEngine.Object prefab, object param)
    {
        // Same guard pattern as loadEightDiagrams, keyed on IMPERIALHEGEMONY and
        // impHegemonyOpenFlag.
        if ((UIPanelState == IMPERIALHEGEMONY) && impHegemonyOpenFlag && (impHegemonyPanel == null))
        {
            this.impHegemonyPanel = (GameObject)UnityEngine.Object.Instantiate(prefab);
            Global.UIOpenSound();
            this.impHegemonyPanel.transform.parent = this.BGController.transform;
            this.impHegemonyPanel.transform.localScale = Vector3.one;
            this.impHegemonyPanel.transform.localPosition = new Vector3(0f, -35f, 0f);
            this.JiaZai.SetActive(false);
            this._GamePanelOut.OutTarget = GamePanelOut.PanelName.QUITIMPERIALHEGEMONYPANEL;
            ImperialHegemony component = this.impHegemonyPanel.GetComponent<ImperialHegemony>();
            component.RequestUIRefresh();
            component.mFromID = (int) param;
            // The same id goes to the quit target as a decimal string, so a param of 7 gives
            // mFromID 7 and quitMsgParam "7".
            this._GamePanelOut.quitMsgParam = ((int) param).ToString();
        }
    }

    private void loadTEAM(UnityEngine.Object prefab, object param)
    {
        // UIPanelState is compared with the literal 3 here rather than a named constant, so a
        // change to that numbering has to be made here too.
        if (((UIPanelState == 3) && TeamopenFlag) && (teamPanel == null))
        {
            this.teamPanel = (GameObject)UnityEngine.Object.Instantiate(prefab);
            Global.UIOpenSound();
            this.teamPanel.transform.parent = this.BGController.transform;
            this.teamPanel.transform.localScale = Vector3.one;
            this.teamPanel.transform.localPosition = Vector3.zero;
            this.JiaZai.SetActive(false);
            Team component = this.teamPanel.GetComponent<Team>();
            component.setInfoData();
            component.setStaData();
        }
    }

    public void loadTEAMINVITE(UnityEngine.Object prefab, object param)
    {
        // There is no UIPanelState check, so the invite window can open over whatever panel is
        // current. It is parented under Windows, not BGController.
        if (TeamInviteopenFlag && (teaminvitePanel == null))
        {
            this.teaminvitePanel = (GameObject)UnityEngine.Object.Instantiate(prefab);
            this.teaminvitePanel.transform.parent = this.Windows.transform;
            this.teaminvitePanel.transform.localScale = Vector3.one;
            this.teaminvitePanel.transform.localPosition = Vector3.zero;
            this.JiaZai.SetActive(false);
            this.SetDepth(this.teaminvitePanel, REGISTER, 0);
            TeamInvite component = this.teaminvitePanel.GetComponent<TeamInvite>();
            // param is passed through uncast, so TeamInvite.setData decides how to read it.
            component.setData(param);
        }
    }

    private void loadTEAMREQ(UnityEngine.Object prefab, object param)
    {
        // Mirrors loadTEAMINVITE: it uses the flag and null check only, the Windows parent, and
        // the same SetDepth arguments.
        if (TeamReqopenFlag && (teamreqPanel == null))
        {
            this.teamreqPanel = (GameObject)UnityEngine.Object.Instantiate(prefab);
            this.teamreqPanel.transform.parent = this.Windows.transform;
            this.teamreqPanel.transform.localScale = Vector3.one;
            this.teamreqPanel.transform.localPosition = Vector3.zero;
            this.JiaZai.SetActive(false);
            this.SetDepth(this.teamreqPanel, REGISTER, 0);
            TeamReq component = this.teamreqPanel.GetComponent<TeamReq>();
            component.setData(param);
        }
    }

    private void loadTOAST(UnityEngine.Object prefab, object param)
    {
        if (((UIPanelState == TOAST) && ToastopenFlag) && (toastPanel == null))
        {
            this.toastPanel = (GameObject)UnityEngine.Object.Instantiate(prefab);
            Global.UIOpenSound();
            this.toastPanel.transform.parent = this.BGController.transform;
            this.toastPanel.transform.localScale = Vector3.one;
            this.toastPanel.transform.localPosition = new Vector3(0f, -16.5f, 0f);
            this.JiaZai.SetActive(false);
            this.SetDepth(this.toastPanel, SET, 0);
            // param must be a Dictionary<object, object> holding a string under "msg" and a boxed
            // uint under "srcid". A missing key throws KeyNotFoundException. A boxed int under
            // "srcid" fails the (uint) unbox even if its value is positive.
            Dictionary<object, object> dictionary = (Dictionary<object, object>) param;
            Toast component = this.toastPanel.GetComponent<Toast>();
            component.setData((string) dictionary["msg"], (uint) dictionary["srcid"]);
        }
    }

    private void loadMALL(UnityEngine.Object prefab, object param)
    {
        // UIPanelState is compared with the literal 9 for the mall.
        if (((UIPanelState == 9) && MallopenFlag) && (mallPanel == null))
        {
            this.mallPanel = (GameObject)UnityEngine.Object.Instantiate(prefab);
            Global.UIOpenSound();
            this.mallPanel.transform.parent = this.Windows.transform;
            this.mallPanel.transform.localScale = Vector3.one;
            this.mallPanel.transform.localPosition = Vector3.zero;
            this.SetDepth(this.mallPanel, SET, 0);
            Mall component = this.mallPanel.GetComponent<Mall>();
            // The back-reference is given to Mall before OpenMall and RecieveCommmessage run, so
            // both calls can already reach this receiver. param is forwarded uncast.
            component.SetUIMsgRec(this);
            component.OpenMall();
            component.RecieveCommmessage(param);
        }
    }

    private void loadSmelter(UnityEngine.Object prefab, object param)
    {
        if (((UIPanelState == 6) && SmelteropenFlag) && (smelterPanel == null))
        {
            this.smelterPanel = (GameObject)UnityEngine.Object.Instantiate(prefab);
            Global.UIOpenSound();
            this.smelterPanel.transform.parent = this.BGController.transform;
            this.smelterPanel.transform.localScale = Vector3.one;
            this.smelterPanel.transform.localPosition = new Vector3(0f, -20f, 0f);
            Smelter component = this.smelterPanel.GetComponent<Smelter>();
            // param must be a GarteRel.Msgparam. Its param member is cast to int and becomes
            // AutoOpenState on the Smelter component.
            component.AutoOpenState = (int) ((GarteRel.Msgparam) param).param;
            this.JiaZai.SetActive(false);
        }
    }

    private void loadSmelterTips(UnityEngine.Object prefab, object param)
    {
        // Only positions the tips window under Windows. param is not read.
        if (((UIPanelState == SMELTERTIPS) && SmelterTipsFlag) && (smelterTipsPanel == null))
        {
            this.smelterTipsPanel = (GameObject)UnityEngine.Object.Instantiate(prefab);
            Global.UIOpenSound();
            this.smelterTipsPanel.transform.parent = this.Windows.transform;
            this.smelterTipsPanel.transform.localScale = Vector3.one;
            this.smelterTipsPanel.transform.localPosition = Vector3.zero;
        }
    }

    private void loadGuildTips(UnityEngine.Object prefab, object param)
    {
        if (((UIPanelState == GUILDTIPS) && GuildTipsFlag) && (guildTipsPanel == null))
        {
            // Before the tip is built, automatic movement is stopped and both DisplayMap flags are
            // cleared. The current auto-fight state is saved in FightStateInGuild.
            DisplayMap.mTarget.StopMove();
            DisplayMap.mIsCrossAuto = false;
            DisplayMap.mStartFindTarget = false;
            FightStateInGuild = DisplayMap.mAutoFightState;
            // param is cast to string here, so a non-string param throws InvalidCastException. A
            // null param passes the test. The hotkey is switched off for every tip except
            // "LeaveFB", and HotKeyStateInGuild records that it had been on. This method only sets
            // HotKeyStateInGuild to true, never back to false.
            if ((mHotKey.OpenHotkey == true) && (((string) param) != "LeaveFB"))
            {
                HotKeyStateInGuild = true;
                mHotKey.OpenHotkey = false;
            }
            // The notice controller is hidden only if its Instance exists, so this also works when
            // no controller was created.
            if (NewFunctionNoticeController.Instance != null)
            {
                NewFunctionNoticeController.Instance.Hide();
            }
            if (this.TaskArrows.activeSelf)
            {
                this.TaskArrows.SetActive(false);
            }
            this.guildTipsPanel = (GameObject)UnityEngine.Object.Instantiate(prefab);
            this.guildTipsPanel.transform.parent = this.Windows.transform;
            this.guildTipsPanel.transform.localScale = Vector3.one;
            this.guildTipsPanel.transform.localPosition = Vector3.zero;
            // SMELTERTIPS is used here as the SetDepth argument, not as a state check.
            this.SetDepth(this.guildTipsPanel, SMELTERTIPS, 0);
            GuildTips component = this.guildTipsPanel.GetComponent<GuildTips>();
            string str = (string) param;
            // Maps param to a GameObject name and a GuildType. For example, "OneKeySell" gives the
            // name "OneKeySellTips" and OneKeySell. "SignIn" maps to SignInGuild and "QiangHua" to
            // QiangHuaGuild; every other recognised string maps to a type of the same name. A null
            // or unrecognised string keeps Unity's "(Clone)" instance name and leaves mType at its
            // existing value.
            if (str != null)
            {
                if (!(str == "SignIn"))
                {
                    if (str == "QiangHua")
                    {
                        this.guildTipsPanel.name = "QiangHuaTips";
                        component.mType = GuildTips.GuildType.QiangHuaGuild;
                    }
                    else if (str == "OneKeySell")
                    {
                        this.guildTipsPanel.name = "OneKeySellTips";
                        component.mType = GuildTips.GuildType.OneKeySell;
                    }
                    else if (str == "LevelGift")
                    {
                        this.guildTipsPanel.name = "LevelGiftTips";
                        component.mType = GuildTips.GuildType.LevelGift;
                    }
                    else if (str == "OnLineGift")
                    {
                        this.guildTipsPanel.name = "OnLineGiftTips";
                        component.mType = GuildTips.GuildType.OnLineGift;
                    }
                    else if (str == "LeaveFB")
                    {
                        this.guildTipsPanel.name = "LeaveFBTips";
                        component.mType = GuildTips.GuildType.LeaveFB;
                    }
                    else if (str == "OpenGuild")
                    {
                        this.guildTipsPanel.name = "OpenGuildTips";
                        component.mType = GuildTips.GuildType.OpenGuild;
                    }
                    else if (str == "OpenSkill")
                    {
                        this.guildTipsPanel.name = "OpenSkillTips";
                        component.mType = GuildTips.GuildType.OpenSkill;
                    }
                    else if (str == "OpenSpirit")
                    {
                        this.guildTipsPanel.name = "OpenSpiritTips";
                        component.mType = GuildTips.GuildType.OpenSpirit;
                    }
                    else if (str == "OpenMount")
                    {
                        this.guildTipsPanel.name = "OpenMountTips";
                        component.mType = GuildTips.GuildType.OpenMount;
                    }
                    else if (str == "AutoHook")
                    {
                        this.guildTipsPanel.name = "AutoHookTips";
                        component.mType = GuildTips.GuildType.AutoHook;
                    }
                    else if (str == "XunBao")
                    {
                        this.guildTipsPanel.name = "XunBaoTips";
                        component.mType = GuildTips.GuildType.XunBao;
                    }
                }
                else
                {
                    this.guildTipsPanel.name = "SignInTips";
                    component.mType = GuildTips.GuildType.SignInGuild;
                }
            }
            // These references are set after the type switch and for every param, including null
            // and unrecognised strings.
            component._UIMsgReceive = this;
            component._XmlDataParse = this._xmlDataParse;
        }
    }

    private void loadActivityTips(UnityEngine.Object prefab, object param)
    {
        // No UIPanelState check is made and no local position is assigned, so the tip keeps
        // whatever local position results from reparenting.
        if (ActTipsopenFlag && (activityTipsPanel == null))
        {
            this.activityTipsPanel = (GameObject)UnityEngine.Object.Instantiate(prefab);
            this.activityTipsPanel.transform.parent = this.Windows.transform;
            this.activityTipsPanel.transform.localScale = Vector3.one;
            this.SetDepth(this.activityTipsPanel, RCHD, 0);
            ActivityTips component = this.activityTipsPanel.GetComponent<ActivityTips>();
            // param is cast to string and added with true as the second argument.
            component.AddAcitivityTips((string) param, true);
        }
    }

    private void loadActivateTips(UnityEngine.Object prefab, object param)
    {
        if (AcvaTipsopenFlag && (activateTipsPanel == null))
        {
            this.activateTipsPanel = (GameObject)UnityEngine.Object.Instantiate(prefab);
            this.activateTipsPanel.transform.parent = this.Windows.transform;
            this.activateTipsPanel.transform.localScale = Vector3.one;
            // The position follows the screen anchors, not a fixed point. For example, rightAnchor
            // at x 640 and DownAnchor at y -360 give a local position of (375, 90).
            this.activateTipsPanel.transform.localPosition = new Vector3(this.rightAnchor.transform.localPosition.x - 265f, this.DownAnchor.transform.localPosition.y + 450f, 0f);
            ActivateTips component = this.activateTipsPanel.GetComponent<ActivateTips>();
            component._ChatMessage = this._ChatMessage;
            // The chat message reference is assigned before GetSkillActive runs, and param is
            // passed uncast.
            component.GetSkillActive(param);
        }
    }

    private void loadEquipTips(UnityEngine.Object prefab, object param)
    {
        if (EquipTipsopenFlag && (equipTipsPanel == null))
        {
            this.equipTipsPanel = (GameObject)UnityEngine.Object.Instantiate(prefab);
            this.equipTipsPanel.transform.parent = this.Windows.transform;
            this.equipTipsPanel.transform.localScale = Vector3.one;
            // Fixed offset of -175 on y under Windows. param goes to ShowEquipTips uncast.
            this.equipTipsPanel.transform.localPosition = new Vector3(0f, -175f, 0f);
            EquipTips component = this.equipTipsPanel.GetComponent<EquipTips>();
            component.ShowEquipTips(param);
        }
    }

    private void loadChangItemTips(UnityEngine.Object prefab, object param)
    {
        if (ChangTipsopenFlag && (changItemTipsPanel == null))
        {
            this.changItemTipsPanel = (GameObject)UnityEngine.Object.Instantiate(prefab);
            this.changItemTipsPanel.transform.parent = this.Windows.transform;
            this.SetDepth(this.changItemTipsPanel, BONUSDEPOT, 0);
            this.changItemTipsPanel.transform.localScale = Vector3.one;
            // The position uses the same anchor arithmetic as loadActivateTips but with -395 and
            // +160. For example, anchors at 640 and -360 place the tip at (245, -200).
            this.changItemTipsPanel.transform.localPosition = new Vector3(this.rightAnchor.transform.localPosition.x - 395f, this.DownAnchor.transform.localPosition.y + 160f, 0f);
            ChangItemTips component = this.changItemTipsPanel.GetComponent<ChangItemTips>();
            component._UIMsgReceive = this;
            component.AddChangItemTip(param);
        }
    }

    private void loadVipAlertTips(UnityEngine.Object prefab, object param)
    {
        if (VipAlertFlag && (vipalertPanel == null))
        {
            this.vipalertPanel = (GameObject)UnityEngine.Object.Instantiate(prefab);
            this.vipalertPanel.transform.parent = this.Windows.transform;
            this.SetDepth(this.vipalertPanel, REGISTER, 0);
            // The window starts at 1% scale, and iTween grows it to full size in local space over
            // 0.3 seconds with linear easing. It uses the same anchor-relative position as the
            // item-change tip.
            this.vipalertPanel.transform.localScale = new Vector3(0.01f, 0.01f, 1f);
            this.vipalertPanel.transform.localPosition = new Vector3(this.rightAnchor.transform.localPosition.x - 395f, this.DownAnchor.transform.localPosition.y + 160f, 0f);
            iTween.ScaleTo(this.vipalertPanel, iTween.Hash(new object[] { "scale", new Vector3(1f, 1f, 1f), "time", 0.3f, "easeType", iTween.EaseType.linear, "islocal", true }));
            VIPAlert component = this.vipalertPanel.GetComponent<VIPAlert>();
        }
    }

    private void loadHDTSTips(UnityEngine.Object prefab, object param)
    {
        if (HdtsFlag && (hdtsPanel == null))
        {
            this.hdtsPanel = (GameObject)UnityEngine.Object.Instantiate(prefab);
            // The panel is parented to the parent of Windows, so it is a sibling of Windows rather
            // than a child. It starts at 0.001 scale. SetDepth is given 1 as its last argument
            // here, where most panels use 0.
            this.hdtsPanel.transform.parent = this.Windows.transform.parent;
            this.SetDepth(this.hdtsPanel, CZJL, 1);
            this.hdtsPanel.transform.localScale = new Vector3(0.001f, 0.001f, 1f);
            this.hdtsPanel.transform.localPosition = Vector3.zero;
            HDTS component = this.hdtsPanel.GetComponent<HDTS>();
            component.mUIMsg = this;
            component._Xml = this._xmlDataParse;
            component._LevelUpHDTSSound = this._LevelUpHDTSSound;
            // param must be a string. It is passed with HDTSSeed; the sound and XML references are
            // assigned before this call.
            component.SetDate((string) param, this.HDTSSeed);
        }
    }

    private void loadZhuangShengSuccessTip(UnityEngine.Object prefab, object param)
    {
        if (ZhuanShengSuccessFlag && (ZhuanshengSuccessTip == null))
        {
            this.ZhuanshengSuccessTip = (GameObject)UnityEngine.Object.Instantiate(prefab);
            // The prefab's local position is read before reparenting and applied again afterwards.
            // Assigning the parent keeps the world position, which would otherwise change the
            // local one.
            Vector3 localPosition = this.ZhuanshengSuccessTip.transform.localPosition;
            this.ZhuanshengSuccessTip.transform.parent = this.Windows.transform;
            this.ZhuanshengSuccessTip.transform.localScale = Vector3.one;
            this.ZhuanshengSuccessTip.transform.localPosition = localPosition;
        }
    }

    private void loadTaskTips(UnityEngine.Object prefab, object param)
    {
        // There is no panel-field check, so each call adds a new tip. At most two tips are kept.
        if (TaskTipsopenFlag)
        {
            Vector3 position = new Vector3(0f, this.DownAnchor.transform.localPosition.y + 186f, 0f);
            // With two or more tips already on screen, the oldest is destroyed and removed from
            // both lists at index 0, so mTSTIPSList and mTSTIPSPositionList stay aligned index by
            // index.
            if (mTSTIPSList.Count > 1)
            {
                UnityEngine.Object.Destroy(mTSTIPSList[0]);
                this.mTSTIPSList.RemoveAt(0);
                this.mTSTIPSPositionList.RemoveAt(0);
            }
            // The remaining older tip slides 73 units above the slot the new one takes, over 0.6
            // seconds. For example, DownAnchor y -360 gives a slot at y -174, and the older tip
            // moves to y -101.
            if (mTSTIPSList.Count > 0)
            {
                iTween.MoveTo(this.mTSTIPSList[0].gameObject, iTween.Hash(new object[] { "position", new Vector3(position.x, position.y + 73f, position.z), "time", 0.6f, "EaseType", iTween.EaseType.easeOutQuart, "islocal", true }));
            }
            GameObject ts = (GameObject)UnityEngine.Object.Instantiate(prefab);
            // While IsDie is set, the tip's layer is set to the value of CHAT before parenting.
            if (IsDie)
            {
                ts.layer = CHAT;
            }
            ts.transform.parent = this.mPopupParent.transform;
            ts.transform.localPosition = position;
            ts.transform.localScale = Vector3.one;
            TaskTips component = ts.GetComponent<TaskTips>();
            component.AddTaskTips(param);
            // The recorded position is the slot it was placed at. Later iTween moves do not update
            // this entry.
            this.mTSTIPSPositionList.Add(ts.transform.localPosition);
            this.mTSTIPSList.Add(ts);
        }
    }

    private void loadChat(UnityEngine.Object prefab, object param)
    {
        if (((UIPanelState == CHAT) && ChatopneFlag) && (chatPanel == null))
        {
            // When DisplayMap.ChangeCameraSize is set, LoginController.startChange is cleared and
            // the main UI camera's orthographic size is set from DisplayMap.UICameraSize before
            // the chat panel is built.
            if (DisplayMap.ChangeCameraSize)
            {
                LoginController.startChange = false;
                UICamera.mainCamera.orthographicSize = DisplayMap.UICameraSize;
            }
            this.chatPanel = (GameObject)UnityEngine.Object.Instantiate(prefab);
            Global.UIOpenSound();
            this.chatPanel.transform.parent = this._ChatMessage.gameObject.transform;
            this.chatPanel.transform.localScale = Vector3.one;
            this.chatPanel.transform.localPosition = Vector3.zero;
            this.JiaZai.SetActive(false);
            Chat component = this.chatPanel.GetComponent<Chat>();
            // The string cast runs for every call, so a non-string param throws even on the
            // default branch that does not use it.
            string str = (string) param;
            // isChatPersonal takes priority over isShowEquip. Each flag is cleared as it is used,
            // so it shapes only this one opening. With neither set, the chat opens with true and
            // an empty string.
            if (this.isChatPersonal)
            {
                this.isChatPersonal = false;
                component.SelectTalkChanel(false, str);
            }
            else if (this.isShowEquip)
            {
                this.isShowEquip = false;
                component.ShowItem(str);
            }
            else
            {
                component.SelectTalkChanel(true, string.Empty);
            }
        }
    }

    private void loadSpriteTower(UnityEngine.Object prefab, object param)
    {
        if (((UIPanelState == SPRITETOWER) && SpriteToweropenFlag) && (spriteTowerPanel == null))
        {
            this.spriteTowerPanel = (GameObject)UnityEngine.Object.Instantiate(prefab);
            Global.UIOpenSound();
            this.spriteTowerPanel.transform.parent = this._BGController.transform;
            this.spriteTowerPanel.transform.localScale = Vector3.one;
            this.spriteTowerPanel.transform.localPosition = Vector3.zero;
            this.JiaZai.SetActive(false);
            // The cast uses 'as', so a param that is not a dictionary becomes null. The indexer
            // then throws NullReferenceException rather than InvalidCastException. The "srcid" key
            // must hold a boxed uint and "msg" a string.
            Dictionary<object, object> dictionary = param as Dictionary<object, object>;
            SpriteTower component = this.spriteTowerPanel.GetComponent<SpriteTower>();
            component.ShowSpriteTower((uint) dictionary["srcid"], (string) dictionary["msg"]);
        }
    }

    private void loadNpcMap(UnityEngine.Object prefab, object param)
    {
        if (((UIPanelState == NPCMAPPANEL) && NpcMapopenFlag) && (npcMapPanel == null))
        {
            this.npcMapPanel = (GameObject)UnityEngine.Object.Instantiate(prefab);
            Global.UIOpenSound();
            this.npcMapPanel.transform.parent = this._BGController.transform;
            this.npcMapPanel.transform.localScale = Vector3.one;
            this.npcMapPanel.transform.localPosition = Vector3.zero;
            this.JiaZai.SetActive(false);
        }
    }

    private void loadHookPanel(UnityEngine.Object prefab, object param)
    {
        if (((UIPanelState == HOOKPANEL) && HookopenFlag) && (hookPanel == null))
        {
            this.hookPanel = (GameObject)UnityEngine.Object.Instantiate(prefab);
            Global.UIOpenSound();
            // The hook panel is parented under mSettingTran rather than a main container.
            this.hookPanel.transform.parent = this.mSettingTran;
            this.hookPanel.transform.localScale = Vector3.one;
            this.hookPanel.transform.localPosition = Vector3.zero;
            this.JiaZai.SetActive(false);
        }
    }

    private void loadGiftPanel(UnityEngine.Object prefab, object param)
    {
        // The gift panel goes under Windows and gets no open sound or SetDepth call. param is not
        // read.
        if (((UIPanelState == GIFTPANEL) && GiftopenFlag) && (giftPanel == null))
        {
            this.giftPanel = (GameObject)UnityEngine.Object.Instantiate(prefab);
            this.giftPanel.transform.parent = this.Windows.transform;
            this.giftPanel.transform.localScale = Vector3.one;
            this.giftPanel.transform.localPosition = Vector3.zero;
            this.JiaZai.SetActive(false);
        }
    }

    private void PlayDengLuSound()
    {
        // The clip is loaded from Resources on the first call and cached in _10300, so later calls
        // skip the load. If nothing is found at that path, the field stays null and the load is
        // tried again on the next call.
        if (this._DengLuSound._10300 == null)
        {
            this._DengLuSound._10300 = Resources.Load("Audio/10300", typeof(AudioClip)) as AudioClip;
        }
        // A clip already playing on this AudioSource is stopped before PlaySound(10300) is called.
        if (this._DengLuSound.GetComponent<AudioSource>().isPlaying)
        {
            this._DengLuSound.GetComponent<AudioSource>().Stop();
        }
        this._DengLuSound.PlaySound(10300);
    }

    private void AiFengloginPanel(UnityEngine.Object prefab, object param)
    {
        // Only the null check guards this panel; no open flag or UIPanelState test is made.
        if (this.aifengloginPanel == null)
        {
            this.aifengloginPanel = (GameObject)UnityEngine.Object.Instantiate(prefab);
            this.aifengloginPanel.transform.parent = this.Login.transform;
            this.aifengloginPanel.transform.localScale = Vector3.one;
            this.aifengloginPanel.transform.localPosition = Vector3.zero;
            this.SetDepth(this.aifengloginPanel, JYGIFT, 0);
            this.aifengloginPanel.GetComponent<aifengloginPanel>()._UIMsgReceive = this;
        }
    }

    private void loadBgPanel(UnityEngine.Object prefab, object param)
    {
        if (bgPanel == null)
        {
            this.bgPanel = (GameObject)UnityEngine.Object.Instantiate(prefab);
            this.bgPanel.transform.parent = this.Login.transform;
            this.bgPanel.transform.localScale = Vector3.one;
            this.bgPanel.transform.localPosition = Vector3.zero;
            // The looping sound is stopped as soon as the background exists.
            this._tenLoopSound.GetComponent<AudioSource>().Stop();
            this.SetDepth(this.bgPanel, RCHD, 1);
            // The background starts hidden, and mBgState decides what follows.
            this.bgPanel.SetActive(false);
            // In state 1 the login UI is opened through OpenLoginUI and the state becomes -1,
            // unless loginPanel already exists; in that case the state stays 1. State 3 shows the
            // background, and state 2 and any other value leave it hidden.
            switch (this.mBgState)
            {
                case 1:
                    if (loginPanel != null)
                    {
                        break;
                    }
                    this.OpenLoginUI(LOGINPANEL, null);
                    this.mBgState = -1;
                    break;

                case 2:
                    break;

                case 3:
                    this.bgPanel.SetActive(true);
                    break;

                default:
                    break;
            }
        }
    }

    private void loadLogin(UnityEngine.Object prefab, object param)
    {
        if (loginPanel == null)
        {
            // Any other login-flow panel still open is closed first, so the login screen is left
            // as the only one of them.
            if (createCharacterPanel != null)
            {
                this.ClosePanel(CREATECHAR, true);
            }
            if (selectCharacterPanel != null)
            {
                this.ClosePanel(SELECTCHAR, true);
            }
            if (connectAgainTipsPanel != null)
            {
                this.ClosePanel(CONNECTAGAINTIPS, true);
            }
            if (noNetworkTipsPanel != null)
            {
                this.ClosePanel(NONETWORKTIPS, true);
            }
            if (selectServerPanel != null)
            {
                this.ClosePanel(SELECTSERV, true);
            }
            if (bgPanel != null)
            {
                this.bgPanel.SetActive(false);
            }
            // The "loading" bundle is requested only when no loading panel exists, with
            // loadLoading as its completion callback.
            if (loadingPanel == null)
            {
                this.loadAssetBundle("loading", new AssetInfo.loadAssetBundleComplete(this.loadLoading), null);
            }
            // When no character panel is present, the game is coming back with mBackState 1 and
            // loadController exists, the loader is hidden and ShowLoadingBar(1, 50) is called.
            if (((createCharacterPanel == null) && (selectCharacterPanel == null)) && ((mIsGameBack && (mBackState == 1)) && (loadController != null)))
            {
                this.loadController.Hide = true;
                this.ShowLoadingBar(1, 50);
            }
            this.loginPanel = (GameObject)UnityEngine.Object.Instantiate(prefab);
            this.loginPanel.transform.parent = this.Login.transform;
            this.loginPanel.transform.localScale = Vector3.one;
            this.loginPanel.transform.localPosition = Vector3.zero;
            this.SetDepth(this.loginPanel, NPCMAPPANEL, 1);
            this._tenLoopSound.GetComponent<AudioSource>().Stop();
            this.PlayDengLuSound();
            // If the loading panel is visible, the bulletin waits LoginLoadingTime plus one
            // second; otherwise it waits 0.25 seconds. Invoke looks the method up by its string
            // name, so renaming ShowBullentin would make this call find nothing.
            if ((loadingPanel != null) && loadingPanel.activeSelf)
            {
                base.Invoke("ShowBullentin", this.LoginLoadingTime + 1f);
            }
            else
            {
                base.Invoke("ShowBullentin", 0.25f);
            }
        }
    }

    private void ShowBullentin()
    {
        // The check runs when the delayed call fires, not when it was scheduled. If
        // DisplayMap.mTarget has been set in the meantime, no bulletin is requested.
        if (DisplayMap.mTarget != null)
        {
            return;
        }
        this._LoginController.GetBullentin(true);
    }

    private void loadSelectChar(UnityEngine.Object prefab, object param)
    {
        if (selectCharacterPanel == null)
        {
            // Same closing sequence as loadLogin, but the login panel is closed here instead of
            // the select-character panel.
            if (loginPanel != null)
            {
                this.ClosePanel(LOGINPANEL, true);
            }
            if (createCharacterPanel != null)
            {
                this.ClosePanel(CREATECHAR, true);
            }
            if (connectAgainTipsPanel != null)
            {
                this.ClosePanel(CONNECTAGAINTIPS, true);
            }
            if (noNetworkTipsPanel != null)
            {
                this.ClosePanel(NONETWORKTIPS, true);
            }
            if (selectServerPanel != null)
            {
                this.ClosePanel(SELECTSERV, true);
            }
            if (bgPanel != null)
            {
                this.bgPanel.SetActive(false);
            }
            // Unlike loadLogin, loadController is dereferenced without a null check, so it must be
            // assigned before this callback runs. TASKPANEL is passed as the second ShowLoadingBar
            // argument.
            this.loadController.Hide = true;
            this.ShowLoadingBar(1, TASKPANEL);
            this.selectCharacterPanel = (GameObject)UnityEngine.Object.Instantiate(prefab);
            this.selectCharacterPanel.transform.parent = this.Login.transform;
            this.selectCharacterPanel.transform.localScale = Vector3.one;
            this.selectCharacterPanel.transform.localPosition = Vector3.zero;
            // CREATECHAR is used as the depth argument for both character screens.
            this.SetDepth(this.selectCharacterPanel, CREATECHAR, 1);
            this._tenLoopSound.GetComponent<AudioSource>().Stop();
            this.PlayDengLuSound();
        }
    }

    private void loadCreatChar(UnityEngine.Object prefab, object param)
    {
        if (createCharacterPanel == null)
        {
            // Mirrors loadSelectChar, closing the select-character panel instead of the create
            // one.
            if (loginPanel != null)
            {
                this.ClosePanel(LOGINPANEL, true);
            }
            if (selectCharacterPanel != null)
            {
                this.ClosePanel(SELECTCHAR, true);
            }
            if (connectAgainTipsPanel != null)
            {
                this.ClosePanel(CONNECTAGAINTIPS, true);
            }
            if (noNetworkTipsPanel != null)
            {
                this.ClosePanel(NONETWORKTIPS, true);
            }
            if (selectServerPanel != null)
            {
                this.ClosePanel(SELECTSERV, true);
            }
            if (bgPanel != null)
            {
                this.bgPanel.SetActive(false);
            }
            this.loadController.Hide = true;
            // loadController must be non-null here too. DEPOT is passed as the second
            // ShowLoadingBar argument.
            this.ShowLoadingBar(1, DEPOT);
            this.createCharacterPanel = (GameObject)UnityEngine.Object.Instantiate(prefab);
            this.createCharacterPanel.transform.parent = this.Login.transform;
            this.createCharacterPanel.transform.localScale = Vector3.one;
            this.createCharacterPanel.transform.localPosition = Vector3.zero;
            this.SetDepth(this.createCharacterPanel, CREATECHAR, 1);
            this._tenLoopSound.GetComponent<AudioSource>().Stop();
            this.PlayDengLuSound();
        }
    }

    private void loadRegister(UnityEngine.Object prefab, object param)
    {
    }

    private void loadSelectServ(UnityEngine.Object prefab, object param)
    {
        // The server list is added over whatever login-flow panels are present; none are closed
        // first. Its depth is set with the literal 50.
        if (selectServerPanel == null)
        {
            this.selectServerPanel = (GameObject)UnityEngine.Object.Instantiate(prefab);
            this.selectServerPanel.transform.parent = this.Login.transform;
            this.selectServerPanel.transform.localScale = Vector3.one;
            this.selectServerPanel.transform.localPosition = Vector3.zero;
            this.SetDepth(this.selectServerPanel, 50, 1);
        }
    }
}
