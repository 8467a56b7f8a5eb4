// Codes of the network dispatcher: GameMsgReceive puts them into Msgparam.msgType and sends the
// message to UIMsgReceive.interToui; UIMsgReceive.Update switches on them. They live in a range of their
// own (0x6000...), apart from uiToui's UIMessage numbers; the few that are sent to uiToui instead hold
// the UIMessage number of the panel they open.
public static class StateCode
{
    // message codes (one case each in UIMsgReceive.Update)
    public const int CLIENT_CLOSED = 0x6000; // 服务器关闭
    public const int OPEN_CONNECTION = 0x6001; // 打开连接
    public const int OPEN_CONNECTION_ERROR = 0x6002; // 连接服务器失败
    public const int CONNECTION_ERROR = 0x6003; // 连接服务器失败
    public const int DELETE_CHARACTER = 0x6004; // 删除角色
    public const int CREATE_CHARACTER = 0x6005; // 创建角色
    public const int RETURN_NET_LOST = 0x6006;
    public const int ENTER_GAME = 0x6007; // 进入游戏
    public const int CHINA_LIMIT = 0x6008; // 防沉迷系统限制
    public const int VIP_RECEIVE_PARAM = 0x6009; // VIP接收数据
    public const int VIP_RECEIVE_STAMP = 0x600A; // VIP 接收时间
    public const int VIP_RECEIVE_DRAW = 0x600B; // VIP 领取
    public const int VIP_ONLINE = 0x600C; // VIP在线
    public const int P_RANKPERSONALONLINE = 0x600D;
    public const int RANKLIST = 0x600E;
    public const int FRIENDSLIST = 0x600F;
    public const int TEAMINFO = 0x6010;
    public const int TEAMSTA = 0x6011;
    public const int TEAMREQ = 0x6012;
    public const int TEAMINVITE = 0x6013;
    public const int RETURN_GUILD_LIST = 0x6014;
    public const int REFRESH_GUILD_LIST = 0x6015;
    public const int GET_GUILD_DATA = 0x6016;
    public const int GET_MY_GUILD_DATA = 0x6017;
    public const int GET_GUILDMEMBER_LIST = 0x6018;
    public const int BUY_NPC_SHOP = 0x6019; // 商店
    public const int RETURN_GUILD_DATA = 0x601A; // 刷新商店购买物品
    public const int CHAT_GUILD = 0x601B;
    public const int CHAT_NORMAL = 0x601C;
    public const int CHAT_TEAM = 0x601D;
    public const int CHAT_WORLD = 0x601E;
    public const int CHAT_PRIVATE = 0x601F;
    public const int SYSTEM_MSG = 0x6020;
    public const int HEARSAY_MSG = 0x6021;
    public const int EXP_UPDATE = 0x6022; // 经验更新
    public const int BOTTOM_SHORTCUT_UPDATE = 0x6023;
    public const int MONEY_UPDATE = 0x6024;
    public const int RETURN_ACTIVITY_STARTED = 0x6025; // 活动
    public const int REFLASH_ACTIVITY = 0x6026;
    public const int UPDATE_XUEYUFB = 0x6027;
    public const int RETURN_XUEYUFB_RES = 0x6028;
    public const int DELSKILL_EFFECT = 0x6029;
    public const int RETURN_INTENSIFYITEM_ADDLEVEL_INFO = 0x602A;
    public const int ICON_TASK = 0x602B; // 添加单个到任务列表
    public const int XUEYUFB_AUTO_CHUIQU = 0x602C; // 血玉副本自动消灭魔物
    public const int PRODUCEMONSTERPIXE = 0x602D; // copy副本
    public const int INTENSIFY_SUCCESS = 0x602E; // 提成成功
    public const int UPGRADE_SHENSHIE = 0x602F;
    public const int UPDATA_CHANGPAN = 0x6030; // 竞技场排行榜
    public const int ITEM_ADD = 0x6031; // 物品添加
    public const int RETURN_MAINPOWER = 0x6032; // 主角战斗力
    public const int UPDATE_MAINPOWER = 0x6033;
    public const int IconDataLoaded = 0x6034;
    public const int ICON_SLOTADD = 0x6035;
    public const int WASH_RESULE = 0x6036; // 洗练结果
    public const int TRADE_INVITE = 0x6037; // 有玩家邀请加入交易
    public const int RESPOND_TRADE = 0x6038; // 交易响应对方后的双方反馈
    public const int BUY_NPC_REPAIR = 0x6039; // 装备修理
    public const int PLAYER_INFO = 0x603A; // 获得玩家信息
    public const int NPC_TALK = 0x603B; // NPC对话
    public const int PLAYERTALK = 0x603C; // 其他玩家对话
    public const int ICON = 0x603D;
    public const int RETURN_SENDLINGPAI = 0x603E;
    public const int DEL_FBCOUNT_CLOSE = 0x603F;
    public const int RETURN_FBCOUNT_TIME = 0x6040;
    public const int RETURN_BLACKBOARD = 0x6041; // 黑板
    public const int AWARD_BOX_ROLL = 0x6042; // 转盘系统
    public const int AWARD_BOX = 0x6043;
    public const int RETURN_LOCALBOX_INFO = 0x6044;
    public const int PreLoadAddRes = 0x6045;
    public const int RETURN_SENDNAMES = 0x6046;
    public const int ACTIVITYLEVEL_CHANGE = 0x6047;
    public const int NEWFUNCTION_INFO = 0x6048;
    public const int SevenDayActivity = 0x6049; // 添加7天
    public const int CHATSHOPINFO = 0x604A; // 请求商品列表
    public const int GetOtherPlayerItem = 0x604B; // 获得联系他人合成的道具
    public const int GetChatItem = 0x604C; // 获取物品
    public const int GetChatAchieve = 0x604D;
    public const int GetChatWnd = 0x604E;
    public const int GetChatPet = 0x604F;
    public const int GetChatMSG = 0x6050;
    public const int RETURN_EMAIL_PAGELIST = 0x6051; // 获得服务器的邮件
    public const int RETURN_EMAIL_CONTENT = 0x6052; // 获得服务器邮件的内容
    public const int RECIEVE_SERVEREMAIL_CONTENT = 0x6053; // 得到指定邮件的内容
    public const int RECVIE_SERVEREMAIL_MARK = 0x6054;
    public const int DELETE_EMAIL_MARK = 0x6055; // 删除服务器的邮件
    public const int RETURN_EMAIL_ATTACHMENT = 0x6056; // 领取服务器的邮件
    public const int MONSTER_TALK = 0x6057; // 怪物会话
    public const int UPDATE_MOUNT = 0x6058; // 发送坐骑之后的返回消息
    public const int SYNC_NPC = 0x6059;
    public const int ZHUANSHENG_SUCCESS = 0x605A;
    public const int ACTIVITY_CHANGE = 0x605B;
    public const int SkillDegreeUpdate = 0x605C;
    public const int OFFLINE_TIPS = 0x605F; // 离线挂机的经验待领 (左上角的离线提示)

    // sent to uiToui
    public const int LOGIN_PANEL = (int)UIMessage.LOGINPANEL_OPEN;
    public const int SELECTCHAR_PANEL = (int)UIMessage.SELECTCHARACTERPANEL_OPEN;
    public const int UPTODATE_GAMEANIIMATOR = 0x605D;
    public const int EMAIL_Notices = 0x605E;
    public const int REBORN_INFO = 0x6090;      // 转生信息变了 (转生使者面板的 RebirthPanel)

    // result codes the server answers (100 = done; the 101-105 login failures are written as numbers)
    public const int SUCCESS = 100;
    public const int TOKEN_ER = 100;          // authentication answered: list the characters
    public const int INVALID_CHARACTERS = 101; // CreateCharacter.FailCreate: 101/104 illegal name
    public const int MSG_ALREADY_EXISTS = 103; // name taken
    public const int FULL_SERVER_ERROE = 106;
    public const int EMAIL_NotRead = 0;         // mail "istate"

    // DisplayMap.mConnectState values
    public const int Server_Status0 = 0;
    public const int Server_Status5 = 5;

    // DisplayMap.mMallState of the guild shop
    public const int Mall_Meterial = 2;

    // chat channel types of ChatMessage.FreshRecieveMessage / Chat.GetResMsg
    public const int CHAT_Private = 0;
    public const int CHAT_Normal = 1;
    public const int CHAT_Team = 2;
    public const int CHAT_Guild = 3;
    public const int CHAT_World = 4;
    public const int CHAT_achieve = 5;       // horn
}
