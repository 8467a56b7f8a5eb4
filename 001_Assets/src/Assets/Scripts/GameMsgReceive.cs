using UnityEngine;
using System.Collections.Generic;
using GarteRel;
using InterMsg;

// On "Game": the game side of the messages. The UI sends it its requests (uiTogame: the joystick, entering
// the game); the map sends it scene jobs (SetPlayerTitle, interTogame), and once in the game it enters the
// character's map (InterRecEvent.MAP_ENTER, run in Update); it keeps what the scene shares:
// the pool of attack effects, the shadows, the war god's title, the buff bar and the hook controller.
public class GameMsgReceive : MonoBehaviour
{
    // uiTogame numbers of the joystick (UIJoystick)
    const int UI_JOYSTICK_MOVE = 261;           // msgDirection: direction 0..7, -1 stop
    const int UI_JOYSTICK_UP = 258;

    const int SKILL_LINGLIHUDUN = 412;          // 灵力护盾: the magic shield's effect
    const int STATUS_PARALYSIS = 2;             // InterGhost.mStatus key of petrification (0 is the shield)

    public HookController _hookController;
    public UIMsgReceive mUIMsgRec;
    public BuffBar Buff;
    public GameObject Res_AttackEffect;         // prefab of the effect sprites the DisplayEffect* borrow
    public GameObject Res_DieEffect;
    public GameObject Res_ZhanShenTitle;
    public GameObject Res_ParalysisEffect;      // prefab with DisplayParalysis
    public GameObject Res_MountEffect;          // puff when a player gets on or off a mount
    public GameObject Res_Player;               // prefab of the map's other actors (monsters, npcs, players)

    public GameObject Crit;                     // the last critical-hit text (DisplayObjectPlayer keeps one)
    public List<uint> MeetList = new List<uint>();  // ids of the ghosts met on this map

    // the npc the player walks to talk with
    public bool TalkToNpc = false;
    public string LastFindNpcName = string.Empty;
    public uint LastFindNpcID = 0;
    public DisplayObjectPlayer mTalkNpc;
    const int NPC_TALK_RANGE = 3;               // cells from the npc where the talk starts
    const int GHOST_PLANT = 504;                // a plant to gather (its name in cyan, walked through)

    public static string ZhanShenName = string.Empty;  // the war god (战神) and his title
    public static uint ZhanShenID = 0;
    public static GameObject ZhanShenTitle;
    public static Transform ShadowPool;

    static GameMsgReceive sInstance;
    static List<GameObject> sAttackEffects = new List<GameObject>();    // lent out
    static List<GameObject> sFreeAttackEffects = new List<GameObject>();

    string mKiller = string.Empty;                      // who killed the main character (SM_KILLED)
    bool mMapLoading;                                   // the loading screen is up until the map's data is in
    Queue<Msgparam> mToGame = new Queue<Msgparam>();    // game jobs from the network threads, run in Update
    NetLoaderMaster mLoaderMaster;                      // the resource loaders of the map (made once)

    // the resource loaders start at once: the actors' frame orders (NetLoaderMaster: vda h, w, e, wing, m)
    // are in before the map's actors take their animations
    void Start()
    {
        mLoaderMaster = new NetLoaderMaster();
        mLoaderMaster.TheInit(string.Empty, string.Empty, Global.serverIP);
    }

    void Awake()
    {
        // sInstance is set in Awake, before any Start, so effects can be cloned from the prefab
        // from the beginning.
        sInstance = this;
        Global.mGameReceive = gameObject;
        if (_hookController == null)
            _hookController = GetComponent<HookController>();
        if (mUIMsgRec == null)
            mUIMsgRec = GetComponent<UIMsgReceive>();
        // ShadowPool is static and outlives this receiver. Unity's == treats a destroyed pool as
        // null, so a new receiver makes its own.
        if (ShadowPool == null)
        {
            GameObject pool = new GameObject("ShadowPool");
            pool.transform.parent = transform;
            ShadowPool = pool.transform;
        }

        // InterClientEvent subscriptions: each event becomes a Msgparam with its StateCode for
        // UIMsgReceive.interToui, whose queue UIMsgReceive.Update empties on the main thread
        InterClientEvent.CONNECT += OnConnect;
        InterClientEvent.AUTHENTICATE += OnAuthenticate;
        InterClientEvent.LIST_CHARACTER += OnListCharacter;
        InterClientEvent.CREATE_CHARACTER += OnCreateCharacter;
        InterClientEvent.DELETE_CHARACTER += OnDeleteCharacter;
        InterClientEvent.ENTER_GAME += OnEnterGame;
        InterClientEvent.NOTIFY_DISCONNECT += OnDisconnect;
        InterClientEvent.SESSION_CLOSED += OnSessionClosed;
        InterClientEvent.RETURN_GUILD_LIST += OnGuildList;
        InterClientEvent.GET_GUILD_DATA += OnGuildData;
        InterClientEvent.GET_MY_GUILD_DATA += OnMyGuildData;
        InterClientEvent.GET_GUILDMEMBER_LIST += OnGuildMemberList;
        InterClientEvent.GUILD_SHOP += OnGuildShop;
        InterClientEvent.RETURN_GUILD_DATA += OnGuildBought;
        InterClientEvent.NPC_TALK += OnNpcTalk;
        InterClientEvent.ICON += OnIcon;
        InterClientEvent.PLAYERTALK += OnPlayerTalk;
        InterClientEvent.FRIENDSLIST += OnFriendsList;
        InterClientEvent.RANKLIST += OnRankList;
        InterClientEvent.TEAMINFO += OnTeamInfo;
        InterClientEvent.TEAMSTA += OnTeamState;
        InterClientEvent.TEAMREQ += OnTeamRequest;
        InterClientEvent.TEAMINVITE += OnTeamInvite;
        InterClientEvent.TRADE_INVITE += OnTradeInvite;
        InterClientEvent.RESPOND_TRADE += OnTrade;
        InterClientEvent.PLAYER_INFO += OnPlayerInfo;
        InterClientEvent.CHAT += OnChat;
        InterClientEvent.CHAT_SENT += OnChatSent;
        InterClientEvent.SYSTEM_MSG += OnSystemMsg;
        InterClientEvent.ACTIVITY_STARTED += OnActivityStarted;
        InterClientEvent.ACTIVITY_FLAG += OnActivityFlag;
        InterClientEvent.ACTIVITYLEVEL_CHANGE += OnActivityLevelChange;
        InterClientEvent.GIFT_PACK += OnGiftPack;
        InterClientEvent.GIFT_GOT += OnGiftGot;
        InterClientEvent.MAIL_LIST += OnMailList;
        InterClientEvent.MAIL += OnMail;
        InterClientEvent.BUY_NPC_SHOP += OnNpcShop;
        InterClientEvent.ITEM_ADD += OnItemAdd;
        InterClientEvent.MONEY_UPDATE += OnMoneyUpdate;
        InterClientEvent.CHINA_LIMIT += OnChinaLimit;
        InterClientEvent.FBCOUNT_TIME += OnFBCountTime;
        InterClientEvent.RETURN_BLACKBOARD += OnBlackBoard;
        InterClientEvent.RETURN_LOCALBOX_INFO += OnLocalBoxInfo;
        InterClientEvent.RETURN_SENDNAMES += OnSendNames;
        InterClientEvent.NEWFUNCTION_INFO += OnNewFunctionInfo;
        InterClientEvent.OFFLINE_TIPS += OnOfflineTips;
        InterClientEvent.SevenDayActivity += OnSevenDayActivity;
        InterClientEvent.SKILL_DEGREE_UPDATE += OnSkillDegreeUpdate;
        InterClientEvent.SKILL_ACTIVE += OnSkillActive;
        InterClientEvent.EXP_UPDATE += OnExpUpdate;
        InterClientEvent.VIP_RECEIVE_STAMP += OnVipStamp;
        InterClientEvent.VIP_RECEIVE_DRAW += OnVipDraw;
        InterClientEvent.VIP_ONLINE += OnVipOnline;
        InterClientEvent.REBORN_INFO += OnRebornInfo;
        InterClientEvent.ZHUANSHENG_SUCCESS += OnZhuanshengSuccess;
        InterClientEvent.WASH_RESULE += OnWashResule;
        InterClientEvent.MAP_MEET += OnMapMeet;
        InterClientEvent.MAP_BYE += OnMapBye;
        InterClientEvent.USE_SKILL += OnUseSkill;
        InterClientEvent.INJURY += OnInjury;
        InterClientEvent.DIE += OnDie;
        InterClientEvent.PLAYER_WALK += OnWalk;
        InterClientEvent.PLAYER_RUN += OnRun;
        InterClientEvent.PLAYER_TURN += OnTurn;
        InterClientEvent.MAP_CHANGE += OnMapChange;
        InterClientEvent.RELIVE_NOTIFY += OnRelive;
        InterClientEvent.ATTACK_MODE_RES += OnAttackMode;
        InterClientEvent.KILLED += OnKilled;
        InterClientEvent.TASK += OnTask;
        InterClientEvent.PLAYER_GOTO_END += OnGotoEnd;
        InterClientEvent.ICON_SLOTADD += OnSlotAdd;
        InterClientEvent.SYNC_NPC += OnSyncNpc;
        InterClientEvent.UPDATE_MOUNT += OnUpdateMount;
        InterClientEvent.RETURN_MAINPOWER += OnMainPower;
        InterClientEvent.SKILL_CD += OnSkillCD;
    }

    void OnDestroy()
    {
        InterClientEvent.CONNECT -= OnConnect;
        InterClientEvent.AUTHENTICATE -= OnAuthenticate;
        InterClientEvent.LIST_CHARACTER -= OnListCharacter;
        InterClientEvent.CREATE_CHARACTER -= OnCreateCharacter;
        InterClientEvent.DELETE_CHARACTER -= OnDeleteCharacter;
        InterClientEvent.ENTER_GAME -= OnEnterGame;
        InterClientEvent.NOTIFY_DISCONNECT -= OnDisconnect;
        InterClientEvent.SESSION_CLOSED -= OnSessionClosed;
        InterClientEvent.RETURN_GUILD_LIST -= OnGuildList;
        InterClientEvent.GET_GUILD_DATA -= OnGuildData;
        InterClientEvent.GET_MY_GUILD_DATA -= OnMyGuildData;
        InterClientEvent.GET_GUILDMEMBER_LIST -= OnGuildMemberList;
        InterClientEvent.GUILD_SHOP -= OnGuildShop;
        InterClientEvent.RETURN_GUILD_DATA -= OnGuildBought;
        InterClientEvent.NPC_TALK -= OnNpcTalk;
        InterClientEvent.ICON -= OnIcon;
        InterClientEvent.PLAYERTALK -= OnPlayerTalk;
        InterClientEvent.FRIENDSLIST -= OnFriendsList;
        InterClientEvent.RANKLIST -= OnRankList;
        InterClientEvent.TEAMINFO -= OnTeamInfo;
        InterClientEvent.TEAMSTA -= OnTeamState;
        InterClientEvent.TEAMREQ -= OnTeamRequest;
        InterClientEvent.TEAMINVITE -= OnTeamInvite;
        InterClientEvent.TRADE_INVITE -= OnTradeInvite;
        InterClientEvent.RESPOND_TRADE -= OnTrade;
        InterClientEvent.PLAYER_INFO -= OnPlayerInfo;
        InterClientEvent.CHAT -= OnChat;
        InterClientEvent.CHAT_SENT -= OnChatSent;
        InterClientEvent.SYSTEM_MSG -= OnSystemMsg;
        InterClientEvent.ACTIVITY_STARTED -= OnActivityStarted;
        InterClientEvent.ACTIVITY_FLAG -= OnActivityFlag;
        InterClientEvent.ACTIVITYLEVEL_CHANGE -= OnActivityLevelChange;
        InterClientEvent.GIFT_PACK -= OnGiftPack;
        InterClientEvent.GIFT_GOT -= OnGiftGot;
        InterClientEvent.MAIL_LIST -= OnMailList;
        InterClientEvent.MAIL -= OnMail;
        InterClientEvent.BUY_NPC_SHOP -= OnNpcShop;
        InterClientEvent.ITEM_ADD -= OnItemAdd;
        InterClientEvent.MONEY_UPDATE -= OnMoneyUpdate;
        InterClientEvent.CHINA_LIMIT -= OnChinaLimit;
        InterClientEvent.FBCOUNT_TIME -= OnFBCountTime;
        InterClientEvent.RETURN_BLACKBOARD -= OnBlackBoard;
        InterClientEvent.RETURN_LOCALBOX_INFO -= OnLocalBoxInfo;
        InterClientEvent.RETURN_SENDNAMES -= OnSendNames;
        InterClientEvent.NEWFUNCTION_INFO -= OnNewFunctionInfo;
        InterClientEvent.OFFLINE_TIPS -= OnOfflineTips;
        InterClientEvent.SevenDayActivity -= OnSevenDayActivity;
        InterClientEvent.SKILL_DEGREE_UPDATE -= OnSkillDegreeUpdate;
        InterClientEvent.SKILL_ACTIVE -= OnSkillActive;
        InterClientEvent.EXP_UPDATE -= OnExpUpdate;
        InterClientEvent.VIP_RECEIVE_STAMP -= OnVipStamp;
        InterClientEvent.VIP_RECEIVE_DRAW -= OnVipDraw;
        InterClientEvent.VIP_ONLINE -= OnVipOnline;
        InterClientEvent.REBORN_INFO -= OnRebornInfo;
        InterClientEvent.ZHUANSHENG_SUCCESS -= OnZhuanshengSuccess;
        InterClientEvent.WASH_RESULE -= OnWashResule;
        InterClientEvent.MAP_MEET -= OnMapMeet;
        InterClientEvent.MAP_BYE -= OnMapBye;
        InterClientEvent.USE_SKILL -= OnUseSkill;
        InterClientEvent.INJURY -= OnInjury;
        InterClientEvent.DIE -= OnDie;
        InterClientEvent.PLAYER_WALK -= OnWalk;
        InterClientEvent.PLAYER_RUN -= OnRun;
        InterClientEvent.PLAYER_TURN -= OnTurn;
        InterClientEvent.MAP_CHANGE -= OnMapChange;
        InterClientEvent.RELIVE_NOTIFY -= OnRelive;
        InterClientEvent.ATTACK_MODE_RES -= OnAttackMode;
        InterClientEvent.KILLED -= OnKilled;
        InterClientEvent.TASK -= OnTask;
        InterClientEvent.PLAYER_GOTO_END -= OnGotoEnd;
        InterClientEvent.ICON_SLOTADD -= OnSlotAdd;
        InterClientEvent.SYNC_NPC -= OnSyncNpc;
        InterClientEvent.UPDATE_MOUNT -= OnUpdateMount;
        InterClientEvent.RETURN_MAINPOWER -= OnMainPower;
        InterClientEvent.SKILL_CD -= OnSkillCD;
        // The static is cleared only if no newer receiver has taken it.
        if (sInstance == this)
            sInstance = null;
    }

    #region inter to ui
    // the events come on the network and timer threads: only interToui (a locked Enqueue) is called here
    void ToUI(int code, object param)
    {
        // Unity's == reports a destroyed component as null, so once the receiver is gone nothing
        // is passed on.
        if (this == null)
            return;
        UIMsgReceive ui = mUIMsgRec;
        if (ui == null)
            ui = UIMsgReceive.instance;
        if (ui == null)
            return;
        Msgparam msg = new Msgparam(code);
        msg.param = param;
        ui.interToui(msg);
    }

    // 0 connected (LoginController.Connect fetches the key), else the socket error (DisconnectNet)
    void OnConnect(int result) { ToUI(StateCode.OPEN_CONNECTION, result); }

    // TOKEN_ER (100) lists the characters; 101-105 and FULL_SERVER_ERROE show their tips
    void OnAuthenticate(int result) { ToUI(StateCode.OPEN_CONNECTION_ERROR, result); }

    // the list is in mCharList: the select-character (or login) panel opens, or an automatic login enters
    void OnListCharacter() { ToUI(StateCode.CONNECTION_ERROR, null); }

    // "result", "resname"
    void OnCreateCharacter(Dictionary<string, object> info) { ToUI(StateCode.CREATE_CHARACTER, info); }

    void OnDeleteCharacter(int result) { ToUI(StateCode.DELETE_CHARACTER, result); }

    // in the game: the UI closes the login panels, the game enters the character's map
    void OnEnterGame(int result)
    {
        ToUI(StateCode.ENTER_GAME, result);
        // The UI hears the result first. The map is entered only on success, and as a queued job,
        // so it runs in Update on the main thread.
        if (result == StateCode.SUCCESS)
            lock (mToGame)
                mToGame.Enqueue(new Msgparam(InterRecEvent.MAP_ENTER));
    }

    // the connection is lost: DisconnectNet
    void OnDisconnect(string where) { ToUI(StateCode.CLIENT_CLOSED, where); }

    // the server ended the session: back to login with the reason as the tip
    void OnSessionClosed(string reason) { ToUI(StateCode.RETURN_NET_LOST, reason); }

    // the guild: the panel's pages read mGuildList and the main character's guild fields
    void OnGuildList() { ToUI(StateCode.RETURN_GUILD_LIST, null); }

    void OnGuildData() { ToUI(StateCode.GET_GUILD_DATA, null); }

    void OnMyGuildData() { ToUI(StateCode.GET_MY_GUILD_DATA, null); }

    void OnGuildMemberList() { ToUI(StateCode.GET_GUILDMEMBER_LIST, null); }

    // the guild shop: its goods as Mall.RecieveCommmessage reads them in the guild mode (OpenNpcShop opens
    // the mall so for what is not an npc's shop); a purchase: how many more the member may buy (Mall.UpdateGuildData)
    void OnGuildShop()
    {
        Dictionary<object, InterGoods> goods = new Dictionary<object, InterGoods>();
        // The guild goods are copied under their lock, so the UI thread later reads this copy and
        // not the dictionary the network thread keeps changing. The copy has an npc shop's form,
        // with object keys holding the boxed int keys, and goes out under the same BUY_NPC_SHOP
        // code.
        lock (Global.mInterClient.mMainCharacter.mGuildGoods)
            foreach (KeyValuePair<int, InterGoods> g in Global.mInterClient.mMainCharacter.mGuildGoods)
                goods[g.Key] = g.Value;
        ToUI(StateCode.BUY_NPC_SHOP, goods);
    }

    void OnGuildBought(Dictionary<string, int> bought) { ToUI(StateCode.RETURN_GUILD_DATA, bought); }

    // the server's scripts: an npc's dialog, a script's answer to its panel, a talk to the player
    void OnNpcTalk(Dictionary<object, object> talk) { ToUI(StateCode.NPC_TALK, talk); }

    void OnIcon(Dictionary<object, object> talk) { ToUI(StateCode.ICON, talk); }

    void OnPlayerTalk(Dictionary<object, object> talk) { ToUI(StateCode.PLAYERTALK, talk); }

    // friends and rankings: the list is in mMainCharacter.mFriends; a chart's page is its rows
    void OnFriendsList() { ToUI(StateCode.FRIENDSLIST, null); }

    void OnRankList(List<Dictionary<object, object>> rows) { ToUI(StateCode.RANKLIST, rows); }

    // the team: its members are in mMainCharacter.mGroupMembers; a request to join (the asker's name);
    // an invitation ("leader_name", "group_id")
    void OnTeamInfo() { ToUI(StateCode.TEAMINFO, null); }

    void OnTeamState() { ToUI(StateCode.TEAMSTA, null); }

    void OnTeamRequest(string name) { ToUI(StateCode.TEAMREQ, name); }

    void OnTeamInvite(Dictionary<object, object> invite) { ToUI(StateCode.TEAMINVITE, invite); }

    // the trade: an invitation (the inviter's name: the trade icon), the trade changed (the trade panel)
    void OnTradeInvite(string inviter) { ToUI(StateCode.TRADE_INVITE, inviter); }

    void OnTrade() { ToUI(StateCode.RESPOND_TRADE, null); }

    // an inspected player ("name", "player_id"): the other player's panel shows him
    void OnPlayerInfo(Dictionary<object, object> info) { ToUI(StateCode.PLAYER_INFO, info); }
    // chat: another player's line to ChatMessage (the ticker and the window's list) by its channel's code
    // (the horn's is Update's case 3075); the player's own line to the open chat window (Chat.GetResMsg)
    static readonly int[] sChatCodes = { StateCode.CHAT_PRIVATE, StateCode.CHAT_NORMAL, StateCode.CHAT_TEAM, StateCode.CHAT_GUILD, StateCode.CHAT_WORLD, 3075 };
    static readonly int[] sChatSentCodes = { StateCode.GetChatMSG, StateCode.GetChatPet, StateCode.GetOtherPlayerItem, StateCode.GetChatItem, StateCode.GetChatWnd, StateCode.GetChatAchieve };

    /// <summary>
    /// The channel is the index into sChatCodes, so it must be 0..5 and the codes' order is the
    /// channels' order; any other number throws.
    /// </summary>
    void OnChat(int channel, Dictionary<object, object> line) { ToUI(sChatCodes[channel], line); }

    // private: the dictionary ("msg", "targetname"); the others: the text
    void OnChatSent(int channel, Dictionary<object, object> line)
    {
        // The same 0..5 range holds for sChatSentCodes. The private channel passes the whole
        // dictionary so the window gets the target's name; the others pass only the "msg" value,
        // which must be present.
        ToUI(sChatSentCodes[channel], channel == InterClient.CHAT_PRIVATE ? (object)line : line["msg"]);
    }

    // "msg", "lv", "flags": ChatMessage.ShowSystemMessage (or the <HDTS> tip)
    void OnSystemMsg(Dictionary<object, object> msg) { ToUI(StateCode.SYSTEM_MSG, msg); }
    // exp gained: its float over the hero and the exp bar (ChatMessage.RecieveEXPMessage, ExpControl.ExpUpdate)

    // the mailbox: its list (the count on the left top, the mail panel's rows), a mail's title, content,
    // attachment taken, a new mail, a mail deleted
    void OnActivityStarted() { ToUI(StateCode.RETURN_ACTIVITY_STARTED, null); }
    void OnActivityFlag(Dictionary<string, int> flag) { ToUI(StateCode.REFLASH_ACTIVITY, flag); }
    void OnActivityLevelChange(Dictionary<string, object> change) { ToUI(StateCode.ACTIVITYLEVEL_CHANGE, change); }
    // a gift pack's items (SCLBActivity.RecieveMessage), a pack taken or refused (its Reco)
    void OnGiftPack(Dictionary<object, object> pack) { ToUI(StateCode.UPDATE_XUEYUFB, pack); }
    void OnGiftGot(Dictionary<object, object> got) { ToUI(StateCode.DELSKILL_EFFECT, got); }
    void OnMailList(List<Dictionary<string, int>> list) { ToUI(StateCode.RETURN_EMAIL_PAGELIST, list); }

    void OnMail(int msgtype, Dictionary<object, object> mail)
    {
        // Mail message types other than these five pass nothing to the UI.
        switch (msgtype)
        {
            case (int)MessageType.SM_MAIL_TITLE: ToUI(StateCode.RETURN_EMAIL_CONTENT, mail); break;
            case (int)MessageType.SM_MAIL_DATA: ToUI(StateCode.RECIEVE_SERVEREMAIL_CONTENT, mail); break;
            case (int)MessageType.SM_MAIL_ITEM: ToUI(StateCode.RETURN_EMAIL_ATTACHMENT, mail); break;
            case (int)MessageType.SM_MAIL_NEW: ToUI(StateCode.RECVIE_SERVEREMAIL_MARK, mail); break;
            case (int)MessageType.SM_MAIL_DELETE: ToUI(StateCode.DELETE_EMAIL_MARK, mail); break;
        }
    }
    // a shop's goods: the mall, an npc's shop (UIMsgReceive.OpenNpcShop)
    void OnNpcShop(Dictionary<object, object> shop) { ToUI(StateCode.BUY_NPC_SHOP, shop); }

    // the main character's bag and money changed
    void OnItemAdd(Dictionary<string, int> item) { ToUI(StateCode.ITEM_ADD, item); }

    void OnMoneyUpdate(Dictionary<object, object> money) { ToUI(StateCode.MONEY_UPDATE, money); }

    // the depot's places bought: the depot panel grows
    void OnSlotAdd() { ToUI(StateCode.ICON_SLOTADD, null); }

    void OnSyncNpc() { ToUI(StateCode.SYNC_NPC, null); }
    void OnUpdateMount() { ToUI(StateCode.UPDATE_MOUNT, null); }

    // the combat power changed: the character panel and the left top follow
    void OnMainPower(Dictionary<object, object> power) { ToUI(StateCode.RETURN_MAINPOWER, power); }
    void OnChinaLimit(string tip) { ToUI(StateCode.CHINA_LIMIT, tip); }

    // the exp gained (the number rises, the bar follows); a new level shows on the left top
    void OnExpUpdate(Dictionary<object, object> exp)
    {
        ToUI(StateCode.EXP_UPDATE, exp);
        // The "levelup" entry must be there and hold a boxed bool, or the unboxing throws. A level
        // up also queues UPDATE_ROLEDATE so the level on the left top and over the names refreshes
        // on the main thread.
        if ((bool)exp["levelup"])
            ToGame(InterRecEvent.UPDATE_ROLEDATE, null);
    }

    // a dungeon's count down starts (its floor's banner in 神识之塔) or, at 0, closes
    void OnFBCountTime(Dictionary<object, object> time) { ToUI(StateCode.RETURN_FBCOUNT_TIME, time); }
    void OnBlackBoard() { ToUI(StateCode.RETURN_BLACKBOARD, null); }
    // the treasure dig: the digs' prizes are in the treasure depot
    void OnLocalBoxInfo() { ToUI(StateCode.RETURN_LOCALBOX_INFO, null); }
    void OnSendNames(uint id) { ToUI(StateCode.RETURN_SENDNAMES, id); }
    void OnNewFunctionInfo(Dictionary<string, object> info) { ToUI(StateCode.NEWFUNCTION_INFO, info); }
    void OnOfflineTips(bool active) { ToUI(StateCode.OFFLINE_TIPS, active); }
    void OnSevenDayActivity(int window) { ToUI(StateCode.SevenDayActivity, window); }

    // a task of the list: the task tracker (InsertTask)
    void OnTask(InterTask task) { ToUI(StateCode.ICON_TASK, task); }

    // a skill's tips for the skill panel
    void OnSkillDegreeUpdate(Dictionary<string, object> tips) { ToUI(StateCode.SkillDegreeUpdate, tips); }
    // a skill activated: its toast (ChatMessage.GetSkillActive -> ActivateTips) and the wheel's button
    void OnSkillActive(Dictionary<object, object> skill) { ToUI(StateCode.BOTTOM_SHORTCUT_UPDATE, skill); }

    // the VIP time, the daily draw, a VIP bought
    void OnVipStamp(Dictionary<object, object> vip) { ToUI(StateCode.VIP_RECEIVE_STAMP, vip); }

    void OnVipDraw(Dictionary<object, object> vip) { ToUI(StateCode.VIP_RECEIVE_DRAW, vip); }

    void OnVipOnline(Dictionary<object, object> vip) { ToUI(StateCode.VIP_ONLINE, vip); }

    // the rebirth's numbers changed (the 转生使者's panel and the left top's level follow); a character was reborn:
    // his tip and name
    void OnRebornInfo()
    {
        ToUI(StateCode.REBORN_INFO, null);
        ToGame(InterRecEvent.UPDATE_ROLEDATE, null);
    }
    void OnZhuanshengSuccess(uint id) { ToUI(StateCode.ZHUANSHENG_SUCCESS, id); }

    // the forge's refining result: "attr", "add" (XiLian.WashResule)
    void OnWashResule(Dictionary<object, object> wash) { ToUI(StateCode.WASH_RESULE, wash); }
    #endregion

    #region inter to game
    // the map's actors: run in Update (interTogame) on the main thread
    void ToGame(int code, object param)
    {
        Msgparam msg = new Msgparam(code);
        msg.param = param;
        // Network and timer threads enqueue here while Update dequeues on the main thread; both
        // sides lock mToGame itself.
        lock (mToGame)
            mToGame.Enqueue(msg);
    }

    void OnMapMeet(uint id) { ToGame(InterRecEvent.MAP_MEET, id); }

    void OnMapBye(uint id) { ToGame(InterRecEvent.MAP_BYE, id); }

    void OnUseSkill(Dictionary<object, object> skill) { ToGame(InterRecEvent.PLAYER_ATTACK, skill); }

    void OnInjury(Dictionary<object, object> injury) { ToGame(InterRecEvent.HPMP_CHANGE, injury); }

    void OnDie(Dictionary<object, object> die) { ToGame(InterRecEvent.PLAYER_DIE, die); }

    void OnWalk(Dictionary<object, object> walk) { ToGame(InterRecEvent.PLAYER_WALK, walk); }

    void OnRun(Dictionary<object, object> run) { ToGame(InterRecEvent.PLAYER_RUN, run); }

    void OnTurn(Dictionary<object, object> turn) { ToGame(InterRecEvent.PLAYER_TURN, turn); }

    // another map: entered as the first (EnterMap leaves the old one)
    void OnMapChange() { ToGame(InterRecEvent.MAP_ENTER, null); }

    void OnRelive(Dictionary<object, object> relive) { ToGame(InterRecEvent.RELIVE_NOTIFY, relive); }

    void OnAttackMode(int mode) { ToGame(InterRecEvent.ATTACK_MODE_RES, mode); }

    // kept for the revival panel, which opens when the death comes (delayed like the blow)
    void OnKilled(string killer) { mKiller = killer; }

    void OnGotoEnd(bool attack) { ToGame(InterRecEvent.PLAYER_GOTO_END, attack); }

    // a skill used waits its seconds: its wheel button's cool-down (UIMessage.SKILLADD)
    void OnSkillCD(int skill, int seconds) { ToGame(InterRecEvent.USESKILL_EX, new int[] { skill, seconds }); }
    #endregion

    #region uiTogame
    public void uiTogame(object obj)
    {
        Msgparam param = obj as Msgparam;
        if (param == null)
            return;
        switch (param.msgType)
        {
            case (int)MsgTYPE.MsgTYPE_COMBAT:   // LoginController.StartGame: enter with this character
                Global.mInterClient.EnterGame((string)param.param);
                break;
            case UI_JOYSTICK_MOVE:
                // mRundir takes -1 too, which stops the run. A walk starts only for a direction
                // 0..7 with a main character present.
                DisplayMap.mRundir = param.msgDirection;
                if (param.msgDirection >= 0 && DisplayMap.mTarget != null)
                    DisplayMap.mTarget.walk(param.msgDirection);   // walks when standing; UpdateActionEnd goes on
                break;
            case UI_JOYSTICK_UP:
                DisplayMap.mRundir = -1;
                break;
        }
    }
    #endregion

    #region interTogame
    // game jobs the scene sends (numbers of InterRecEvent)
    public void interTogame(object obj)
    {
        Msgparam param = obj as Msgparam;
        if (param == null)
            return;
        switch (param.msgType)
        {
            case InterRecEvent.PLAYER_BUFF:     // param: id of a player under the magic shield
                StartMoFaDun((uint)param.param);
                break;
            case InterRecEvent.MAP_ENTER:       // the map and the main character are in Global.mInterClient
                EnterMap();
                break;
            case InterRecEvent.MAP_MEET:        // param: id of an actor in mMap.mGhosts
                MeetGhost((uint)param.param);
                break;
            case InterRecEvent.MAP_BYE:         // param: id of the actor that left
                ByeGhost((uint)param.param);
                break;
            case InterRecEvent.PLAYER_ATTACK:   // "ownerid", "skill", "x", "y", "paramid"
                Strike((Dictionary<object, object>)param.param);
                break;
            case InterRecEvent.HPMP_CHANGE:     // "srcid", "newhp", "change"
                Injury((Dictionary<object, object>)param.param);
                break;
            case InterRecEvent.PLAYER_DIE:      // "srcid"
                Die((Dictionary<object, object>)param.param);
                break;
            case InterRecEvent.PLAYER_WALK:     // "srcid", "dir", "newx", "newy"
            case InterRecEvent.PLAYER_RUN:
                MoveGhost((Dictionary<object, object>)param.param, param.msgType == InterRecEvent.PLAYER_RUN);
                break;
            case InterRecEvent.RELIVE_NOTIFY:   // "srcid", "hp", "x", "y"
                Relive((Dictionary<object, object>)param.param);
                break;
            case InterRecEvent.ATTACK_MODE_RES: // the mode in mMainCharacter.mAttackMode: names' colours, targets
                DisplayMap.RefreshGhostNameLevel();
                mUIMsgRec._DisplayGround.ChangeAttackMode();
                break;
            case InterRecEvent.PLAYER_TURN:     // "srcid", "dir"
                {
                    Dictionary<object, object> turn = (Dictionary<object, object>)param.param;
                    DisplayObjectPlayer turner = FindPlayer((uint)turn["srcid"]);
                    // As with steps, the server's turns are applied only to other actors.
                    if (turner != null && turner.mIsMain != 1)
                        turner.trun((int)turn["dir"]);
                    break;
                }
            case InterRecEvent.PLAYER_GOTO_END: // param: walked there to attack (FindRoadAttack stays set after a fight)
                // The order counts: TalkToFoundNpc empties mLastFindTargetName when it talks, so
                // CollectFoundPlant then returns at once, and a walk that ended in a talk never
                // starts gathering too.
                TalkToFoundNpc();
                AttackFoundTarget();
                CollectFoundPlant();
                break;
            case InterRecEvent.UPDATE_ROLEDATE: // the main character's level changed: the left top and the name over him
                mUIMsgRec._DisplayGround._LeftTopController.UpdateLevel();
                DisplayMap.RefreshGhostNameLevel();
                break;
            case InterRecEvent.USESKILL_EX:     // param: the skill and the seconds it waits
                {
                    int[] cd = (int[])param.param;
                    // SKILLADD carries the skill in param and the seconds in msgDirection.
                    Msgparam ui = new Msgparam((int)UIMessage.SKILLADD);
                    ui.param = cd[0];
                    ui.msgDirection = cd[1];
                    mUIMsgRec.uiToui(ui);
                    break;
                }
        }
    }

    void Update()
    {
        // The queue is drained one job at a time. Each job is dequeued under the lock and run
        // outside it, so network threads adding jobs wait only for a Dequeue, never for a whole
        // handler. Jobs queued while the loop runs, by a handler or another thread, still run in
        // this frame, because the loop stops only on an empty queue.
        while (true)
        {
            Msgparam msg;
            lock (mToGame)
            {
                if (mToGame.Count == 0)
                    break;
                msg = mToGame.Dequeue();
            }
            interTogame(msg);
        }
        // mMapLoading is set only by LeaveMap, so only a change of map waits here. The loading
        // screen goes once DisplayMap has its block data.
        if (mMapLoading && DisplayMap.mBlockData != null)
        {
            mMapLoading = false;
            mUIMsgRec.GameCameraEffect.Out = true;
        }
    }

    // the main character's frames (DisplayGround runs the other actors')
    void FixedUpdate()
    {
        // The main character steps on a millisecond clock taken from Time.time and is drawn only
        // when update_main returns true.
        if (DisplayMap.mTarget != null && DisplayMap.mLayerMid != null && DisplayMap.mTarget.update_main((int)(Time.time * 1000)))
            DisplayMap.mTarget.render();
    }

    // the main character on his map (DisplayMap loads its data, DisplayGround shows it), and the game's
    // interface (LoginController.InGame, the level and power on the left top)
    void EnterMap()
    {
        InterCharacter me = Global.mInterClient.mMainCharacter;
        // No main character yet means the first entry: there is nothing to leave, and the login
        // panels, the left top and the rotary are set up only then.
        bool first = DisplayMap.mTarget == null;
        if (!first)
            LeaveMap();
        DisplayMap.entermap(Global.mInterClient.mMap.mMapFile, 0, 0, mLoaderMaster, me.mX, me.mY);
        foreach (InterMapConn conn in Global.mInterClient.mMap.mConn)
            DisplayMap.SetMapconnData(conn.mDesMapName, conn.mFromX, conn.mFromY);
        if (first)
        {
            mUIMsgRec._LoginController.InGame();
            mUIMsgRec._DisplayGround._LeftTopController.start();
            mUIMsgRec.Rotary.Init();
        }
        // The ids are copied under the ghosts' lock and met after it, so the network thread is not
        // held while actors are built. MeetGhost looks each one up again and skips any that left
        // in between.
        MeetList.Clear();
        List<uint> ids = new List<uint>();
        lock (Global.mInterClient.mMap.mGhosts)
        {
            foreach (InterGhost g in Global.mInterClient.mMap.mGhosts.Values)
                ids.Add(g.mID);
        }
        foreach (uint id in ids)
            MeetGhost(id);
    }

    // off the old map: the loading screen up, its actors (the main character too) and its ground gone
    void LeaveMap()
    {
        mUIMsgRec.GameCameraEffect.InMap();
        mMapLoading = true;
        // A copy of mObjs is walked, so whatever DestroyTheEnd does to that list leaves the loop
        // alone; the list is cleared afterwards anyway. With mTarget null, MeetGhost shows nothing
        // until a new main character is set.
        foreach (DisplayPixesObject obj in new List<DisplayPixesObject>(DisplayMap.mLayerMid.mObjs))
        {
            if (obj != null)
                obj.DestroyTheEnd(true);
        }
        DisplayMap.mLayerMid.mObjs.Clear();
        DisplayMap.mTarget = null;
        DisplayMap.CleanData(false);
    }

    // an actor stands again with its HP where the server says; the main character's revival panel closes
    void Relive(Dictionary<object, object> relive)
    {
        DisplayObjectPlayer obj = FindPlayer((uint)relive["srcid"]);
        if (obj == null)
            return;
        obj.set_position((int)relive["x"], (int)relive["y"]);
        obj.relive();
        obj.SetHP((int)relive["hp"], obj.mMaxHp);
        if (obj.mIsMain == 1)
        {
            Global.mInterClient.mMainCharacter.mX = (int)relive["x"];
            Global.mInterClient.mMainCharacter.mY = (int)relive["y"];
            mUIMsgRec.uiToui(new Msgparam((int)UIMsgtype.HideUIRevival));
        }
    }

    DisplayObjectPlayer FindPlayer(uint id)
    {
        if (DisplayMap.mLayerMid == null)
            return null;
        return DisplayMap.mLayerMid.find_object(id) as DisplayObjectPlayer;
    }

    // an actor of mMap.mGhosts on the map: made from the actors' prefab the first time, then kept up to date
    void MeetGhost(uint id)
    {
        InterGhost g;
        lock (Global.mInterClient.mMap.mGhosts)
        {
            // The map's ghosts are keyed by the id as a string; an id no longer there is ignored.
            if (!Global.mInterClient.mMap.mGhosts.TryGetValue(id.ToString(), out g))
                return;
        }
        // Nothing is shown before the map layer and the main character exist, and the main
        // character is never built as another actor. EnterMap meets every ghost of the map again
        // once it runs.
        if (DisplayMap.mLayerMid == null || DisplayMap.mTarget == null || id == DisplayMap.mTarget.mParam)
            return;
        DisplayObjectPlayer obj = FindPlayer(id);
        // An actor already on the map is reused, so a second MAP_MEET refreshes its fields,
        // clothes, place and HP in place.
        if (obj == null)
        {
            // The prefab is loaded from Resources only when the inspector left it empty, and it is
            // kept for the next actors.
            if (Res_Player == null)
                Res_Player = Resources.Load("GameController/Player/Player", typeof(GameObject)) as GameObject;
            GameObject go = Instantiate(Res_Player) as GameObject;
            go.name = id.ToString();
            go.transform.parent = transform;
            go.transform.localScale = Vector3.one;
            obj = go.GetComponent<DisplayObjectPlayer>();
        }
        obj.mIsMain = 0;
        obj.mObjectType = g.mType;
        obj.mParam = g.mID;
        obj.mID = g.mID;
        obj.mLevel = g.mLevel;
        obj.mRebornLevel = g.mRebornLevel;
        obj.mGender = g.mGhostGender;
        obj.mGhostJob = g.mGhostJob;
        obj._gameMsgReceive = this;
        obj.set_owner(DisplayMap.mLayerMid);
        obj.Dress(0, g.mCloth);
        obj.Dress(1, g.mWeapon);
        obj.Dress(2, g.mWing);
        obj.set_position(g.mX, g.mY);
        obj.mPlayer.Direction = g.mDir;
        DisplayMap.mLayerMid.add_object(obj);
        DisplayMap.SetGhostName(g, obj);
        if (g.mType == 503)     // an item on the ground: the name SetGhostName gave it, in its colour
            obj.SetName(obj.mName, g.mNameColor, false);
        obj.SetHP(g.mHp, g.mMaxHp);
        // An actor met dead is laid down at once, after its HP is set.
        if (g.mDead == 1)
            obj.die();
        // MeetList holds each id once, however often it is met.
        if (!MeetList.Contains(id))
            MeetList.Add(id);
    }

    void ByeGhost(uint id)
    {
        // The id leaves MeetList even when no actor was shown for it.
        MeetList.Remove(id);
        DisplayObjectPlayer obj = FindPlayer(id);
        // The main character is never removed by a MAP_BYE.
        if (obj == null || obj.mIsMain == 1)
            return;
        // The main character's attack target is cleared when it is the actor leaving, so it does
        // not go on pointing at a destroyed object.
        if (DisplayMap.mTarget != null && DisplayMap.mTarget.AttackTarget == obj)
            DisplayMap.mTarget.AttackTarget = null;
        DisplayMap.mLayerMid.remove_object(obj);
        obj.DestroyTheEnd(true);
    }

    // another actor's step or run, as the server tells
    void MoveGhost(Dictionary<object, object> move, bool run)
    {
        DisplayObjectPlayer obj = FindPlayer((uint)move["srcid"]);
        // The main character's own steps are not replayed from the server; only other actors move
        // here.
        if (obj == null || obj.mIsMain == 1)
            return;
        if (run)
            obj.run((int)move["dir"], (int)move["newx"], (int)move["newy"]);
        else
            obj.walk((int)move["dir"], (int)move["newx"], (int)move["newy"]);
    }

    // the owner turns to where he strikes and plays the skill: a blow (near skills) or a spell
    void Strike(Dictionary<object, object> skill)
    {
        DisplayObjectPlayer owner = FindPlayer((uint)skill["ownerid"]);
        if (owner == null)
            return;
        Eff eff = new Eff();
        eff.skill_type = (int)skill["skill"];
        eff.paramX = (int)skill["x"];
        eff.paramY = (int)skill["y"];
        eff.paramID = (uint)skill["paramid"];
        eff.ownerID = owner.mParam;
        DisplayPixesObject target = DisplayMap.mLayerMid.find_object(eff.paramID);
        // When paramid names another actor on the map, its current logic cell replaces the sent x
        // and y. A skill on oneself or on an unknown id keeps the sent point.
        if (target != null && target != owner)
        {
            eff.paramX = target.mLogicPositionX;
            eff.paramY = target.mLogicPositionY;
        }
        // The owner turns only when the point is off his own cell, so Diff2Dir never gets (0, 0).
        // An owner at (10, 10) striking (13, 10) gives Diff2Dir(3, 0).
        if (eff.paramX != owner.mLogicPositionX || eff.paramY != owner.mLogicPositionY)
            owner.mPlayer.Direction = ToolsDirHelper.Diff2Dir(eff.paramX - owner.mLogicPositionX, eff.paramY - owner.mLogicPositionY);
        // Near skills play as a blow; all others play as a spell.
        if (InterSkill.IsNearSkill(eff.skill_type))
            owner.attack(eff);
        else
            owner.magic(eff);
    }

    // the hit's number rises over the actor, its HP bar follows
    void Injury(Dictionary<object, object> injury)
    {
        DisplayObjectPlayer obj = FindPlayer((uint)injury["srcid"]);
        if (obj == null)
            return;
        int hp = (int)injury["newhp"];
        // The number shown is the sent change. The bar takes the new HP with anything below 0 held
        // at 0, so -20 shows as an empty bar.
        obj.Add_Injury((int)injury["change"], 0, false);
        obj.SetHP(hp < 0 ? 0 : hp, obj.mMaxHp);
        obj.injury();
    }

    void Die(Dictionary<object, object> die)
    {
        DisplayObjectPlayer obj = FindPlayer((uint)die["srcid"]);
        if (obj == null)
            return;
        obj.SetHP(0, obj.mMaxHp);
        obj.die();
        if (obj.mIsMain == 1)
        {
            // The revival panel names the last killer KILLED gave. mKiller is empty until one
            // comes and is not cleared here.
            mUIMsgRec.WhoKillMe = mKiller;
            mUIMsgRec.uiToui(new Msgparam((int)UIMessage.REVIVALPANEL_GRAY));
        }
    }

    // the main player walked to the npc he looks for (NpcMap, a task's link): near it, he talks to it
    void TalkToFoundNpc()
    {
        // Nothing is done without a main character or a name being looked for.
        if (DisplayMap.mTarget == null || string.IsNullOrEmpty(DisplayMap.mLastFindTargetName))
            return;
        InterGhost npc = null;
        lock (Global.mInterClient.mMap.mGhosts)
        {
            foreach (InterGhost g in Global.mInterClient.mMap.mGhosts.Values)
            {
                if (g.mType == 500 && g.mName == DisplayMap.mLastFindTargetName)
                {
                    npc = g;
                    break;
                }
            }
        }
        // The npc must be within NPC_TALK_RANGE cells on each axis, which makes a square. 3 right
        // and 3 down still talks; 4 right does not.
        if (npc == null || Mathf.Abs(npc.mX - DisplayMap.mTarget.mLogicPositionX) > NPC_TALK_RANGE
            || Mathf.Abs(npc.mY - DisplayMap.mTarget.mLogicPositionY) > NPC_TALK_RANGE)
            return;
        TalkToNpc = true;
        LastFindNpcName = npc.mName;
        LastFindNpcID = npc.mID;
        // mTalkNpc is null when the npc is not shown. The talk is still sent, and only the sound
        // needs the actor.
        mTalkNpc = FindPlayer(npc.mID);
        if (mTalkNpc != null)
            mUIMsgRec._xmlDataParse.PlayNpcSound(npc.mName, mTalkNpc.transform.position);
        // The name is cleared before the talk is sent, so a later end of walk does not talk to the
        // same npc again.
        DisplayMap.mLastFindTargetName = string.Empty;
        Global.mInterClient.NpcTalk((int)npc.mID, "100");
    }

    // the main player walked to the plant his task names: ToolsPlantLoader gathers the nearest one
    void CollectFoundPlant()
    {
        // Plants are looked for only while a task is being done and a target name is set. A match
        // only sets mIsCollecting.
        if (DisplayMap.mTarget == null || !DisplayMap.mIsDoingTask || string.IsNullOrEmpty(DisplayMap.mLastFindTargetName))
            return;
        lock (Global.mInterClient.mMap.mGhosts)
        {
            foreach (InterGhost g in Global.mInterClient.mMap.mGhosts.Values)
            {
                if (g.mType == GHOST_PLANT && g.mName == DisplayMap.mLastFindTargetName)
                {
                    DisplayMap.mIsCollecting = true;
                    return;
                }
            }
        }
    }

    // the attack button sent him to its target out of reach (DisplayGameObjectMain.AttackButton): there, he strikes
    void AttackFoundTarget()
    {
        DisplayGameObjectMain me = DisplayMap.mTarget;
        // The strike happens only when a one-time attack was asked and the main character's target
        // is still the chosen monster. The flag is cleared first, so it fires once.
        if (me == null || !DisplayMap.mOneAttack || me.AttackTarget == null || me.AttackTarget.mParam != DisplayMap.mMonTarget)
            return;
        DisplayMap.mOneAttack = false;
        // 100 is used when mDefaultKill is not above 0.
        me.attack(DisplayMap.mDefaultKill > 0 ? DisplayMap.mDefaultKill : 100);
    }

    void StartMoFaDun(uint id)
    {
        // No shield is shown for a player not on the map. The shield's owner and target are both
        // that player.
        if (DisplayMap.mLayerMid == null || DisplayMap.mLayerMid.find_object(id) == null)
            return;
        Eff eff = new Eff();
        eff.skill_type = SKILL_LINGLIHUDUN;
        eff.ownerID = id;
        eff.paramID = id;
        DisplayEffectMoFaDun shield = new DisplayEffectMoFaDun();
        shield.Display_EffectMoFaDun(eff, SKILL_LINGLIHUDUN);
        shield.TheInit();
        shield.start();
    }
    #endregion

    // LoginController's list of characters has come (not an automatic login): the scene starts clean
    public void InitObjBegin()
    {
        // Everything a previous session left in the scene is reset: the run, the npc talk, the met
        // actors, the pooled effects and the buffs.
        DisplayMap.mRundir = -1;
        TalkToNpc = false;
        LastFindNpcName = string.Empty;
        LastFindNpcID = 0;
        mTalkNpc = null;
        MeetList.Clear();
        ClearAttackEffectList();
        CleanPlayerItem();
        if (Buff != null)
            Buff.RemoveAllBuffItem();
    }

    // other players' things: the war god's title, the crit text, the shadows
    public void CleanPlayerItem()
    {
        // The title and its wearer's id are cleared together, so the next SetPlayerTitle starts
        // afresh.
        if (ZhanShenTitle != null)
            Destroy(ZhanShenTitle);
        ZhanShenTitle = null;
        ZhanShenID = 0;
        if (Crit != null)
            Destroy(Crit);
        Crit = null;
        if (ShadowPool != null)
        {
            // Destroy is deferred, so the children can be walked while they are being destroyed.
            foreach (Transform shadow in ShadowPool)
                Destroy(shadow.gameObject);
        }
    }

    #region war god
    // the player of this id (the main player, when he is the war god) gets the title above his name
    public void SetPlayerTitle(uint id)
    {
        DisplayObjectPlayer player = DisplayMap.mLayerMid == null ? null : DisplayMap.mLayerMid.find_object(id) as DisplayObjectPlayer;
        if (player == null)
            return;
        // Only one title exists at a time: the last one is destroyed before the new one is made,
        // whoever wore it.
        if (ZhanShenTitle != null)
            Destroy(ZhanShenTitle);
        GameObject res = Res_ZhanShenTitle;
        // When the inspector leaves the prefab empty, it is loaded from Resources on each call.
        if (res == null)
            res = Resources.Load("ZhanShenTitle", typeof(GameObject)) as GameObject;
        ZhanShenTitle = Instantiate(res) as GameObject;
        ZhanShenTitle.name = "ZhanShenTitle(Clone)";
        ZhanShenTitle.transform.parent = player.transform;
        ZhanShenTitle.transform.localScale = Vector3.one;
        // The wearer's id is kept so the title's place can be found again by id.
        ZhanShenID = id;
        ZhanShenTitlePos(id, ZhanShenTitle.transform);
    }

    // the title sits above the player's name
    public static void ZhanShenTitlePos(uint id, Transform title)
    {
        if (title == null || DisplayMap.mLayerMid == null)
            return;
        DisplayObjectPlayer player = DisplayMap.mLayerMid.find_object(id) as DisplayObjectPlayer;
        if (player == null || player.mTextName == null)
            return;
        Vector3 name = player.mTextName.transform.localPosition;
        // The title goes 30 units above the name label in the player's space. A name at (0, 80, 0)
        // puts it at (0, 110, 0).
        title.localPosition = new Vector3(name.x, name.y + 30f, name.z);
    }
    #endregion

    #region attack effects
    public static GameObject CloneAttackEffect()
    {
        GameObject go;
        // Pooled effects that Unity has destroyed read as null and are dropped before one is
        // taken. The last entry is taken, so the removal moves nothing.
        sFreeAttackEffects.RemoveAll(e => e == null);
        if (sFreeAttackEffects.Count > 0)
        {
            go = sFreeAttackEffects[sFreeAttackEffects.Count - 1];
            sFreeAttackEffects.RemoveAt(sFreeAttackEffects.Count - 1);
        }
        else if (sInstance != null && sInstance.Res_AttackEffect != null)
        {
            // A new effect is made from the prefab only when the pool is empty.
            go = Instantiate(sInstance.Res_AttackEffect) as GameObject;
        }
        else
        {
            // what the effect prefab holds: the sprite, its renderer and the fly driver
            go = new GameObject("AttackEffect");
            go.AddComponent<MeshRenderer>().material = new Material(Shader.Find("Unlit/Transparent"));
            go.AddComponent<DisplayEffectMapFly>().mSprite = go.AddComponent<tk2dSprite>();
        }
        // A pooled effect comes back inactive, so it is switched on before its fly driver is
        // reset.
        go.SetActive(true);
        DisplayEffectMapFly fly = go.GetComponent<DisplayEffectMapFly>();
        if (fly != null && fly.mSprite != null)
            fly.Init();
        // Every lent effect is tracked, so ClearAttackEffectList can destroy it even if it never
        // comes back.
        sAttackEffects.Add(go);
        return go;
    }

    // back to the pool
    public static void DestroyAttackEffect(GameObject go)
    {
        if (go == null)
            return;
        sAttackEffects.Remove(go);
        // Idle effects wait inactive under the receiver.
        go.SetActive(false);
        if (sInstance != null)
            go.transform.parent = sInstance.transform;
        // Returning the same object twice still puts it in the pool once, so it cannot be lent to
        // two users.
        if (!sFreeAttackEffects.Contains(go))
            sFreeAttackEffects.Add(go);
    }

    public static void ClearAttackEffectList()
    {
        foreach (GameObject go in sAttackEffects)
        {
            if (go != null)
                Destroy(go);
        }
        foreach (GameObject go in sFreeAttackEffects)
        {
            if (go != null)
                Destroy(go);
        }
        // Destroy acts only at the end of the frame, so the lists are emptied now to keep the
        // objects from being lent in the meantime.
        sAttackEffects.Clear();
        sFreeAttackEffects.Clear();
    }
    #endregion

    #region states
    // a player under petrification shows the paralysis effect and cannot move
    public void CheckParalysis(DisplayObjectPlayer player)
    {
        if (player == null)
            return;
        bool paralysed = false;
        InterGhost ghost;
        lock (Global.mInterClient.mMap.mGhosts)
        {
            // The ghost is found by the player's mParam as a string. A player not in mGhosts
            // counts as not paralysed, and any effect on him is removed.
            if (Global.mInterClient.mMap.mGhosts.TryGetValue(player.mParam.ToString(), out ghost))
                paralysed = ghost.mStatus.ContainsKey(STATUS_PARALYSIS);
        }
        player.mPetrifaction = paralysed;
        // The effect is made once and kept while the state lasts, not made again on each check.
        if (paralysed && player.ParalysisStat == null && Res_ParalysisEffect != null)
        {
            GameObject go = Instantiate(Res_ParalysisEffect) as GameObject;
            go.transform.parent = player.transform;
            go.transform.localPosition = new Vector3(0f, 0f, -0.02f);
            go.transform.localScale = Vector3.one;
            player.ParalysisStat = go.GetComponent<tk2dSprite>();
        }
        else if (!paralysed && player.ParalysisStat != null)
        {
            Destroy(player.ParalysisStat.gameObject);
            player.ParalysisStat = null;
        }
    }

    // the buff bar shows the main player's states
    public void CheckRingBuff()
    {
        if (Buff == null || Global.mInterClient == null || Global.mInterClient.mMainCharacter == null)
            return;
        Buff.ShowBuffs(Global.mInterClient.mMainCharacter.mStatus.Keys);
    }

    // a player got on or off his mount
    public void processLaunchedMount(uint id)
    {
        if (Res_MountEffect == null || DisplayMap.mLayerMid == null)
            return;
        DisplayPixesObject player = DisplayMap.mLayerMid.find_object(id);
        if (player == null)
            return;
        GameObject go = Instantiate(Res_MountEffect) as GameObject;
        go.transform.parent = player.transform;
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;
        // The puff removes itself after 1 second.
        Destroy(go, 1f);
    }
    #endregion

    // the joystick moved: stop picking up items
    public void StopPicking()
    {
        DisplayMap.mIsPickUpItem = (int)PickUpItemType.None;
        DisplayMap.mPickUpItemID = 0;
        XmlDataParse.BeginPickUp = false;
    }
}
