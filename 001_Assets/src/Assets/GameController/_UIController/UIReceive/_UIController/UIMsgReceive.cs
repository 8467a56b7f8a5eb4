/*
 * Drains a queue of GarteRel.Msgparam messages once per frame and sends each one, by its msgType,
 * to the login, character, VIP, team, guild, chat, email, activity, item and dungeon handlers of
 * this partial class. The queue is read only inside lock(queue). Each message is peeked and left
 * at the head while its handler runs, and is dequeued only after the switch finishes. Handlers
 * share this object's panel fields, and many of them do nothing when their panel is null. Some
 * handlers send follow-up messages back through uiToui, such as the UPTODATE_GAMEANIIMATOR,
 * panel-switch and EMAIL_Notices messages.
 */
using System;
using System.Net.Sockets;
using System.Collections.Generic;
using UnityEngine;
using System.Runtime.InteropServices;

public partial class UIMsgReceive : MonoBehaviour
{
    //与UI的消息处理
    void Update()
    {
        // The VIP countdown is advanced before any queued message is handled. A VIP message later
        // in this frame may then overwrite VIPTIME with a fresh value.
        UpdateVIPTime();
        // The count is taken under the lock so that the while test starts from a consistent size.
        // After each message it is read again from queue.Count, so messages queued while this
        // frame is running are also drained in the same frame.
        int retract_count = 0;
        lock (queue){
            retract_count = queue.Count;
        }
        // The loop keeps going until the queue is empty. A long burst of messages is therefore
        // handled in one frame rather than spread across frames.
        while (retract_count> 0)
        {
            GarteRel.Msgparam msg;
            lock (queue)
            {
                // This guards against the queue emptying between the count read and the peek. In
                // that case the break leaves the whole while loop, not just a switch.
                if (queue.Count == 0)
                    break;
                // The message is peeked rather than dequeued, so it stays at the head until its
                // handler has returned. The lock is released before the handler runs, so handlers
                // never hold it.
                msg = (GarteRel.Msgparam)queue.Peek();
            }
			// Inside the case blocks, a plain break leaves only this switch. Control then always
			// reaches the dequeue step at the bottom of the loop.
			switch (msg.msgType)
            {
                case StateCode.CLIENT_CLOSED:   //服务器关闭
                    DisconnectNet();
                    break;
                case StateCode.OPEN_CONNECTION: //打开连接
                    // For OPEN_CONNECTION, a param of 0 counts as a successful connect and goes on
                    // to the login controller. Any other value is treated as a failed connect and
                    // disconnects.
                    switch ((int)msg.param)
                    {
                        case 0:     //连接服务器成功
                            _LoginController.Connect();
                            break;
                        default:                    //连接服务器失败
                            DisconnectNet();
                            break;
                    }
                    break;
                case StateCode.OPEN_CONNECTION_ERROR:   //连接服务器失败
                    switch ((int)msg.param)
                    {
                        // A TOKEN_ER result does not show an error tip. It moves on to listing
                        // characters instead.
                        case StateCode.TOKEN_ER:            //验证错误
                            _LoginController.ListCharacter();

                            break;
                        // Codes 101 to 105 all show the same fixed login-failed tip text and the
                        // authentication tip object.
                        case 101:
                        case 102:
                        case 103:
                        case 104:
                        case 105:      //登陆失败
                            _LoginController.tipsText.text = "登陆失败，请稍后再试！";
                            _LoginController.mAuthenTips.SetActive(true);
                            break;
                        // A full server only shows its own tip. Codes not listed in this switch
                        // show no tip at all, but they still reach the effect-closing step below.
                        case StateCode.FULL_SERVER_ERROE://服务器满，不允许登陆
                            _LoginController.mServerFullTips.SetActive(true);
                            break;
                    }

                    // Every error result except TOKEN_ER stops the login panel's effect. For
                    // TOKEN_ER the character listing continues, so the effect stays.
                    if ((int)msg.param!= StateCode.TOKEN_ER)
                    {
                        if (loginPanel != null)
                        {
                            Login login = loginPanel.GetComponent<Login>();
                            login.CloseTeXiao();
                        }
                    }
                    break;
                // mCheckNet is cleared first, even when the no-network tips panel is open and the
                // rest of this case is skipped.
                case StateCode.CONNECTION_ERROR:   //连接服务器失败
                    _LoginController.mCheckNet = false;
                    // While the no-network tips panel exists, this break leaves the switch. The
                    // connect state, the retry timer and the panel change below are then left
                    // untouched.
                    if (noNetworkTipsPanel != null)
                        break;
                    // The connect state is reset to Server_Status0 and the reconnect timer is
                    // zeroed before the flow branches. ENTER_GAME success does the same reset.
                    DisplayMap.mConnectState = StateCode.Server_Status0;
                    mConnectAgainTime = 0f;
                    if (DisplayMap.mIsAutoLogin)
                    {
                        // With auto login on, the game is started directly. The character or login
                        // panels are not shown.
                        _LoginController.StartGame();
                    }else
                    {
                        // In the manual path, object initialization is started, the game animator
                        // is refreshed, and then one panel message is queued to the UI.
                        Global.mGameReceive.SendMessage("InitObjBegin");
                        GarteRel.Msgparam msp = new GarteRel.Msgparam();
                        msp.msgType = StateCode.UPTODATE_GAMEANIIMATOR;
                        this.uiToui(msp);
                        GarteRel.Msgparam msp1 = new GarteRel.Msgparam();
                        // The panel chosen depends on whether the client already has characters.
                        // With one or more characters the select-character panel opens; with zero
                        // characters the login panel opens.
                        if (Global.mInterClient.mCharList.Count > 0)
                        {
                            msp1.msgType = StateCode.SELECTCHAR_PANEL;
                        }
                        else
                        {
                            msp1.msgType = StateCode.LOGIN_PANEL;
                        }
                        msp1.param = null;
                        this.uiToui(msp1);

                        // Stopping the named coroutine before starting it again keeps at most one
                        // string-started copy of GetNetMedal_WingEnableLevel running. The restart
                        // happens only while mMedal_WingConfirm is false.
                        if (!mMedal_WingConfirm)
                        {
                            StopCoroutine("GetNetMedal_WingEnableLevel");
                            StartCoroutine("GetNetMedal_WingEnableLevel");
                        }
                        
                    }
                    break;
                // If the select-character panel is not open, the result is dropped and the message
                // is still dequeued.
                case StateCode.DELETE_CHARACTER:   //删除角色
                    SelectCharacter selectChar = null;
                    if (selectCharacterPanel != null)
                    {
                        selectChar = selectCharacterPanel.GetComponent<SelectCharacter>();
                    }
                    else
                        break;
                    
                    // Only StateCode.SUCCESS counts as a successful delete. Every other result
                    // code calls FailedDelete.
                    switch ((int)msg.param)
                    {
                        case StateCode.SUCCESS:    //删除成功
                            selectChar.SuccessDelete();
                            break;
                        default:                       //其他表格都属于删除失败
                            selectChar.FailedDelete();
                            break;
                    }
                    break;
                // As with deletion, the result is discarded when the create-character panel is not
                // open.
                case StateCode.CREATE_CHARACTER:   //创建角色
                    CreateCharacter createChar = null;
                    if (createCharacterPanel != null)
                    {
                        createChar = createCharacterPanel.GetComponent<CreateCharacter>();
                    }
                    else
                        break;
                    // The param must be a Dictionary<string, object> holding an int "result". It
                    // holds a string "resname" when the result is SUCCESS.
                    Dictionary<string, object> cc = (Dictionary<string, object>)msg.param;
                    switch ((int)cc["result"])
                    {
                        case StateCode.SUCCESS:                                   //角色创建成功
                            createChar.SuccessCreate((string)cc["resname"]);
                            break;
                        // The name-taken and illegal-character codes share the default branch.
                        // FailCreate receives the raw result code and tells the cases apart
                        // itself.
                        case StateCode.MSG_ALREADY_EXISTS:                        //名字已被使用
                        case StateCode.INVALID_CHARACTERS:                        //名字含有非法字符
                        default:
                            createChar.FailCreate((int)cc["result"]);
                            break;
                    }
                    break;
                // The client returns to the login screen first, and then SessionClosed runs as a
                // coroutine with the message's param.
                case StateCode.RETURN_NET_LOST:
                    BackToLogin(true);
                    StartCoroutine(SessionClosed(msg.param));
                    break;
                case StateCode.ENTER_GAME: //进入游戏
                    switch ((int)msg.param)
                    {
                        case StateCode.SUCCESS:
                            // LoginTime is stored in UTC ticks. The VIP cases below subtract it
                            // from the current UTC ticks to work out the seconds spent online.
                            LoginTime = System.DateTime.Now.ToUniversalTime().Ticks;
                            // Each pre-game panel (login, create, select, reconnect tips,
                            // no-network tips, server select, background) is closed only if it is
                            // currently open.
                            if (loginPanel != null)
                                ClosePanel(LOGINPANEL, true);
                            if (createCharacterPanel != null)
                                ClosePanel(CREATECHAR, true);
							if (selectCharacterPanel != null)
                                ClosePanel(SELECTCHAR, true);
                            if (connectAgainTipsPanel != null)
                                ClosePanel(CONNECTAGAINTIPS, true);
                            if (noNetworkTipsPanel != null)
                                ClosePanel(NONETWORKTIPS, true);
							if (selectServerPanel != null)
                                ClosePanel(SELECTSERV, true);

                            if (bgPanel != null)
                                ClosePanel(BGPANEL, true);

                            SetDepth(JiaZai, 550, 0);

                            // The anti-addiction limit is updated with two empty strings and the
                            // global child flag.
                            Global.mInterClient.UpdateChinaLimit(string.Empty, string.Empty, Global.isChild);
                            // Success also resets the connect state and the reconnect timer, the
                            // same way the manual reconnect path does.
                            DisplayMap.mConnectState = StateCode.Server_Status0;
                            mConnectAgainTime = 0f;
                            GarteRel.Msgparam msp = new GarteRel.Msgparam();
                            msp.msgType = StateCode.UPTODATE_GAMEANIIMATOR;
                            this.uiToui(msp);
                            // GetSiHuo is stopped by name, and the bulletin list is cleared before
                            // the enter-game coroutine starts. The coroutines CheckOffLine and
                            // loadTesewanfaXml are then started by name.
                            StopCoroutine("GetSiHuo");
                            _LoginController.mBullentinDataList.Clear();
                            StartCoroutine(OnEnterGame());

                            StartCoroutine("CheckOffLine");

                            StartCoroutine("loadTesewanfaXml");

							//取日常活动信息
						    GetRCHDData();

                            LocalEmailInit();
                            mShortcutBar.InitFunction();
                            break;
                        // Result 103 keeps the session in the game and shows the reconnect tips
                        // with state Server_Status5. It does not go back to login.
                        case 103:               //进入游戏出错
                           Debug.Log("ENTER_GAME_ERROR : " + (int)msg.param);
                            DisplayMap.mConnectState = StateCode.Server_Status5;
                            ShowConnectAgainTips();
                            break;

                        // Any other non-success result logs the code and sends the client back to
                        // the login screen.
                        default:                                           //其他所有错误导致进入游戏出错
                            Debug.Log("ENTER_GAME_ERROR : " + (int)msg.param);
                            BackToLogin(true);
                            break;
                    }
                    break;
                case StateCode.CHINA_LIMIT:   //防沉迷系统限制
                    ProcessChinaLimit(msg.param);
                    break;
                case StateCode.OFFLINE_TIPS:  //离线挂机提示
                    _DisplayGround._LeftTopController.UpdateOfflineTips((bool)msg.param);
                    break;
                case StateCode.VIP_RECEIVE_PARAM: //VIP接收数据
                    Dictionary<object, object> vipinfo = null;
                    vipinfo = (Dictionary<object, object>)msg.param;
                    break;
                // The param is a Dictionary<object, object> whose "level" entry is an int, used
                // here as the VIP time limit in seconds.
                case StateCode.VIP_RECEIVE_STAMP: //VIP 接收时间
                    Dictionary<object, object> vipinfo1 = null;
                    vipinfo1 = (Dictionary<object, object>)msg.param;
                    Timenow = System.DateTime.Now.ToUniversalTime().Ticks;
                    VIPTIMELIMIT = (int)vipinfo1["level"];
                    // The remaining VIP time is the limit minus the whole seconds since LoginTime,
                    // minus the main character's mLoadtime. For example, with level 3600, 600 s
                    // since login and mLoadtime 100, VIPTIME is 2900. Integer division drops
                    // part-seconds, and the result can be zero or negative.
                    VIPTIME = VIPTIMELIMIT - (int)((Timenow - LoginTime) / TimeSpan.TicksPerSecond) - Global.mInterClient.mMainCharacter.mLoadtime;
                    if (VIPPanel != null)
                    {
                        VIP vip = VIPPanel.GetComponent<VIP>();
                        vip.setTime(VIPTIME);
                    }
                    // The VIP button effect is hidden while VIP time remains, and shown once
                    // VIPTIME is zero or below.
                    if(VIPTIME > 0)
                    {
                        _DisplayGround._LeftTopController.VipButtonEffecObj.SetActive(false);
                    }else{
                        _DisplayGround._LeftTopController.VipButtonEffecObj.SetActive(true);
                    }                   
                    //以下为活动时长的赋值                   
                    littleMap.SetActivityParam();
                    // The target's name is redrawn so that its VIP effect matches VIPTIME.
                    if (DisplayMap.mTarget != null)
                    { 
                        // The name color defaults to 0 when no ghost in the map has an mID equal
                        // to the target's mParam.
                        int color = 0;
                        bool vipEffect = (VIPTIME > 0 ? true : false);
                        // The ghost table is scanned under its own lock. The loop stops at the
                        // first match, so at most one color is taken.
                        lock (Global.mInterClient.mMap.mGhosts)
                        {
                            foreach (InterMsg.InterGhost ig in Global.mInterClient.mMap.mGhosts.Values)
                            {
                                if (ig.mID == DisplayMap.mTarget.mParam){
                                   color = ig.mNameColor;
                                   break;
                                }
                            }                        
                        }                         
                        DisplayMap.mTarget.SetName(DisplayMap.mTarget.mName, color, vipEffect);
                    }
                    break;
                case StateCode.VIP_RECEIVE_DRAW: //VIP 领取
                    Dictionary<object, object> vipmoneyinfo = null;
                    vipmoneyinfo = (Dictionary<object, object>)msg.param;
                    VIPDRAWSTATUS = (int)vipmoneyinfo["draw"];
                    if (VIPPanel != null)
                    {
                        VIP vip = VIPPanel.GetComponent<VIP>();
                        vip.setDrawStatus(VIPDRAWSTATUS);
                    }
                    break;
				// This is the same VIP time calculation as VIP_RECEIVE_STAMP. It differs by first
				// refreshing the ghost name through SetGhostName and by not toggling the VIP
				// button effect.
				case StateCode.VIP_ONLINE:  //VIP在线
					Dictionary<object, object> vipinfo2 = null;
                    vipinfo2 = (Dictionary<object, object>)msg.param;
                    Timenow = System.DateTime.Now.ToUniversalTime().Ticks;//取当前系统时间
                    VIPTIMELIMIT = (int)vipinfo2["level"];//取服务器的VIP截止时间
                    VIPTIME = VIPTIMELIMIT - (int)((Timenow - LoginTime) / TimeSpan.TicksPerSecond) - Global.mInterClient.mMainCharacter.mLoadtime;
                    // SetGhostName is called with DisplayMap.mTarget without a null check here.
                    // The later block does check mTarget for null.
                    DisplayMap.SetGhostName(Global.mInterClient.mMainCharacter, DisplayMap.mTarget);
                    if (VIPPanel != null)
                    {
                        VIP vip = VIPPanel.GetComponent<VIP>();
                        vip.setTime(VIPTIME);
                    }
                    //活动时长
                    littleMap.SetActivityParam();
                    if (DisplayMap.mTarget != null)
                    { 
                        int color = 0;
                        bool vipEffect = (VIPTIME > 0 ? true : false);
                        lock (Global.mInterClient.mMap.mGhosts)
                        {
                            foreach (InterMsg.InterGhost ig in Global.mInterClient.mMap.mGhosts.Values)
                            {
                                if (ig.mID == DisplayMap.mTarget.mParam){
                                   color = ig.mNameColor;
                                   break;
                                }
                            }                        
                        }                         
                        DisplayMap.mTarget.SetName(DisplayMap.mTarget.mName, color, vipEffect);
                    }
					break;
                case StateCode.P_RANKPERSONALONLINE:
                    Dictionary<object, object> rank = null;
                    rank = (Dictionary<object, object>)msg.param;
                    break;
                case StateCode.RANKLIST:
                    if (rankingPanel != null)
                    {
                        Ranking ranking = rankingPanel.GetComponent<Ranking>();
                        ranking.setData(msg.param);
                    }
                    break;
                // The friends panel is cleared and then filled again from its initial data. The
                // message param is not used.
                case StateCode.FRIENDSLIST:
                    if (friendsPanel != null)
                    {
                        Friends friends = friendsPanel.GetComponent<Friends>();
                        friends.clearData();
                        friends.setInitData();
                    }
                    break;
                case StateCode.TEAMINFO:
                    // The side team info is refreshed only while the task button background shows
                    // sprite "an2" and the team button background shows "an1". The team panel is
                    // updated on its own, whenever it is open.
                    if (_xmlDataParse.TaskButtonBG.spriteName == "an2" && _xmlDataParse.TeamButtonBG.spriteName == "an1")
                    {
                        _xmlDataParse.GetTeamInfo();
                    }
                    if (teamPanel != null)
                    {
                        Team team = teamPanel.GetComponent<Team>();
                        team.setInfoData();
                    }
                    break;
                case StateCode.TEAMSTA:
                    if (_xmlDataParse.TaskButtonBG.spriteName == "an2" && _xmlDataParse.TeamButtonBG.spriteName == "an1")
                    {
                        _xmlDataParse.GetTeamData();
                    }
                    if (teamPanel != null)
                    {
                        Team team = teamPanel.GetComponent<Team>();
                        team.setStaData();
                    }
                    break;
                // The reply depends on the "group" player preference. If the key is missing, the
                // request is ignored. A value of 1 opens the request panel; any other value shows
                // a rejection alert using the param as the name.
                case StateCode.TEAMREQ:
                    if (PlayerPrefs.HasKey("group"))
                    {
                        int open = PlayerPrefs.GetInt("group");
                        if (open == 1)
                        {
                            // The request panel is loaded from an asset bundle only when none is
                            // open, so a second request while it is shown gets no new panel.
                            if (teamreqPanel == null){
                                SecPanel = false;
                                loadAssetBundle("teamreqpanel", this.loadTEAMREQ, msg.param);
                            }                        
                        }
                        else
                        {
                            Global.Alert("已拒绝" + (string)msg.param + " 加入队伍");
                        }
                    }
                    break;
                // Invites follow the same "group" preference rule as requests. When the value is
                // 1, an invite icon is shown instead of a panel.
                case StateCode.TEAMINVITE:
                    if (PlayerPrefs.HasKey("group"))
                    {
                        int open = PlayerPrefs.GetInt("group");
                        if (open == 1)
                        {
                            if (teaminvitePanel == null){
                                SecPanel = false;
                                _GamePanelController.ShowTeamInviteIcon(msg.param);
                            }                            
                        }
                        else
                        {
                            // In the reject path, the param must be a Dictionary<object, object>
                            // that holds a string "leader_name".
                            Dictionary<object, object> teaminfo = (Dictionary<object, object>)msg.param;
                            Global.Alert("已拒绝加入" + (string)teaminfo["leader_name"] + " 的队伍");
                        }
                    }
                    break;
			    case StateCode.RETURN_GUILD_LIST:
                    if (guildPanel != null)
                    {
                        Guild g = guildPanel.GetComponent<Guild>();
                        if (g.GuildList != null)
                        {
                            GuildList gl = g.GuildList.GetComponent<GuildList>();
                            gl.setGuildListData();
                        }
                    }
                    break;
				case StateCode.REFRESH_GUILD_LIST:
                    break;
				// Both guild data cases use the main character's current guild name, not the
				// message param.
				case StateCode.GET_GUILD_DATA:
                    if (guildPanel != null)
                    {
                        Guild g = guildPanel.GetComponent<Guild>();
                        if (g.MyGuild != null)
                        {
                            MyGuild mg = g.MyGuild.GetComponent<MyGuild>();
                            mg.mguildsetdata(Global.mInterClient.mMainCharacter.mGuildName);
                        }
                    }
                    break;
				// If the guild panel has no MyGuild view, and the player has a non-empty guild
				// name, the join request panel is hidden. When ShowStat is 3, the MyGuild tab is
				// opened through MyGuild_Click.
				case StateCode.GET_MY_GUILD_DATA:
                    if (guildPanel != null)
                    {
                        Guild g1 = guildPanel.GetComponent<Guild>();
                        if (g1.MyGuild != null)
                        {
                            MyGuild mg1 = g1.MyGuild.GetComponent<MyGuild>();
                            mg1.mguildresetdata(Global.mInterClient.mMainCharacter.mGuildName);
                        }
                        else
                        {

                            //如果我没有帮派的情况下点击按钮没有页面出来
                            if (Global.mInterClient.mMainCharacter.mGuildName != string.Empty)
                            {
                                if (g1.ReqJoinPanel.activeSelf)
                                {
                                    g1.ReqJoinPanel.SetActive(false);
                                }
                                if (g1.ShowStat == 3)
                                {
                                    g1.MyGuild_Click();
                                }
                            }
                        }
                    }
                    // Guild membership can change the player's displayed name, so the target's
                    // ghost name is refreshed whenever a target exists.
                    if (DisplayMap.mTarget != null)
                    {
                        DisplayMap.SetGhostName(Global.mInterClient.mMainCharacter, DisplayMap.mTarget);
                    }
                    break;
				// The member list and the join-request list are each refreshed only if their
				// sub-view exists under the guild panel.
				case StateCode.GET_GUILDMEMBER_LIST:
                    if (guildPanel != null)
                    {
                        Guild g2 = guildPanel.GetComponent<Guild>();
                        if (g2.GuildMember != null)
                        {
                            GuildMember gm = g2.GuildMember.GetComponent<GuildMember>();
                            gm.setMemberData(Global.mInterClient.mMainCharacter.mGuildName);
                        }
                        if (g2.ReqGuildList != null)
                        {
                            ReqGuildList rgl = g2.ReqGuildList.GetComponent<ReqGuildList>();
                            rgl.reqsetdata(Global.mInterClient.mMainCharacter.mGuildName);
                        }
                    }
                    break;
             // The shop is opened only for a non-null param. BUY_NPC_REPAIR below passes its param
             // to OpenNpcShop with no null check.
             case StateCode.BUY_NPC_SHOP://商店
                        object shop = msg.param;
                        if (shop != null)
                        {
                            OpenNpcShop(msg.param);
                        }
                break;
             // Mall guild data is updated only while the mall panel is open and the mall state is
             // Mall_Meterial.
             case StateCode.RETURN_GUILD_DATA:         //刷新商店购买物品
                 if(mallPanel != null && DisplayMap.mMallState == StateCode.Mall_Meterial)
                 {
                     Mall mall = mallPanel.GetComponent<Mall>();
                     mall.UpdateGuildData(msg.param);
                 }
                 break;
            // Each chat message type is passed on with its matching chat channel constant.
            // FreshRecieveMessage gets the raw param.
            case StateCode.CHAT_GUILD:
                _ChatMessage.FreshRecieveMessage(StateCode.CHAT_Guild, msg.param);
                break;
            case StateCode.CHAT_NORMAL:	
                _ChatMessage.FreshRecieveMessage(StateCode.CHAT_Normal, msg.param); 
                break;
            case StateCode.CHAT_TEAM:	
                _ChatMessage.FreshRecieveMessage(StateCode.CHAT_Team, msg.param);	
                break;
            case StateCode.CHAT_WORLD:
                _ChatMessage.FreshRecieveMessage(StateCode.CHAT_World, msg.param);
                break;
            case 3075:
                _ChatMessage.FreshRecieveMessage(StateCode.CHAT_achieve, msg.param);
                break;
            case StateCode.CHAT_PRIVATE:	
                _ChatMessage.FreshRecieveMessage(StateCode.CHAT_Private, msg.param); 
                break;
            // The param must be a Dictionary<object, object> holding a string "msg".
            case StateCode.SYSTEM_MSG:
                Dictionary<object, object> dict = (Dictionary<object, object>)msg.param;
                String str = (String)dict["msg"];
                // A message tagged <HDTS> is routed to SendHDTS only when the main character's
                // level is above 1, with the tag removed. Otherwise the untouched param goes to
                // the system message display.
                if (Global.mInterClient.mMainCharacter.mLevel > 1 && str.Contains("<HDTS>")){
                	str = str.Replace("<HDTS>", string.Empty);
                	// The delay is 0 when no loading panel is open. While loading, it is
                	// LoginLoadingTime plus one second, so the message is shown after the loading
                	// screen.
                	float time = 0f;
                	if (loadingPanel != null)
                		time = LoginLoadingTime + 1f;
                	StartCoroutine(SendHDTS(-1, str, time));
                }else{
                    _ChatMessage.ShowSystemMessage(msg.param);
                }
                break;
            case StateCode.HEARSAY_MSG:	
                _ChatMessage.Showaa(msg.param);
                break;
            case StateCode.EXP_UPDATE://经验更新
                _ChatMessage.RecieveEXPMessage(msg.param);
                _DisplayGround.EXP.ExpUpdate();
                break;
            case StateCode.BOTTOM_SHORTCUT_UPDATE:
                _ChatMessage.GetSkillActive(msg.param);
                UpdateRotary(msg.param);
            	break;
            // A money change updates three things: the floating tip message, the top-left money
            // display, and m_Recieve's OnGameMoneyChange.
            case StateCode.MONEY_UPDATE:	
                //以下是菜单向飘动的提示框内传入的消息
                _ChatMessage.GetMoneyMessage(msg.param);
                _DisplayGround._LeftTopController.UpdateMoney();

                m_Recieve.OnGameMoneyChange(msg.param);
                break;
            // The activity list is refreshed only if its controller exists. The mini-map activity
            // markers are always refreshed.
            case StateCode.RETURN_ACTIVITY_STARTED://活动			
                if (_activityController != null)
                {
                    _activityController.RefreshItem();
                }
                littleMap.SetActivityParam();               
                littleMap.OtherActivity();
                break;
            // The `as` cast leaves activityInfo null for any other param type. In that case only
            // the dictionaries are created and nothing else happens.
            case StateCode.REFLASH_ACTIVITY:
                Dictionary<string, int> activityInfo = msg.param as Dictionary<string, int>;

                // Both tracking dictionaries are created lazily here. Later code can rely on them
                // being non-null after the first REFLASH_ACTIVITY message.
                if (mDisposeFlag == null)
                {
                    mDisposeFlag = new Dictionary<int, int>();
                }
                if (mActivityNum == null)
                {
                    mActivityNum = new Dictionary<int, int>();
                }
                if (activityInfo != null)
                {
                    //记录当前活动所在的界面状态、记录当前的活动状态
                    int windowid = activityInfo["windowid"];
                    int flag = activityInfo["flag"];
                    // flag packs two numbers with GUILD as the base: the remainder is the window
                    // state and the quotient is the activity ID. For example, flag = 3 * GUILD
                    // gives window state 0 and activity ID 3.
                    int windowState = flag % GUILD;
                    int activityID = flag / GUILD;
                    // A window state of 0 records or overwrites the window's state and activity
                    // ID. Any other state removes both entries for that window, and removing a
                    // missing key does nothing.
                    if (windowState == 0)
                    {
                        //活动开始提示
                        if (mDisposeFlag.ContainsKey(windowid))
                        {
                            mDisposeFlag[windowid] = windowState;
                        }
                        else
                        {
                            mDisposeFlag.Add(windowid, windowState);
                        }
                        if (mActivityNum.ContainsKey(windowid))
                        {
                            mActivityNum[windowid] = activityID;
                        }
                        else
                        {
                            mActivityNum.Add(windowid, activityID);
                        }

                    }
                    else
                    {
                        //活动结束提示
                        if (mDisposeFlag.ContainsKey(windowid))
                        {
                            // Each ContainsKey check before Remove could be left out, since
                            // Dictionary.Remove returns false for a missing key.
                            mDisposeFlag.Remove(windowid);
                        }
                        if (mActivityNum.ContainsKey(windowid))
                        {
                            mActivityNum.Remove(windowid);
                        }
                    }

                    //以下是小地图上的动态展示活动位置在闪烁
                    littleMap.SetActivityParam();

                    // The mini-map markers and the activity list are refreshed only when the param
                    // was the expected dictionary.
                    if (_activityController != null)
                    {
                        _activityController.RefreshItem();
                    }
                }
                break;
            // The param is a Dictionary<object, object> with an int "type". Type -1 opens or
            // refreshes the XueYuFB panel; any other type is sent to each other dungeon panel that
            // is open.
            case StateCode.UPDATE_XUEYUFB:
                Dictionary<object, object> xydict = (Dictionary<object, object>)msg.param;
                if ((int)xydict["type"] == -1)
                {
                    // Before the XueYuFB panel opens, the target's movement, cross-map auto travel
                    // and target search are all stopped.
                    if (DisplayMap.mTarget != null)
                        DisplayMap.mTarget.StopMove();
                    DisplayMap.mIsCrossAuto = false;
                    DisplayMap.mStartFindTarget = false;
                    // The panel is created from Resources only once. Later -1 messages reuse the
                    // existing instance.
                    if (xueyufbPanel == null)
                    {
                        xueyufbPanel = GameObject.Instantiate(Resources.Load("GameController/Prefab/XueYuFB/XueYuFBPanel", typeof(GameObject)) as GameObject) as GameObject;
                        // It is parented under Windows, then placed at the parent's origin with
                        // unit scale, so the prefab keeps its layout inside the window root.
                        xueyufbPanel.transform.parent = Windows.transform;
                        xueyufbPanel.transform.localPosition = Vector3.zero;
                        xueyufbPanel.transform.localScale = Vector3.one;
                    }
                    XueYuFB xue = xueyufbPanel.GetComponent<XueYuFB>();
                    // The panel is given a reference back to this receiver every time, and then
                    // receives the message.
                    xue._UIMsgReceive = this;
                    xue.RecieveMessage(msg.param);
                }
                else
                {
                    // Every open panel among ZZHY, ZGBQ, ZJJN, QWFW and QHLB gets the same param.
                    // Panels that are closed are skipped.
                    if (zzhyPanel != null)
                    {
                        ZZHY zzhy = zzhyPanel.GetComponent<ZZHY>();
                        zzhy.RecieveMessage(msg.param);
                    }

                    if (zgbqPanel != null)
                    {
                        ZGBQ zgbq = zgbqPanel.GetComponent<ZGBQ>();
                        zgbq.RecieveMessage(msg.param);
                    }

                    if (zjjnPanel != null)
                    {
                        ZJJN zjjn = zjjnPanel.GetComponent<ZJJN>();
                        zjjn.RecieveMessage(msg.param);
                    }

                    if (qwfwPanel != null)
                    {
                        QWFW qwfw = qwfwPanel.GetComponent<QWFW>();
                        qwfw.RecieveMessage(msg.param);
                    }

                    if (qhlbPanel != null)
                    {
                        QHLB qhlb = qhlbPanel.GetComponent<QHLB>();
                        qhlb.RecieveMessage(msg.param);
                    }
                }
                break;
            case StateCode.RETURN_XUEYUFB_RES:
                break;
            // The effect removal goes to every open dungeon panel, XueYuFB included, through each
            // panel's Reco method.
            case StateCode.DELSKILL_EFFECT:
                if (qhlbPanel != null)
                {
                    QHLB qhlb = qhlbPanel.GetComponent<QHLB>();
                    qhlb.Reco(msg.param);
                }
                if (zzhyPanel != null)
                {
                    ZZHY zzhy = zzhyPanel.GetComponent<ZZHY>();
                    zzhy.Reco(msg.param);
                }
                if (zgbqPanel != null)
                {
                    ZGBQ zgbq = zgbqPanel.GetComponent<ZGBQ>();
                    zgbq.Reco(msg.param);
                }
                if (xueyufbPanel != null)
                {
                    XueYuFB zg = xueyufbPanel.GetComponent<XueYuFB>();
                    zg.Reco(msg.param);
                }
                if (zjjnPanel != null)
                {
                    ZJJN zj = zjjnPanel.GetComponent<ZJJN>();
                    zj.Reco(msg.param);
                }
                if (qwfwPanel != null)
                {
                    QWFW qw = qwfwPanel.GetComponent<QWFW>();
                    qw.Reco(msg.param);
                }
                break;
            case StateCode.RETURN_INTENSIFYITEM_ADDLEVEL_INFO:
                break;

            case StateCode.ICON_TASK:   //添加单个到任务列表
                InsertTask(msg.param);
                break;

            case StateCode.XUEYUFB_AUTO_CHUIQU://血玉副本自动消灭魔物
                break;

            // The activity countdown runs only if the controller exists, but the mini-map activity
            // markers are always refreshed.
            case StateCode.PRODUCEMONSTERPIXE:			//copy副本
                if (_activityController != null)
                {
                    _activityController.CountDown();
                }
                littleMap.SetActivityParam();
                break;
            case StateCode.INTENSIFY_SUCCESS:	            //提成成功
                break;
            case StateCode.UPGRADE_SHENSHIE:

                break;
            // The attribute view is asked to refresh its intensify data only when both the panel
            // object and its _Attribute component exist.
            case StateCode.UPDATA_CHANGPAN:                 //竞技场排行榜
                if (attributePanel != null && _Attribute != null)
                {                    
                    _Attribute.Intensify();
                }

                break;
            // The param must be a Dictionary<string, int> with a "position" key. Any other type
            // leaves eqdict null, and the whole case then does nothing.
            case StateCode.ITEM_ADD:                          //物品添加
            Dictionary<string, int> eqdict = msg.param as Dictionary<string, int>;
            if (eqdict != null)
            {
                // The item's position decides which views reload. 0 to 99 reloads the equipment
                // panel, negative positions reload the attribute panel, 1000 to 1999 the depot,
                // and 2000 to 2359 the bonus pack. The sell panel, the spirit panel and the
                // portable shop are told about every position.
                if (equipPanel != null && eqdict["position"] >= 0 && eqdict["position"] < 100)
                {
                    LoadEquip(eqdict["position"]);
                }
                if (SellPanel != null && mSellPanel != null){
                    LoadSell(eqdict["position"]);
                }
                if (attributePanel != null && eqdict["position"] < 0)
                {
                    LoadAttribute(eqdict["position"]);
                }
                if (localDepot != null && eqdict["position"] >= 1000 && eqdict["position"] < 2000)
                {
                    LoadDepot(eqdict["position"]);
                }

                //读奖励包
                if (eqdict["position"] >= 2000 && eqdict["position"] < 2360)
                {
                    // Unlike the other range checks, the bonus pack reload does not check that any
                    // panel is open.
                    loadBonus(eqdict["position"]);
                }
                if (spiritPanelObj != null && spiritPanel != null)
                {
                    spiritPanelObj.UpdateEquipDate(eqdict["position"]);
                }
                if (mPortableShop != null){
                    mPortableShop.ChangeItem(eqdict["position"]);
                }
                // The chat equipment notice is always sent, and the item table is then checked
                // under its lock.
                _ChatMessage.GetEquipMessage(msg.param);
                lock (Global.mInterClient.mMainCharacter.mItems)
                {
                    if (Global.mInterClient.mMainCharacter.mItems.ContainsKey(eqdict["position"]))
                    {
                        InterMsg.InterItem item = (InterMsg.InterItem)Global.mInterClient.mMainCharacter.mItems[eqdict["position"]];
                        // Only when the stored item at this position has the type in BuyItemID are
                        // the wing count and medal level data refreshed.
                        if (item.mTypeID == BuyItemID)
                        {
                            if (wingPanel != null)
                            {
                                Wing wing = wingPanel.GetComponent<Wing>();
                                wing.WingStatisticalCont();
                            }
                            if (medalPanel != null)
                            {
                                Medal medal = medalPanel.GetComponent<Medal>();
                                if (!string.IsNullOrEmpty(medal.MedalNeedParam))
                                {
                                    // The medal level data is refreshed only when MedalNeedParam
                                    // is non-empty.
                                    medal.MedalLevelUpdataData(medal.MedalNeedParam);
                                }
                            }
                            // This break leaves the switch, and the item table lock is released as
                            // the lock block exits. The message is then dequeued as usual.
                            break;
                        }
                    }
                }
            }
                break;
            // The attribute panel data and the spirit panel's ShenShi are reloaded before the new
            // power value is shown.
            case StateCode.RETURN_MAINPOWER:                    //主角战斗力
                if (attributePanel != null && _Attribute != null)
                {
                    _Attribute.loadData();
                }

                if (spiritPanel != null)
                {
                    spiritPanel.GetComponent<Spirit>().UpdateShenShi();
                }
                ShowMainPower(msg.param);
                break;
            case StateCode.UPDATE_MAINPOWER:
                break;
            case StateCode.IconDataLoaded:
                dataLoadOk(msg.param);
                break;
            case StateCode.ICON_SLOTADD:
                SlotAdd();
                break;
            // The wash result reaches the XiLian view only when the smelter panel is open and its
            // ZBXL sub-panel exists.
            case StateCode.WASH_RESULE:         //洗练结果
                if (smelterPanel != null)
                {
                    Smelter smelter = smelterPanel.GetComponent<Smelter>();
                    if (smelter.ZBXLPanel != null)
                    {
                        XiLian zbxlpanel = smelter.ZBXLPanel.GetComponent<XiLian>();
                        zbxlpanel.WashResule(msg.param);
                    }
                }
                break;
            case StateCode.TRADE_INVITE:        //有玩家邀请加入交易
                SetOtherPlayerTradeInviteButton(msg.param);
                break;
            case StateCode.RESPOND_TRADE:       //交易响应对方后的双方反馈
                OtherPlayerTradeInfo();
                break;
            case StateCode.BUY_NPC_REPAIR:      //装备修理
                OpenNpcShop(msg.param);
                break;
            case StateCode.PLAYER_INFO:         //获得玩家信息
                Info_Player(msg.param);
                break;
            case StateCode.NPC_TALK:            //NPC对话
                processNPCTalk(msg.param);
                break;
            case StateCode.PLAYERTALK:          //其他玩家对话
                CheckPLAYERTalk(msg.param);
                break;
            // NpcTalkWindow receives the whole message, not just its param.
            case StateCode.ICON:
                NpcTalkWindow(msg);
                break;
            case StateCode.RETURN_SENDLINGPAI:
                break;
            case StateCode.DEL_FBCOUNT_CLOSE:
                break;
            case StateCode.RETURN_FBCOUNT_TIME:
				
                // The param is a Dictionary<object, object> with an int "limittime". Non-zero
                // loads the countdown panel from an asset bundle; zero tears down both the FB and
                // the PK countdown panels.
                Dictionary<object, object> timedict = (Dictionary<object, object>)msg.param;
                if ((int)timedict["limittime"] != 0)
                {
                    SecPanel = false;
                    loadAssetBundle("fbcounttime", this.loadFBCOUNT, msg.param);
                }
                else
                {
                    // The time anchor is destroyed separately, before the panel, along with it.
                    // The panel reference and its open flag are then cleared, so a later message
                    // can load it again.
                    if (fbcounttimePanel != null)
                    {
                        FBCOUNTTIME fbconcount = fbcounttimePanel.GetComponent<FBCOUNTTIME>();
                        if (fbconcount.TimeAnchor != null)
                        {
                            GameObject.Destroy(fbconcount.TimeAnchor);
                        }
                        GameObject.Destroy(fbcounttimePanel);
                        fbcounttimePanel = null;
                        fbcountopenFlag = false;
                        // Unused assets are released after each panel is destroyed, so this can
                        // run twice in one message.
                        Resources.UnloadUnusedAssets();
                    }
                    if (pkcounttimePanel != null)
                    {
                        GameObject.Destroy(pkcounttimePanel);
                        pkcounttimePanel = null;
                        pkcountopenFlag = false;
                        Resources.UnloadUnusedAssets();
                    }

                }
                break;
            case StateCode.RETURN_BLACKBOARD:          //黑板
                // An empty blackboard text closes the ZYZ panel and shows the left task panel
                // again. Any other text hides the left task panel and shows the blackboard.
                if (Global.mInterClient.mBlackBoardMsg == string.Empty)
                {
                    if (zyzPanel != null)
                    {
                        GameObject.Destroy(zyzPanel);
                        zyzPanel = null;
                        zyzopenFlag = false;
                        Resources.UnloadUnusedAssets();
                    }
                    ShowLeftTaskPanel(true);
                }
                else
                {
                    // The first non-empty text loads the panel from an asset bundle with a null
                    // param. Later texts update the open panel through setData.
                    if (zyzPanel == null)
                    {
                        ShowLeftTaskPanel(false);
                        SecPanel = false;
                        loadAssetBundle("zyzpanel", this.loadZYZ, null);
                    }
                    else
                    {
                        ZYZ zyz = zyzPanel.GetComponent<ZYZ>();
                        zyz.setData(Global.mInterClient.mBlackBoardMsg);
                    }

                }
                break;
            case StateCode.AWARD_BOX_ROLL:                  //转盘系统
                break;
            case StateCode.AWARD_BOX:
                break;
            // The TreasureFind icon talk is sent only while the bonus panel is open.
            case StateCode.RETURN_LOCALBOX_INFO:
                 if (bonusPanel != null)
                {
                    Global.mInterClient.IconTalk("TreasureFind", string.Empty, "Open");
                }
                break;
            case StateCode.PreLoadAddRes:
                processPreLoad(msg.param);
                break;
            case StateCode.RETURN_SENDNAMES:
                processNameAdd(msg.param);
                break;
            case StateCode.ACTIVITYLEVEL_CHANGE:
                processActivityLevelChange(msg.param);
                break;
            case StateCode.NEWFUNCTION_INFO:
                processNewFunction(msg.param);
                break;
            case StateCode.SevenDayActivity:   //添加7天
                processSevenDayWindown(msg.param);
                break;
            // The guild shop is requested with 0 only while the mall panel is open in the
            // Mall_Meterial state.
            case StateCode.CHATSHOPINFO:    //请求商品列表
                if (mallPanel != null && DisplayMap.mMallState == StateCode.Mall_Meterial)
                {
                    Global.mInterClient.ReqGuildShop(0);
                }
                break;
            // Each GetChat* case sends a non-empty resource string to the open chat panel on a
            // fixed channel. GetOtherPlayerItem uses Team, GetChatItem uses Guild, GetChatAchieve
            // uses achieve, GetChatWnd uses World and GetChatPet uses Normal.
            case StateCode.GetOtherPlayerItem://获得联系他人合成的道具
                string mres = (string)msg.param;
                if (!string.IsNullOrEmpty(mres))
                {
                    if (chatPanel != null)
                    {
                        Chat chat = chatPanel.GetComponent<Chat>();
                        if (chat != null) {
                            chat.GetResMsg(StateCode.CHAT_Team, mres, string.Empty);
                        }
                    }                   

                }
                break;
            case StateCode.GetChatItem: //获取物品
                string cres = (string)msg.param;
                if (!string.IsNullOrEmpty(cres))
                {
                    if (chatPanel != null)
                    {
                        Chat chat = chatPanel.GetComponent<Chat>();
                        if (chat != null)
                        {
                            chat.GetResMsg(StateCode.CHAT_Guild, cres, string.Empty);
                        }
                    }
                }
                break;
            case StateCode.GetChatAchieve:
                string ares = (string)msg.param;
                if (!string.IsNullOrEmpty(ares))
                {
                    if (chatPanel != null)
                    {
                        Chat chat = chatPanel.GetComponent<Chat>();
                        if (chat != null)
                        {
                            chat.GetResMsg(StateCode.CHAT_achieve, ares, string.Empty);
                        }
                    }
                }
                break;
            case StateCode.GetChatWnd:
                string wres = (string)msg.param;
                if (!string.IsNullOrEmpty(wres))
                {
                    if (chatPanel != null)
                    {
                        Chat chat = chatPanel.GetComponent<Chat>();
                        if (chat != null) {
                            chat.GetResMsg(StateCode.CHAT_World, wres, string.Empty);
                        }
                    }
                }
                break;
            case StateCode.GetChatPet:
                string pres = (string)msg.param;
                if (!string.IsNullOrEmpty(pres))
                {
                    if (chatPanel != null)
                    {
                        Chat chat = chatPanel.GetComponent<Chat>();
                        if (chat != null)
                        {
                            chat.GetResMsg(StateCode.CHAT_Normal, pres, string.Empty);
                        }
                    }
                }
                break;
            // Private chat items carry a dictionary holding "msg" and "targetname", so the
            // receiver name is passed as the third argument.
            case StateCode.GetChatMSG:
                Dictionary<object, object> cdres = (Dictionary<object, object>)msg.param;
                if (cdres != null && chatPanel != null)
                {
                    Chat chat = chatPanel.GetComponent<Chat>();
                    if (chat != null)
                    {
                        chat.GetResMsg(StateCode.CHAT_Private, (string)cdres["msg"], (string)cdres["targetname"]);
                    }
                    
                }
                break;
            // The email list is loaded into the open email panel with true as the second argument.
            // After that, the unread badge is always recounted.
            case StateCode.RETURN_EMAIL_PAGELIST:                       //获得服务器的邮件
                if (emailPanel != null)
                {
                    EmailController emailControl = emailPanel.GetComponent<EmailController>();
                    if (emailControl != null)
                    {
                        emailControl.LoadNetEmail(msg.param,true);
                    }
                }
                // The badge count is the number of entries whose "istate" is EMAIL_NotRead, plus
                // LocalEmailCount(). For example, 2 unread server mails and 1 local mail give 3.
                int Emailcount = 0;
                List<Dictionary<string, int>> onlinelist = (List<Dictionary<string, int>>)msg.param;
                if (onlinelist != null)
                {
                    for (int i = 0; i < onlinelist.Count; i++)
                    {
                        if (onlinelist[i]["istate"] == StateCode.EMAIL_NotRead)
                        {
                            Emailcount++;
                        }
                    }
                }
                Emailcount += LocalEmailCount();             
                Rotary._LeftTopController.mEmailNumLab.text = Emailcount.ToString() ;
               
                mEmailNum = Emailcount;
                // The same count is written to the top-left label and to mEmailNum before the
                // mini-map markers are refreshed.
                littleMap.SetActivityParam();
                Dictionary<string, bool> dictEmail = new Dictionary<string, bool>();
                // A non-zero count sends EMail = true in an EMAIL_Notices message, and zero sends
                // false, so the notice always matches the badge.
                if (Emailcount != 0)
                {
                    dictEmail.Add("EMail", true);
                }
                else
                {
                    dictEmail.Add("EMail", false);
                }
                GarteRel.Msgparam msg1 = new GarteRel.Msgparam();
                msg1.msgType = StateCode.EMAIL_Notices;
                msg1.param = dictEmail;
                this.uiToui(msg1);
                break;
            case StateCode.RETURN_EMAIL_CONTENT:                     //获得服务器邮件的内容
                if (emailPanel != null)
                {
                    EmailController emailControl = emailPanel.GetComponent<EmailController>();
                    if (emailControl != null)
                    {
                        emailControl.GetEmailTitle(msg.param);
                    }
                }
                break;
            case StateCode.RECIEVE_SERVEREMAIL_CONTENT:              //得到指定邮件的内容
                if (emailPanel != null)
                {
                    EmailController emailControl = emailPanel.GetComponent<EmailController>();
                    if (emailControl != null)
                    {
                        emailControl.GetEmailContent(msg.param);
                    }
                }
                break;
            // The count is taken from the label text rather than from mEmailNum. A label that
            // cannot be parsed counts as 0, so the new mail sets the badge to 1.
            case StateCode.RECVIE_SERVEREMAIL_MARK:
                int emailnum = 0;                
                int.TryParse( Rotary._LeftTopController.mEmailNumLab.text , out emailnum);
                emailnum++;
                 Rotary._LeftTopController.mEmailNumLab.text = emailnum.ToString() ;
               
                mEmailNum = emailnum;
                littleMap.SetActivityParam();
                // A new mail always sends EMail = true, then is added to the email panel if it is
                // open.
                Dictionary<string, bool> dictMark = new Dictionary<string, bool>();
                dictMark.Add("EMail", true);
                GarteRel.Msgparam msg2 = new GarteRel.Msgparam();
                msg2.msgType = StateCode.EMAIL_Notices;
                msg2.param = dictMark;
                this.uiToui(msg2);
                if (emailPanel != null)
                {
                    EmailController emailControl = emailPanel.GetComponent<EmailController>();
                    if (emailControl != null)
                    {
                        emailControl.AddEmail(msg.param);
                    }
                }
                break;
            case StateCode.DELETE_EMAIL_MARK:                         //删除服务器的邮件
                if (emailPanel != null)
                {
                    EmailController emailControl = emailPanel.GetComponent<EmailController>();
                    if (emailControl != null)
                    {
                        emailControl.DeleteEmail(msg.param);
                    }
                }
                break;
            case StateCode.RETURN_EMAIL_ATTACHMENT:                       //领取服务器的邮件
                if (emailPanel != null)
                {
                    EmailController emailControl = emailPanel.GetComponent<EmailController>();
                    if (emailControl != null)
                    {
                        emailControl.SuccessLingqu(msg.param);
                    }
                }
                break;
            case StateCode.MONSTER_TALK:                              //怪物会话
                break;
            // Only MountPanel is checked before mount.AttribluteUp() is called.
            case StateCode.UPDATE_MOUNT:                               //发送坐骑之后的返回消息
                if (MountPanel != null)
                {
                    mount.AttribluteUp();
                }

                break;
            case StateCode.SYNC_NPC:
                if (mPortableShop != null){
                    mPortableShop.InitShopID();
                }
                break;
            case StateCode.REBORN_INFO:
                if (ZhuanshengPanel != null)
                {
                    ZhuanshengPanel.GetComponent<RebirthPanel>().SetDate();
                }
                break;
            case StateCode.ZHUANSHENG_SUCCESS:
                // The param must be a boxed uint holding the ghost's ID. It is compared with the
                // target's mParam.
                uint targetid = (uint)msg.param;
                // When the ID matches the current target, the success tip is toggled. With no tip
                // open, a tip is pushed, its state is set and it is filled. With a tip already
                // open, it is closed.
                if (DisplayMap.mTarget != null && targetid.Equals(DisplayMap.mTarget.mParam))
                {
                    if (ZhuanshengSuccessTip == null)
                    {
                        // PanelOut(true) runs before the tip state is set, the tip is added to
                        // TipsNum and SetTipsPanel receives the param.
                        PanelOut(true);
                        TipsPanelState = ZHUANSHENSUCESS;
                        TipsNum.Add(ZHUANSHENSUCESS);
                        SetTipsPanel(msg.param);
                        if (DisplayMap.mTarget != null)
                        {
                            DisplayMap.SetGhostName(Global.mInterClient.mMainCharacter, DisplayMap.mTarget);
                        }
                    }
                    else
                    {
                        ClosePanel(ZHUANSHENSUCESS, true);
                    }                   
                }else if (DisplayMap.mLayerMid != null)
                {
                    // For any other player, the display object is looked up by ID in the middle
                    // layer, and the ghost by the ID's string key under the ghost table lock.
                    DisplayPixesObject _target = DisplayMap.mLayerMid.find_object(targetid);
                    InterMsg.InterGhost ig = null;
                    lock (Global.mInterClient.mMap.mGhosts)
                    {
                        if (Global.mInterClient.mMap.mGhosts.ContainsKey(targetid.ToString()))
                        {
                            ig = Global.mInterClient.mMap.mGhosts[targetid.ToString()];
                        }
                    }
                    // The name is redrawn only when both lookups succeed. The display object is
                    // cast to DisplayObjectPlayer for SetGhostName.
                    if (_target != null && ig != null)
                    {
                        DisplayMap.SetGhostName(ig, (DisplayObjectPlayer)_target);
                    }
                }
                break;

            // An activity change only asks the hook controller to check whether a summon should be
            // used.
            case StateCode.ACTIVITY_CHANGE:
                _gameMsgReceive._hookController.CheckToUesZhaoHuan();
                break;
            
            case StateCode.SkillDegreeUpdate:
                if (SkillPanelObj != null)
                {
                    // The param must be a Dictionary<string, object>. It is used only while the
                    // skill panel object exists.
                    SkillPanelObj.UpdateSkillTips((Dictionary<string, object>)msg.param);
                }
                break;
            default:
                break;
            }
            // The handled message is removed only after the switch has finished. An exception in a
            // handler skips this step, so that message stays at the head for the next frame.
            lock (queue)
            {
                // The count check protects Dequeue from an empty queue. retract_count is refreshed
                // here so the loop sees messages added meanwhile and stops at zero.
                if (queue.Count > 0){
                    queue.Dequeue();
                    retract_count = queue.Count;
                }
            }
        }
    }
}
