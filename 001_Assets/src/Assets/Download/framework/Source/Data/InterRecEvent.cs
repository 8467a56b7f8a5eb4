/// <summary>
/// Message codes. Most are block * 256 + index, so the high byte names the area: 0xf00 is 15 * 256
/// = 3840 and 0x1000 is 16 * 256 = 4096. No two codes here are equal; keep it so when adding one.
/// Map, animation, task, NPC, activity and equipment codes start at 32768 (128 * 256) and go up by
/// 256 per area.
/// </summary>
public class InterRecEvent
{	
    //---------- 连接相关消息 ----------//
    /**连接服务器*/
    public const int CONNECT = 0;
    /**AUTHORZ消息*/
    public const int AUTHENTICATED = 1;
    /**服务端列角色*/
    public const int LIST_CHARACTER = 2;
    /**进入游戏*/
    public const int ENTER_GAME = 3;
    /**加载角色*/
    public const int CHARACTER_LOAD = 4;
    /**删除角色*/
    public const int CHARACTER_DELETE = 5;
    /**创建角色*/
    public const int CHARACTER_CREATE = 6;
    /**断开*/
    public const int DISCONNECT = 7;
    #region 组队 const 256
    /// <summary>
    /// 组队属性变化
    /// </summary>
    public const int GROUP_INFO_CHANGE = 256;
    /// <summary>
    /// 组队状态变化
    /// </summary>
    public const int GROUP_INFO_STATE = 257;
    /// <summary>
    /// 队员申请加入队长的组队
    /// </summary>
    public const int JOIN_GROUP_TO_LEADER = 258;
    /// <summary>
    /// 队长发出组队邀请
    /// </summary>
    public const int INVITE_GROUP_TO_MEMBER = 259;
    #endregion
    /// <summary>
    /// 好友和黑名单处理
    /// </summary>
    public const int LIST_RES_FRIEND_FRESH = 512;
    /**角色属性变化*/
    public const int UPDATE_ROLEDATE = 768;//
    /**角色属性变化*/
    public const int UPDATE_ATTRIBUTE = 769;

    /**物品变化*/
    public const int ITEM_CHANGE = 1024;

    //-卷轴传送。
    //-服务端通知客户端立刻传送。
    public const int FIND_ROAD_GOTO = 2048;
    /// <summary>
    /// 强化可以提升最大级.
    /// </summary>
    public const int FAST_STRENGTHEN = 34055;
    /// <summary>
    /// 请求工会列表
    /// </summary>
    public const int LIST_GUILD = 1536;

    /// <summary>
    /// Guild codes fill block 6 (6 * 256 = 1536), from 1536 to 1540.
    /// </summary>
    public const int GET_GUILD_INFO = 1537;

    public const int LIST_GUILD_MEMBER = 1538;

    public const int GUILD_INFO = 1539;

    public const int GUILD_LEVEL = 1540;

    /// <summary>
    /// Guild shop and treasure codes share block 8 with FIND_ROAD_GOTO (2048). They run 2049 to
    /// 2057 and then 2064, with LIST_CHART_INFO at 2050 between them.
    /// </summary>
    public const int NOTIFY_GUILD_SHOP = 2049;
    public const int NOTIFY_GUILD_SHOP_UPDATE = 2051;
    public const int TREASURE_DEPOT_UPDATE = 2052;
    public const int TREASURE_FIND_NEWS = 2053;
    public const int TREASURE_CHANGE = 2054;
    public const int TREASURE_SECRET_PARAM = 2055;
    public const int TREASURE_SECRET_RESULT = 2056;
    public const int TREASURE_SECRET_TYPE = 2057;
    /// <summary>
    /// 2064 is 0x810, the step after 0x809 (2057) in hex-style numbering; 2058 to 2063 are not
    /// assigned in this class.
    /// </summary>
    public const int GUILD_SHOP_UPDATE = 2064;
    public const int LIST_CHART_INFO = 2050;

    /// <summary>
    /// VIP codes use block 7: 7 * 256 = 1792, up to 1796.
    /// </summary>
    public const int NOTIFY_VIP_INFO = 1792;
    public const int NOTIFY_IF_VIP = 1793;
    public const int NOTIFY_VIPDRAW_STATUS = 1794;
    public const int NOTIFY_HAVE_VIP_PROPS = 1795;
    public const int NOTIFY_VIP_CHANGE = 1796;
    
    /// <summary>
    /// Block 5: 5 * 256 = 1280.
    /// </summary>
    public const int NEW_FUNCTION = 1280;//功能开启

    /// <summary>
    /// Shares block 4 with ITEM_CHANGE (1024). This is not the same value as
    /// GarteRelEvent.DATALOADOK, which is 4 * 4096 + 1 = 16385.
    /// </summary>
    public const int DATA_LOAD_OK = 1025; //加载离线数据(玩家属性，物品，技能等)完成

    /// <summary>
    /// Third code in block 4, after 1024 and 1025.
    /// </summary>
    public const int SLOT_ADD = 1026;//增加技能槽

    //---------- 聊天相关消息 ----------//
    /**世界聊天*/
    public const int WORLD_CHAT = 3072;
    /**私聊*/
    public const int PRIVATE_CHAT = 3073;
    /**普通聊天*/
    public const int COMMON_CHAT = 3074;
    /**队伍聊天*/
    public const int TEAM_CHAT = 3075;
    /**帮派聊天*/
    public const int GUILD_CHAT = 3076;
    /**喇叭聊天*/
    public const int BUGLE_CHAT = 3077;
    /// <summary>
    /// 警告通知
    /// </summary>
    public const int ALERT_NOTIFY = 3078;
    /// <summary>
    /// 系统聊天
    /// </summary>
    public const int SYSTEM_CHAT = 3079;
    /// <summary>
    /// 系统提示
    /// </summary>
    public const int TIPS_CHAT = 3080;
    /// <summary>
    /// 金币喇叭
    /// </summary>
    public const int MONEY_MESS = 3081;

    /// <summary>
    /// 技能激活表
    /// </summary>
    public const int SKILLACTIVE = 3088;

    //---------- 任务对话消息 ----------//
    /**NPC对话*/
    public const int NPC_TALKWINDOW = 3328;
    /// <summary>
    /// 物品任务对话
    /// </summary>
    public const int ITEM_TALK = 3329;
    /// <summary>
    /// 玩家任务对话
    /// </summary>
    public const int PLAYER_TALK = 3330;

    //---------- 装备提升消息 ----------//
    /// <summary>
    /// 宝石自动合成
    /// </summary>
    public const int COMPOUNDGEMSUCEFF = 34048;
    /// <summary>
    /// 宝石抛光
    /// </summary>
    public const int POLISHEDRESULT = 34049;
    /// <summary>
    /// 玉质强化所需的元宝
    /// </summary>
    public const int NOGOLD = 34051;
    /// <summary>
    /// 刷新强化等级
    /// </summary>
    public const int REFRESHEQUIPINT = 34052;
    /// <summary>
    /// 天工鉴定获得的通知
    /// </summary>
    public const int UPDATEQUIPINFO = 34053;
    /// <summary>
    /// 洗炼数据
    /// </summary>
    public const int NOTIFYWASH = 34054;
    /// <summary>
    /// 开启操作面板
    /// </summary>
    public const int OPENGUIPANEL = 0xf00;
    /// <summary>
    /// 活动信息提示
    /// </summary>
    public const int ACTIVITY = 0x1000;
    /// <summary>
    /// 活动状态通知
    /// </summary>
    public const int ACTIVITYFLAG = 0x1001;
    /// <summary>
    /// 活动倒计时
    /// </summary>
    public const int COUNTDOWN = 0x1002;
    /// <summary>
    /// 展示物品奖励面板
    /// </summary>
    public const int SHOWGIFTLIST = 0x1003;
    /// <summary>
    /// 道具信息
    /// </summary>
    public const int ITEMDESP = 0x1004;
    /// <summary>
    /// 焦点数据
    /// </summary>
    public const int HIGHFOCUS = 0x1005;

    //----------地图相关消息--------//
    /**进入地图*/
    public const int MAP_ENTER = 32768;
    /**角色相遇*/
    public const int MAP_MEET = 32769;
    /// <summary>
    /// Map codes run from 0x8000 upward; 32770 is 0x8002.
    /// </summary>
    public const int MAP_SAFEAREA = 32770;
    /// <summary>
    /// MAP_BYE (32772) and MAP_LEAVE (32773) below carry the same description; only their values
    /// tell them apart.
    /// </summary>
    public const int MAP_CONN = 32771;
    /**角色离开*/
    public const int MAP_BYE = 32772;
    /**角色离开*/
    public const int MAP_LEAVE = 32773;
    /// <summary>
    /// 副本倒计时.
    /// </summary>
    public const int FB_COUNT_DOWN = 32774;
    /// <summary>
    /// 回调黑板公告消息
    /// </summary>
    public const int Call_BLACK_BOARD_NOTIFY = 32775;

    /// <summary>
    /// Last map code, 0x8008; the animation block starts at 33024 (0x8100).
    /// </summary>
    public const int ZHUANSHENGSUCCESS = 32776;

    //---------- 角色动画相关消息 ----------//
    /// <summary>
    /// 走路
    /// </summary>
    public const int PLAYER_WALK = 33024;
    /// <summary>
    /// 跑步
    /// </summary>
    public const int PLAYER_RUN = 33025;
    /// <summary>
    /// 攻击
    /// </summary>
    public const int PLAYER_ATTACK = 33026;
    /// <summary>
    /// 角色跑速反馈
    /// </summary>
    public const int PLAYER_RUN_RES = 33027;
    /// <summary>
    /// 慢速行走.
    /// </summary>
    public const int PLAYER_SLOW_WALK = 33028;
    /// <summary>
    /// 行走到终点
    /// </summary>
    public const int PLAYER_GOTO_END = 33029;
    /// <summary>
    /// 死亡
    /// </summary>
    public const int PLAYER_DIE = 33030;
    /// <summary>
    /// 生命魔法值变化
    /// </summary>
    public const int HPMP_CHANGE = 33031;
    /// <summary>
    /// 角色转向协议
    /// </summary>
    public const int PLAYER_TURN = 33032;
    /// <summary>
    /// 香蕉冰发射协议
    /// </summary>
    public const int PLAY_EFFECT = 33033;
    /// <summary>
    /// 头衔消息
    /// </summary>
    public const int PLAYER_TITLE = 33040;
    /// <summary>
    /// 玩家气血小于20%.
    /// </summary>
    public const int PLAYER_INJURY = 33041;
    /// <summary>
    /// 玩家buff状态.
    /// </summary>
    public const int PLAYER_BUFF = 33042;
    /// <summary>
    ///复活通知
    /// </summary>
    public const int RELIVE_NOTIFY = 33043;

    /// <summary>
    /// 33044 is 0x8114. After PLAY_EFFECT (33033, 0x8109) the codes jump to 0x8110, so 33034 to
    /// 33039 are not assigned in this class.
    /// </summary>
    public const int PLAYER_CHANGE = 33044;
    /// <summary>
    /// 玩家ＰＫ状态通知
    /// </summary>
    public const int PKSTATE_CHANGE = 33045;
    /// <summary>
    /// 玩家ＰＫ状态通知
    /// </summary>
    public const int ATTACK_MODE_RES = 33046;
    /// <summary>
    /// 技能信息
    /// </summary>
    public const int USESKILL_EX = 33047;

    /// <summary>
    /// 随机技能
    /// </summary>
    public const int RSE_SKILL = 33048;

    /// <summary>
    /// 名称通知
    /// </summary>
    public const int NAME_ADD = 33049;

    /// <summary>
    /// NPC名称改变
    /// </summary>
    public const int NPC_NAME_CHANGE = 33050;

    /// <summary>
    /// 宠物死亡
    /// </summary>
    public const int SLAVE_DIE = 33051;

    //---------- 任务相关消息 ----------//
    /// <summary>
    /// 任务描述信息
    /// </summary>
    public const int TASK_DESP = 33280;
    /// <summary>
    /// 任务状态改变
    /// </summary>
    public const int TASK_CHANGE = 33281;
    /// <summary>
    /// 任务强制异动.
    /// </summary>
    public const int TASK_FARCE_MOVE = 33282;
    /// <summary>
    /// NPC头上特殊状态
    /// </summary>
    public const int NPC_SHOW_FLAGS = 33283;

    //---------- npc相关消息 ----------//
    /**NPC说话*/
    public const int NPC_TALK = 33536;

    //---------- 小飞鸿定制活动协议范围. ----------//
    /// <summary>
    /// 邀请玩家对话.
    /// </summary>
    public const int XFHD_ACTIVITY_GET_CONTENT = 33792;
    /// <summary>
    /// 获得玩家的名字.
    /// </summary>
    public const int XFHD_ACTIVITY_GET_TITLE = 33793;
    
    //---------- 热斗三国交易相关 ----------//
    /// <summary>
    /// 申请交易
    /// </summary>
    public const int TRADE_INVITE = 10 * 256;
    /// <summary>
    /// 交易信息
    /// </summary>
    public const int TRADE_INFO = 10 * 256 + 1;
    /// <summary>
    /// 玩家信息通知
    /// </summary>
    public const int INFO_PLAYER = 14 * 256;
    /// <summary>
    /// npc购物
    /// </summary>
    public const int NPCSHOP = 11 * 256;
    /**打开NPC商店面板*/
    public const int OPENNPCSHOP = 11 * 256 + 1;
    //---------- 热斗三国交易相关 over ----------//

    //---------- 侠影红尘活动相关 ---------//
    /// <summary>
    /// 活动等级信息
    /// </summary>
    public const int ACTIVITY_LEVEL = 9 * 256;
    /// <summary>
    /// 每日登录奖励弹窗
    /// </summary>
    public const int EVERY_DAY_WINDOWN = 17 * 256;
    /// <summary>
    /// 会话关闭，用于断线重连
    /// </summary>
    public const int SESSION_CLOSED = 18 * 256;
    /// <summary>
    /// 防沉迷公告
    /// </summary>
    public const int CHINALIMIT = 19 * 256;
    /// <summary>
    /// 玩家地图位置信息
    /// </summary>
    public const int MAIPLAYER_POSITION = 20 * 256;

    //---------- 侠影红尘活动相关 end---------//

    //----------聊天相关-----------
    public const int CHAT_RES_NORMAL = 21 * 256;
    /// <summary>
    /// Chat replies are block 21: 21 * 256 = 5376 for CHAT_RES_NORMAL, then 5377 to 5381. They are
    /// separate from the chat codes 3072 to 3081.
    /// </summary>
    public const int CHAT_RES_WORLD = 21 * 256 + 1;
    public const int CHAT_RES_GROUP = 21 * 256 + 2;
    public const int CHAT_RES_GUILD = 21 * 256 + 3;
    public const int CHAT_RES_PRIVATE = 21 * 256 + 4;
    public const int CHAT_RES_TRUMPET = 21 * 256 + 5;
    //---------- 邮件相关协议 ----------//
    /// <summary>
    /// 得到所有邮件的标头信息.
    /// </summary>
    public const int GETALLEMAIL = 22 * 256;
    /// <summary>
    /// 得到邮件内容.
    /// </summary>
    public const int GETEMAILTITLE = 22 * 256 + 1;
    /// <summary>
    /// 得到邮件文本.
    /// </summary>
    public const int GETEMAILDATA = 22 * 256 + 2;
    /// <summary>
    /// 增加邮件消息.
    /// </summary>
    public const int ADDEMAIL = 22 * 256 + 3;
    /// <summary>
    /// 删除邮件消息
    /// </summary>
    public const int DELETEEMAIL = 22 * 256 + 4;
    /// <summary>
    /// 获得邮件物品消息
    /// </summary>
    public const int GETEMAILITEM = 22 * 256 + 5;
    #region 坐骑相关
    /// <summary>
    /// 操作坐骑.
    /// </summary>
    public const int OPERATORMOUNT = 0x1700;
   
    /// <summary>
    /// 更换坐骑皮肤.
    /// </summary>
    public const int MOUNTCHANGE = 0x1701;
    #endregion

    //----------vip商店相关----------
    public const int UPDATEVCOINSHOP = 0x1800;
    //----------更新技能提示数量----------
    public const int UPDATESKILLTIPS = 0x1900;
}
