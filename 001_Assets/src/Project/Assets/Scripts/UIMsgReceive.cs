/*
 * Routes UI messages for a Unity game client, opening, closing, refreshing or chaining its panels.
 * uiToui unboxes a Msgparam and switches on its msgType. Many windowed panels share one open
 * sequence: skip while the panel's field is set, call PanelOut, rewrite the shared _BGController
 * frame, set JiaZai and SecPanel, then hand a bundle name, a loader callback and a payload to
 * loadAssetBundle. Close messages call PanelOut, or read the panel controller's mFromID to return
 * to a littleMap hub or to close only while UIPanelState still names that panel. Tip overlays go
 * through TipsPanelState, TipsNum, SetTipsPanel and ClosePanel, and login screens through
 * mLoginUIState and OpenLoginUI. Several cases post a new Msgparam, by a recursive call or by
 * SendMessage, to chain one panel into the next.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using GarteRel;
using System.Net.NetworkInformation;
using mUIState = UIMsgReceive; // 面板状态即 UIMsgReceive 的面板常量

public partial class UIMsgReceive : MonoBehaviour
{
    /// <summary>
    /// Single entry point for UI messages. The parameter is typed object so the method matches the
    /// one-argument form of Unity's SendMessage, which several cases below use to post follow-up
    /// messages through Global.mUIReceive; direct recursive calls pass a Msgparam the same way. The
    /// argument must be a non-null Msgparam: the cast throws InvalidCastException for any other
    /// type, and a null argument fails on the first read of msgType.
    /// </summary>
    public void uiToui(object obj)
    {
        bool NowShow = false;
        // Close flag handed to PanelOut and ClosePanel by the *_OUT handlers. It starts true for
        // every message; only ACTIPS_OUT, BGPANEL_OUT, LOADINGPANEL_OUT, BACKTOLOGIN and
        // OPENSELECTCHAR replace it, and only when the payload is non-null, in which case the
        // payload must be a boxed bool or the unboxing cast throws.
        bool IsClose = true;
        Msgparam param = (Msgparam)obj;
        // msgType is a raw int compared with UIMessage values cast to int, so any int can be sent;
        // a value that matches no case passes through with no effect. Cases that end in return
        // instead of break behave the same, because nothing follows the switch.
        switch (param.msgType)
        {
            case (int)UIMessage.SHORTCUTBAR:
                // Only msgDirection is used here and is handed to ShortcutBar unchanged; the
                // payload in param.param is ignored.
                ShortcutBar(param.msgDirection);
                break;

            case (int)UIMessage.BLACKNAMELIST:
                // BLACKNAMELIST and WHITENAMELIST form one toggle on the left-top controller: they
                // differ only in the bool given to HideRolePanel, true here and false in the next
                // case.
                _DisplayGround._LeftTopController.HideRolePanel(true);
                break;
            case (int)UIMessage.WHITENAMELIST:
                _DisplayGround._LeftTopController.HideRolePanel(false);
                break;
            case (int)UIMessage.BUFFER:
                break;
            case (int)UIMessage.BUFFER_NULL:
                break;
            case (int)UIMessage.SETROLECAMPSHOW:
                break;
            case (int)UIMessage.LEVELUP:
                // A level-up only reaches RebornlevelUp on the left-top controller; no panel is
                // opened or closed.
                _DisplayGround._LeftTopController.RebornlevelUp();
                break;
            case (int)UIMessage.GAMEINSTRUCTION:
                // The instruction panel loads only while GameInstPanel is null, so repeated
                // requests are ignored. It does not reconfigure _BGController and passes a null
                // payload to its loader.
                if (GameInstPanel == null)
                {
                    PanelOut(true);
                    JiaZai.SetActive(true);
                    SecPanel = true;
                    loadAssetBundle("gameinstructionpanel", loadGameInst, null);
                }
                break;

            case (int)UIMessage.NEWPLAYERTIPS_CLOSE:
                // Closing is followed at once by a synchronous re-dispatch of NEWPLAYERTIPS_OPEN,
                // so after PanelOut the tips prefab is created if newPlayerTipsPanel is null at
                // that moment; if the field is still set, the nested call does nothing.
                PanelOut(true);

                Msgparam _Msgparam = new Msgparam();
                _Msgparam.msgType = (int)UIMessage.NEWPLAYERTIPS_OPEN;
                uiToui(_Msgparam);
                break;
            case (int)UIMessage.NEWPLAYERTIPS_OPEN:
                // This panel comes from Resources.Load and Instantiate rather than
                // loadAssetBundle, so newPlayerTipsPanel is assigned before the case ends and the
                // null guard blocks a second copy straight away.
                if (newPlayerTipsPanel == null)
                {
                    PanelOut(true);
                    Global.UIOpenSound();
                    GameObject go = Resources.Load("GameController/Prefab/NewPlayerTips/NewPlayerTips", typeof(GameObject)) as GameObject;
                    newPlayerTipsPanel = Instantiate(go) as GameObject;
                    // Assigning parent keeps the world transform, so local scale and position are
                    // reset afterwards to place the panel at Login's origin with unit scale.
                    newPlayerTipsPanel.transform.parent = Login.transform;
                    newPlayerTipsPanel.transform.localScale = Vector3.one;
                    newPlayerTipsPanel.transform.localPosition = Vector3.zero;
                    // SetDepth(…, 50, 0) is applied before the NewPlayerTips component is fetched,
                    // and that component's _UIMsgReceive is set to this receiver.
                    SetDepth(newPlayerTipsPanel, 50, 0);
                    NewPlayerTips ctr = newPlayerTipsPanel.GetComponent<NewPlayerTips>();
                    ctr._UIMsgReceive = this;
                }
                break;
            case (int)UIMessage.NEWPLAYERTIPS_TIPSPANEL_CLOSE:
                // Teardown also ends the first-entry state: mIsFirstInGame is cleared and
                // StartToGetTask and doAddLivenessAnim run, but only when the panel existed, so a
                // repeated close message does not start them twice.
                if (newPlayerTipsPanel != null)
                {
                    Destroy(newPlayerTipsPanel);
                    newPlayerTipsPanel = null;
                    DisplayMap.mIsFirstInGame = false;
                    _xmlDataParse.StartToGetTask();
                    _xmlDataParse.doAddLivenessAnim();
                }
                // These four re-activations run whether or not the tips panel existed, bringing
                // back the minimap, DieExp, chat and the game panel controller; each is touched
                // only when it is inactive.
                if (!littleMap.gameObject.activeSelf)
                {
                    littleMap.gameObject.SetActive(true);
                }
                if (!DieExp.activeSelf)
                {
                    DieExp.SetActive(true);
                }
                if (!_ChatMessage.gameObject.activeSelf)
                {
                    _ChatMessage.gameObject.SetActive(true);
                }
                if (!_GamePanelController.gameObject.activeSelf)
                {
                    _GamePanelController.gameObject.SetActive(true);
                }
                break;
            case (int)UIMessage.NEWPLAYERTIPS_TIPSPANEL_OUT:

                break;
            case (int)UIMessage.NEWPLAYERTIPS_TIPSPANEL_IN:

                break;
            case (int)UIMessage.EQUIP:
                // Shared open sequence: PanelOut(true) runs first, then _BGController gets a
                // centre offset, outer size, inner top distance and inner rectangle, ShowBG and
                // ChangeInnerBG apply them, JiaZai is activated, SecPanel is set and
                // loadAssetBundle gets the bundle name, callback and payload. Only the numbers and
                // the payload vary between panels, and PanelOut always comes before the background
                // is changed.
                if (equipPanel == null)
                {
                    PanelOut(true);
                    _BGController.center_x = 0;
                    _BGController.center_y = -7;
                    _BGController.width = 1113;
                    _BGController.height = 680;
                    _BGController.innerToTop = 108;
                    _BGController.innerBGLeftX = -531;
                    _BGController.innerBGTopY = 269;
                    _BGController.innerBGWidth = 1063;
                    _BGController.innerBGHeight = 608;
                    _BGController.ShowBG(false, false, false, 0);
                    _BGController.ChangeInnerBG("1-8-BG_0");
                    JiaZai.SetActive(true);
                    SecPanel = true;
                    // The equip loader receives param.param, the raw payload; SMELTERBAR passes
                    // the whole Msgparam instead and VIP passes msgDirection, so each loader
                    // expects a different argument.
                    loadAssetBundle("equippanel", loadEQUIP, param.param);
                }
                break;
            case (int)UIMessage.EQUIP_OUT:
                // IsClose is always true for EQUIP_OUT because this case never reads the payload.
                PanelOut(IsClose);
                break;
            case (int)UIMessage.EQUIP_SELLREQ:
                // The sell request reaches the equip controller only when both equipPanel and
                // EquipPanelObj are set; otherwise it is dropped without any message.
                if (equipPanel != null && EquipPanelObj != null)
                {
                    EquipPanelObj.SellRep();
                }
                break;
            case (int)UIMessage.SMELTERBAR:
                // 第一次打开 (还没强化过: QiangHua.QHResult 记下的名字不是自己): 先走强化引导, 引导自己再打开神农坊
                if (smelterTipsPanel == null && guildTipsPanel == null && PlayerPrefs.GetString("QiangHua") != Global.mInterClient.mMainCharacter.mName)
                {
                    uiToui(new Msgparam((int)UIMessage.SMELTER_TIPS));
                    break;
                }
                if (smelterTipsPanel != null)
                {
                    UIPanelState = INTENSIFY;   // 引导打开神农坊: 引导留在上面, 不随 PanelOut 关掉
                }
                if (smelterPanel == null)
                {
                    // Besides the usual steps the smelter also calls SetInnerBG(0); innerToTop is
                    // 108 + 18 = 126 and innerBGTopY is 220 - 6 = 214. The whole Msgparam goes to
                    // loadSmelter.
                    PanelOut(true);
                    _BGController.center_x = 0;
                    _BGController.center_y = 0;
                    _BGController.width = 1115;
                    _BGController.height = 681;
                    _BGController.innerToTop = 108 + 18;
                    _BGController.innerBGLeftX = -532;
                    _BGController.innerBGTopY = 220 - 6;
                    _BGController.innerBGWidth = 1065;
                    _BGController.innerBGHeight = 547;
                    _BGController.SetInnerBG(0);
                    _BGController.ShowBG(false, false, false, 0);
                    _BGController.ChangeInnerBG("1-8-BG_0");
                    JiaZai.SetActive(true);
                    SecPanel = true;
                    loadAssetBundle("smelterbar", loadSmelter, param);
                }
                break;
            case (int)UIMessage.SMELTERBAR_OUT:
                PanelOut(IsClose);
                break;
            case (int)UIMessage.ATTRIBUTE:
                // Attribute and medal use identical geometry, 1113 x 675 outer and a 1065 x 548
                // inner area at x -532, top y 215, and differ only in bundle name and callback.
                if (attributePanel == null)
                {
                    PanelOut(true);
                    _BGController.center_x = 0;
                    _BGController.center_y = -5;
                    _BGController.width = 1113;
                    _BGController.height = 675;
                    _BGController.innerToTop = 108;
                    _BGController.innerBGLeftX = -532;
                    _BGController.innerBGTopY = 215;
                    _BGController.innerBGWidth = 1065;
                    _BGController.innerBGHeight = 548;
                    _BGController.ShowBG(false, false, false, 0);
                    _BGController.ChangeInnerBG("1-8-BG_0");
                    JiaZai.SetActive(true);
                    SecPanel = true;
                    loadAssetBundle("attributepanel", loadROLE, null);
                }
                break;

            case (int)UIMessage.ATTRIBUTE_OUT:
                PanelOut(IsClose);
                break;

            case (int)UIMessage.MEDAL:
                if (medalPanel == null)
                {
                    PanelOut(true);
                    _BGController.center_x = 0;
                    _BGController.center_y = -5;
                    _BGController.width = 1113;
                    _BGController.height = 675;
                    _BGController.innerToTop = 108;
                    _BGController.innerBGLeftX = -532;
                    _BGController.innerBGTopY = 215;
                    _BGController.innerBGWidth = 1065;
                    _BGController.innerBGHeight = 548;
                    _BGController.ShowBG(false, false, false, 0);
                    _BGController.ChangeInnerBG("1-8-BG_0");
                    JiaZai.SetActive(true);
                    SecPanel = true;
                    loadAssetBundle("medalpanel", loadMEDAL, null);
                }
                break;

            case (int)UIMessage.MEDAL_OUT:
                PanelOut(IsClose);
                break;
            case (int)UIMessage.REVIVALPANEL_GRAY:
                // On death the camera effect is enabled and SecPanel cleared. There is no null
                // guard: any earlier revival panel is destroyed and unused assets released before
                // the new revival bundle is requested, so each message replaces the panel.
                _GameCameraEffect.enabled = true;
                Debug.Log("UI界面变灰");
                SecPanel = false;
                if (RevivalPanel != null)
                {
                    Destroy(RevivalPanel);
                    RevivalPanel = null;
                    Resources.UnloadUnusedAssets();
                    Debug.Log("先销毁旧的死亡界面");
                }
                loadAssetBundle("revivalpanel", loadRevival, null);
                break;
            case (int)UIMessage.REVIVALPANEL_RECOVERY:
                // Reverses the grey state: the camera effect is turned off, WhoKillMe emptied, the
                // revival panel destroyed and IsDie cleared. Both cameras then get mask 0x200,
                // which is 1 << 9, and DieExp is moved to layer 9, the one layer that mask
                // selects, so DieExp is drawn again and receives NGUI events again.
                _GameCameraEffect.enabled = false;
                Debug.Log("UI界面恢复正常");
                WhoKillMe = string.Empty;
                if (RevivalPanel != null)
                {
                    Destroy(RevivalPanel);
                    RevivalPanel = null;
                    Resources.UnloadUnusedAssets();
                    Debug.Log("销毁死亡界面");
                }
                IsDie = false;
                _UICamera.eventReceiverMask = 0x200; //9
                _Camera.cullingMask = 0x200;
                DieExp.layer = 9;
                Debug.Log("响应NGUI点击事件");
                break;
            case (int)UIMessage.SKILL:
                if (skillPanel == null)
                {
                    PanelOut(true);
                    _BGController.center_x = 0;
                    _BGController.center_y = -5;
                    _BGController.width = 1136;
                    _BGController.height = 700;
                    // innerToTop is 108 + 12 = 120; the skill and spirit panels share this whole
                    // frame, 1136 x 700 outer and a 1086 x 628 inner area at x -543, top y 281.
                    _BGController.innerToTop = 108+12;
                    _BGController.innerBGLeftX = -543;
                    _BGController.innerBGTopY = 281;
                    _BGController.innerBGWidth = 1086;
                    _BGController.innerBGHeight = 628;
                    _BGController.ShowBG(false, false, false, 0);
                    _BGController.ChangeInnerBG("1-8-BG_0");
                    JiaZai.SetActive(true);
                    SecPanel = true;
                    loadAssetBundle("skillpanel", loadSKILL, null);
                }
                break;

            case (int)UIMessage.SKILL_OUT:
                PanelOut(IsClose);
                break;

            case (int)UIMessage.NEWFUNCTION_PANEL_CLOSE:
                PanelOut(IsClose);
                break;

            case (int)UIMessage.WING:
                if (wingPanel == null)
                {
                    PanelOut(true);
                    _BGController.center_x = 0;
                    _BGController.center_y = -5;
                    _BGController.width = 1136;
                    _BGController.height = 690;
                    // The wing frame pushes the inner area out with innerToTop 1000 and a
                    // zero-sized inner rectangle, and passes true as ShowBG's first argument;
                    // PLAYERPROPERTYPANEL_IN uses the same combination, while most other opens
                    // pass false.
                    _BGController.innerToTop = 1000;
                    _BGController.innerBGLeftX = 0;
                    _BGController.innerBGTopY = 0;
                    _BGController.innerBGWidth = 0;
                    _BGController.innerBGHeight = 0;
                    _BGController.ShowBG(true, false, false, 0);
                    _BGController.ChangeInnerBG("1-8-BG_0");
                    JiaZai.SetActive(true);
                    SecPanel = true;
                    loadAssetBundle("wingpanel", loadWING, null);
                }
                break;

            case (int)UIMessage.WING_OUT:
                PanelOut(IsClose);
                break;
            case (int)UIMessage.MOUNTSYSTEM_IN:
                // No bundle is loaded for the mount system; an IconTalk request is sent with
                // "MountSystem", an empty second argument and "100". MOUNTSYSTEM_OUT still goes
                // through PanelOut.
                Global.mInterClient.IconTalk("MountSystem", "", "100");
                break;
            case (int)UIMessage.MOUNTSYSTEM_OUT:
                PanelOut(IsClose);
                break;

            case (int)UIMessage.GUILD:
                if (guildPanel == null)
                {
                    PanelOut(true);
                    _BGController.center_x = 0;
                    _BGController.center_y = 0;
                    _BGController.width = 1115;
                    _BGController.height = 668;
                    _BGController.innerToTop = 108 + 2;
                    _BGController.innerBGLeftX = -532;
                    _BGController.innerBGTopY = 224 + 0;
                    _BGController.innerBGWidth = 1065;
                    _BGController.innerBGHeight = 550;
                    _BGController.ShowBG(false, false, false, 0);
                    _BGController.ChangeInnerBG("1-8-BG_0");
                    JiaZai.SetActive(true);
                    SecPanel = true;
                    loadAssetBundle("guildpanel", loadGUILD, param.param);
                }
                break;

            case (int)UIMessage.GUILD_OUT:
                PanelOut(IsClose);
                break;

            case (int)UIMessage.FRIEND:
                if (friendsPanel == null)
                {
                    PanelOut(true);
                    _BGController.center_x = 0;
                    _BGController.center_y = 0;
                    // The friend frame is narrow: width 460 + 115 = 575, inner width 420 + 105 =
                    // 525, inner left x -210 - 52 = -262.
                    _BGController.width = 460 + 115;
                    _BGController.height = 668;
                    _BGController.innerToTop = 108 + 2;
                    _BGController.innerBGLeftX = -210 - 52;
                    _BGController.innerBGTopY = 224 + 0;
                    _BGController.innerBGWidth = 420 + 105;
                    _BGController.innerBGHeight = 550;
                    _BGController.SetInnerBG(0);
                    // Windows_BG starts 287 units right of rightAnchor's local x, and the iTween
                    // call moves it to 287 units left of it over one second with easeOutBack in
                    // local space, so the frame slides in from the right; with rightAnchor at x
                    // 640 it travels from 927 to 353, keeping z at -50.
                    Windows_BG.transform.localPosition = new Vector3(rightAnchor.transform.localPosition.x + 287, 0, -50);
                    _BGController.ShowBG(false, false, false, 0);
                    _BGController.ChangeInnerBG("1-8-BG_0");
                    iTween.MoveTo(Windows_BG.gameObject, iTween.Hash("position", new Vector3(rightAnchor.transform.localPosition.x - 287, 0, -50), "time", 1f, "EaseType", iTween.EaseType.easeOutBack, "islocal", true));
                    JiaZai.SetActive(true);
                    SecPanel = true;
                    loadAssetBundle("friendspanel", loadFRIEND, null);
                }
                break;

            case (int)UIMessage.FRIEND_OUT:
                PanelOut(IsClose);
                break;

            case (int)UIMessage.FASTADDFRIEND:
                // The payload must be a string, or the cast throws; it goes to FriendChange with
                // the fixed value 100.
                Global.mInterClient.FriendChange((string)param.param, 100);
                break;
            case (int)UIMessage.PLAYERPROPERTYPANEL_IN:
                if (PlayerPropertyPanel == null)
                {
                    PanelOut(true);
                    _BGController.center_x = 0;
                    _BGController.center_y = -5;
                    _BGController.width = 800;
                    _BGController.height = 675;
                    _BGController.innerToTop = 1000;
                    _BGController.innerBGLeftX = 0;
                    _BGController.innerBGTopY = 0;
                    _BGController.innerBGWidth = 0;
                    _BGController.innerBGHeight = 0;
                    _BGController.ShowBG(true, false, false, 0);
                    _BGController.ChangeInnerBG("1-8-BG_0");
                    JiaZai.SetActive(true);
                    SecPanel = true;
                    // The property loader gets the whole Msgparam. Inside the same null guard, an
                    // existing hdtsPanel gets SetDepth(hdtsPanel, -1000, 1) after the load is
                    // requested, so this only happens when the property panel was not already
                    // open.
                    loadAssetBundle("otherplayerproperty", loadPlayerProperty, param);
                    if(hdtsPanel != null)
                    {
                        SetDepth(hdtsPanel, -1000, 1);
                    }
                }
                break;

            case (int)UIMessage.PLAYERPROPERTYPANEL_OUT:
                // Runs only while PlayerPropertyPanel exists. A string payload containing
                // "OpenIHAfterClose" chains into the imperial hegemony panel after PanelOut: the
                // text before the first '_' is parsed as the camp id, so "3_OpenIHAfterClose"
                // gives 3. Without '_', or with a non-numeric prefix, campId is 0, since TryParse
                // writes 0 when it fails.
                if (PlayerPropertyPanel != null)
                {
                    PanelOut(IsClose);
                    if (param.param != null)
                    {
                        String str_param = param.param as String;
                        if (str_param.Contains("OpenIHAfterClose"))
                        {
                            int campId = 0;
                            if(str_param.Contains("_"))
                            {
                                Int32.TryParse(str_param.Split('_')[0],out campId);
                            }
                            // The incoming Msgparam is reused, so the caller's object is changed:
                            // msgType becomes IMPERIALHEGEMONY_OPEN and msgDirection the camp id,
                            // which that case hands to its loader.
                            param.msgType = (int)UIMessage.IMPERIALHEGEMONY_OPEN;
                            param.msgDirection = campId;
                            uiToui(param);
                        }
                    }
                    else
                    {
                       
                    }
                }
                break;

            case (int)UIMessage.TEAM:
                if (teamPanel == null)
                {
                    PanelOut(true);
                    _BGController.center_x = 0;
                    _BGController.center_y = 0;
                    _BGController.width = 1115;
                    _BGController.height = 668;
                    _BGController.innerToTop = 108 + 2;
                    _BGController.innerBGLeftX = -532;
                    _BGController.innerBGTopY = 224 + 0;
                    _BGController.innerBGWidth = 1065;
                    _BGController.innerBGHeight = 550;
                    // Team uses the GUILD frame, 1115 x 668 outer and 1065 x 550 inner at x -532,
                    // top y 224, and adds SetInnerBG(0).
                    _BGController.SetInnerBG(0);
                    _BGController.ShowBG(false, false, false, 0);
                    _BGController.ChangeInnerBG("1-8-BG_0");
                    JiaZai.SetActive(true);
                    SecPanel = true;
                    loadAssetBundle("teampanel", loadTEAM, null);
                }
                break;
            case (int)UIMessage.TEAM_OUT:
                PanelOut(IsClose);
                break;
            case (int)UIMessage.TEAMMANAGE_FASTADDTEAM:
                // FastTeam receives the payload, which must be a string.
                Global.mInterClient.FastTeam((string)param.param);
                break;
            case (int)UIMessage.TEAMINVITE_OPEN:

                break;
            case (int)UIMessage.TEAMINVITE_OUT:
                // Invite and request popups bypass PanelOut: the GameObject is destroyed, its
                // field nulled, its open flag reset to false and unused assets released, all only
                // when the popup exists.
                if (teaminvitePanel != null)
                {
                    Destroy(teaminvitePanel);
                    teaminvitePanel = null;
                    TeamInviteopenFlag = false;
                    Resources.UnloadUnusedAssets();
                }
                break;

            case (int)UIMessage.TEAMREQ_OUT:
                if (teamreqPanel != null)
                {
                    Destroy(teamreqPanel);
                    teamreqPanel = null;
                    TeamReqopenFlag = false;
                    Resources.UnloadUnusedAssets();
                }
                break;

            case (int)UIMessage.RANK://排行榜
                if (rankingPanel == null)
                {
                    PanelOut(true);
                    _BGController.center_x = 0;
                    _BGController.center_y = 0;
                    _BGController.width = 1113;
                    _BGController.height = 669;
                    // Ranking frame: innerToTop 108 - 4 = 104, inner area 1063 x 557 at x -531,
                    // top y 230.
                    _BGController.innerToTop = 108 - 4;
                    _BGController.innerBGLeftX = -531;
                    _BGController.innerBGTopY = 230;
                    _BGController.innerBGWidth = 1063;
                    _BGController.innerBGHeight = 557;
                    _BGController.ShowBG(false, false, false, 0);
                    _BGController.ChangeInnerBG("1-8-BG_0");
                    JiaZai.SetActive(true);
                    SecPanel = true;
                    loadAssetBundle("rankingpanel", loadRANK, null);
                }
                break;

            case (int)UIMessage.RANK_OUT:
                PanelOut(IsClose);
                break;
            case (int)UIMessage.VIP: //会员特权
                if (VIPPanel == null)
                {
                    PanelOut(true);
                    _BGController.center_x = 0;
                    _BGController.center_y = 0;
                    _BGController.width = 1013;
                    _BGController.height = 606;
                    _BGController.innerToTop = 108 + 2;
                    _BGController.innerBGLeftX = -532;
                    _BGController.innerBGTopY = 224 + 0;
                    _BGController.innerBGWidth = 1065;
                    _BGController.innerBGHeight = 550;
                    _BGController.ShowBG(true, false, false, 0);
                    JiaZai.SetActive(true);
                    SecPanel = true;
                    // VIP passes msgDirection to its loader and uses true as ShowBG's first
                    // argument; ChangeInnerBG is not called in this case.
                    loadAssetBundle("vippanel", loadVIP, param.msgDirection);
                }
                break;

            case (int)UIMessage.VIPPANEL_OUT:
                if (VIPPanel != null)
                {
                    // The VIP controller's mFromID picks where closing leads: 0 requests
                    // VcoinShopList(0, 0), 1 calls littleMap.Activity_TeHui, and any other value
                    // closes through PanelOut only while UIPanelState is still VIP. The first two
                    // branches do not call PanelOut here.
                    VIP ctr = VIPPanel.GetComponent<VIP>();
                    int formID = ctr.mFromID;
                    switch (formID)
                    {
                        case 0:
                            Global.mInterClient.VcoinShopList(0, 0);
                            break;
                        case 1:
                            littleMap.Activity_TeHui();
                            break;
                        default:
                            // With this check a late close message cannot tear down another panel
                            // that has since replaced VIP in UIPanelState; the other mFromID-based
                            // closes use the same guard with their own constant.
                            if (UIPanelState == (int)mUIState.VIP)
                            {
                                PanelOut(IsClose);
                            }
                            break;
                    }
                }
                break;
            case (int)UIMessage.BUYMORE: //会员神秘宝盒
                if (BMPPanel == null)
                {
                    PanelOut(true);
                    _BGController.center_x = 0;
                    _BGController.center_y = 0;
                    _BGController.width = 1111;
                    _BGController.height = 706;
                    // innerToTop for this frame is 108 + 2 + 572 = 682, with an inner area of 1057
                    // x 628 at x -531, top y 224 + 66 = 290.
                    _BGController.innerToTop = 108 + 2 + 572;
                    _BGController.innerBGLeftX = -531;
                    _BGController.innerBGTopY = 224 + 66;
                    _BGController.innerBGWidth = 1057;
                    _BGController.innerBGHeight = 628;
                    _BGController.SetInnerBG(0);
                    _BGController.ShowBG(false, false, false, 0);
                    _BGController.ChangeInnerBG("1-8-BG_0");
                    JiaZai.SetActive(true);
                    SecPanel = true;
                    loadAssetBundle("bmppanel", loadBMP, null);
                }
                break;

            case (int)UIMessage.BUYMORE_OUT:
                PanelOut(IsClose);
                break;
            case (int)UIMessage.SHOWBLOODVALUE:
                // The ghost name is set only while a target exists, using the main character and
                // DisplayMap.mTarget.
                if (DisplayMap.mTarget != null)
                {
                    DisplayMap.SetGhostName(Global.mInterClient.mMainCharacter, DisplayMap.mTarget);
                }
                break;
            case (int)UIMessage.SPIRITPANEL:
                if (spiritPanel == null)
                {
                    PanelOut(true);
                    _BGController.center_x = 0;
                    _BGController.center_y = -5;
                    _BGController.width = 1136;
                    _BGController.height = 700;
                    _BGController.innerToTop = 108 + 12;
                    _BGController.innerBGLeftX = -543;
                    _BGController.innerBGTopY = 281;
                    _BGController.innerBGWidth = 1086;
                    _BGController.innerBGHeight = 628;
                    _BGController.ShowBG(false, false, false, 0);
                    _BGController.ChangeInnerBG("1-8-BG_0");
                    JiaZai.SetActive(true);
                    SecPanel = true;
                    loadAssetBundle("spiritpanel", loadSPIRIT, null);
                }
                break;

            case (int)UIMessage.SPIRITPANEL_OUT:
                PanelOut(IsClose);
                break;
            case (int)UIMessage.TEHUIPANEL:
                if (kfylPanel == null)
                {
                    PanelOut(true);
                    _BGController.center_x = 0;
                    _BGController.center_y = 0;
                    _BGController.width = 1180;
                    _BGController.height = 682;
                    _BGController.innerToTop = 108 + 12 + 32;
                    _BGController.innerBGLeftX = -558;
                    _BGController.innerBGTopY = 272;
                    _BGController.innerBGWidth = 1124;
                    _BGController.innerBGHeight = 600;
                    _BGController.SetInnerBG(0);
                    _BGController.ShowBG(false, false, false, 1);
                    _BGController.ChangeInnerBG("1-8-BG_0");
                    JiaZai.SetActive(true);
                    SecPanel = true;
                    // kfylPanel guards the tehuilibao bundle; innerToTop is 108 + 12 + 32 = 152,
                    // and ShowBG's last argument is 1, as for several activity panels below.
                    loadAssetBundle("tehuilibao", loadKFYL, param.msgDirection);
                }
                break;

            case (int)UIMessage.TEHUIPANEL_OUT:
                if (kfylPanel != null)
                {
                    // Only mFromID 0 has its own route, Activity_TeHui; every other value falls to
                    // PanelOut gated on the KFYL state.
                    TeHui ctr = kfylPanel.GetComponent<TeHui>();
                    int formID = ctr.mFromID;
                    switch (formID)
                    {
                        case 0:
                            littleMap.Activity_TeHui();
                            break;
                        default:
                            if (UIPanelState == (int)mUIState.KFYL)
                            {
                                PanelOut(IsClose);
                            }
                            break;
                    }
                }
                else
                {

                }
                break;
            case (int)UIMessage.ZJJNPANEL:
                if (zjjnPanel == null)
                {
                    // ZJJN, ZZHY, ZGBQ, QWFW, QHLB, SHOUCHONG and CHAOZHI all use this frame: 1111
                    // x 697 outer, a 1061 x 625 inner area at x -530, top y 284, innerToTop 109 -
                    // 2 = 107, SetInnerBG(0) and 1 as ShowBG's last argument; each passes
                    // msgDirection to its loader.
                    PanelOut(true);
                    _BGController.center_x = 0;
                    _BGController.center_y = 0;
                    _BGController.width = 1111;
                    _BGController.height = 697;
                    _BGController.innerToTop = 109 - 2;
                    _BGController.innerBGLeftX = -530;
                    _BGController.innerBGTopY = 284;
                    _BGController.innerBGWidth = 1061;
                    _BGController.innerBGHeight = 625;
                    _BGController.SetInnerBG(0);
                    _BGController.ShowBG(false, false, false, 1);
                    _BGController.ChangeInnerBG("1-8-BG_0");
                    JiaZai.SetActive(true);
                    SecPanel = true;
                    loadAssetBundle("zjjn", loadZJJN, param.msgDirection);
                }
                break;

            case (int)UIMessage.ZJJNPANEL_OUT:
                if (zjjnPanel != null)
                {
                    // For ZJJN, mFromID 1 returns to Activity_TeHui and 2 dispatches a fresh SKILL
                    // message recursively; 0 is not special-cased and reaches the ZJJN-gated
                    // PanelOut.
                    ZJJN ctr = zjjnPanel.GetComponent<ZJJN>();
                    int formID = ctr.mFromID;
                    switch (formID)
                    {
                        case 1:
                            littleMap.Activity_TeHui();
                            break;
                        case 2:
                            Msgparam uiOpen = new Msgparam();
                            uiOpen.msgType = (int)UIMessage.SKILL;
                            uiToui(uiOpen);
                            break;
                        default:
                            if (UIPanelState == (int)mUIState.ZJJN)
                            {
                                PanelOut(IsClose);
                            }
                            break;
                    }
                }
                break;
            case (int)UIMessage.ZZHYPANEL:
                if (zzhyPanel == null)
                {
                    PanelOut(true);
                    _BGController.center_x = 0;
                    _BGController.center_y = 0;
                    _BGController.width = 1111;
                    _BGController.height = 697;
                    _BGController.innerToTop = 109 - 2;
                    _BGController.innerBGLeftX = -530;
                    _BGController.innerBGTopY = 284;
                    _BGController.innerBGWidth = 1061;
                    _BGController.innerBGHeight = 625;
                    _BGController.SetInnerBG(0);
                    _BGController.ShowBG(false, false, false, 1);
                    _BGController.ChangeInnerBG("1-8-BG_0");
                    JiaZai.SetActive(true);
                    SecPanel = true;
                    loadAssetBundle("zzhy", loadZZHY, param.msgDirection);
                }
                break;

            case (int)UIMessage.ZZHYPANEL_OUT:
                if (zzhyPanel != null)
                {
                    // ZZHY, ZGBQ and QWFW close alike: mFromID 0 returns to Activity_TeHui,
                    // anything else closes only while UIPanelState holds that panel's constant.
                    ZZHY ctr = zzhyPanel.GetComponent<ZZHY>();
                    int formID = ctr.mFromID;
                    switch (formID)
                    {
                        case 0:
                            littleMap.Activity_TeHui();
                            break;
                        default:
                            if (UIPanelState == (int)mUIState.ZZHY)
                            {
                                PanelOut(IsClose);
                            }
                            break;
                    }
                }
                else
                {

                }
                break;
            case (int)UIMessage.ZGBQPANEL:
                if (zgbqPanel == null)
                {
                    PanelOut(true);
                    _BGController.center_x = 0;
                    _BGController.center_y = 0;
                    _BGController.width = 1111;
                    _BGController.height = 697;
                    _BGController.innerToTop = 109 - 2;
                    _BGController.innerBGLeftX = -530;
                    _BGController.innerBGTopY = 284;
                    _BGController.innerBGWidth = 1061;
                    _BGController.innerBGHeight = 625;
                    _BGController.SetInnerBG(0);
                    _BGController.ShowBG(false, false, false, 1);
                    _BGController.ChangeInnerBG("1-8-BG_0");
                    JiaZai.SetActive(true);
                    SecPanel = true;
                    loadAssetBundle("zgbq", loadZGBQ, param.msgDirection);
                }
                break;

            case (int)UIMessage.ZGBQPANEL_OUT:
                if (zgbqPanel != null)
                {
                    ZGBQ ctr = zgbqPanel.GetComponent<ZGBQ>();
                    int formID = ctr.mFromID;
                    switch (formID)
                    {
                        case 0:
                            littleMap.Activity_TeHui();
                            break;
                        default:
                            if (UIPanelState == (int)mUIState.ZGBQ)
                            {
                                PanelOut(IsClose);
                            }
                            break;
                    }
                }
                else
                {

                }
                break;
            case (int)UIMessage.QWFWPANEL:
                if (qwfwPanel == null)
                {
                    PanelOut(true);
                    _BGController.center_x = 0;
                    _BGController.center_y = 0;
                    _BGController.width = 1111;
                    _BGController.height = 697;
                    _BGController.innerToTop = 109 - 2;
                    _BGController.innerBGLeftX = -530;
                    _BGController.innerBGTopY = 284;
                    _BGController.innerBGWidth = 1061;
                    _BGController.innerBGHeight = 625;
                    _BGController.SetInnerBG(0);
                    _BGController.ShowBG(false, false, false, 1);
                    _BGController.ChangeInnerBG("1-8-BG_0");
                    JiaZai.SetActive(true);
                    SecPanel = true;
                    loadAssetBundle("qwfw", loadQWFW, param.msgDirection);
                }
                break;

            case (int)UIMessage.QWFWPANEL_OUT:
                if (qwfwPanel != null)
                {
                    QWFW ctr = qwfwPanel.GetComponent<QWFW>();
                    int formID = ctr.mFromID;
                    switch (formID)
                    {
                        case 0:
                            littleMap.Activity_TeHui();
                            break;
                        default:
                            if (UIPanelState == (int)mUIState.QWFW)
                            {
                                PanelOut(IsClose);
                            }
                            break;
                    }
                }
                else
                {

                }
                break;
            case (int)UIMessage.QHLBPANEL:
                if (qhlbPanel == null)
                {
                    PanelOut(true);
                    _BGController.center_x = 0;
                    _BGController.center_y = 0;
                    _BGController.width = 1111;
                    _BGController.height = 697;
                    _BGController.innerToTop = 109 - 2;
                    _BGController.innerBGLeftX = -530;
                    _BGController.innerBGTopY = 284;
                    _BGController.innerBGWidth = 1061;
                    _BGController.innerBGHeight = 625;
                    _BGController.SetInnerBG(0);
                    _BGController.ShowBG(false, false, false, 1);
                    _BGController.ChangeInnerBG("1-8-BG_0");
                    JiaZai.SetActive(true);
                    SecPanel = true;
                    loadAssetBundle("qhlb", loadQHLB, param.msgDirection);
                }
                break;

            case (int)UIMessage.QHLBPANEL_OUT:
                if (qhlbPanel != null)
                {
                    // Unlike its siblings, QHLB's mFromID 0 returns to Activity_HuoDong rather
                    // than Activity_TeHui.
                    QHLB ctr = qhlbPanel.GetComponent<QHLB>();
                    int formID = ctr.mFromID;
                    switch (formID)
                    {
                        case 0:
                            littleMap.Activity_HuoDong();
                            break;
                        default:
                            if (UIPanelState == (int)mUIState.QHLB)
                            {
                                PanelOut(IsClose);
                            }
                            break;
                    }
                }
                else
                {

                }
                break;
            case (int)UIMessage.ACTIPS:
                if (activityTipsPanel == null)
                {
                    // Tip overlays take another path: TipsPanelState is set and the same constant
                    // appended to TipsNum before SetTipsPanel runs with the raw payload, so
                    // SetTipsPanel already sees the new state. PanelOut is not called.
                    TipsPanelState = ACTIPS;
                    TipsNum.Add(ACTIPS);
                    SetTipsPanel(param.param);
                }
                break;
            case (int)UIMessage.ACTIPS_OUT:
                // An optional bool payload overrides IsClose for ClosePanel(ACTIPS, …);
                // isShowingActTip on the chat object is then cleared whatever the payload.
                if (param.param != null)
                {
                    IsClose = (bool)param.param;
                }
                ClosePanel(ACTIPS, IsClose);
                _ChatMessage.isShowingActTip = false;
                break;
            case (int)UIMessage.AVATIPS:
                if (activateTipsPanel == null)
                {
                    TipsPanelState = AVATIPS;
                    TipsNum.Add(AVATIPS);
                    SetTipsPanel(param.param);
                }
                break;

            case (int)UIMessage.AVATIPS_OUT:
                ClosePanel(AVATIPS, IsClose);
                break;

            case (int)UIMessage.EQTIPS:
                if (equipTipsPanel == null)
                {
                    TipsPanelState = EQTIPS;
                    TipsNum.Add(EQTIPS);
                    SetTipsPanel(param.param);
                }
                else
                {
                    // An existing equipment tip is not recreated: ShowEquipTips gets the new
                    // payload on the current EquipTips component, and ClosePanel(EQTIPS, true)
                    // runs afterwards.
                    EquipTips equipTips = equipTipsPanel.GetComponent<EquipTips>();
                    equipTips.ShowEquipTips(param.param);
                    ClosePanel(EQTIPS, true);
                }
                break;

            case (int)UIMessage.EQTIPS_OUT:
                ClosePanel(EQTIPS, IsClose);
                break;
            case (int)UIMessage.TSTIPS:
                // TSTIPS has no existing-panel guard, so every message appends TSTIPS to TipsNum
                // and calls SetTipsPanel again; BUFPANEL_OPEN also arrives here. The
                // return-to-login and select-character cases destroy every object held in
                // mTSTIPSList.
                TipsPanelState = TSTIPS;
                TipsNum.Add(TSTIPS);
                SetTipsPanel(param.param);
                break;

            case (int)UIMessage.TSTIPS_OUT:
                ClosePanel(TSTIPS, IsClose);
                break;

            case (int)UIMessage.CITIPS:
                //直接点击btn的动画
                if (mNewFunctionTipsSpecial != null)
                {
                    return;
                }
                // While a special new-function tip exists the change-item tip is refused outright.
                // An existing change-item tip is triggered through ChangeItem_Click before the new
                // one is set up, and SetTipsPanel receives the whole Msgparam here instead of
                // param.param.
                if (changItemTipsPanel != null)
                {
                    ChangItemTips ChangIT = changItemTipsPanel.GetComponent<ChangItemTips>();
                    ChangIT.ChangeItem_Click();
                }
                TipsPanelState = CITIPS;
                TipsNum.Add(CITIPS);
                SetTipsPanel(param);
                break;

            case (int)UIMessage.CITIPS_OUT:
                ClosePanel(CITIPS, IsClose);
                break;
            case (int)UIMessage.VIPALERT:
                if (vipalertPanel == null)
                {
                    TipsPanelState = VIPALERT;
                    TipsNum.Add(VIPALERT);
                    SetTipsPanel(param.param);
                }
                break;

            case (int)UIMessage.VIPALERT_OUT:
                ClosePanel(VIPALERT, IsClose);
                break;

            case (int)UIMessage.HDTSMSG:
                // A shown HDTS tip is closed first, with IsClose still true, so a new message
                // replaces the old tip instead of stacking on it.
                if (hdtsPanel != null)
                {
                    ClosePanel(HDTSMSG, IsClose);
                }
                TipsPanelState = HDTSMSG;
                TipsNum.Add(HDTSMSG);
                SetTipsPanel(param.param);
                break;

            case (int)UIMessage.HDTSMSG_OUT:
                ClosePanel(HDTSMSG, IsClose);
                break;

            case (int)UIMessage.ZHUANSHENSUCESS:
                // ZHUANSHENSUCESS is close-only: it calls ClosePanel with true and never opens
                // anything.
                ClosePanel(ZHUANSHENSUCESS, true);
                break;

            case (int)UIMessage.STRMYSELFRESULTREQ:
                break;
            case (int)UIMessage.STRMYSELFRESULTRSP:
                break;
            case (int)UIMessage.TESEWANFAOPEN:
                // Only msgDirection 0 and 2 act, and both run identical steps; any other direction
                // is ignored. SecPanel is set false and PanelOut is not called. The payload must
                // be a boxed int and is stored in TeseOrBoss before the XML coroutine and the
                // bundle load start, so both are started with it already set.
                if (param.msgDirection == 0)
                {
                    JiaZai.SetActive(true);
                    SecPanel = false;
                    TeseOrBoss = (int)param.param;
                    StartCoroutine(loadTesewanfaXml());
                    loadAssetBundle("tesewanfapanel", loadTesewanfaPanel, param.msgDirection);
                }
                else if (param.msgDirection == 2)
                {
                    JiaZai.SetActive(true);
                    SecPanel = false;
                    TeseOrBoss = (int)param.param;
                    StartCoroutine(loadTesewanfaXml());
                    loadAssetBundle("tesewanfapanel", loadTesewanfaPanel, param.msgDirection);
                }
                break;

            case (int)UIMessage.TESEWANFAPOUT:
                if (tesewanfaPanel != null)
                {
                    // Besides destroying the panel, the open flag is cleared, TesewanfaReady reset
                    // to 0, and both Resources.UnloadUnusedAssets and GC.Collect run.
                    Destroy(tesewanfaPanel);
                    tesewanfaPanel = null;
                    TesewanfaPanelopenFlag = false;
                    TesewanfaReady = 0;
                    Resources.UnloadUnusedAssets();
                    GC.Collect();
                }
                break;

            case (int)UIMessage.BOSSPANEL:
                if (BOSSPanel == null)
                {
                    PanelOut(true);
                    _BGController.center_x = 0;
                    _BGController.center_y = 0;
                    _BGController.width = 1115;
                    _BGController.height = 668;
                    _BGController.innerToTop = 108 + 6;
                    _BGController.innerBGLeftX = -532;
                    _BGController.innerBGTopY = 224 - 4;
                    _BGController.innerBGWidth = 1065;
                    _BGController.innerBGHeight = 546;
                    _BGController.ShowBG(false, false, false, 0);
                    _BGController.ChangeInnerBG("1-8-BG_0");
                    JiaZai.SetActive(true);
                    SecPanel = true;
                    // The boss view reuses the tesewanfapanel bundle with the loadBossPanel
                    // callback and starts loadBossXml instead of loadTesewanfaXml; TeseOrBoss
                    // again takes the boxed int payload first.
                    TeseOrBoss = (int)param.param;
                    StartCoroutine(loadBossXml());
                    loadAssetBundle("tesewanfapanel", loadBossPanel, param.msgDirection);
                }
                break;

            case (int)UIMessage.TESEWANFAPOUT_BOSS:
                if (BOSSPanel != null)
                {
                    TesewanfaPanel ctr = BOSSPanel.GetComponent<TesewanfaPanel>();
                    // mFromID 0 closes only while UIPanelState is BOSSITEM and 1 closes
                    // unconditionally; any other value leaves the boss panel open.
                    int formID = ctr.mFromID;
                    switch (formID)
                    {
                        case 0:
                            if (UIPanelState == (int)mUIState.BOSSITEM)
                            {
                                PanelOut(IsClose);
                            }
                            break;
                        case 1:
                            PanelOut(IsClose);
                            break;
                    }
                }
                break;
            case (int)UIMessage.ACTIVITYSEVENDAY://七日乐
                if (sevendayPanel == null)
                {
                    PanelOut(true);
                    _BGController.center_x = 0;
                    _BGController.center_y = 0;
                    _BGController.width = 1146;
                    _BGController.height = 676;
                    _BGController.innerToTop = 108 + 12 + 32;
                    _BGController.innerBGLeftX = -548;
                    _BGController.innerBGTopY = 273;
                    _BGController.innerBGWidth = 1096;
                    _BGController.innerBGHeight = 604;
                    _BGController.SetInnerBG(0);
                    _BGController.ShowBG(false, false, false, 1);
                    _BGController.ChangeInnerBG("1-8-BG_0");
                    JiaZai.SetActive(true);
                    SecPanel = true;
                    loadAssetBundle("7daypanel", loadSEVENDAY, param.msgDirection);
                }
                break;

            case (int)UIMessage.ACTIVITYSRVENDAY_OUT:
                if (sevendayPanel != null)
                {
                    // The seven-day close reads SevenDay.mFromID: 0 returns to Activity_FuLi,
                    // other values close only in SEVENDAY state.
                    SevenDay ctr = sevendayPanel.GetComponent<SevenDay>();
                    int formID = ctr.mFromID;
                    switch (formID)
                    {
                        case 0:
                            littleMap.Activity_FuLi();
                            break;
                        default:
                            if (UIPanelState == (int)mUIState.SEVENDAY)
                            {
                                PanelOut(IsClose);
                            }
                            break;
                    }
                }
                else
                {

                }
                break;
            case (int)UIMessage.ACTIVITYCZJL://充值奖励
                if (CzJlPanel == null)
                {
                    PanelOut(true);
                    _BGController.center_x = 0;
                    _BGController.center_y = 0;
                    _BGController.width = 1146;
                    _BGController.height = 676;
                    _BGController.innerToTop = 108 + 12 + 32;
                    _BGController.innerBGLeftX = -548;
                    _BGController.innerBGTopY = 273;
                    _BGController.innerBGWidth = 1096;
                    _BGController.innerBGHeight = 604;
                    _BGController.SetInnerBG(0);
                    _BGController.ShowBG(false, false, false, 1);
                    _BGController.ChangeInnerBG("1-8-BG_0");
                    JiaZai.SetActive(true);
                    SecPanel = true;
                    // The top-up reward loader gets the whole Msgparam, not msgDirection as the
                    // seven-day panel above does.
                    loadAssetBundle("czjianglipanel", loadCzJl, param);
                }
                break;

            case (int)UIMessage.ACTIVITYCZJL_OUT:
                if (CzJlPanel != null)
                {
                    // mFromID comes from a SevenDayCz component. Values 0 and 1 share the
                    // Activity_HuoDong return; 2 posts BUYMORE through
                    // Global.mUIReceive.SendMessage instead of a direct call; other values use the
                    // CZJL-gated PanelOut.
                    SevenDayCz ctr = CzJlPanel.GetComponent<SevenDayCz>();
                    int formID = ctr.mFromID;
                    switch (formID)
                    {
                        case 0:
                        case 1:
                            littleMap.Activity_HuoDong();
                            break;
                        case 2:
                            //首充界面
                            Msgparam uiOpen5890 = new Msgparam();
                            uiOpen5890.msgType = (int)UIMessage.BUYMORE;
                            Global.mUIReceive.SendMessage("uiToui", uiOpen5890);
                            break;
                        default:
                            if (UIPanelState == (int)mUIState.CZJL)
                            {
                                PanelOut(IsClose);
                            }
                            break;
                    }
                }
                else
                {

                }
                break;
            case (int)UIMessage.ACTIVITYSEVENDAY_IN:
                if (everydayPanel == null)
                {
                    PanelOut(true);
                    _BGController.center_x = 0;
                    _BGController.center_y = 0;
                    // This case loads the signinpanel bundle and is guarded by everydayPanel.
                    // SecPanel is not assigned, and SetInnerBG gets 65 rather than 0. Sizes are
                    // sums: 800 + 311 = 1111 by 600 + 70 = 670, inner area 800 + 261 = 1061 by 470
                    // + 48 = 518.
                    _BGController.width = 800 + 311;
                    _BGController.height = 600 + 70;
                    _BGController.innerToTop = 108 + 16;
                    _BGController.innerBGLeftX = -530;
                    _BGController.innerBGTopY = 201;
                    _BGController.innerBGWidth = 800 + 261;
                    _BGController.innerBGHeight = 470 + 48;
                    _BGController.SetInnerBG(65);
                    _BGController.ShowBG(false, false, false, 0);
                    _BGController.ChangeInnerBG("1-8-BG_0");
                    JiaZai.SetActive(true);
                    loadAssetBundle("signinpanel", loadEVERYDAY, param.msgDirection);
                }
                break;

            case (int)UIMessage.ACTIVITYSEVENDAY_OUT://签到
                if (mSignIn != null)
                {
                    // The sign-in close reads mFromID from the mSignIn field, not from a component
                    // on everydayPanel, and does nothing while mSignIn is null.
                    int formID = mSignIn.mFromID;
                    switch (formID)
                    {
                        case 0:
                            littleMap.Activity_FuLi();
                            break;
                        default:
                            if (UIPanelState == (int)mUIState.EVERYDAY)
                            {
                                PanelOut(IsClose);
                            }
                            break;
                    }
                }
                else
                {

                }
                break;
            case (int)UIMessage.ACTIVITYSEVENDAY_OPEN://福利
                // The payload is a boxed int state. With ShowJiHuo at 1, a request for state 1 is
                // dropped. Otherwise the panel is (re)loaded when none exists or when the open
                // Fuli shows a different State: with State 1 showing, a request for 2 runs
                // PanelOut and loads fulipanel again with the whole message, while a request for 1
                // does nothing.
                if (ShowJiHuo == 1 && (int)param.param == 1)
                {
                    return;
                }
                if (fuliPanel == null || (fuliPanel != null && fuliPanel.GetComponent<Fuli>().State != (int)param.param))
                {
                    PanelOut(true);
                    _BGController.center_x = 0;
                    _BGController.center_y = 0;
                    _BGController.width = 1146;
                    _BGController.height = 658;
                    _BGController.innerToTop = 108 + 12;
                    _BGController.innerBGLeftX = -548;
                    _BGController.innerBGTopY = 208;
                    _BGController.innerBGWidth = 1096;
                    _BGController.innerBGHeight = 530;
                    _BGController.SetInnerBG(0);
                    _BGController.ShowBG(false, false, false, 1);
                    _BGController.ChangeInnerBG("1-8-BG_0");
                    JiaZai.SetActive(true);
                    SecPanel = true;
                    loadAssetBundle("fulipanel", loadFULI, param);
                }
                break;

            case (int)UIMessage.ACTIVITYSEVENDAY_CLOSE://福利
                if (fuliPanel != null)
                {
                    // mFromID 0 returns to Activity_FuLi; other values close only while
                    // UIPanelState is FULI.
                    Fuli ctr = fuliPanel.GetComponent<Fuli>();
                    int formID = ctr.mFromID;
                    switch (formID)
                    {
                        case 0:
                            littleMap.Activity_FuLi();
                            break;
                        default:
                            if (UIPanelState == (int)mUIState.FULI)
                            {
                                PanelOut(IsClose);
                            }
                            break;
                    }
                }
                else
                {

                }
                break;

            case (int)UIMessage.JY_OPEN:
                if (JYPanel == null)
                {
                    PanelOut(true);
                    _BGController.center_x = 0;
                    _BGController.center_y = 0;
                    _BGController.width = 1146;
                    _BGController.height = 677;
                    // innerToTop here is 108 - 10 + 888 = 986, and the loader receives no payload.
                    _BGController.innerToTop = 108 -10 + 888;
                    _BGController.innerBGLeftX = -548;
                    _BGController.innerBGTopY = 268;
                    _BGController.innerBGWidth = 1096;
                    _BGController.innerBGHeight = 599;
                    _BGController.SetInnerBG(0);
                    _BGController.ShowBG(false, false, false, 1);
                    _BGController.ChangeInnerBG("1-8-BG_0");
                    JiaZai.SetActive(true);
                    SecPanel = true;
                    loadAssetBundle("9ugiftpanel", loadJY, null);
                }
                break;
            case (int)UIMessage.JY_CLOSE:
                PanelOut(IsClose);
                break;
            case (int)UIMessage.SIHUO_OPEN:
                if (SIHUOPanel == null)
                {
                    PanelOut(true);
                _BGController.center_x = 0;
                _BGController.center_y = 0;
                _BGController.width = 816;
                _BGController.height = 382;
                // A small frame: 816 x 382 outer, innerToTop 108 + 2 + 7 + 5 = 122, a 766 x 309
                // inner area at x -383, top y 131 - 5 = 126; the payload goes to loadSIHUO.
                _BGController.innerToTop = 108 + 2 + 7 +5;
                _BGController.innerBGLeftX = -383;
                _BGController.innerBGTopY = 131 - 5;
                _BGController.innerBGWidth = 766;
                _BGController.innerBGHeight = 309;
                _BGController.SetInnerBG(0);
                    _BGController.ShowBG(false, false, false, 0);
                    _BGController.ChangeInnerBG("1-8-BG_0");
                    JiaZai.SetActive(true);
                    SecPanel = true;
                    loadAssetBundle("sihuopanel", loadSIHUO, param.param);
                }
                break;

            case (int)UIMessage.SIHUO_CLOSE:
                // No PanelOut here: while UIPanelState is SIHUO the close only calls
                // littleMap.Activity_HuoDong, and in any other state the message does nothing.
                if (UIPanelState == (int)mUIState.SIHUO)
                {
                    littleMap.Activity_HuoDong();
                }
                    break;
            case (int)UIMessage.ACTIVITYJIJIN:
                if (jijinPanel == null)
                {
                    PanelOut(true);
                    _BGController.center_x = 0;
                    _BGController.center_y = 0;
                    _BGController.width = 1111;
                    _BGController.height = 687;
                    // innerToTop is 108 + 2 + 90 + 10 = 210; the fund panel closes like TEHUI,
                    // with mFromID 0 returning to Activity_TeHui.
                    _BGController.innerToTop = 108 + 2 + 90 + 10;
                    _BGController.innerBGLeftX = -530;
                    _BGController.innerBGTopY = 280;
                    _BGController.innerBGWidth = 1061;
                    _BGController.innerBGHeight = 616;
                    _BGController.SetInnerBG(0);
                    _BGController.ShowBG(false, false, false, 1);
                    _BGController.ChangeInnerBG("1-8-BG_0");
                    JiaZai.SetActive(true);
                    SecPanel = true;
                    loadAssetBundle("jijinpanel", loadJIJIN, param.msgDirection);
                }
                break;

            case (int)UIMessage.ACTIVITYJIJIN_OUT:
                if (jijinPanel != null)
                {
                    JiJin ctr = jijinPanel.GetComponent<JiJin>();
                    int formID = ctr.mFromID;
                    switch (formID)
                    {
                        case 0:
                            littleMap.Activity_TeHui();
                            break;
                        default:
                            if (UIPanelState == (int)mUIState.JIJIN)
                            {
                                PanelOut(IsClose);
                            }
                            break;
                    }
                }
                else
                {

                }
                break;
            case (int)UIMessage.ACTIVITYSHENQI:
                if (shenqiPanel == null)
                {
                    PanelOut(true);
                    _BGController.center_x = 0;
                    _BGController.center_y = 0;
                    _BGController.width = 1135;
                    _BGController.height = 670;
                    _BGController.innerToTop = 108 + 2;
                    _BGController.innerBGLeftX = -542;
                    _BGController.innerBGTopY = 225;
                    _BGController.innerBGWidth = 1085;
                    _BGController.innerBGHeight = 552;
                    _BGController.SetInnerBG(0);
                    _BGController.ShowBG(false, false, false, 0);
                    _BGController.ChangeInnerBG("1-8-BG_0");
                    JiaZai.SetActive(true);
                    SecPanel = true;
                    loadAssetBundle("sqsjpanel", loadSHENQI, param);
                }
                break;

            case (int)UIMessage.ACTIVITYSHENQI_OUT:
                if (shenqiPanel != null)
                {
                    // For this panel mFromID 2 requests VcoinShopList(0, 0) and 3 returns to
                    // Activity_TeHui; other values, 0 and 1 included, use the SHENQI-gated
                    // PanelOut.
                    ShenQiShenJia ctr = shenqiPanel.GetComponent<ShenQiShenJia>();
                    int formID = ctr.mFromID;
                    switch (formID)
                    {
                        case 2:
                            Global.mInterClient.VcoinShopList(0, 0);
                            break;
                        case 3:
                            littleMap.Activity_TeHui();
                            break;
                        default:
                            if (UIPanelState == (int)mUIState.SHENQI)
                            {
                                PanelOut(IsClose);
                            }
                            break;
                    }
                }
                else
                {

                }
                break;
            case (int)UIMessage.ACTIVITYSHOUCHONG:
                if (shouchongPanel == null)
                {
                    PanelOut(true);
                    _BGController.center_x = 0;
                    _BGController.center_y = 0;
                    _BGController.width = 1111;
                    _BGController.height = 697;
                    _BGController.innerToTop = 109 - 2;
                    _BGController.innerBGLeftX = -530;
                    _BGController.innerBGTopY = 284;
                    _BGController.innerBGWidth = 1061;
                    _BGController.innerBGHeight = 625;
                    _BGController.SetInnerBG(0);
                    _BGController.ShowBG(false, false, false, 1);
                    _BGController.ChangeInnerBG("1-8-BG_0");
                    JiaZai.SetActive(true);
                    SecPanel = true;
                    loadAssetBundle("shouchongpanel", loadSHOUCHONG, param.msgDirection);
                }
                break;

            case (int)UIMessage.ACTIVITYSHOUCHONG_OUT:
                if (shouchongPanel != null)
                {
                    // mFromID 0 closes even when UIPanelState has moved on, while other values
                    // close only in SHOUCHONG state; CHAOZHI_OUT has the same split.
                    ShouChong ctr = shouchongPanel.GetComponent<ShouChong>();
                    int formID = ctr.mFromID;
                    switch (formID)
                    {
                        case 0:
                            PanelOut(IsClose);
                            break;
                        default:
                            if (UIPanelState == (int)mUIState.SHOUCHONG)
                            {
                                PanelOut(IsClose);
                            }
                            break;
                    }
                }
                else
                {

                }
                break;
            case (int)UIMessage.ACTIVITYRICHANG:
                // The daily panel is built synchronously from Resources under
                // BGController.transform, so NewRiChangPanel is set within this call and JiaZai is
                // never activated; _GamePanelOut.OutTarget is set to QUITNEWRICHANG.
                if (NewRiChangPanel == null)
                {
                    PanelOut(true);
                    _BGController.center_x = 0;
                    _BGController.center_y = 0;
                    _BGController.width = 1115;
                    _BGController.height = 668;
                    _BGController.innerToTop = 108 + 6;
                    _BGController.innerBGLeftX = -532;
                    _BGController.innerBGTopY = 224 -4;
                    _BGController.innerBGWidth = 1065;
                    _BGController.innerBGHeight = 546;
                    _BGController.ShowBG(false, false, false, 0);
                    _BGController.ChangeInnerBG("1-8-BG_0");
                    SecPanel = true;
                    GameObject go = Instantiate(Resources.Load("NewRiChangPanel/NewRiChangPanel", typeof(GameObject))) as GameObject;
                    Global.UIOpenSound();
                    go.transform.parent = BGController.transform;
                    go.transform.localScale = Vector3.one;
                    go.transform.localPosition = Vector3.zero;
                    _GamePanelOut.OutTarget = GamePanelOut.PanelName.QUITNEWRICHANG;
                    NewRiChangPanel = go.GetComponent<NewRiChang>();
                    NewRiChangPanel._UIMsgReceive = this;
                    // msgDirection 1 puts the literal "经验副本" into HYDGuideTip; any other value
                    // stores an empty string.
                    switch (param.msgDirection)
                    {
                        case 1:
                            NewRiChangPanel.HYDGuideTip = "经验副本";
                            break;
                        default:
                            NewRiChangPanel.HYDGuideTip = string.Empty;
                            break;
                    }
                }
                break;

            case (int)UIMessage.ACTIVITYRICHANG_OUT:
                PanelOut(IsClose);
                break;

            case (int)UIMessage.ACTIVITYCHAOZHI:
                if (chaozhiPanel == null)
                {
                    PanelOut(true);
                    _BGController.center_x = 0;
                    _BGController.center_y = 0;
                    _BGController.width = 1111;
                    _BGController.height = 697;
                    _BGController.innerToTop = 109 - 2;
                    _BGController.innerBGLeftX = -530;
                    _BGController.innerBGTopY = 284;
                    _BGController.innerBGWidth = 1061;
                    _BGController.innerBGHeight = 625;
                    _BGController.SetInnerBG(0);
                    _BGController.ShowBG(false, false, false, 1);
                    _BGController.ChangeInnerBG("1-8-BG_0");
                    JiaZai.SetActive(true);
                    SecPanel = true;
                    loadAssetBundle("chaozhipanel", loadCHAOZHI, param.msgDirection);
                }
                break;

            case (int)UIMessage.ACTIVITYCHAOZHI_OUT:
                if (chaozhiPanel != null)
                {
                    ChaoZhiHaoLi ctr = chaozhiPanel.GetComponent<ChaoZhiHaoLi>();
                    int formID = ctr.mFromID;
                    switch (formID)
                    {
                        case 0:
                            PanelOut(IsClose);
                            break;
                        default:
                            if (UIPanelState == (int)mUIState.CHAOZHI)
                            {
                                PanelOut(IsClose);
                            }
                            break;
                    }
                }
                else
                {

                }
                break;
            case (int)UIMessage.BONUS:
                if (bonusPanel == null)
                {
                    PanelOut(true);
                    _BGController.center_x = 0;
                    _BGController.center_y = 0;
                    _BGController.width = 1067;
                    _BGController.height = 706;
                    // Only centre and outer size (1067 x 706) are set and ShowBG gets true; the
                    // inner-area fields are not written and ChangeInnerBG is not called.
                    _BGController.ShowBG(true, false, false, 0);

                    JiaZai.SetActive(true);
                    SecPanel = true;
                    loadAssetBundle("bonuspanel", loadBONUS, param.msgDirection);
                }
                break;

            case (int)UIMessage.BONUS_OUT:
                if (bonusPanel != null)
                {
                    TreasureDig ctr = bonusPanel.GetComponent<TreasureDig>();
                    // The result depends on the visible sub-view: if BonusPanel or mGoodPanel is
                    // active the panel goes through PanelOut, and when OpenSubType and ChouType
                    // are both 2 a BONUSDEPOTPANEL message is then posted via SendMessage;
                    // otherwise BackToBonusPanel steps back inside the panel, which stays open.
                    if (ctr.BonusPanel.activeSelf || ctr.mGoodPanel.activeSelf)
                    {
                        PanelOut(IsClose);
                        if (ctr.OpenSubType == 2)
                        {
                            if (ctr.ChouType == 2)
                            {
                                Msgparam bonusdepot = new Msgparam();
                                bonusdepot.msgType = (int)UIMessage.BONUSDEPOTPANEL;
                                Global.mUIReceive.SendMessage("uiToui", bonusdepot);
                            }
                        }
                    }
                    else
                    {
                        ctr.BackToBonusPanel();
                    }
                }
                break;
            case (int)UIMessage.BONUSDEPOTPANEL:
                if (bonusdepotPanel == null)
                {
                    PanelOut(true);
                    _BGController.center_x = 0;
                    _BGController.center_y = -7;
                    _BGController.width = 1113;
                    _BGController.height = 680;
                    _BGController.innerToTop = 108 + 6;
                    _BGController.innerBGLeftX = -540;
                    _BGController.innerBGTopY = 267;
                    _BGController.innerBGWidth = 1065;
                    _BGController.innerBGHeight = 608;
                    _BGController.ShowBG(false, false, false, 0);
                    _BGController.ChangeInnerBG("1-8-BG_0");
                    JiaZai.SetActive(true);
                    SecPanel = true;
                    loadAssetBundle("bonusdepotpanel", loadBONUSDEPOT, null);
                }
                break;
            case (int)UIMessage.BONUSDEPOTPANEL_OUT:
                // Leaving the depot returns to the bonus panel: after PanelOut a BONUS message
                // carrying the same payload is dispatched recursively; STORAGE_OUT does the same.
                PanelOut(IsClose);
                Msgparam uiOpenBonus = new Msgparam();
                uiOpenBonus.msgType = (int)UIMessage.BONUS;
                uiOpenBonus.param = param.param;
                uiToui(uiOpenBonus);
                break;
            case (int)UIMessage.STORAGE:
                if (BonusItemPanel == null)
                {
                    PanelOut(true);
                    _BGController.center_x = 0;
                    _BGController.center_y = -7;
                    _BGController.width = 1113;
                    _BGController.height = 680;
                    _BGController.innerToTop = 108 + 6;
                    _BGController.innerBGLeftX = -531;
                    _BGController.innerBGTopY = 219;
                    _BGController.innerBGWidth = 1063;
                    _BGController.innerBGHeight = 558 ;
                    _BGController.ShowBG(false, false, false, 0);
                    _BGController.ChangeInnerBG("1-8-BG_0");
                    JiaZai.SetActive(true);
                    SecPanel = true;
                    loadAssetBundle("bonusitempanel", loadBONUSITEM, param.param);
                }
                break;

            case (int)UIMessage.STORAGE_OUT:
                PanelOut(IsClose);
                Msgparam uiOpenBonus2 = new Msgparam();
                uiOpenBonus2.msgType = (int)UIMessage.BONUS;
                uiOpenBonus2.param = param.param;
                uiToui(uiOpenBonus2);
                break;
            case (int)UIMessage.ACTIVITYPANEL_OUT:
                PanelOut(IsClose);
                break;
            case (int)UIMessage.ACTIVITY_OBTAIN:
                PanelOut(IsClose);
                break;
            case (int)UIMessage.SET:
                if (settingPanel == null)
                {
                    PanelOut(true);
                    _BGController.center_x = 0;
                    _BGController.center_y = 0;
                    _BGController.width = 1115;
                    _BGController.height = 668;
                    _BGController.innerToTop = 108 + 6;
                    _BGController.innerBGLeftX = -532;
                    _BGController.innerBGTopY = 224 -4;
                    _BGController.innerBGWidth = 1065;
                    _BGController.innerBGHeight = 546;
                    _BGController.ShowBG(false, false, false, 0);
                    _BGController.ChangeInnerBG("1-8-BG_0");
                    JiaZai.SetActive(true);
                    SecPanel = true;
                    loadAssetBundle("settingpanel", loadSET, null);
                }
                break;

            case (int)UIMessage.SET_OUT:
                PanelOut(IsClose);
                break;
            case (int)UIMessage.SET_UI:
                // The UI, effect and music settings sub-panels load with no PanelOut and no null
                // guard; their *_OUT messages destroy the object and release assets directly.
                JiaZai.SetActive(true);
                SecPanel = true;
                loadAssetBundle("uisettingpanel", loadUISettingPanel, null);
                break;

            case (int)UIMessage.UISET_OUT:
                if (uiSettingPanel != null)
                {
                    Destroy(uiSettingPanel);
                    uiSettingPanel = null;
                    Resources.UnloadUnusedAssets();
                }
                break;

            case (int)UIMessage.SET_EFFECT://游戏设置里面效果设置
                JiaZai.SetActive(true);
                SecPanel = true;
                loadAssetBundle("effectsettingpanel", loadEffectSettingPanel, null);
                break;
            case (int)UIMessage.EFFECTSET_OUT:
                if (effectSettingPanel != null)
                {
                    Destroy(effectSettingPanel);
                    effectSettingPanel = null;
                    Resources.UnloadUnusedAssets();
                }
                break;

            case (int)UIMessage.SET_MUSIC:////游戏设置里面音乐设置
                JiaZai.SetActive(true);
                SecPanel = true;
                loadAssetBundle("musicsettingpanel", loadMusicSettingPanel, null);
                break;
            case (int)UIMessage.MUSICSET_OUT:
                if (musicSettingPanel != null)
                {
                    Destroy(musicSettingPanel);
                    musicSettingPanel = null;
                    Resources.UnloadUnusedAssets();
                }
                break;
            case (int)UIMessage.JOYSTICOPEN:
                ShowJoystic();
                break;
            case (int)UIMessage.SKILLEFFECT_OPEN:
                AddSkillEffect(param.param);
                break;
            case (int)UIMessage.SKILLROTARYADD:
                AddRotary(param.param);
                break;
            case (int)UIMessage.SKILLADD:
                // The payload must be a boxed int; it and msgDirection go to Rotary.BeginSkillCD.
                Rotary.BeginSkillCD((int)param.param, param.msgDirection);
                break;
            case (int)UIMessage.MALLPANEL://商城界面
                if (mallPanel == null)
                {
                    // The mall calls PanelOut and sets SecPanel but touches neither _BGController
                    // nor JiaZai; the payload goes to loadMALL.
                    PanelOut(true);
                    SecPanel = true;
                    loadAssetBundle("mallpanel", loadMALL, param.param);
                }
                break;

            case (int)UIMessage.MALLPANEL_OUT:
                PanelOut(IsClose);
                break;
            case (int)UIMessage.CHATPANEL://聊天界面
                if (chatPanel == null)
                {
                    PanelOut(true);
                    JiaZai.SetActive(true);
                    SecPanel = true;
                    loadAssetBundle("chattingpanel", loadChat, param.param);
                }
                break;

            case (int)UIMessage.CHATPANEL_OUT:
                PanelOut(IsClose);
                break;
            case (int)UIMessage.ITEM_TEXTOPEN://物品超链接聊天特殊界面
                // The flag is set before the synchronous forward to CHATPANEL, so it is already
                // true when that case runs; if chatPanel already exists the forward does nothing
                // and the flag stays set. CHAT_FRIENDPERSONAL works the same with isChatPersonal.
                isShowEquip = true;
                Msgparam YaoQuanOpenChat = new Msgparam();
                YaoQuanOpenChat.msgType = (int)UIMessage.CHATPANEL;
                YaoQuanOpenChat.param = param.param;
                uiToui(YaoQuanOpenChat);
                break;
            case (int)UIMessage.CHAT_FRIENDPERSONAL:
                isChatPersonal = true;
                Msgparam ChatPersonalChat = new Msgparam();
                ChatPersonalChat.msgType = (int)UIMessage.CHATPANEL;
                ChatPersonalChat.param = param.param;
                uiToui(ChatPersonalChat);
                break;
            case (int)UIMessage.PLAYERPROPERTY_OTHER://玩家属性
                openOtherPlayerPanel(param.param);
                break;
            case (int)UIMessage.DEPOTPANEL://仓库界面
                if (DepotPanel == null)
                {
                    PanelOut(true);
                    _BGController.center_x = 0;
                    _BGController.center_y = -7;
                    _BGController.width = 1113;
                    _BGController.height = 680;
                    _BGController.innerToTop = 108 - 2 + 8;
                    _BGController.innerBGLeftX = -540;
                    _BGController.innerBGTopY = 267;
                    _BGController.innerBGWidth = 1065;
                    _BGController.innerBGHeight = 608;
                    _BGController.ShowBG(false, false, false, 0);
                    _BGController.ChangeInnerBG("1-8-BG_0");
                    JiaZai.SetActive(true);
                    SecPanel = true;
                    loadAssetBundle("depotpanel", loadDEPOT, null);
                }
                break;

            case (int)UIMessage.DEPOTPANEL_OUT:
                PanelOut(IsClose);
                break;
            case (int)UIMessage.SPRITEPANEL://结灵塔
                if (spriteTowerPanel == null)
                {
                    PanelOut(true);
                    _BGController.center_x = 0;
                    _BGController.center_y = -7;
                    _BGController.width = 951;
                    _BGController.height = 602;
                    _BGController.innerToTop = 108 - 4;
                    _BGController.innerBGLeftX = -454;
                    _BGController.innerBGTopY = 232;
                    _BGController.innerBGWidth = 903;
                    _BGController.innerBGHeight = 530;
                    _BGController.ShowBG(false, false, false, 0);
                    _BGController.ChangeInnerBG("1-8-BG_0");
                    JiaZai.SetActive(true);
                    SecPanel = true;
                    // The payload can be the dictionary built in GUILDTIPS_OPEN for the "神识之塔"
                    // NPC, holding "srcid" and "msg".
                    loadAssetBundle("spritetower", loadSpriteTower, param.param);
                }
                break;

            case (int)UIMessage.SPRITEPANEL_OUT:
                PanelOut(IsClose);
                break;
            case (int)UIMessage.NPCMAPPANEL://NPC大地图界面
                if (npcMapPanel == null)
                {
                    PanelOut(true);
                    _BGController.center_x = 0;
                    _BGController.center_y = -7;
                    _BGController.width = 1115;
                    _BGController.height = 668;
                    _BGController.innerToTop = 108 -3 + 0;
                    _BGController.innerBGLeftX = -532;
                    _BGController.innerBGTopY = 224 - 2;
                    _BGController.innerBGWidth = 1065;
                    _BGController.innerBGHeight = 555;
                    _BGController.ShowBG(false, false, false, 0);
                    _BGController.ChangeInnerBG("1-8-BG_0");
                    JiaZai.SetActive(true);
                    SecPanel = true;
                    loadAssetBundle("npcmappanel", loadNpcMap, param.param);
                }
                break;

            case (int)UIMessage.NPCMAPPANEL_OUT:
                PanelOut(IsClose);
                break;

            case (int)UIMessage.HOOKPANEL_OPEN:
                if (hookPanel == null)
                {
                    // The hook panel opens without PanelOut, and HOOKPANEL_CLOSE destroys the
                    // object directly.
                    JiaZai.SetActive(true);
                    SecPanel = true;
                    loadAssetBundle("hookpanel", loadHookPanel, null);
                }
                break;

            case (int)UIMessage.HOOKPANEL_CLOSE:
                if (hookPanel != null)
                {
                    Destroy(hookPanel);
                    hookPanel = null;
                    Resources.UnloadUnusedAssets();
                }
                break;
            case (int)UIMessage.GIFTPANEL_OPEN:
                if (giftPanel == null)
                {
                    PanelOut(true);
                    JiaZai.SetActive(true);
                    SecPanel = true;
                    loadAssetBundle("giftpanel", loadGiftPanel, null);
                }
                break;
            case (int)UIMessage.GIFTPANEL_CLOSE:
                {
                    PanelOut(IsClose);
                }
                break;
            case (int)UIMessage.ACTIVITYPANEL:
                // Reloads when no activity panel exists or when the payload, a boxed int, differs
                // from _activityController.mActivityType; short-circuit evaluation reads the
                // controller only when ActivityPanel is set. innerToTop is 108 + 2 + 18 + 12 =
                // 140.
                if (ActivityPanel == null || (int)_activityController.mActivityType != (int)param.param)
                {
                    PanelOut(true);
                    _BGController.center_x = 0;
                    _BGController.center_y = -20;
                    _BGController.width = 1113;
                    _BGController.height = 630;
                    _BGController.innerToTop = 108 + 2 + 18 + 12;
                    _BGController.innerBGLeftX = -532;
                    _BGController.innerBGTopY = 224 - 4;
                    _BGController.innerBGWidth = 1065;
                    _BGController.innerBGHeight = 548;
                    _BGController.ShowBG(false, false, false, 1);
                    _BGController.ChangeInnerBG("1-8-BG_0");
                    JiaZai.SetActive(true);
                    SecPanel = true;
                    loadAssetBundle("activitypanel", loadActivate, param.param);
                }
                break;

            case (int)UIMessage.ACTIVITYPANEL_SCROLLVIEW_OUT:
                PanelOut(IsClose);
                break;
            case (int)UIMessage.TASKPANEL:
                if (taskPanel == null)
                {
                    PanelOut(true);
                    _BGController.center_x = 0;
                    _BGController.center_y = 0;
                    _BGController.width = 1000;
                    _BGController.height = 520;
                    _BGController.innerToTop = 109 + 11;
                    _BGController.innerBGLeftX = -475;
                    _BGController.innerBGTopY = 196;
                    _BGController.innerBGWidth = 942;
                    _BGController.innerBGHeight = 438;
                    _BGController.ShowBG(false, false, false, 0);
                    _BGController.ChangeInnerBG("1-8-BG_0");
                    JiaZai.SetActive(true);
                    SecPanel = true;
                    // The task panel is instantiated synchronously from Resources under
                    // _BGController, and this case itself sets UIPanelState to TASKPANEL and turns
                    // JiaZai off again before returning.
                    string path = "GameController/Prefab/Task/TaskPanel";
                    taskPanel = Instantiate(Resources.Load(path, typeof(GameObject))) as GameObject;
                    taskPanel.transform.parent = _BGController.transform;
                    taskPanel.transform.localScale = Vector3.one;
                    Global.UIOpenSound();
                    UIPanelState = (int)mUIState.TASKPANEL;
                    taskPanel.transform.localPosition = new Vector3(0, 0, 0);
                    JiaZai.SetActive(false);
                }
                break;
            case (int)UIMessage.TASKPANEL_OUT:
                PanelOut(IsClose);
                break;
            case (int)UIMessage.GUILDTIPS_OPEN:
                // NPC dialog request. Early returns drop it while the new-function effect or
                // special tip is shown, while a guild tip of a type other than LeaveFB is up,
                // while the add-point or xueyufb panel exists, or while an HDTS tip whose ID
                // equals ZZHY is shown.
                if (ShortcutBarController.ShowNewFunctionEffect || mNewFunctionTipsSpecial != null)
                {
                    return;
                }
                if (GuildTipsFlag && guildTipsPanel != null)
                {
                    GuildTips mGuildTips = guildTipsPanel.GetComponent<GuildTips>();
                    if (mGuildTips.mType != GuildTips.GuildType.LeaveFB)
                    {
                        return;
                    }
                }
                if (mAddPointPanel != null)
                {
                    return;
                }
                if (xueyufbPanel != null)
                {
                    return;
                }
                if (hdtsPanel != null)
                {
                    HDTS mHDTS = hdtsPanel.GetComponent<HDTS>();
                    if (mHDTS.ID == (int)mUIState.ZZHY)
                    {
                        return;
                    }
                }
                // Nothing happens while transferPanel exists. Otherwise, when the dialog HTML
                // contains "覆盖当前状态", the NPC name becomes "使用物品", the payload is replaced by that
                // HTML and the item tip is closed before routing.
                if (transferPanel == null)
                {
                    if (_xmlDataParse.mDialogHtml.Contains("覆盖当前状态"))
                    {
                        _xmlDataParse.mTalkNPCName = "使用物品";
                        param.param = _xmlDataParse.mDialogHtml;
                        itemTipPanel.CloseTip();
                    }

                    // The payload must be a non-null string, or the cast or Contains fails.
                    // "taskroot" (with _dialogController set) goes to the regular dialog, "window"
                    // to the special dialog, and anything else is chosen by NPC name.
                    String ss = (String)param.param;
                    if (_dialogController != null && ss.Contains("taskroot"))
                    {
                        // Task dialogs call PanelOut(false), set UIPanelState to DIALOGPANEL and
                        // feed the stored dialog HTML, not the payload, to the controller.
                        PanelOut(false);

                        UIPanelState = (int)mUIState.DIALOGPANEL;
                        _dialogController.gameObject.SetActive(true);
                        _dialogController.StartInsertData(_xmlDataParse.mDialogHtml);
                    }
                    else if (ss.Contains("window"))
                    {
                        // A window dialog needs a current target; with DisplayMap.mTarget null the
                        // break ends the message before PanelOut. The special dialog is moved to z
                        // -55 and loads the payload itself.
                        if (DisplayMap.mTarget == null)
                            break;
                        PanelOut(false);

                        UIPanelState = (int)mUIState.DIALOGPANEL;
                        _dialogControllerSpecial.gameObject.transform.localPosition = new Vector3(0, 0, -55);
                        _dialogControllerSpecial.gameObject.SetActive(true);
                        _dialogControllerSpecial.StartLoad((String)param.param);
                    }
                    else
                    {
                        // "传送员" opens the transfer panel with payload 0 after PanelOut(false);
                        // "转生使者" loads its bundle with the parser object as payload; "神识之塔"
                        // forwards to SPRITEPANEL with the NPC id and HTML in a dictionary; any
                        // other name gets the regular dialog after PanelOut(true).
                        switch (_xmlDataParse.mTalkNPCName)
                        {
                            case "传送员":
                                PanelOut(false);
                                JiaZai.SetActive(true);
                                UIPanelState = (int)mUIState.TRANSFER;
                                SecPanel = true;
                                loadAssetBundle("transferpanel", loadTransferPanel, 0);
                                break;
                            case "转生使者":
                                PanelOut(true);
                                JiaZai.SetActive(true);
                                loadAssetBundle("zhuanshengshizhe", loadZhuanShengShiZhe, _xmlDataParse);
                                break;
                            case "神识之塔":
                                Msgparam tower = new Msgparam((int)UIMessage.SPRITEPANEL);
                                Dictionary<object, object> towerTalk = new Dictionary<object, object>();
                                towerTalk["srcid"] = _xmlDataParse.mCurNpcID;
                                towerTalk["msg"] = _xmlDataParse.mDialogHtml;
                                tower.param = towerTalk;
                                uiToui(tower);
                                break;
                            default:
                                PanelOut(true);
                                UIPanelState = (int)mUIState.DIALOGPANEL;
                                _dialogController.gameObject.SetActive(true);
                                _dialogController.StartInsertData(_xmlDataParse.mDialogHtml);
                                break;
                        }

                    }
                }
                break;
            case (int)UIMessage.GUILDTIPS_CLOSE:
                // Closes whichever dialog is active, the regular one first. That path also clears
                // its data, destroys the chat item panel when mShowXunzhang is set and clears
                // mIsDoingTask; both paths reset UIPanelState to 0. Unused assets are released
                // even when neither dialog was active.
                if (_dialogController.gameObject.activeSelf)
                {
                    _dialogController.CleanData();
                    _dialogController.gameObject.SetActive(false);
                    UIPanelState = 0;
                    if (DisplayMap.mShowXunzhang && _ChatMessage.ShowItemPanel != null)
                    {
                        Destroy(_ChatMessage.ShowItemPanel);
                        _ChatMessage.ShowItemPanel = null;
                    }
                    DisplayMap.mIsDoingTask = false;
                }
                else if (_dialogControllerSpecial.gameObject.activeSelf)
                {
                    _dialogControllerSpecial.gameObject.SetActive(false);
                    UIPanelState = 0;
                }
                Resources.UnloadUnusedAssets();
                break;
            case (int)UIMessage.UPDATETASKDATA:
                // Task data is refreshed first, and UPDATETASKPANEL is dispatched only if the task
                // panel exists, so it redraws from the updated data.
                _xmlDataParse.UpdateTaskData();
                if (taskPanel != null)
                {
                    Msgparam taskmsg = new Msgparam();
                    taskmsg.msgType = (int)UIMessage.UPDATETASKPANEL;
                    uiToui(taskmsg);
                }
                break;
            case (int)UIMessage.UPDATETASKPANEL:
                if (taskPanel != null)
                {
                    TaskController taskController = taskPanel.GetComponent<TaskController>();
                    taskController.UpdateTaskUI();
                }
                break;
            case (int)UIMessage.UPDATEDIALOGPANEL:
                if (_dialogController != null)
                {
                    _dialogController.UpdateDialogUI();
                }
                break;
            case (int)UIMessage.EMAILPANEL:
                if (emailPanel == null)
                {
                    PanelOut(true);
                    _BGController.center_x = 0;
                    _BGController.center_y = 0;
                    _BGController.width = 460 + 115;
                    _BGController.height = 748;
                    _BGController.innerToTop = 108 + 34;
                    _BGController.innerBGLeftX = -210 - 52;
                    _BGController.innerBGTopY = 224 + 0;
                    _BGController.innerBGWidth = 420 + 105;
                    _BGController.innerBGHeight = 593;
                    _BGController.SetInnerBG(0);
                    // The mail frame has FRIEND's width but is 748 high; Windows_BG is placed 287
                    // right of leftAnchor with no slide and no JiaZai, so with leftAnchor at x
                    // -640 it lands at -353.
                    Windows_BG.transform.localPosition = new Vector3(leftAnchor.transform.localPosition.x + 287, 0, 0);
                    _BGController.ShowBG(false, false, false, 0);
                    SecPanel = true;
                    loadAssetBundle("emailpanel", loadEMAIL, param.msgDirection);
                }
                break;

            case (int)UIMessage.EMAILPANEL_OUT:
                if (emailPanel != null)
                {
                    EmailController emailctr = emailPanel.GetComponent<EmailController>();
                    int formID = emailctr.mFromID;
                    switch (formID)
                    {
                        case 0:
                            littleMap.Activity_FuLi();
                            break;
                        default:
                            if (UIPanelState == (int)mUIState.EMAIL)
                            {
                                PanelOut(IsClose);
                            }
                            break;
                    }
                }
                else
                {

                }
                break;
            case (int)UIMessage.BGPANEL_OPEN:
                if (bgPanel == null)
                {
                    // The background panel opens through OpenLoginUI like the login screens but
                    // does not change mLoginUIState.
                    OpenLoginUI(BGPANEL, null);
                }
                break;
            case (int)UIMessage.BGPANEL_OUT:
                if (bgPanel != null)
                {
                    IsClose = true;
                    if (param.param != null)
                    {
                        IsClose = (bool)param.param;
                    }
                    ClosePanel(BGPANEL, IsClose);
                }
                break;

            case (int)UIMessage.LOGINPANEL_OPEN:
                if (loginPanel == null)
                {
                    // Login screens replace one another: the screen named by mLoginUIState is
                    // closed, the new constant recorded, then OpenLoginUI runs with the payload.
                    ClosePanel(mLoginUIState, true);
                    mLoginUIState = LOGINPANEL;
                    OpenLoginUI(LOGINPANEL, param.param);
                }
                else
                {
                    // An existing login panel is re-initialised instead: a ServerData payload goes
                    // to Init, while a null payload, or any other type since the as cast then
                    // yields null, leads to Init(null).
                    Login login = loginPanel.GetComponent<Login>();
                    if (param.param != null)
                    {
                        ServerData svrData = param.param as ServerData;
                        login.Init(svrData);
                    }
                    else
                    {
                        login.Init(null);
                    }
                }
                break;

            case (int)UIMessage.LOGINPANEL_OUT:
                if (loginPanel != null)
                {
                    // After closing, bgPanel is only deactivated, not destroyed, and the login
                    // controller shows its static background.
                    ClosePanel(LOGINPANEL, true);
                    if (bgPanel != null)
                    {
                        bgPanel.SetActive(false);
                    }
                    _LoginController.ShowStaticBG();
                }
                break;

			       case (int)UIMessage.LOGINPANEL_SWITCH_ACCOUNT:
				      // Switching account closes AIFENGLOGIN directly and leaves mLoginUIState
				      // unchanged.
				      ClosePanel(AIFENGLOGIN, true);
				      break;
            case (int)UIMessage.SELECTCHARACTERPANEL_OPEN:
                if (selectCharacterPanel == null)
                {
                    ClosePanel(mLoginUIState, true);
                    mLoginUIState = SELECTCHAR;
                    OpenLoginUI(SELECTCHAR, param.param);
                }
                break;

            case (int)UIMessage.SELECTCHARACTERPANEL_OUT:
                if (selectCharacterPanel != null)
                {
                    // JiaZai is switched off before the character select screen closes, and the
                    // background is deactivated afterwards.
                    JiaZai.SetActive(false);
                    ClosePanel(SELECTCHAR, true);
                    if (bgPanel != null)
                    {
                        bgPanel.SetActive(false);
                    }
                }
                break;

            case (int)UIMessage.CREATECHARACTERPANEL_OPEN:
                if (createCharacterPanel == null)
                {
                    ClosePanel(mLoginUIState, true);
                    mLoginUIState = CREATECHAR;
                    OpenLoginUI(CREATECHAR, param.param);
                }
                break;

            case (int)UIMessage.CREATECHARACTERPANEL_OUT:
                if (createCharacterPanel != null)
                {
                    ClosePanel(CREATECHAR, true);
                    if (bgPanel != null)
                    {
                        bgPanel.SetActive(false);
                    }
                }
                break;

            case (int)UIMessage.SELECTSERVERPANEL_OPEN:
                if (selectServerPanel == null)
                {
                    // The server list does not close the screen in mLoginUIState first; it only
                    // records SELECTSERV and opens.
                    mLoginUIState = SELECTSERV;
                    OpenLoginUI(SELECTSERV, param.param);
                }
                break;

            case (int)UIMessage.SELECTSERVERPANEL_OUT:
                if (selectServerPanel != null)
                {
                    ClosePanel(SELECTSERV, true);
                }
                break;

            case (int)UIMessage.LOADINGPANEL_OPEN:
                if (loadingPanel == null)
                {
                    OpenLoginUI(LOADING, null);
                }
                break;

            case (int)UIMessage.LOADINGPANEL_OUT:
                if (loadingPanel != null)
                {
                    // An optional bool payload overrides IsClose for the loading panel;
                    // loadingBgPanel is destroyed separately, even when loadingPanel was already
                    // gone.
                    IsClose = true;
                    if (param.param != null)
                    {
                        IsClose = (bool)param.param;
                    }
                    ClosePanel(LOADING, IsClose);
                }
                if (loadingBgPanel != null)
                {
                    Destroy(loadingBgPanel);
                    loadingBgPanel = null;
                    Resources.UnloadUnusedAssets();
                }
                break;
            case (int)UIMessage.GAMECAMERAEFFECT_OUT:
                // The three camera messages only touch static members of GameCameraEffect: the Out
                // flag, InMap and the ShakeOpen flag.
                GameCameraEffect.Out = true;
                break;
            case (int)UIMessage.GAMECAMERAEFFECT_INMAP:
                GameCameraEffect.InMap();
                break;
            case (int)UIMessage.GAMECAMERAEFFECT_SHAKE:
                GameCameraEffect.ShakeOpen = true;
                break;
            case (int)UIMessage.BUFPANEL_OPEN:
                // Buff requests become TSTIPS tips with the same payload, posted through
                // SendMessage on Global.mUIReceive.
                Msgparam _ZiyuanFBInfo = new Msgparam();
                _ZiyuanFBInfo.msgType = (int)UIMessage.TSTIPS;
                _ZiyuanFBInfo.param = param.param;
                Global.mUIReceive.SendMessage("uiToui", _ZiyuanFBInfo);
                break;
            case (int)UIMessage.LIVENESS_OPEN:
                if (livenessPanel == null)
                {
                    JiaZai.SetActive(true);
                    SecPanel = false;
                    // SecPanel is false and PanelOut is not called; the close destroys the panel,
                    // resets LivenessFlag, releases assets and runs GC.Collect.
                    loadAssetBundle("livenesspanel", loadLivenessPanel, (int)param.msgDirection);
                }
                break;
            case (int)UIMessage.LIVENESS_OUT:
                if (livenessPanel != null)
                {
                    Destroy(livenessPanel);
                    livenessPanel = null;
                    LivenessFlag = false;
                    Resources.UnloadUnusedAssets();
                    GC.Collect();
                }
                break;
            case (int)UIMessage.TRANSFERPANEL_OPEN:
                if (transferPanel == null)
                {
                    PanelOut(true);
                    JiaZai.SetActive(true);
                    SecPanel = true;
                    // The direct open uses PanelOut(true) and forwards the payload, while the NPC
                    // route in GUILDTIPS_OPEN uses PanelOut(false), sets UIPanelState to TRANSFER
                    // itself and passes 0.
                    loadAssetBundle("transferpanel", loadTransferPanel, param.param);
                }
                break;
            case (int)UIMessage.TRANSFERPANEL_OUT:
                if (transferPanel != null)
                {
                    PanelOut(IsClose);
                }
                break;
            case (int)UIMessage.FASTADD_IN:
                // The payload must be a Dictionary<string, string> with "uid", "sessionId" and
                // "pid"; a missing key makes the indexer throw KeyNotFoundException before
                // mBgState changes. mBgState becomes 1 before the background bundle is requested,
                // and the bundle is requested only when bgPanel is null.
                Dictionary<string, string> fastAddData = (Dictionary<string, string>)param.param;
                _LoginController.SetSDKData("", fastAddData["uid"], fastAddData["sessionId"], fastAddData["pid"]);
                mBgState = 1;
                if (bgPanel == null)
                {
                    loadAssetBundle("bgpanel", loadBgPanel, null);
                }
                break;
            case (int)UIMessage.FBCOUNTTIME_PANEL_OUT:
                if (fbcounttimePanel != null)
                {
                    // TimeAnchor is destroyed on its own before the panel, then the field is
                    // nulled, fbcountopenFlag cleared and unused assets released.
                    FBCOUNTTIME ctr = fbcounttimePanel.GetComponent<FBCOUNTTIME>();
                    if (ctr.TimeAnchor != null)
                    {
                        Destroy(ctr.TimeAnchor);
                    }
                    Destroy(fbcounttimePanel);
                    fbcounttimePanel = null;
                    fbcountopenFlag = false;
                    Resources.UnloadUnusedAssets();
                }
                break;
            case (int)UIMessage.BACKTOLOGIN:
                IsClose = true;
                if (param.param != null)
                {
                    IsClose = (bool)param.param;
                }
                // Full teardown on return to login: BackToLogin gets the optional bool override,
                // chat is cleared, a change-item tip is closed after ClearItemPoition, every
                // object in mTSTIPSList is destroyed and the list emptied after the loop, and an
                // equipment tip is closed with true.
                BackToLogin(IsClose);
                _ChatMessage.Clear();
                if (changItemTipsPanel != null)
                {
                    _ChatMessage.ClearItemPoition();
                    ChangItemTips ctr = changItemTipsPanel.GetComponent<ChangItemTips>();
                    ctr.CloseChange(true);
                }
                if (mTSTIPSList.Count > 0)
                {
                    for (int i = 0; i < mTSTIPSList.Count; i++)
                        Destroy(mTSTIPSList[i]);
                    mTSTIPSList.Clear();
                }
                if (equipTipsPanel != null)
                {
                    EquipTips equipTipsController = equipTipsPanel.GetComponent<EquipTips>();
                    equipTipsController.CloseShowEquipTips(true);
                }
                break;
            case (int)UIMessage.BACKTOSELECTCHAR:
                // Same cleanup as BACKTOLOGIN, plus closing the activity and activate tips with
                // true; BackToSelectChar takes no argument, so the payload is not read.
                BackToSelectChar();
                _ChatMessage.Clear();
                if (activityTipsPanel != null)
                {
                    ActivityTips ctr = activityTipsPanel.GetComponent<ActivityTips>();
                    ctr.CloseActivity(true);
                }
                if (activateTipsPanel != null)
                {
                    ActivateTips actrl = activateTipsPanel.GetComponent<ActivateTips>();
                    actrl.CloseActivate(true);
                }
                if (changItemTipsPanel != null)
                {
                    _ChatMessage.ClearItemPoition();
                    ChangItemTips ctr = changItemTipsPanel.GetComponent<ChangItemTips>();
                    ctr.CloseChange(true);
                }
                if (mTSTIPSList.Count > 0)
                {
                    for (int i = 0; i < mTSTIPSList.Count; i++)
                        Destroy(mTSTIPSList[i]);
                    mTSTIPSList.Clear();
                }
                if (equipTipsPanel != null)
                {
                    EquipTips equipTipsController = equipTipsPanel.GetComponent<EquipTips>();
                    equipTipsController.CloseShowEquipTips(true);
                }
                break;
            case (int)UIMessage.OPENSELECTCHAR:
                // Only tips are closed here. IsClose is reset to true before each payload read,
                // the same optional bool applies to the activity, activate and equipment tips, and
                // the change-item tip is triggered through ChangeItem_Click instead of
                // CloseChange.
                if (activityTipsPanel != null)
                {
                    ActivityTips ctr = activityTipsPanel.GetComponent<ActivityTips>();
                    IsClose = true;
                    if (param.param != null)
                    {
                        IsClose = (bool)param.param;
                    }
                    ctr.CloseActivity(IsClose);
                }
                if (activateTipsPanel != null)
                {
                    ActivateTips actrl = activateTipsPanel.GetComponent<ActivateTips>();
                    IsClose = true;
                    if (param.param != null)
                    {
                        IsClose = (bool)param.param;
                    }
                    actrl.CloseActivate(IsClose);
                }
                if (changItemTipsPanel != null)
                {
                    _ChatMessage.ClearItemPoition();
                    ChangItemTips ctr = changItemTipsPanel.GetComponent<ChangItemTips>();
                    ctr.ChangeItem_Click();
                }
                if (mTSTIPSList.Count > 0)
                {
                    for (int i = 0; i < mTSTIPSList.Count; i++)
                        Destroy(mTSTIPSList[i]);
                    mTSTIPSList.Clear();
                }
                if (equipTipsPanel != null)
                {
                    EquipTips equipTipsController = equipTipsPanel.GetComponent<EquipTips>();
                    IsClose = true;
                    if (param.param != null)
                    {
                        IsClose = (bool)param.param;
                    }
                    equipTipsController.CloseShowEquipTips(IsClose);
                }
                break;
            case (int)UIMessage.NONETWORKTIPS_OPEN:
                if (noNetworkTipsPanel == null)
                {
                    // The no-network and reconnect tips take over mLoginUIState the same way as
                    // login screens, closing the previous login-state screen first.
                    ClosePanel(mLoginUIState, true);
                    mLoginUIState = NONETWORKTIPS;
                    OpenLoginUI(NONETWORKTIPS, param.param);
                }
                break;

            case (int)UIMessage.NONETWORKTIPS_OUT:
                if (noNetworkTipsPanel != null)
                {
                    ClosePanel(NONETWORKTIPS, true);
                }
                break;

            case (int)UIMessage.CONNECTAGAINTIPS_OPEN:
                if (connectAgainTipsPanel == null)
                {
                    ClosePanel(mLoginUIState, true);
                    mLoginUIState = CONNECTAGAINTIPS;
                    OpenLoginUI(CONNECTAGAINTIPS, param.param);
                }
                break;

            case (int)UIMessage.RECONNECTAGAIN_OPEN:
                // Reconnection goes through ShowConnectAgainTips rather than opening
                // CONNECTAGAINTIPS directly.
                ShowConnectAgainTips();
                break;

            case (int)UIMessage.CONNECTAGAINTIPS_OUT:
                if (connectAgainTipsPanel != null)
                {
                    ClosePanel(CONNECTAGAINTIPS, true);
                }
                break;
            case (int)UIMessage.SPIRIT_GET_TIP_CLOST:
                if (getSpiritTipsPanel != null)
                {
                    Destroy(getSpiritTipsPanel);
                    getSpiritTipsPanel = null;
                    Resources.UnloadUnusedAssets();
                }
                break;

            case (int)UIMessage.SPIRIT_TIP_CLOST:
                if (spiritTipsPanel != null)
                {
                    Destroy(spiritTipsPanel);
                    spiritTipsPanel = null;
                    Resources.UnloadUnusedAssets();
                }
                break;

            case (int)UIMessage.FCM_OPEN:
                // The payload must be the string shown in mChinaLimitTipsLab; depth 50 is applied
                // before FCM is activated, and FCM_CLOSE only deactivates it, so the same object
                // is shown again next time.
                mChinaLimitTipsLab.text = (string)param.param;

                SetDepth(FCM, 50, 0);
                FCM.SetActive(true);
                break;

            case (int)UIMessage.FCM_CLOSE:
                FCM.SetActive(false);
                break;
            case (int)UIMessage.KAIFUPANEL_OPEN:
                if (kaifuPanel == null)
                {
                    PanelOut(true);
                    _BGController.center_x = 0;
                    _BGController.center_y = 0;
                    _BGController.width = 1121;
                    _BGController.height = 680;
                    _BGController.innerToTop = 108 + 12 + 32;
                    _BGController.innerBGLeftX = -530;
                    _BGController.innerBGTopY = 267;
                    _BGController.innerBGWidth = 1061;
                    _BGController.innerBGHeight = 594;
                    _BGController.SetInnerBG(0);
                    _BGController.ShowBG(false, false, false, 1);
                    _BGController.ChangeInnerBG("1-8-BG_0");
                    SecPanel = true;
                    // The opening-event panel loads without JiaZai; innerToTop is 108 + 12 + 32 =
                    // 152 and the payload goes to loadKaifu.
                    loadAssetBundle("kaifuactivitypanel", loadKaifu, param.param);
                }
                break;
            case (int)UIMessage.KAIFUPANEL_OUT:
                PanelOut(IsClose);
                break;
            case (int)UIMessage.PKCOUNTTIME_PANEL:
                if (pkcounttimePanel == null)
                {
                    // SecPanel is set false and PanelOut is not called; the close destroys the
                    // panel, clears pkcountopenFlag and releases assets.
                    SecPanel = false;
                    loadAssetBundle("pkcounttime", loadPKCOUNT, param.param);
                }
                break;

            case (int)UIMessage.PKCOUNTTIME_PANEL_OUT:
                if (pkcounttimePanel != null)
                {
                    Destroy(pkcounttimePanel);
                    pkcounttimePanel = null;
                    pkcountopenFlag = false;
                    Resources.UnloadUnusedAssets();
                }
                break;
            case (int)UIMessage.SMELTER_TIPS:
                // Reached from SMELTERBAR on first use; loads only while no smelter tip exists.
                if (smelterTipsPanel == null)
                {
                    SecPanel = true;
                    loadAssetBundle("smeltertips", loadSmelterTips, param.param);
                }
                break;

            case (int)UIMessage.CLOSE_SMELTER_TIPS:
                if (smelterTipsPanel != null)
                {
                    // The string overload of StartCoroutine starts this behaviour's
                    // CloseShortcutBar method by name, before the tip is destroyed. The guide's
                    // sound is stopped if present, and task fetching restarts when DisplayMap
                    // reports a task in progress.
                    StartCoroutine("CloseShortcutBar");
                    Destroy(smelterTipsPanel);
                    smelterTipsPanel = null;
                    SmelterTipsFlag = false;
                    if (_smelterTipsSound != null)
                    {
                        _smelterTipsSound.GetComponent<AudioSource>().Stop();
                    }
                    if (DisplayMap.mIsDoTask || DisplayMap.mIsDoingTask)
                    {
                        _xmlDataParse.StartToGetTask();
                    }
                }
                break;
            case (int)UIMessage.GUILD_TIPS_OPEN:
                // Guild tips are always rebuilt: an existing panel goes through
                // DestroyGuildTipsPanel, then PanelOut(true), then the bundle loads with the
                // payload. GUILD_TIPS_CLOST destroys it the same way and then calls PanelOut.
                if (guildTipsPanel != null)
                {
                    DestroyGuildTipsPanel();
                }
                PanelOut(true);
                SecPanel = true;
                loadAssetBundle("guildtipspanel", loadGuildTips, param.param);
                break;
            case (int)UIMessage.GUILD_TIPS_CLOST:
                if (guildTipsPanel != null)
                {
                    DestroyGuildTipsPanel();
                    PanelOut(IsClose);
                }
                break;
            case (int)UIMessage.RECHARGEACTIVITY_OPEN:
                if(rechargeActivity == null)
                {
                    // While rechargeActivity is null an IconTalk request with "czhd" and "100" is
                    // sent instead of loading a bundle here.
                    Global.mInterClient.IconTalk("czhd", "", "100");
                }
                break;
            case (int)UIMessage.RECHARGEACTIVITY_OUT:
                PanelOut(IsClose);
                break;
            case (int)UIMessage.OFFLINE_OUT:
                PanelOut(IsClose);
                break;
            case (int)UIMessage.OFFLINE_OPENINUI:
                if (offLinePanel != null)
                {
                    // The route back comes from the OffLineBackState field instead of a
                    // controller's mFromID: 0 returns to Activity_FuLi, other values close only in
                    // OFFLINE state. Nothing happens while offLinePanel is null.
                    switch (OffLineBackState)
                    {
                        case 0:
                            littleMap.Activity_FuLi();
                            break;
                        default:
                            if (UIPanelState == (int)mUIState.OFFLINE)
                            {
                                PanelOut(IsClose);
                            }
                            break;
                    }
                }
                else
                {
                    
                }
                break;
            case (int)UIMessage.PORTABLESHOP://便携商店
                if (PortableShop == null)
                {
                    PanelOut(true);
                    _BGController.center_x = 0;
                    _BGController.center_y = -7;
                    _BGController.width = 1123;
                    _BGController.height = 680;
                    // Portable shop frame: 1123 x 680 outer, innerToTop 108 + 3 + 5 = 116, a 1070
                    // x 540 inner area at x -530, top y 209.
                    _BGController.innerToTop = 108 + 3 + 5;
                    _BGController.innerBGLeftX = -530;
                    _BGController.innerBGTopY = 209;
                    _BGController.innerBGWidth = 1070;
                    _BGController.innerBGHeight = 540;
                    _BGController.ShowBG(false, false, false, 0);
                    _BGController.ChangeInnerBG("1-8-BG_0");
                    JiaZai.SetActive(true);
                    SecPanel = true;
                    loadAssetBundle("portableshop", loadPORTABLESHOP, null);
                }
                break;

            case (int)UIMessage.PORTABLESHOP_OUT:
                PanelOut(IsClose);
                break;
            case (int)UIMessage.SWITCH_TARGET:
                // The payload must be a boxed int, passed to ChangeRangeTarget.
                _DisplayGround.ChangeRangeTarget((int)param.param);
                break;
            case (int)UIMessage.EIGHTDIAGRAMS_OPEN:
                if (eightDiagramsPanel != null)
                {
                    // A second open while the panel exists shows Global.Alert and returns, so the
                    // panel is never reloaded over itself.
                    Global.Alert("请先关闭聚宝八卦界面!");
                    return;
                }
                if (eightDiagramsPanel == null)
                {
                    PanelOut(true);
                    _BGController.center_x = 0;
                    _BGController.center_y = -5;
                    // A narrow 658 x 680 frame with a 570 x 600 inner area at x -280, top y 270;
                    // msgDirection goes to the loader.
                    _BGController.width = 658;
                    _BGController.height = 680;
                    _BGController.innerToTop = 109-2;
                    _BGController.innerBGLeftX = -280;
                    _BGController.innerBGTopY = 270;
                    _BGController.innerBGWidth = 570;
                    _BGController.innerBGHeight = 600;
                    _BGController.ShowBG(false, false, false, 0);
                    _BGController.ChangeInnerBG("1-8-BG_0");
                    JiaZai.SetActive(true);
                    SecPanel = true;
                    loadAssetBundle("eightdiagramspanel", loadEightDiagrams, param.msgDirection);
                }
                break;
            case (int)UIMessage.EIGHTDIAGRAMS_CLOSE:
                if (eightDiagramsPanel != null)
                {
                    EightDiagrams ctr = eightDiagramsPanel.GetComponent<EightDiagrams>();
                    int formID = ctr.mFromID;
                    switch (formID)
                    {
                        case 0:
                            littleMap.Activity_FuLi();
                            break;
                        default:
                            if (UIPanelState == (int)mUIState.EIGHTDIAGRAMS)
                            {
                                PanelOut(IsClose);
                            }
                            break;
                    }
                }
                else
                {
                    
                }
                break;
            case (int)UIMessage.EIGHTDIAGRAMS_TIME://建立定时器
                // Only calls EightDiagramsNotification.ApplicationStart; no panel is touched.
                EightDiagramsNotification.ApplicationStart();
                break;
            case (int)UIMessage.IMPERIALHEGEMONY_OPEN:
                if (impHegemonyPanel == null)
                {
                    PanelOut(true);
                    _BGController.center_x = 0;
                    _BGController.center_y = -5;
                    _BGController.width = 1096; 
                    _BGController.height = 655;
                    _BGController.innerToTop = 108 +2;
                    _BGController.innerBGLeftX = -515;
                    _BGController.innerBGTopY = 255;
                    _BGController.innerBGWidth = 1032;
                    _BGController.innerBGHeight = 579;
                    _BGController.ShowBG(false, false, false, 0);
                    _BGController.ChangeInnerBG("1-8-BG_0");
                    JiaZai.SetActive(true);
                    SecPanel = true;
                    loadAssetBundle("imperialhegemonypanel", loadImperialHegemony, param.msgDirection);
                }
                break;
            case (int)UIMessage.IMPERIALHEGEMONY_CLOSE:
                if (impHegemonyPanel != null)
                {
                    // mFromID 1 closes unconditionally; other values close only in
                    // IMPERIALHEGEMONY state. The camp id from PLAYERPROPERTYPANEL_OUT arrives at
                    // the open case as msgDirection.
                    ImperialHegemony ctr = impHegemonyPanel.GetComponent<ImperialHegemony>();
                    int formID = ctr.mFromID;
                    switch (formID)
                    {
                        case 1:
                            PanelOut(IsClose);
                            break;
                        default:
                            if (UIPanelState == (int)mUIState.IMPERIALHEGEMONY)
                            {
                                PanelOut(IsClose);
                            }
                            break;
                    }
                }
                else
                {
                    
                }
                break;
            case (int)UIMessage.NEW_FUNCTION_TIPS:
                // A repeat message while the special tip exists ends it through DestroyTheEnd and
                // returns without making another. Otherwise an open change-item tip is triggered
                // first, then the prefab is created under Windows at unit scale and zero position
                // (Vector2.zero converts to a zero Vector3) and initialised with the string
                // payload.
                if (mNewFunctionTipsSpecial != null)
                {
                    mNewFunctionTipsSpecial.DestroyTheEnd();
                    return;
                }
                if (changItemTipsPanel != null)
                {
                    ChangItemTips ChangIT = changItemTipsPanel.GetComponent<ChangItemTips>();
                    ChangIT.ChangeItem_Click();
                }
                GameObject go11 = (GameObject)GameObject.Instantiate(Resources.Load("NewFunction/NewFunctionTipsSpecial"));
                mNewFunctionTipsSpecial = go11.GetComponent<NewFunctionTipsSpecial>();
                mNewFunctionTipsSpecial.transform.parent = Windows.transform;
                mNewFunctionTipsSpecial.transform.localScale = Vector3.one;
                mNewFunctionTipsSpecial.transform.localPosition = Vector2.zero;
                mNewFunctionTipsSpecial.Init((String)param.param);
                break;
            case (int)UIMessage.FUN_PRE_NOTICE:
                FunPreNotice.Initialze();
                break;
            case (int)UIMessage.ZHUANSHENG_PANEL_OPEN:
                // Acts only when ZhuanshengPanel exists, and then only calls PanelOut with
                // IsClose; nothing is loaded.
                if (ZhuanshengPanel != null)
                {
                    PanelOut(IsClose);
                }
                break;
        }
    }
}
