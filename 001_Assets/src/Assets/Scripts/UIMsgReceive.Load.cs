/*
 * Turns panel-open requests into asset-bundle loads and builds each panel when its bundle arrives.
 * loadAssetBundle first records the requested panel in UIPanelState and sets that panel's open
 * flag, then queues the bundle. Each load* callback builds the prefab only if the state and flag
 * still match and no instance exists, so a panel replaced while loading is not built, and repeated
 * loads do not duplicate one. Built panels are wired back to this receiver, often set
 * _GamePanelOut.OutTarget, and ask the server for data through IconTalk. NpcTalkWindow routes the
 * replies by title to the open panel, opens a panel for some titles, and otherwise shows a toast.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GarteRel;

/// <summary>
/// 面板的资源加载: loadAssetBundle 把面板包交给 AF_Recieve 的加载队列, 加载完成后回调 load* 生成面板.
/// 另有特色玩法/BOSS 的 xml 缓存, 以及图标对话 (IconTalk) 回应的窗口分发 NpcTalkWindow.
/// </summary>
public partial class UIMsgReceive : MonoBehaviour
{
    //特色玩法与 BOSS 说明的 xml (服务器 data/xml/ 下, 缓存在 SavePath/cache/data/xml/ 下)
    static readonly string[] TesewanfaXmls = { "rchd.xml", "fbxt.xml", "mrrw.xml" };
    /// <summary>
    /// CacheXml fetches these one after another into BossXmlkkk/; the files above go to
    /// TesewanfaXmlkkk/.
    /// </summary>
    static readonly string[] BossXmls = { "jyboss.xml", "sjboss.xml" };

    //竞猜开始前的读秒 (PKCOUNTTIME 从 5 开始居中显示)
    const int PKCountDown = 5;

    /// <summary>
    /// 加载面板包: 先记下面板状态和打开标记 (load* 回调据此判断是否还要生成面板), 再放进加载队列
    /// </summary>
    public void loadAssetBundle(string objname, AssetInfo.loadAssetBundleComplete cbfunc, object param = null)
    {
        // A name with no case changes no state or flag, but its bundle is still queued and its
        // callback decides by its own checks.
        switch (objname)
        {
            case "equippanel": UIPanelState = EQUIP; EquipopenFlag = true; break;
            case "attributepanel": UIPanelState = ROLE; AttributeopenFlag = true; break;
            case "medalpanel": UIPanelState = MEDAL; MedalopenFlag = true; break;
            case "skillpanel": UIPanelState = SKILL; SkillopenFlag = true; break;
            case "wingpanel": UIPanelState = WING; mWingFlag = true; break;
            case "guildpanel": UIPanelState = GUILD; GuildopenFlag = true; break;
            case "friendspanel": UIPanelState = FRIEND; FriendsopenFlag = true; break;
            case "otherplayerproperty": UIPanelState = PLATERPROPERTY; PlayerPropertyFlag = true; break;
            case "teampanel": UIPanelState = TEAM; TeamopenFlag = true; break;
            case "rankingpanel": UIPanelState = RANKING; RankopenFlag = true; break;
            case "vippanel": UIPanelState = VIP; vipopenFlag = true; break;
            case "bmppanel": UIPanelState = CHONGZHI; bmpopenFlag = true; break;
            case "spiritpanel": UIPanelState = SPIRIT; SpiritopenFlag = true; break;
            case "tehuilibao": UIPanelState = KFYL; KFYLopenFlag = true; break;
            case "zjjn": UIPanelState = ZJJN; ZJJNopenFlag = true; break;
            case "zzhy": UIPanelState = ZZHY; ZZHYopenFlag = true; break;
            case "zgbq": UIPanelState = ZGBQ; ZGBQopenFlag = true; break;
            case "qwfw": UIPanelState = QWFW; QWFWopenFlag = true; break;
            case "qhlb": UIPanelState = QHLB; QHLBopenFlag = true; break;
            case "tesewanfapanel":
                //同一个面板包: BOSS 说明占面板状态, 特色玩法浮在当前面板上 (它的状态 TESEWANFA: PanelOut 关它)
                if (TeseOrBoss == 1)
                {
                    // Both branches load the same bundle, so TeseOrBoss must already be set when
                    // this runs; it decides which state and flag the matching callback will find.
                    UIPanelState = BOSSITEM;
                    bossOpenFlag = true;
                }
                else
                {
                    UIPanelState = TESEWANFA;
                    TesewanfaPanelopenFlag = true;
                }
                break;
            case "7daypanel": UIPanelState = SEVENDAY; sevendayFlag = true; break;
            case "czjianglipanel": UIPanelState = CZJL; CzJlFlag = true; break;
            case "signinpanel": UIPanelState = EVERYDAY; everydayFlag = true; break;
            case "fulipanel": UIPanelState = FULI; fuliFlag = true; break;
            case "9ugiftpanel": UIPanelState = JYGIFT; jyopenFlag = true; break;
            case "sihuopanel": UIPanelState = SIHUO; sihuoFlag = true; break;
            case "jijinpanel": UIPanelState = JIJIN; JiJinFlag = true; break;
            case "sqsjpanel": UIPanelState = SHENQI; shenqiFlag = true; break;
            case "shouchongpanel": UIPanelState = SHOUCHONG; shouchongFlag = true; break;
            case "chaozhipanel": UIPanelState = CHAOZHI; chaozhiFlag = true; break;
            case "bonuspanel": UIPanelState = BONUS; bonusopenFlag = true; break;
            case "bonusdepotpanel": UIPanelState = BONUSDEPOT; bonusdepotopenFlag = true; break;
            case "bonusitempanel": UIPanelState = BONUSITEM; bonusitemopenFlag = true; break;
            case "settingpanel": UIPanelState = SET; SetopenFlag = true; break;
            case "mallpanel": UIPanelState = MALL; MallopenFlag = true; break;
            case "chattingpanel": UIPanelState = CHAT; ChatopneFlag = true; break;
            case "depotpanel": UIPanelState = DEPOT; DepotopenFlag = true; break;
            case "spritetower": UIPanelState = SPRITETOWER; SpriteToweropenFlag = true; break;
            case "npcmappanel": UIPanelState = NPCMAPPANEL; NpcMapopenFlag = true; break;
            case "hookpanel": UIPanelState = HOOKPANEL; HookopenFlag = true; break;
            case "giftpanel": UIPanelState = GIFTPANEL; GiftopenFlag = true; break;
            case "activitypanel": UIPanelState = ACTIVITY; ActivityFlag = true; break;
            case "transferpanel": UIPanelState = TRANSFER; transferFlag = true; break;
            case "emailpanel": UIPanelState = EMAIL; EmailFlag = true; break;
            // Only the flag is set: loadLivenessPanel checks nothing else, so UIPanelState keeps
            // naming the panel underneath.
            case "livenesspanel": LivenessFlag = true; break;
            case "kaifuactivitypanel": UIPanelState = KAIFU; KaifuPanelFlag = true; break;
            case "portableshop": UIPanelState = PORTABLESHOP; PortableShopFlag = true; break;
            case "sellpanel": UIPanelState = SELL; SellFlag = true; break;
            case "transactionpanel": UIPanelState = TRANSACTION; TransactionFlag = true; break;
            case "eightdiagramspanel": UIPanelState = EIGHTDIAGRAMS; eightDiagramsOpenFlag = true; break;
            case "imperialhegemonypanel": UIPanelState = IMPERIALHEGEMONY; impHegemonyOpenFlag = true; break;
            case "zhuanshengshizhe": UIPanelState = ZHUANSHENGSHIZHE; ZhuanShengShiZheFlag = true; break;
            // Only the state is set; this panel has no open flag here.
            case "gameinstructionpanel": UIPanelState = GAMEINST; break;
            case "smeltertips": UIPanelState = SMELTERTIPS; SmelterTipsFlag = true; break;
            case "guildtipspanel": UIPanelState = GUILDTIPS; GuildTipsFlag = true; break;
            case "smelterbar": UIPanelState = INTENSIFY; SmelteropenFlag = true; break;
            case "mountpanel": UIPanelState = MOUNT; MountFlag = true; break;
            case "rechargeactivitypanel": UIPanelState = RECHARGEACTIVITY; rechargeActivityFlag = true; break;
            case "offlinepanel": UIPanelState = OFFLINE; offLineFlag = true; break;
            case "toastpanel": UIPanelState = TOAST; ToastopenFlag = true; break;
            //浮在当前面板之上的提示, 不改面板状态
            case "teaminvitepanel": TeamInviteopenFlag = true; break;
            case "teamreqpanel": TeamReqopenFlag = true; break;
            case "activitytipspanel": ActTipsopenFlag = true; break;
            case "activatetipspanel": AcvaTipsopenFlag = true; break;
            case "changitemtipspanel": ChangTipsopenFlag = true; break;
            case "equiptipspanel": EquipTipsopenFlag = true; break;
            case "tasktipspanel": TaskTipsopenFlag = true; break;
            case "vipalertpanel": VipAlertFlag = true; break;
            case "hdtspanel": HdtsFlag = true; break;
            case "zhuanshengsuccessprefab": ZhuanShengSuccessFlag = true; break;
            // The countdowns and the blackboard are built by loadPKCOUNT, loadFBCOUNT and loadZYZ,
            // which check only these flags.
            case "pkcounttime": pkcountopenFlag = true; break;
            case "fbcounttime": fbcountopenFlag = true; break;
            case "zyzpanel": zyzopenFlag = true; break;
        }

        // The path is ASSERT_PATH + name + ".assetbundle", so "mallpanel" becomes ASSERT_PATH +
        // "mallpanel.assetbundle"; param reaches the callback unchanged.
        AssetInfo asset = new AssetInfo(Global.ASSERT_PATH + objname + ".assetbundle", cbfunc, param);
        //在发送异步队列之前，设置Asset等级
        asset.tasktype = TaskType.PANEL;
        // The callback runs when the job completes, possibly frames later, after UIPanelState may
        // have moved on; that is why every load* rechecks state, flag and instance.
        _addJob(asset);
    }

    #region 面板
    /// <summary>
    /// The panel loaders share one pattern: build only if the panel is still the requested one, its
    /// flag is set and none exists; then parent it, place it, play the open sound, hide the JiaZai
    /// loading indicator and wire the component.
    /// </summary>
    private void loadEQUIP(Object prefab, object param)
    {
        if ((UIPanelState == EQUIP) && EquipopenFlag && (equipPanel == null))
        {
            this.equipPanel = (GameObject)Instantiate(prefab);
            Global.UIOpenSound();
            this.equipPanel.transform.parent = this.BGController.transform;
            // Setting transform.parent keeps the world transform, so scale and position are reset
            // after it to sit at the parent's origin at 1:1.
            this.equipPanel.transform.localScale = Vector3.one;
            this.equipPanel.transform.localPosition = Vector3.zero;
            // Turns off the loading indicator that OpenTalkPanel turns on while a bundle loads.
            this.JiaZai.SetActive(false);
            this.EquipPanelObj = InitEquip(this.equipPanel, Equip.EquipMode.Equip);
        }
    }

    private void loadDEPOT(Object prefab, object param)
    {
        if ((UIPanelState == DEPOT) && DepotopenFlag && (DepotPanel == null))
        {
            this.DepotPanel = (GameObject)Instantiate(prefab);
            Global.UIOpenSound();
            this.DepotPanel.transform.parent = this.BGController.transform;
            this.DepotPanel.transform.localScale = Vector3.one;
            this.DepotPanel.transform.localPosition = Vector3.zero;
            this.JiaZai.SetActive(false);
            this.localDepot = InitEquip(this.DepotPanel, Equip.EquipMode.Depot);
        }
    }

    private void loadBONUSDEPOT(Object prefab, object param)
    {
        if ((UIPanelState == BONUSDEPOT) && bonusdepotopenFlag && (bonusdepotPanel == null))
        {
            this.bonusdepotPanel = (GameObject)Instantiate(prefab);
            Global.UIOpenSound();
            this.bonusdepotPanel.transform.parent = this.BGController.transform;
            this.bonusdepotPanel.transform.localScale = Vector3.one;
            this.bonusdepotPanel.transform.localPosition = Vector3.zero;
            this.JiaZai.SetActive(false);
            // Closing this panel goes through _GamePanelOut with CLOSEBONUSDEPOT as its target.
            this._GamePanelOut.OutTarget = GamePanelOut.PanelName.CLOSEBONUSDEPOT;
            this.mBonusDepot = InitEquip(this.bonusdepotPanel, Equip.EquipMode.TreasureHuntDeport);
        }
    }

    //NPC 出售: param 为 NPC 编号
    private void loadSell(Object prefab, object param)
    {
        if ((UIPanelState == SELL) && SellFlag && (SellPanel == null))
        {
            this.SellPanel = (GameObject)Instantiate(prefab);
            Global.UIOpenSound();
            this.SellPanel.transform.parent = this.BGController.transform;
            this.SellPanel.transform.localScale = Vector3.one;
            this.SellPanel.transform.localPosition = Vector3.zero;
            this.JiaZai.SetActive(false);
            this.mSellPanel = InitEquip(this.SellPanel, Equip.EquipMode.Sell);
            // The cast unboxes, so the caller must pass a boxed uint NPC id; a boxed int would
            // throw InvalidCastException.
            this.mSellPanel.NpcID = (uint)param;
        }
    }

    //背包、仓库、寻宝仓库与出售共用 Equip
    private Equip InitEquip(GameObject panel, Equip.EquipMode mode)
    {
        // The bag, depot, treasure depot and sell panels share one Equip component told apart by
        // mMode; each gets this receiver, the shared item-tip panel, Rotary and OplayerS.
        Equip component = panel.GetComponent<Equip>();
        component.mMode = mode;
        component._UIMsgReceive = this;
        component.mItemTipPanel = this.itemTipPanel;
        component._RotaryContrillers = this.Rotary;
        component._OtherPlayerStatus = this.OplayerS;
        return component;
    }

    private void loadROLE(Object prefab, object param)
    {
        if ((UIPanelState == ROLE) && AttributeopenFlag && (attributePanel == null))
        {
            this.attributePanel = (GameObject)Instantiate(prefab);
            Global.UIOpenSound();
            this.attributePanel.transform.parent = this.BGController.transform;
            this.attributePanel.transform.localScale = Vector3.one;
            this.attributePanel.transform.localPosition = Vector3.zero;
            this.JiaZai.SetActive(false);
            this._Attribute = this.attributePanel.GetComponent<Attribute>();
            this._Attribute._UIMsgReceive = this;
        }
    }

    private void loadMEDAL(Object prefab, object param)
    {
        if ((UIPanelState == MEDAL) && MedalopenFlag && (medalPanel == null))
        {
            this.medalPanel = (GameObject)Instantiate(prefab);
            Global.UIOpenSound();
            this.medalPanel.transform.parent = this.BGController.transform;
            this.medalPanel.transform.localScale = Vector3.one;
            this.medalPanel.transform.localPosition = Vector3.zero;
            this.JiaZai.SetActive(false);
            this.mMedal = this.medalPanel.GetComponent<Medal>();
            this.mMedal.mUiMsgReceive = this;
        }
    }

    private void loadSKILL(Object prefab, object param)
    {
        if ((UIPanelState == SKILL) && SkillopenFlag && (skillPanel == null))
        {
            this.skillPanel = (GameObject)Instantiate(prefab);
            Global.UIOpenSound();
            this.skillPanel.transform.parent = this.BGController.transform;
            this.skillPanel.transform.localScale = Vector3.one;
            this.skillPanel.transform.localPosition = Vector3.zero;
            this.JiaZai.SetActive(false);
            this.SkillPanelObj = this.skillPanel.GetComponent<Skill>();
            this.SkillPanelObj._UIMsgReceive = this;
        }
    }

    private void loadWING(Object prefab, object param)
    {
        if ((UIPanelState == WING) && mWingFlag && (wingPanel == null))
        {
            this.wingPanel = (GameObject)Instantiate(prefab);
            Global.UIOpenSound();
            this.wingPanel.transform.parent = this.BGController.transform;
            this.wingPanel.transform.localScale = Vector3.one;
            this.wingPanel.transform.localPosition = Vector3.zero;
            this.JiaZai.SetActive(false);
            this.WingPanelObj = this.wingPanel.GetComponent<Wing>();
            this.WingPanelObj.mUiMsgReceive = this;
            this.WingPanelObj.itemTipPanel = this.itemTipPanel;
        }
    }

    private void loadSPIRIT(Object prefab, object param)
    {
        if ((UIPanelState == SPIRIT) && SpiritopenFlag && (spiritPanel == null))
        {
            this.spiritPanel = (GameObject)Instantiate(prefab);
            Global.UIOpenSound();
            this.spiritPanel.transform.parent = this.BGController.transform;
            this.spiritPanel.transform.localScale = Vector3.one;
            this.spiritPanel.transform.localPosition = Vector3.zero;
            this.JiaZai.SetActive(false);
            // Kept so NpcTalkWindow's "ys" replies can reach Spirit.Init; the check there also
            // needs spiritPanel.
            this.spiritPanelObj = this.spiritPanel.GetComponent<Spirit>();
        }
    }

    private void loadGUILD(Object prefab, object param)
    {
        if ((UIPanelState == GUILD) && GuildopenFlag && (guildPanel == null))
        {
            this.guildPanel = (GameObject)Instantiate(prefab);
            Global.UIOpenSound();
            this.guildPanel.transform.parent = this.BGController.transform;
            this.guildPanel.transform.localScale = Vector3.one;
            this.guildPanel.transform.localPosition = Vector3.zero;
            this.JiaZai.SetActive(false);
        }
    }

    //好友: 先显示已有的列表, 再向服务器要最新的 (回来的 FRIENDSLIST 重新填表)
    private void loadFRIEND(Object prefab, object param)
    {
        if ((UIPanelState == FRIEND) && FriendsopenFlag && (friendsPanel == null))
        {
            this.friendsPanel = (GameObject)Instantiate(prefab);
            Global.UIOpenSound();
            this.friendsPanel.transform.parent = this.BGController.transform;
            this.friendsPanel.transform.localScale = Vector3.one;
            this.friendsPanel.transform.localPosition = Vector3.zero;
            this.JiaZai.SetActive(false);
            Friends component = this.friendsPanel.GetComponent<Friends>();
            component.setInitData();
            // setInitData runs first so the panel shows the cached list before the server's reply
            // arrives.
            Global.mInterClient.FriendFresh();
        }
    }

    //查看其他玩家: param 为打开消息, 其 param 为玩家名字或编号
    private void loadPlayerProperty(Object prefab, object param)
    {
        if ((UIPanelState == PLATERPROPERTY) && PlayerPropertyFlag && (PlayerPropertyPanel == null))
        {
            // param must be a Msgparam whose param is either a player name string or a uint ghost
            // id; for a uint, the as-cast leaves name null until the lookup below.
            Msgparam msg = (Msgparam)param;
            string name = msg.param as string;
            if (msg.param is uint)
            {
                lock (Global.mInterClient.mMap.mGhosts)
                {
                    // Ghosts are keyed by the id's decimal text, so id 1024 is looked up as
                    // "1024"; if it is missing, name stays null.
                    string id = ((uint)msg.param).ToString();
                    if (Global.mInterClient.mMap.mGhosts.ContainsKey(id))
                    {
                        name = (Global.mInterClient.mMap.mGhosts[id] as InterMsg.InterGhost).mName;
                    }
                }
            }
            this.PlayerPropertyPanel = (GameObject)Instantiate(prefab);
            Global.UIOpenSound();
            this.PlayerPropertyPanel.transform.parent = this.BGController.transform;
            this.PlayerPropertyPanel.transform.localScale = Vector3.one;
            this.PlayerPropertyPanel.transform.localPosition = Vector3.zero;
            this.JiaZai.SetActive(false);
            this.PlayerProperty = this.PlayerPropertyPanel.GetComponent<OtherPlayerProperty>();
            this.PlayerProperty._UiMsgReceive = this;
            this.PlayerProperty.itemTipPanel = this.itemTipPanel;
            this._GamePanelOut.OutTarget = GamePanelOut.PanelName.QUITOTHEREQUIP;
            // msgDirection 2 marks an open from the imperial hegemony panel; quitMsgParam tells
            // the close path to reopen it.
            if (msg.msgDirection == 2)
            {
                //从王城争霸打开的, 关闭后回到王城争霸
                this._GamePanelOut.quitMsgParam = "OpenIHAfterClose";
            }
            // Without a name the panel opens blank; with one, the name is shown at once and
            // InfoPlayer asks the server for the player's details.
            if (!string.IsNullOrEmpty(name))
            {
                this.PlayerProperty.TargetName = name;
                this.PlayerProperty.Label_Name.text = name;
                Global.mInterClient.InfoPlayer(name);
            }
        }
    }

    private void loadRANK(Object prefab, object param)
    {
        if ((UIPanelState == RANKING) && RankopenFlag && (rankingPanel == null))
        {
            this.rankingPanel = (GameObject)Instantiate(prefab);
            Global.UIOpenSound();
            this.rankingPanel.transform.parent = this.BGController.transform;
            this.rankingPanel.transform.localScale = Vector3.one;
            this.rankingPanel.transform.localPosition = Vector3.zero;
            this.JiaZai.SetActive(false);
        }
    }

    //会员特权: param 为来源
    private void loadVIP(Object prefab, object param)
    {
        if ((UIPanelState == VIP) && vipopenFlag && (VIPPanel == null))
        {
            this.VIPPanel = (GameObject)Instantiate(prefab);
            Global.UIOpenSound();
            this.VIPPanel.transform.parent = this.BGController.transform;
            this.VIPPanel.transform.localScale = Vector3.one;
            this.VIPPanel.transform.localPosition = Vector3.zero;
            this.JiaZai.SetActive(false);
            this._GamePanelOut.OutTarget = GamePanelOut.PanelName.QUITVIP;
            // The cast unboxes, so param must be a boxed int source id.
            this.VIPPanel.GetComponent<global::VIP>().mFromID = (int)param;
        }
    }

    //充值
    private void loadBMP(Object prefab, object param)
    {
        if ((UIPanelState == CHONGZHI) && bmpopenFlag && (BMPPanel == null))
        {
            this.BMPPanel = (GameObject)Instantiate(prefab);
            Global.UIOpenSound();
            this.BMPPanel.transform.parent = this.BGController.transform;
            this.BMPPanel.transform.localScale = Vector3.one;
            this.BMPPanel.transform.localPosition = Vector3.zero;
            this.JiaZai.SetActive(false);
            this.BMPPanel.GetComponent<ChongZhi>()._UIMsgReceive = this;
            // The reply comes back through NpcTalkWindow's "chongzhi" case, which passes its text
            // to ChongZhi.Init.
            Global.mInterClient.IconTalk("chongzhi", string.Empty, "100");     //充值的兑换比例与金额 (ChongZhi.Init)
        }
    }

    private void loadSET(Object prefab, object param)
    {
        if ((UIPanelState == SET) && SetopenFlag && (settingPanel == null))
        {
            this.settingPanel = (GameObject)Instantiate(prefab);
            Global.UIOpenSound();
            this.settingPanel.transform.parent = this.BGController.transform;
            this.settingPanel.transform.localScale = Vector3.one;
            this.settingPanel.transform.localPosition = Vector3.zero;
            this.JiaZai.SetActive(false);
            //设置里的分页 (挂机、界面、特效、音乐) 挂在设置面板下
            this.mSettingTran = this.settingPanel.transform;
        }
    }

    private void loadUISettingPanel(Object prefab, object param)
    {
        // The settings sub-pages check only whether they already exist, not UIPanelState or a
        // flag.
        if (uiSettingPanel == null)
        {
            this.uiSettingPanel = InstantiateSettingPage(prefab);
        }
    }

    private void loadEffectSettingPanel(Object prefab, object param)
    {
        if (effectSettingPanel == null)
        {
            this.effectSettingPanel = InstantiateSettingPage(prefab);
        }
    }

    private void loadMusicSettingPanel(Object prefab, object param)
    {
        if (musicSettingPanel == null)
        {
            this.musicSettingPanel = InstantiateSettingPage(prefab);
        }
    }

    private GameObject InstantiateSettingPage(Object prefab)
    {
        GameObject page = (GameObject)Instantiate(prefab);
        Global.UIOpenSound();
        // A sub-page hangs under the settings panel once loadSET has recorded it, else under
        // Windows.
        page.transform.parent = (this.mSettingTran != null) ? this.mSettingTran : this.Windows.transform;
        page.transform.localScale = Vector3.one;
        page.transform.localPosition = Vector3.zero;
        this.JiaZai.SetActive(false);
        return page;
    }

    //活动面板: param 为活动分页 (ActivityController.ActivityType)
    private void loadActivate(Object prefab, object param)
    {
        if ((UIPanelState == ACTIVITY) && ActivityFlag && (ActivityPanel == null))
        {
            this.ActivityPanel = (GameObject)Instantiate(prefab);
            Global.UIOpenSound();
            this.ActivityPanel.transform.parent = this.BGController.transform;
            this.ActivityPanel.transform.localScale = Vector3.one;
            this.ActivityPanel.transform.localPosition = Vector3.zero;
            this.JiaZai.SetActive(false);
            this._activityController = this.ActivityPanel.GetComponent<ActivityController>();
            this._activityController._UiMsgReceive = this;
            // param must be a boxed int; it is cast to the ActivityType tab the panel opens on.
            this._activityController.Init((ActivityController.ActivityType)(int)param);
        }
    }

    //传送: param 0 为 NPC 传送, 1 为使用物品传送
    private void loadTransferPanel(Object prefab, object param)
    {
        if ((UIPanelState == TRANSFER) && transferFlag && (transferPanel == null))
        {
            this.transferPanel = (GameObject)Instantiate(prefab);
            Global.UIOpenSound();
            this.transferPanel.transform.parent = this.BGController.transform;
            this.transferPanel.transform.localScale = Vector3.one;
            this.transferPanel.transform.localPosition = Vector3.zero;
            this.JiaZai.SetActive(false);
            // A non-int param falls back to 0, the NPC transfer.
            DisplayMap.mTransferState = (param is int) ? (int)param : 0;
        }
    }

    private void loadEMAIL(Object prefab, object param)
    {
        if ((UIPanelState == EMAIL) && EmailFlag && (emailPanel == null))
        {
            this.emailPanel = (GameObject)Instantiate(prefab);
            Global.UIOpenSound();
            this.emailPanel.transform.parent = this.BGController.transform;
            this.emailPanel.transform.localScale = Vector3.one;
            this.emailPanel.transform.localPosition = Vector3.zero;
            this.JiaZai.SetActive(false);
            this._GamePanelOut.OutTarget = GamePanelOut.PanelName.QUITEMAILPANEL;
            this.emailPanel.GetComponent<EmailController>().mFromID = (int)param;
        }
    }

    //活跃度: 浮在当前面板之上
    private void loadLivenessPanel(Object prefab, object param)
    {
        // This overlay checks only its flag and goes under Windows, so it can open over whatever
        // panel is showing.
        if (LivenessFlag && (livenessPanel == null))
        {
            this.livenessPanel = (GameObject)Instantiate(prefab);
            Global.UIOpenSound();
            this.livenessPanel.transform.parent = this.Windows.transform;
            this.livenessPanel.transform.localScale = Vector3.one;
            this.livenessPanel.transform.localPosition = Vector3.zero;
            this.JiaZai.SetActive(false);
            this._GamePanelOut.OutTarget = GamePanelOut.PanelName.QUITLIVENESSPANEL;
            this.livenessPanel.GetComponent<LivenessController>().UpdateLiveness();
        }
    }

    private void loadPORTABLESHOP(Object prefab, object param)
    {
        if ((UIPanelState == PORTABLESHOP) && PortableShopFlag && (PortableShop == null))
        {
            this.PortableShop = (GameObject)Instantiate(prefab);
            Global.UIOpenSound();
            this.PortableShop.transform.parent = this.BGController.transform;
            this.PortableShop.transform.localScale = Vector3.one;
            this.PortableShop.transform.localPosition = Vector3.zero;
            this.JiaZai.SetActive(false);
            this.mPortableShop = this.PortableShop.GetComponent<PortableShop>();
            this.mPortableShop.mUIMsgReceive = this;
            this.mPortableShop.InitShopID();
        }
    }

    //交易
    private void loadTransaction(Object prefab, object param)
    {
        if ((UIPanelState == TRANSACTION) && TransactionFlag && (TransactionPanel == null))
        {
            this.TransactionPanel = (GameObject)Instantiate(prefab);
            Global.UIOpenSound();
            this.TransactionPanel.transform.parent = this.BGController.transform;
            this.TransactionPanel.transform.localScale = Vector3.one;
            this.TransactionPanel.transform.localPosition = Vector3.zero;
            this.JiaZai.SetActive(false);
            this.TransactionObj = this.TransactionPanel.GetComponent<Transaction>();
            this.TransactionObj._UIMsgReceive = this;
            this.TransactionObj.mItemTipPanel = this.itemTipPanel;
            this.TransactionObj.OpenTransactionPanel();
        }
    }
    #endregion

    #region 活动面板 (param 为来源 mFromID, 关闭时按来源返回)
    /// <summary>
    /// The activity loaders pass a boxed int param as the source mFromID, which the panel uses to
    /// return where it came from when closed.
    /// </summary>
    private void loadKFYL(Object prefab, object param)
    {
        if ((UIPanelState == KFYL) && KFYLopenFlag && (kfylPanel == null))
        {
            this.kfylPanel = InstantiateActivity(prefab, GamePanelOut.PanelName.QUITKFYLPANEL);
            this.kfylPanel.GetComponent<TeHui>().mFromID = (int)param;
        }
    }

    private void loadZJJN(Object prefab, object param)
    {
        if ((UIPanelState == ZJJN) && ZJJNopenFlag && (zjjnPanel == null))
        {
            this.zjjnPanel = InstantiateActivity(prefab, GamePanelOut.PanelName.QUITZJJNPANEL);
            this.zjjnPanel.GetComponent<global::ZJJN>().mFromID = (int)param;
        }
    }

    private void loadZZHY(Object prefab, object param)
    {
        if ((UIPanelState == ZZHY) && ZZHYopenFlag && (zzhyPanel == null))
        {
            this.zzhyPanel = InstantiateActivity(prefab, GamePanelOut.PanelName.QUITZZHYPANEL);
            this.zzhyPanel.GetComponent<global::ZZHY>().mFromID = (int)param;
        }
    }

    private void loadZGBQ(Object prefab, object param)
    {
        if ((UIPanelState == ZGBQ) && ZGBQopenFlag && (zgbqPanel == null))
        {
            this.zgbqPanel = InstantiateActivity(prefab, GamePanelOut.PanelName.QUITZGBQPANEL);
            this.zgbqPanel.GetComponent<global::ZGBQ>().mFromID = (int)param;
        }
    }

    private void loadQWFW(Object prefab, object param)
    {
        if ((UIPanelState == QWFW) && QWFWopenFlag && (qwfwPanel == null))
        {
            this.qwfwPanel = InstantiateActivity(prefab, GamePanelOut.PanelName.QUITQWFWPANEL);
            this.qwfwPanel.GetComponent<global::QWFW>().mFromID = (int)param;
        }
    }

    private void loadQHLB(Object prefab, object param)
    {
        if ((UIPanelState == QHLB) && QHLBopenFlag && (qhlbPanel == null))
        {
            this.qhlbPanel = InstantiateActivity(prefab, GamePanelOut.PanelName.QUITQHLBPANEL);
            this.qhlbPanel.GetComponent<global::QHLB>().mFromID = (int)param;
        }
    }

    private void loadSEVENDAY(Object prefab, object param)
    {
        if ((UIPanelState == SEVENDAY) && sevendayFlag && (sevendayPanel == null))
        {
            this.sevendayPanel = InstantiateActivity(prefab, GamePanelOut.PanelName.QUIT7DAYPANEL);
            SevenDay component = this.sevendayPanel.GetComponent<SevenDay>();
            component._UIMsgReceive = this;
            component.mFromID = (int)param;
            // NpcTalkWindow's "qrhl" case handles the reply: talkid 1 goes to ButtonSet, and
            // anything else is stored in mmsg before SetData.
            Global.mInterClient.IconTalk("qrhl", string.Empty, "100");
        }
    }

    //充值奖励: param 为打开消息, msgDirection 为来源
    private void loadCzJl(Object prefab, object param)
    {
        if ((UIPanelState == CZJL) && CzJlFlag && (CzJlPanel == null))
        {
            this.CzJlPanel = InstantiateActivity(prefab, GamePanelOut.PanelName.QUITCZJL);
            SevenDayCz component = this.CzJlPanel.GetComponent<SevenDayCz>();
            component._UIMsgReceive = this;
            // Here param is a Msgparam: msgDirection is the source, and its param is sent as text,
            // so a param of 1 sends "1".
            component.mFromID = ((Msgparam)param).msgDirection;
            //param 0 按天的充值活动, 1 按金额的
            Global.mInterClient.IconTalk("czjl", string.Empty, ((Msgparam)param).param.ToString());
        }
    }

    //签到
    private void loadEVERYDAY(Object prefab, object param)
    {
        if ((UIPanelState == EVERYDAY) && everydayFlag && (everydayPanel == null))
        {
            this.everydayPanel = InstantiateActivity(prefab, GamePanelOut.PanelName.QUITEVERYDAYPANEL);
            this.mSignIn = this.everydayPanel.GetComponent<EveryDay>();
            this.mSignIn._UIMsgReceive = this;
            this.mSignIn.mFromID = (int)param;
            Global.mInterClient.IconTalk("meiriqiandao", string.Empty, "100");
        }
    }

    //福利: param 为打开消息, param.param 为分页 (Fuli.State), msgDirection 为来源
    private void loadFULI(Object prefab, object param)
    {
        if ((UIPanelState == FULI) && fuliFlag && (fuliPanel == null))
        {
            Msgparam msg = (Msgparam)param;
            this.fuliPanel = InstantiateActivity(prefab, GamePanelOut.PanelName.QUITFULIPANEL);
            Fuli component = this.fuliPanel.GetComponent<Fuli>();
            component._UIMsgReceive = this;
            // A non-int param leaves the panel's own default State.
            if (msg.param is int)   //福利大厅 (fulidating) 不给分页: 面板的默认页 (等级礼包)
            {
                component.State = (int)msg.param;
            }
            component.mFromID = msg.msgDirection;
            //等级礼包, 在线奖励: 向服务器要礼包数据 (回应由 NpcTalkWindow 交给面板)
            if (component.State == Fuli.DENGJILIBAO)
            {
                // Only these two tabs request data on open; for other tabs nothing is sent here.
                // Replies come back under "djlb" and "newcountdown".
                Global.mInterClient.IconTalk("djlb", string.Empty, "100");
            }
            else if (component.State == Fuli.ONLINE)
            {
                Global.mInterClient.IconTalk("newcountdown", string.Empty, "100");
            }
        }
    }

    private void loadJY(Object prefab, object param)
    {
        if ((UIPanelState == JYGIFT) && jyopenFlag && (JYPanel == null))
        {
            this.JYPanel = InstantiateActivity(prefab, GamePanelOut.PanelName.QUITJYPANEL);
            this.JYPanel.GetComponent<JYGift>()._UIMsgReceive = this;
            Global.mInterClient.IconTalk("jyhl", string.Empty, "100");
        }
    }

    //私货: 货物由商人的回应 (NpcTalkWindow "marketer") 填入
    private void loadSIHUO(Object prefab, object param)
    {
        if ((UIPanelState == SIHUO) && sihuoFlag && (SIHUOPanel == null))
        {
            this.SIHUOPanel = InstantiateActivity(prefab, GamePanelOut.PanelName.QUITSIHUO);
            this.SIHUOPanel.GetComponent<SiHuo>()._UIMsgReceive = this;
            // The "marketer" reply is passed to SiHuo.SetDate while the panel is open.
            Global.mInterClient.IconTalk("marketer", string.Empty, "init");
        }
    }

    private void loadJIJIN(Object prefab, object param)
    {
        if ((UIPanelState == JIJIN) && JiJinFlag && (jijinPanel == null))
        {
            this.jijinPanel = InstantiateActivity(prefab, GamePanelOut.PanelName.QUITJIJINPANEL);
            this.jijinPanel.GetComponent<JiJin>().mFromID = (int)param;
        }
    }

    //神器神甲: param 为打开消息, msgDirection 为来源
    private void loadSHENQI(Object prefab, object param)
    {
        if ((UIPanelState == SHENQI) && shenqiFlag && (shenqiPanel == null))
        {
            this.shenqiPanel = InstantiateActivity(prefab, GamePanelOut.PanelName.QUITSHENQIPANEL);
            this.shenqiPanel.GetComponent<ShenQiShenJia>().mFromID = ((Msgparam)param).msgDirection;
            // The "hjwq" replies fill the panel: talkid 1 the top, 2 the left side and 3 the right
            // side.
            Global.mInterClient.IconTalk("hjwq", string.Empty, "100");
        }
    }

    private void loadSHOUCHONG(Object prefab, object param)
    {
        if ((UIPanelState == SHOUCHONG) && shouchongFlag && (shouchongPanel == null))
        {
            this.shouchongPanel = InstantiateActivity(prefab, GamePanelOut.PanelName.QUITSHOUCHONGPANEL);
            this.shouchongPanel.GetComponent<ShouChong>().mFromID = (int)param;
        }
    }

    private void loadCHAOZHI(Object prefab, object param)
    {
        if ((UIPanelState == CHAOZHI) && chaozhiFlag && (chaozhiPanel == null))
        {
            this.chaozhiPanel = InstantiateActivity(prefab, GamePanelOut.PanelName.QUITCHAOZHIPANEL);
            this.chaozhiPanel.GetComponent<ChaoZhiHaoLi>().mFromID = (int)param;
        }
    }

    //藏宝: param 为打开方式
    private void loadBONUS(Object prefab, object param)
    {
        if ((UIPanelState == BONUS) && bonusopenFlag && (bonusPanel == null))
        {
            this.bonusPanel = InstantiateActivity(prefab, GamePanelOut.PanelName.CLOSEBONUS);
            // param must be a boxed int.
            this.bonusPanel.GetComponent<TreasureDig>().OpenSubType = (int)param;
        }
    }

    private void loadBONUSITEM(Object prefab, object param)
    {
        if ((UIPanelState == BONUSITEM) && bonusitemopenFlag && (BonusItemPanel == null))
        {
            this.BonusItemPanel = InstantiateActivity(prefab, GamePanelOut.PanelName.CLOSEBONUSITEM);
            // NpcTalkWindow passes the reply with talkid 100 to TreasureItem.GetVersion and talkid
            // 102 to GetNetData.
            Global.mInterClient.IconTalk("TreasureDig", string.Empty, "100");	//奇宝的版本
        }
    }

    /// <summary>
    /// Shared body of the activity loaders: the same placement as the panels above plus the close
    /// target; the caller wires the component and fetches any data.
    /// </summary>
    private GameObject InstantiateActivity(Object prefab, GamePanelOut.PanelName outTarget)
    {
        GameObject panel = (GameObject)Instantiate(prefab);
        Global.UIOpenSound();
        panel.transform.parent = this.BGController.transform;
        panel.transform.localScale = Vector3.one;
        panel.transform.localPosition = Vector3.zero;
        this.JiaZai.SetActive(false);
        this._GamePanelOut.OutTarget = outTarget;
        return panel;
    }
    #endregion

    #region 倒计时与黑板 (浮在地图上)
    private void loadPKCOUNT(Object prefab, object param)
    {
        // The countdown plays no open sound and does not touch JiaZai; it goes under Windows over
        // the map.
        if (pkcountopenFlag && (pkcounttimePanel == null))
        {
            this.pkcounttimePanel = (GameObject)Instantiate(prefab);
            this.pkcounttimePanel.transform.parent = this.Windows.transform;
            this.pkcounttimePanel.transform.localScale = Vector3.one;
            this.pkcounttimePanel.transform.localPosition = Vector3.zero;
            // A non-int param counts down from PKCountDown, so it shows 5.
            this.pkcounttimePanel.GetComponent<PKCOUNTTIME>().setData((param is int) ? (int)param : PKCountDown);
        }
    }

    //副本倒计时: 已打开时只更新时间
    private void loadFBCOUNT(Object prefab, object param)
    {
        // Once the flag is set, an existing panel is reused and only setData runs again with the
        // new param.
        if (!fbcountopenFlag)
        {
            return;
        }
        if (fbcounttimePanel == null)
        {
            this.fbcounttimePanel = (GameObject)Instantiate(prefab);
            this.fbcounttimePanel.transform.parent = this.Windows.transform;
            this.fbcounttimePanel.transform.localScale = Vector3.one;
            this.fbcounttimePanel.transform.localPosition = Vector3.zero;
        }
        this.fbcounttimePanel.GetComponent<FBCOUNTTIME>().setData(param);
    }

    //幻魔密窟的黑板
    private void loadZYZ(Object prefab, object param)
    {
        if (zyzopenFlag && (zyzPanel == null))
        {
            this.zyzPanel = (GameObject)Instantiate(prefab);
            this.zyzPanel.transform.parent = this.Windows.transform;
            this.zyzPanel.transform.localScale = Vector3.one;
            this.zyzPanel.transform.localPosition = Vector3.zero;
            // The blackboard text is read once, when the panel is built.
            this.zyzPanel.GetComponent<ZYZ>().setData(Global.mInterClient.mBlackBoardMsg);
        }
    }
    #endregion

    #region 特色玩法与 BOSS 说明
    //特色玩法: param 为分页 (0 日常活动, 2 每日任务)
    private void loadTesewanfaPanel(Object prefab, object param)
    {
        // This checks only its flag, since UIPanelState may name the panel this one floats over;
        // it goes under Windows.
        if (TesewanfaPanelopenFlag && (tesewanfaPanel == null))
        {
            this.tesewanfaPanel = (GameObject)Instantiate(prefab);
            Global.UIOpenSound();
            this.tesewanfaPanel.transform.parent = this.Windows.transform;
            this.tesewanfaPanel.transform.localScale = Vector3.one;
            this.tesewanfaPanel.transform.localPosition = Vector3.zero;
            this.SetDepth(this.tesewanfaPanel, REGISTER, 0);
            this._GamePanelOut.OutTarget = GamePanelOut.PanelName.QUITTESEWANFAPANEL;
            TesewanfaPanel component = this.tesewanfaPanel.GetComponent<TesewanfaPanel>();
            component.mFromID = (int)param;
            // The tab opens through OpenTesewanfaPanel, so JiaZai stays on until the xml is ready.
            StartCoroutine(OpenTesewanfaPanel(component, this.TeseOrBoss, (int)param));
        }
    }

    //BOSS 说明: param 为来源
    private void loadBossPanel(Object prefab, object param)
    {
        // The boss page leaves JiaZai on; OpenTesewanfaPanel hides it when the boss xml is ready.
        if ((UIPanelState == BOSSITEM) && bossOpenFlag && (BOSSPanel == null))
        {
            this.BOSSPanel = (GameObject)Instantiate(prefab);
            Global.UIOpenSound();
            this.BOSSPanel.transform.parent = this.BGController.transform;
            this.BOSSPanel.transform.localScale = Vector3.one;
            this.BOSSPanel.transform.localPosition = Vector3.zero;
            this._GamePanelOut.OutTarget = GamePanelOut.PanelName.QUITBOSSPANEL;
            TesewanfaPanel component = this.BOSSPanel.GetComponent<TesewanfaPanel>();
            component.mFromID = (int)param;
            // -1 as the tab marks the boss page.
            StartCoroutine(OpenTesewanfaPanel(component, this.TeseOrBoss, -1));
        }
    }

    //xml 取到、面板的 Start 跑过之后再打开分页
    private IEnumerator OpenTesewanfaPanel(TesewanfaPanel panel, int teseorboss, int tesetype)
    {
        // TeseOrBoss is passed in by value, so a later change to it does not switch which ready
        // flag is polled; the loop also ends if the panel is destroyed.
        while (panel != null && (teseorboss == 1 ? BossReady : TesewanfaReady) == 0)
        {
            yield return null;
        }
        // One more frame so the panel's Start has run before OpenPanel.
        yield return null;
        if (panel != null)
        {
            this.JiaZai.SetActive(false);
            panel.OpenPanel(teseorboss, tesetype);
        }
    }

    private IEnumerator loadTesewanfaXml()
    {
        // Reset to 0 first so a panel opened during the download waits; it is set to 1 once every
        // file has been tried, whether or not each one succeeded.
        TesewanfaReady = 0;
        yield return StartCoroutine(CacheXml("TesewanfaXmlkkk/", TesewanfaXmls));
        TesewanfaReady = 1;
    }

    private IEnumerator loadBossXml()
    {
        BossReady = 0;
        yield return StartCoroutine(CacheXml("BossXmlkkk/", BossXmls));
        BossReady = 1;
    }

    //从资源服务器取 xml 存进缓存; 取不到时面板读包里的
    private IEnumerator CacheXml(string folder, string[] files)
    {
        // Files are fetched one at a time. Example: MAINURL + "data/xml/BossXmlkkk/jyboss.xml" is
        // saved to SavePath + "/cache/data/xml/BossXmlkkk/jyboss.xml", with WriteBytes creating
        // the folder. A failed or empty download only logs or skips, leaving any earlier cached
        // copy in place.
        foreach (string file in files)
        {
            string url = "data/xml/" + folder + file;
            WWW www = new WWW(GarteRel.StaticData.MAINURL + url);
            yield return www;
            if (www.error != null)
            {
                Debug.Log(www.error + "\n" + url);
            }
            else if (www.bytes != null && www.bytes.Length > 0)
            {
                Global.WriteBytes(GarteRel.StaticData.SavePath + "/cache/" + url, www.bytes);
            }
        }
    }
    #endregion

    #region 图标对话
    /// <summary>
    /// 图标对话 (IconTalk) 的回应窗口. msg.param 为 Dictionary: "srcid" (uint) 说话的 NPC/图标,
    /// "title" (string) IconTalk 的图标名, "talkid" (int) 该图标的第几种回应, "msg" (string) 内容.
    /// 有面板的交给面板, 其余的在没有面板打开时用对话窗 (Toast) 显示.
    /// </summary>
    private void NpcTalkWindow(Msgparam msg)
    {
        // A param that is not a Dictionary<object, object> is ignored.
        Dictionary<object, object> dic = msg.param as Dictionary<object, object>;
        if (dic == null)
        {
            return;
        }
        // Missing keys default to an empty title or text and talkid 0; a present key of another
        // type makes the cast throw.
        string title = dic.ContainsKey("title") ? (string)dic["title"] : string.Empty;
        string text = dic.ContainsKey("msg") ? (string)dic["msg"] : string.Empty;
        int talkid = dic.ContainsKey("talkid") ? (int)dic["talkid"] : 0;
        switch (title)
        {
            case "MountSystem":     //坐骑
                // The first mount reply opens the panel with its text, whatever its talkid; later
                // replies go to the open panel by talkid.
                if (MountPanel == null)
                {
                    OpenTalkPanel("mountpanel", loadMount, text);
                }
                else if (talkid == 1)
                {
                    mount.MountSetectButton(text);
                }
                else if (talkid == 2)
                {
                    mount.Crit(text);
                    mount.MountExpChange();
                }
                else if (talkid == 3)
                {
                    mount.MountLevelUp();
                }
                else
                {
                    mount.Init(text);
                }
                break;
            case "TreasureDig":     //100 奇宝的版本, 101 挖一次需要的洛阳铲, 102 奇宝的数据; 宝藏回收: 可得积分_回收方式_金色以上装备数
                // Talkids 100 and 102 go to the treasure item panel and 101 to the dig panel; any
                // other talkid is a recycle reply for the treasure depot.
                if (talkid == 100)
                {
                    if (BonusItemPanel != null)
                        BonusItemPanel.GetComponent<TreasureItem>().GetVersion(text);
                }
                else if (talkid == 102)
                {
                    if (BonusItemPanel != null)
                        BonusItemPanel.GetComponent<TreasureItem>().GetNetData(text);
                }
                else if (talkid == 101)
                {
                    // TryParse writes straight into the field, so text that is not a number sets
                    // NeedDigNum to 0.
                    if (bonusPanel != null)
                        int.TryParse(text, out bonusPanel.GetComponent<TreasureDig>().NeedDigNum);
                }
                else if (mBonusDepot != null)
                {
                    mBonusDepot.InitWindows(text);
                }
                break;
            case "TreasureFind":    //挖到的宝物: 物品ID_数量;...
                if (bonusPanel != null)
                {
                    bonusPanel.GetComponent<TreasureDig>().InitFind(text);
                }
                break;
            case "chongzhi":        //充值
                if (BMPPanel != null)
                {
                    BMPPanel.GetComponent<ChongZhi>().Init(text);
                }
                break;
            case "hjwq":            //神器神甲: 1 顶部, 2 左侧, 3 右侧
                if (shenqiPanel != null)
                {
                    ShenQiShenJia sqsj = shenqiPanel.GetComponent<ShenQiShenJia>();
                    if (talkid == 1)
                    {
                        sqsj.Topinit(text);
                    }
                    else if (talkid == 2)
                    {
                        sqsj.LeftInit(text);
                    }
                    else if (talkid == 3)
                    {
                        sqsj.RightInit(text);
                    }
                }
                break;
            case "chibang":         //翅膀
                if (wingPanel != null)
                {
                    WingPanelObj.RefreshData(talkid, text);
                }
                break;
            case "czhd":            //充值活动
                // The first reply opens the panel with the whole dictionary; once it is open,
                // replies go to Init with their talkid.
                if (rechargeActivityPanel == null)
                {
                    OpenTalkPanel("rechargeactivitypanel", loadRECHARGEACTIVITY, dic);
                }
                else
                {
                    rechargeActivity.Init(talkid, text);
                }
                break;
            case "hfcz":            //充值奖励: 每日 60, 七日 47, 累计 37, 单笔 61 (talkid 为类型); 1 领取成功, 2 按钮
            case "qtcz":
            case "jfdh":
            case "dbcz":
                if (CzJlPanel != null)
                {
                    SevenDayCz cz = CzJlPanel.GetComponent<SevenDayCz>();
                    // Talkids 37 and 61 go to Gift, and other type ids such as 60 and 47 go to
                    // SetData along with the talkid.
                    if (talkid == 1) cz.SuccessLq(text);
                    else if (talkid == 2) cz.SetBT(text);
                    else if (talkid == 37 || talkid == 61) cz.Gift(text, talkid);
                    else cz.SetData(text, talkid);
                }
                break;
            case "compensation":    //死亡补偿: "说明:物品x数量,..."
                // The text is kept in DeadGiveEquip; the panel is built from Resources without a
                // bundle, once, and reused for later replies.
                DeadGiveEquip = text;
                if (mDeadGift == null)
                {
                    GameObject gift = (GameObject)Instantiate(Resources.Load("DeadGift/DeadGiftPanel", typeof(GameObject)));
                    gift.transform.parent = Windows.transform;
                    gift.transform.localPosition = Vector3.zero;
                    gift.transform.localScale = Vector3.one;
                    mDeadGift = gift.GetComponent<DeadGift>();
                    mDeadGift._UIMsgReceive = this;
                }
                mDeadGift.SetData(DeadGiveEquip);
                break;
            case "lxgj":            //离线挂机
                // The first reply opens the offline panel; later ones refill it.
                if (offLinePanel == null)
                {
                    OpenTalkPanel("offlinepanel", loadOFFLINE, dic);
                }
                else
                {
                    offline.Init(text);
                }
                break;
            case "xunzhang":        //勋章
                if (mMedal != null)
                {
                    if (talkid == 1)
                    {
                        mMedal.MedalLevelUpdataData(text);
                    }
                    else if (talkid == 2)
                    {
                        mMedal.LevelUpSucess(text);
                    }
                    else
                    {
                        mMedal.MedalDataHander(text);
                    }
                }
                break;
            case "ys":              //元神: 1 各境界与神识点
                if (spiritPanel != null && spiritPanelObj != null)
                {
                    spiritPanelObj.Init(text);
                }
                break;
            case "bagua":           //聚宝八卦
                if (eightDiagramsPanel != null)
                {
                    eightDiagramsPanel.GetComponent<EightDiagramsMsg>().ParseMsg(text);
                }
                else
                {
                    // With no panel open, the reply still reaches EightDiagramsNotification.
                    EightDiagramsNotification.ParseMsg(text);
                }
                break;
            case "levelgift":       //开服活动: 升级力 战力 翅膀 元神, 全民有礼 (0 数据, 1 时间, 2 领取成功, 100 红点)
                if (kaifuController != null)
                {
                    // The open tab decides where data replies (talkid 0) go. Tab 7 goes to
                    // SetQfylData; otherwise tab 1 maps to 2, tab 5 to 3, tab 4 to 4 and any other
                    // tab to 1. For example, tab 5 calls SetUpLevelData(text, 3).
                    int kaifuTab = kaifuController.mState;
                    if (talkid == 100) kaifuController.SetRedParam(text);
                    else if (talkid == 2) kaifuController.GuildLingqu(text);
                    else if (talkid == 1) kaifuController.SetUpLevelTime(text);
                    else if (kaifuTab == 7) kaifuController.SetQfylData(text);
                    else kaifuController.SetUpLevelData(text, kaifuTab == 1 ? 2 : kaifuTab == 5 ? 3 : kaifuTab == 4 ? 4 : 1);
                }
                break;
            case "levelchart":      //开服活动: 等级排行 战力排行 坐骑排行 (0 头部, 1 排名, 2 领取成功)
                if (kaifuController != null)
                {
                    // rankState is 1 on tab 2 and 0 otherwise; tab 10, the mount ranking, always
                    // passes 0.
                    int rankState = kaifuController.mState == 2 ? 1 : 0;
                    if (talkid == 2) kaifuController.LingquSuccess();
                    else if (kaifuController.mState == 10 && talkid == 1) kaifuController.SetMountRankPlayer(text, 0);
                    else if (kaifuController.mState == 10) kaifuController.SetMountRankTitle(text, 0);
                    else if (talkid == 1) kaifuController.SetLevelRankPlayer(text, rankState);
                    else kaifuController.SetLevelRankTitle(text, rankState);
                }
                break;
            case "guildchart":      //开服活动: 仙盟冲榜 (0 排名, 1 时间, 2 领取成功)
                if (kaifuController != null)
                {
                    if (talkid == 2) kaifuController.GuildLingqu(text);
                    else if (talkid == 1) kaifuController.SetGuildTimeData(text);
                    else kaifuController.SetGuildRankData(text);
                }
                break;
            case "WarKing":         //皇城争霸: 城主, 公会, 膜拜, 攻城的状态
                if (impHegemonyPanel != null)
                {
                    impHegemonyPanel.GetComponent<ImperialHegemony>().UpdateMainUI(text);
                }
                break;
            case "marketer":        //私货
                if (SIHUOPanel != null)
                {
                    SIHUOPanel.GetComponent<SiHuo>().SetDate(text);
                }
                break;
            case "jyhl":            //九游豪礼
                if (JYPanel != null)
                {
                    JYGift gift = JYPanel.GetComponent<JYGift>();
                    if (talkid == 1)
                    {
                        gift.ButtonDate(text);
                    }
                    else
                    {
                        gift.SetDate(text);
                    }
                }
                break;
            case "djlb":            //福利: 等级礼包
            case "newcountdown":    //福利: 在线奖励
                if (fuliPanel != null)
                {
                    Fuli fuli = fuliPanel.GetComponent<Fuli>();
                    // Both titles share the Fuli panel, and the title picks which setter pair is
                    // used; talkid 1 is button state.
                    if (title == "djlb")
                    {
                        if (talkid == 1) fuli.SetLevelButton(text); else fuli.LevelData(text);
                    }
                    else
                    {
                        if (talkid == 1) fuli.SetOnLineButton(text); else fuli.OnLineData(text);
                    }
                }
                break;
            case "meiriqiandao":    //签到
                if (mSignIn != null)
                {
                    if (talkid == 1)
                    {
                        mSignIn.ButtonState(text);
                    }
                    else
                    {
                        mSignIn.SetData(text);
                    }
                }
                break;
            case "qrhl":            //七天登录礼
                if (sevendayPanel != null)
                {
                    SevenDay sevenDay = sevendayPanel.GetComponent<SevenDay>();
                    if (talkid == 1)
                    {
                        sevenDay.ButtonSet(text);
                    }
                    else
                    {
                        sevenDay.mmsg = text;
                        sevenDay.SetData();
                    }
                }
                break;
            case "UpgradeSystem":   //神农坊: 强化, 洗炼, 剥离
            case "FusionSystem":    //神农坊: 合成
                // Smelter replies go to SmelterTalk with their title and talkid.
                SmelterTalk(title, talkid, text);
                break;
            case "BossReliveTime":  //BOSS 刷新时间
                if (BOSSPanel != null)
                {
                    BOSSPanel.GetComponent<TesewanfaPanel>().LoadBossUpdateTime(text);
                }
                break;
            default:
                //没有面板打开时才弹对话窗, 以免关掉正在等回应的面板
                if (!string.IsNullOrEmpty(text) && UIPanelState == 0 && toastPanel == null)
                {
                    // Any title with a case above is dropped when its panel is closed; it never
                    // reaches this toast.
                    OpenTalkPanel("toastpanel", loadTOAST, dic);
                }
                break;
        }
    }

    /// <summary>
    /// Shared path for replies that must open a panel: close the current panel, show JiaZai, set
    /// SecPanel, then queue the bundle.
    /// </summary>
    private void OpenTalkPanel(string objname, AssetInfo.loadAssetBundleComplete cbfunc, object param)
    {
        // PanelOut runs before loadAssetBundle, so the state and flag that loadAssetBundle records
        // come after any change the close makes.
        PanelOut(true);
        JiaZai.SetActive(true);
        SecPanel = true;
        loadAssetBundle(objname, cbfunc, param);
    }
    #endregion
}
