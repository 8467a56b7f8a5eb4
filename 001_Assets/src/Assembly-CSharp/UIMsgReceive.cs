/*
 * Routes UI requests to open or close panels in this part of UIMsgReceive. OpenNpcShop reads a
 * message dictionary, or notes its absence, to choose a target: the plug-in buy data, the mall in
 * state 0, 1 or 2, the sell panel, the portable shop or the treasure panel. Any panel that is
 * missing is loaded through loadAssetBundle. SetTipsPanel and OpenLoginUI map a state or id to a
 * bundle name and load callback, and OpenLoginUI also requests a background panel for ids outside
 * its exclusion list. ClosePanel destroys the matching GameObject and clears its field and open
 * flag, optionally unloading assets and collecting garbage; CloseAllLoginPanel defers that cleanup
 * to a single pass at the end.
 */
using System;
using System.Collections.Generic;
using InterMsg;
using UnityEngine;

public partial class UIMsgReceive : MonoBehaviour
{
    /// <summary>
    /// A null param is ignored. A param that is not a Dictionary&lt;object, object&gt; opens the
    /// mall in state 2. A dictionary must hold "page" as a boxed int, and unless page equals KFYL
    /// it must also hold "msg" as a string. On the NPC shop path it must hold "srcid" as a boxed
    /// uint, since the direct casts and indexer throw otherwise.
    /// </summary>
    void OpenNpcShop(object param)
    {
        if (param != null)
        {
            Dictionary<object, object> dic = param as Dictionary<object, object>;
            if(dic != null){//NPC店铺打开
                // On the KFYL page only the buy plug-in receives the data, and nothing happens if
                // mBuyPlugs is null. No mall or shop panel is touched.
                if ((int)dic["page"] == KFYL){
                    if (mBuyPlugs != null)
                    {
                        mBuyPlugs.SetData(param);
                    }
                }
                else
                {
                    // Any msg other than the two special names is a regular NPC shop. "bagshop"
                    // with mPortableShop null matches neither later branch, so it does nothing.
                    if ((string)dic["msg"] != "bagshop" && (string)dic["msg"] != "treasureshop")
                    {
                        // The vcoin shop NPC always maps to mall state 0, while every other NPC
                        // maps to state 1 or the sell panel.
                        if ((uint)dic["srcid"] == Global.mInterClient.mVcoinShopNpcID)
                        {
                            // Reloads when no mall exists or it was opened in another state. For
                            // example, a mall opened in state 2 by a non-dictionary message is
                            // rebuilt for state 0 rather than reused.
                            if (mallPanel == null || DisplayMap.mMallState != 0)
                            {
                                DisplayMap.mMallState = 0;
                                PanelOut(true);
                                SecPanel = true;
                                loadAssetBundle("mallpanel", loadMALL, param);
                            }
                            else
                            {
                                // With the mall already in state 0, the new message is forwarded
                                // to the existing Mall component instead of reloading.
                                Mall controller = mallPanel.GetComponent<Mall>();
                                if (controller != null)
                                    controller.RecieveCommmessage(param);
                            }
                        }
                        else
                        {
                            // When mIsSell is false, the mall is reloaded in state 1 with no check
                            // for an existing mall panel, unlike the state 0 and state 2 paths.
                            if (!_xmlDataParse.mIsSell)
                            {
                                PanelOut(true);
                                DisplayMap.mMallState = 1;
                                SecPanel = true;
                                loadAssetBundle("mallpanel", loadMALL, param);
                            }
                            else
                            {
                                // When mIsSell is true and a sell panel already exists, nothing
                                // happens, so repeated requests do not stack panels.
                                if (SellPanel == null)
                                {
                                    PanelOut(true);
                                   
                                    // The shared background controller's frame and inner area are
                                    // sized, shown and given a new inner image before the sell
                                    // panel bundle is requested.
                                    _BGController.center_x = 0.0f;
                                    _BGController.center_y = -7.0f;
                                    _BGController.width = 1113;
                                    _BGController.height = 680;
                                    _BGController.innerToTop = TRANSACTION;
                                    _BGController.innerBGLeftX = -531.0f;
                                    _BGController.innerBGTopY = 269.0f;
                                    _BGController.innerBGWidth = 1063;
                                    _BGController.innerBGHeight = 608;
                                    _BGController.ShowBG(false, false, false, 0);
                                    _BGController.ChangeInnerBG("1-8-BG_0");

                                    // JiaZai is activated here; OpenLoginUI deactivates it.
                                    JiaZai.SetActive(true);
                                    SecPanel = true;
                                    // The sell panel's load callback receives only the NPC's srcid
                                    // as a uint, not the whole dictionary.
                                    loadAssetBundle("sellpanel", loadSell, (uint)dic["srcid"]);
                                }
                            }
                        }
                    }
                    else if(mPortableShop != null && (string)dic["msg"] == "bagshop"){
                        //打开便携式商店
                        mPortableShop.InitBuy();
                        
                    }
                    else if ((string)dic["msg"] == "treasureshop")
                    {
                        // With no treasure panel loaded, a UITOUI_TREASUREOPEN message is posted
                        // through Global.mUIReceive.SendMessage("uiToui"), which invokes a method
                        // of that name on that object's GameObject. With the panel present, the
                        // existing TreasureDig gets DuiHuan_Click and then InitInterGood.
                        if (bonusPanel == null)
                        { 
                             //启动藏宝的NPC商店，向ui层发出消息，加载藏宝界面
                        GarteRel.Msgparam plugParami = new GarteRel.Msgparam();
                        plugParami.msgType = (int)InterMsg.InterMsg.UIToUIMsg.UITOUI_TREASUREOPEN;
                        plugParami.msgDirection = (int)GarteRel.Msgparam.MsgDirection.EnterUiMsg;

                        Global.mUIReceive.SendMessage("uiToui", plugParami);
                        }
                        else
                        {
                            TreasureDig tdController = bonusPanel.GetComponent<TreasureDig>();
                            if (tdController != null)
                            {
                                tdController.DuiHuan_Click();
                                tdController.InitInterGood();
                            }
                        }
                        // The buy plug-in receives the dictionary on both treasure branches,
                        // whether the panel was just requested or reused.
                        if (mBuyPlugs != null)
                        {
                            mBuyPlugs.SetData(param);
                        }
                    }
                    
                }
            }
            else{//打开商城
                // Non-dictionary params reuse the mall only when it is already in state 2, using
                // the same reload-or-forward rule as the vcoin NPC path.
                if (mallPanel == null || DisplayMap.mMallState != 2)
                {
                    DisplayMap.mMallState = 2;
                    PanelOut(true);
                    SecPanel = true;
                    loadAssetBundle("mallpanel", loadMALL, param);
                }
                else
                {
                    Mall controller = mallPanel.GetComponent<Mall>();
                    if (controller != null)
                        controller.RecieveCommmessage(param);
                }
                
            }
        }
    }

    /// <summary>
    /// TipsPanelState must be set before this call, because it alone selects the bundle and load
    /// callback. SecPanel is cleared, whereas the shop paths set it to true. A state with no
    /// matching case loads nothing, and param is handed to the load callback unchanged.
    /// </summary>
    void SetTipsPanel(object param)
    {
        SecPanel = false;
        switch (TipsPanelState)
        {
            case (int)InterMsg.InterMsg.UI_ACTIVITYTIPS:
                loadAssetBundle("activitytipspanel", loadActivityTips, param);
                break;
            case (int)InterMsg.InterMsg.UI_ACTIVATETIPS:
                loadAssetBundle("activatetipspanel", loadActivateTips, param);
                break;
            case (int)InterMsg.InterMsg.UI_CHANGITEMTIPS:
                loadAssetBundle("changitemtipspanel", loadChangItemTips, param);
                break;
            case (int)InterMsg.InterMsg.UI_EQUIPTIPS:
                loadAssetBundle("equiptipspanel", loadEquipTips, param);
                break;
            case (int)InterMsg.InterMsg.UI_TASKTIPS:
                loadAssetBundle("tasktipspanel", loadTaskTips, param);
                break;
            case (int)InterMsg.InterMsg.UI_VIPALERT:
                loadAssetBundle("vipalertpanel", loadVipAlertTips, param);
                break;
            case (int)InterMsg.InterMsg.UI_HDTSTIPS:
                loadAssetBundle("hdtspanel", loadHDTSTips, param);
                break;
            case (int)InterMsg.InterMsg.UI_ZHUANSHENGSUCCESS://转生成功2014.11.11
                loadAssetBundle("zhuanshengsuccessprefab", loadZhuangShengSuccessTip, param);
                break;
        }
    }

    /// <summary>
    /// Does nothing while the aifeng login panel exists, so no other login-flow panel or background
    /// loads on top of it.
    /// </summary>
    void OpenLoginUI(int id, object param)
    {
        if (aifengloginPanel != null)
        {
             return;
        }
       
        switch (id)
        {
            case (int)LOGINPANEL:
                loadAssetBundle("loginpanel", loadLogin, param);
                break;
            case (int)SELECTSERV:
                loadAssetBundle("selectserver", loadSelectServ, param);
                break;
            case (int)SELECTCHAR:
                loadAssetBundle("selectcharacter", loadSelectChar, param);
                break;
            case (int)REGISTER:
                loadAssetBundle("register", loadRegister, param);
                break;
            case (int)CREATECHAR:
                loadAssetBundle("createcharacter", loadCreatChar, param);
                break;
            case (int)NONETWORKTIPS:
                loadAssetBundle("nonetworktips", loadNoNetworkTips, param);
				break;
			// CONNECTAGAINTIPS and LOADING share the "loading" bundle but use different callbacks.
			// LOADING passes null instead of param.
			case (int)CONNECTAGAINTIPS:
                loadAssetBundle("loading", loadConnectAgainTips, param);
				break;
			case (int)LOADING:
                loadAssetBundle("loading", loadLoading, null);
				break;
			case (int)BGPANEL:
                loadAssetBundle("bgpanel", loadBgPanel, param);
				break;
            case (int)AIFENGLOGIN:
                loadAssetBundle("aifengloginpanel", AiFengloginPanel, param);
                break;
        }

		// JiaZai is deactivated for every id that gets past the early return, including ids with
		// no matching case.
		JiaZai.SetActive (false);

		// A background is requested only when none exists and the id is not one of the six listed.
		// For example, REGISTER with bgPanel null loads "register" and then "bgpanel", while
		// SELECTSERV loads only "selectserver".
		if (bgPanel==null&&id != LOADING && id != BGPANEL && id != SELECTSERV &&
							id != CREATECHAR && id != LOGINPANEL && id != SELECTCHAR)
		{
			loadAssetBundle("bgpanel", loadBgPanel, null);
		}
    }

    /// <summary>
    /// The bulletin is hidden and the static background shown first. BGPANEL is then closed before
    /// the other panels, so the later LOGINPANEL, SELECTCHAR and CREATECHAR closes find bgPanel
    /// null and do not reactivate it.
    /// </summary>
    public void CloseAllLoginPanel()
    {
        //先关闭公告
        _LoginController.BullentinPanel.SetActive(false);
        _LoginController.ShowStaticBG();
        ClosePanel((int)BGPANEL, false);

        // Every close passes false so that asset unloading and garbage collection run once after
        // all panels are destroyed, not once per panel.
        ClosePanel((int)LOGINPANEL, false);
        ClosePanel((int)SELECTCHAR, false);
        ClosePanel((int)CREATECHAR, false);
        ClosePanel((int)AIFENGLOGIN, false);
        ClosePanel((int)SELECTSERV, false);
        ClosePanel((int)REGISTER, false);
        ClosePanel((int)LOADING, false);
        ClosePanel((int)NONETWORKTIPS, false);
        ClosePanel((int)CONNECTAGAINTIPS, false);

        Resources.UnloadUnusedAssets();
        System.GC.Collect();
    }



    /// <summary>
    /// Each case destroys its GameObject and sets the field to null, which the open paths check
    /// before reloading. Closing a panel that is already null is a no-op. An unmatched ID destroys
    /// nothing but still runs cleanup when gc_clean is true.
    /// </summary>
    public void ClosePanel(int ID, bool gc_clean = true)
    {
        switch (ID)
        {
            case BGPANEL:
                if (bgPanel != null)
                {
                    Destroy(bgPanel);
                    bgPanel = null;
                }
                break;
            case (int)LOGINPANEL:
                if (loginPanel != null)
                {
                    Destroy(loginPanel);
                    loginPanel = null;
                    // Closing the login panel reactivates the background if one still exists.
                    if (bgPanel != null)
                    {
                        bgPanel.SetActive(true);
                    }
                }
                break;
            case (int)SELECTCHAR:
                if (selectCharacterPanel != null)
                {
                    Destroy(selectCharacterPanel);
                    selectCharacterPanel = null;
                    if (bgPanel != null)
                    {
                        bgPanel.SetActive(true);
                    }
                    // When the connection state is CONNECT_ENTER_SCENE, closing character select
                    // un-hides the loading controller and shows the LOADING bar with 50.
                    if (DisplayMap.mConnectState == DisplayMap.CONNECT_ENTER_SCENE)
                    {
                        loadController.Hide = false;
                        ShowLoadingBar((int)InterMsg.InterMsg.UIShowMsg.LOADING, 50);
                    }
                }
                break;
            case (int)CREATECHAR:
                if (createCharacterPanel != null)
                {
                    Destroy(createCharacterPanel);
                    createCharacterPanel = null;
                    if (bgPanel != null)
                    {
                        bgPanel.SetActive(true);
                    }
                    // Uses the same background and loading-bar handling as SELECTCHAR.
                    if (DisplayMap.mConnectState == DisplayMap.CONNECT_ENTER_SCENE)
                    {
                        loadController.Hide = false;
                        ShowLoadingBar((int)InterMsg.InterMsg.UIShowMsg.LOADING, 50);
                    }
                }
                break;
            case (int)SELECTSERV:
                if (selectServerPanel != null)
                {
                    Destroy(selectServerPanel);
                    selectServerPanel = null;
                }
                break;
            case (int)REGISTER:
                if (registerPanel != null)
                {
                    Destroy(registerPanel);
                    registerPanel = null;
                }
                break;
            case LOADING:
                if (loadingPanel != null)
                {
                    Destroy(loadingPanel);
                    loadingPanel = null;
                    // The loading controller reference is dropped together with its panel.
                    loadController = null;
                }
                break;
            case NONETWORKTIPS:
                if (noNetworkTipsPanel != null)
                {
                    Destroy(noNetworkTipsPanel);
                    noNetworkTipsPanel = null;
                }
                break;
            case CONNECTAGAINTIPS:
                if (connectAgainTipsPanel != null)
                {
                    Destroy(connectAgainTipsPanel);
                    connectAgainTipsPanel = null;
                }
                break;
            case (int)InterMsg.InterMsg.UI_ACTIVITYTIPS:
                if (activityTipsPanel != null)
                {
                    Destroy(activityTipsPanel);
                    activityTipsPanel = null;
                    // Each tips case clears its open flag together with the reference, and only
                    // when the panel existed.
                    ActTipsopenFlag = false;
                }
                break;
            case (int)InterMsg.InterMsg.UI_ACTIVATETIPS:
                if (activateTipsPanel != null)
                {
                    Destroy(activateTipsPanel);
                    activateTipsPanel = null;
                    AcvaTipsopenFlag = false;
                }
                break;
            case (int)InterMsg.InterMsg.UI_CHANGITEMTIPS:
                if (changItemTipsPanel != null)
                {
                    Destroy(changItemTipsPanel);
                    changItemTipsPanel = null;
                    ChangTipsopenFlag = false;
                }
                break;
            case (int)InterMsg.InterMsg.UI_VIPALERT:
                if (vipalertPanel != null)
                {
                    Destroy(vipalertPanel);
                    vipalertPanel = null;
                    VipAlertFlag = false;
                }
                break;
            case (int)InterMsg.InterMsg.UI_HDTSTIPS:
                if (hdtsPanel != null)
                {
                    Destroy(hdtsPanel);
                    hdtsPanel = null;
                    HdtsFlag = false;
                }
                break;
            case (int)InterMsg.InterMsg.UI_EQUIPTIPS:
                if (equipTipsPanel != null)
                {
                    Destroy(equipTipsPanel);
                    equipTipsPanel = null;
                    EquipTipsopenFlag = false;
                }
                break;
            case (int)InterMsg.InterMsg.UI_TASKTIPS:
                // Task tips are kept in a list, and each close removes only the oldest entry.
                // mTSTIPSList and mTSTIPSPositionList are parallel, so both drop index 0 together
                // to stay the same length. An empty list does nothing.
                if (mTSTIPSList.Count > 0)
                {
                
                    Destroy(mTSTIPSList[0]);
                    mTSTIPSList.RemoveAt(0);
                    mTSTIPSPositionList.RemoveAt(0);
                }
                break;
            case (int)InterMsg.InterMsg.UI_RCHDTIPS:
                if (RCHDtips != null)
                {
                    Destroy(RCHDtips);
                    RCHDtips = null;
                    RCHDtipsFlag = false;
                }
                break;
            case (int)InterMsg.InterMsg.UI_ZHUANSHENGSUCCESS://转生成功2014.11.11
                if (ZhuanshengSuccessTip != null)
                {
                    Destroy(ZhuanshengSuccessTip);
                    ZhuanshengSuccessTip = null;
                    ZhuanShengSuccessFlag = false;
                    
                }
                break;
            case (int)AIFENGLOGIN:
                if (aifengloginPanel != null)
                {
                    Destroy(aifengloginPanel);
                    aifengloginPanel = null;
                }
                break;
        }
        // Skipped when called from CloseAllLoginPanel, which runs this cleanup once itself.
        if (gc_clean)
        {
            Resources.UnloadUnusedAssets();
            System.GC.Collect();
        }
    }
}
