namespace InterMsg
{
	// Message ids of InterClient's protocol, shared with the server stand-in.
	// Requests (CM_, client -> server) are numbered in blocks of 16 by topic
	// (0x31x0 chat, 0x32x0 moving and fighting, 0x34x0 npc, 0x38x0 group, 0x3Bx0 misc,
	// 16259.. later additions); only the ids no piece wrote before, and those the server stand-in
	// answers, are named here. A server message (SM_) that answers or follows a request takes the
	// request's id + 1 (+ 2 ...); messages are read by InterClient.ParseMsg. processRecv parses a
	// message only when more than its 2-byte id is left, so every server message carries a payload.
	public enum MessageType
	{
		// ---- client -> server ----
		CM_AUTHENTICATE = 12288,        // 0x3000
		/// <summary>
		/// The requests sit 16 apart, so each has up to 15 ids after it for its answers.
		/// ListCharacter 12304 is answered by 12305, and the next request starts at 12320.
		/// </summary>
		CM_LIST_CHARACTER = 12304,      // 0x3010
		CM_CREATE_CHARACTER = 12320,    // 0x3020
		CM_DELETE_CHARACTER = 12336,    // 0x3030
		/// <summary>
		/// EnterGame's block also carries the messages sent on entering, from SM_ENTER_GAME 12353
		/// to SM_SYNC_NPC 12365 (0x3041 .. 0x304D). A new one there must stay below 12368 (0x3050),
		/// where the block of 16 ends.
		/// </summary>
		CM_ENTER_GAME = 12352,          // 0x3040: string character name
		CM_NORMAL_CHAT = 12544,         // 0x3100, before PrivateChat 0x3110
		CM_WALK = 12800,                // 0x3200 Walk: int newy, int newx, uint time, int dir, int step
		/// <summary>
		/// Run carries Walk's fields in another order, with step and dir first. The two payloads
		/// cannot be written or read by one routine.
		/// </summary>
		CM_RUN = 12816,                 // 0x3210 Run: int step, int dir, int newy, int newx, uint time
		CM_TURN = 12832,                // 0x3220 Turn: int dir
		/// <summary>
		/// 13509 is 0x34C5, outside the 0x32x0 moving block. An answer to it would be 13510, not an
		/// id after Walk's 12801.
		/// </summary>
		CM_SLOW_WALK = 13509,           // SlowWalk: as Walk (the path finder's and the joystick's steps)
		CM_PRIVATE_CHAT = 12560,        // 0x3110 PrivateChat: string target, string msg, int pos (the shown item's bag place)
		CM_GUILD_CHAT = 12576,          // 0x3120 GuildChat: string msg, int pos (so the other chats)
		CM_GROUP_CHAT = 12592,          // 0x3130 GroupChat
		CM_HORN_CHAT = 12624,           // 0x3150 HornChat
		CM_WORLD_CHAT = 12640,          // 0x3160 WorldChat
		CM_RELIVE = 12912,              // 0x3270 Relive: int type (100 in town, 101 where he fell), int cost
		CM_CHANGE_ATTACK_MODE = 13056,  // 0x3300 ChangeAttackMode: int mode (AttackMode 100-105)
		/// <summary>
		/// 16273 is RebornUpdate 16272 + 1. That is why RebornUpdate's answer skips to + 2.
		/// </summary>
		CM_FLY = 16273,                 // Fly: string map, int x, int y, int level, string npc, int type
		CM_PICK_UP = 12864,             // 0x3240 PickUp: uint id of the item lying on the map
		CM_COLLECT_PLANT = 12976,       // 0x32B0 CollectPlant: uint id of the plant
		CM_USE_SKILL = 12880,           // 0x3250 UseSkill: int skill, int x, int y, uint target, int tag, uint time, int auto
		CM_NPC_TALK = 13312,            // 0x3400 NpcTalk: uint npc id, string param
		/// <summary>
		/// NpcTalk, IconTalk and PlayerTalk sit 4 apart, not 16, so each has only + 1 .. + 3 for
		/// its answers. IconTalk's + 3 is SM_TREASURE_DIG 13319, and an answer at + 4 would take
		/// PlayerTalk's id 13320.
		/// </summary>
		CM_ICON_TALK = 13316,           // 0x3404 IconTalk: string script (npc name), string map, string param
		CM_PLAYER_TALK = 13320,         // 0x3408
		CM_ITEM_TALK = 13920,           // ItemTalk: int item id, int seed, string param
		CM_SERVER_SCRIPT = 15200,       // ServerScript: string script
		CM_FRESH_GIFT = 15216,          // FreshGift: the gifts taken on the web (a CD key) into the bag
		CM_GET_ITEM_DESP = 13968,       // GetItemDesp
		CM_GROUP_KICK_MEMBER = 14448,   // 0x3870, after GroupSetLeader 0x3860
		CM_FRIEND_CHANGE = 14592,       // 0x3900 FriendChange: string name, int title (100 friend, 50 enemy, 20 black list, -1 delete)
		CM_FRIEND_FRESH = 14608,        // 0x3910 FriendFresh
		CM_GET_CHART_INFO = 15184,      // GetChartInfo: int chart (Ranking.QYRANK ...), int page
		CM_INFO_PLAYER = 12944,         // InfoPlayer: string player
		// the team (InterClient: CreateGroup ... GroupKickMember; FastTeam invites)
		CM_CREATE_GROUP = 14336,        // int flags
		CM_LEAVE_GROUP = 14352,
		CM_JOIN_GROUP = 14368,          // int group id: asks the team's leader
		CM_AGREE_JOIN_GROUP = 14384,    // string player (who asked)
		CM_AGREE_INVITE_GROUP = 14416,  // string leader, int group id
		CM_GROUP_SET_LEADER = 14432,    // string player
		CM_FAST_TEAM = 16371,           // string player: invites him (a team is made first if there is none)
		CM_PING = 15120,                // Ping
		// the trade (InterClient: TradeInvite ... TradeAddItem; answered with SM_TRADE to both sides)
		CM_TRADE_INVITE = 13568,        // string player: asks him
		CM_AGREE_TRADE_INVITE = 13584,  // string inviter: the trade opens
		CM_CLOSE_TRADE = 13600,         // ends it, what was put in goes back
		CM_TRADE_SUBMIT = 13616,        // this side agrees; when both have, the goods change hands
		CM_TRADE_ADD_GAME_MONEY = 13632,        // int gold added (taken from the bag's gold until the trade ends)
		CM_TRADE_ADD_VCOIN = 13664,     // int 元宝 added (so)
		CM_TRADE_ADD_ITEM = 13728,      // int bag place, int type id
		// the guild (InterClient; answered with SM_GUILD_* and SM_MY_GUILD, a refusal with SM_SYSTEM_MSG's tip)
		CM_LIST_GUILD = 14080,          // ListGuild: int page
		CM_GET_GUILD_INFO = 14096,      // GetGuildInfo: string guild, int flags
		CM_CREATE_GUILD = 14112,        // CreateGuild: string guild, int flags
		CM_JOIN_GUILD = 14128,          // JoinGuild: string guild, int flags
		CM_SET_GUILD_INFO = 14144,      // SetGuildInfo: string guild, string desp, string notice
		CM_LIST_GUILD_MEMBER = 14160,   // ListGuildMember: string guild, int list (101 the members, 100 the applicants)
		CM_CHANGE_GUILD_MEMBER_TITLE = 14208,   // ChangeGuildMemberTitle: string guild, string member, int dir (1 up, 0 down / out, 1000 / 200 hand over)
		CM_LEAVE_GUILD = 14256,         // LeaveGuild
		/// <summary>
		/// From 16259 on, the ids are not on 16 boundaries and are packed one after another. A
		/// request there has only the ids up to the next named one for its answers.
		/// </summary>
		CM_DONATE = 16259,              // Donate: int type (StorageType: gold, 元宝, 元宝)
		CM_CHANGE_GUILD_SET = 16387,    // ChangeGuildSet: string guild, uint auto-approve
		CM_REQ_GUILD_SHOP = 16337,      // ReqGuildShop: int page
		CM_GUILD_BUY = 16341,           // GuildBuy: int page, int index (the goods' pos), int num: paid with the member's contribution
		/// <summary>
		/// The mail's requests take every second id (16363, 16365, 16367, 16369), with each one's
		/// single answer in between (16364 ... 16370). FastTeam follows at 16371, so no mail
		/// request has room for a second answer.
		/// </summary>
		CM_OPEN_MAIL = 16363,           // OpenMail: the mailbox's list
		CM_GET_MAIL_TITLE = 16365,      // GetMailTitle: int index
		CM_GET_MAIL_DATA = 16367,       // GetMailData: int index (the mail is read)
		CM_GET_MAIL_ITEM = 16369,       // GetMailItem: int index (its attachment into the bag)
		CM_SHOW_PANEL = 16388,          // after ChangeGuildSet 16387
		// shops (InterClient: VcoinShopList, NpcShop, NpcBuy)
		CM_VCOIN_SHOP_LIST = 13200,     // int shop_id (the page), int flags
		CM_NPC_SHOP = 13328,            // uint npc id, int page
		CM_NPC_REPAIR = 13344,          // uint npc id, int pos, int type_id, int flags (4: all the worn and bag items)
		CM_NPC_BUY = 13360,             // uint npc id, int page, int pos, int good_id, int type_id, int num
		CM_GET_MOUNT_DESP = 16378,      // GetMountDesp: int mount type
		/// <summary>
		/// Its answer SM_SKILL_DESP 16386 fills the only id before ChangeGuildSet 16387.
		/// </summary>
		CM_GET_SKILL_DESP = 16385,      // GetSkillDesp: int skill id, int level (0: the character's)
		CM_GET_VIP_INFO = 16262,        // GetVipinfo: int the character's vip level
		CM_BUY_VIP = 16269,             // ReqToBuyVip: int type (0 the 元宝 card)
		/// <summary>
		/// Its + 1, 16272, is RebornUpdate's request. The draw is answered with SM_VIP_DRAW 16264,
		/// GetVipinfo's + 2.
		/// </summary>
		CM_VIP_DRAW = 16271,            // ReqToDraw: int x3 (0): the daily VIP reward
		CM_REBORN_ATTRIBUTE = 16265,    // RebornAttributeChange: int type (101 spread, 100 clear), int x9 the additions
		CM_REBORN_UPDATE = 16272,       // RebornUpdate: int type (201), int times (0 reborn, n buy the n-th gift rebirth)
		// the forge (神农坊)
		CM_EQUIP_PRAYER_UPGRADE = 13497, // EquipPrayerUpgrade: int equipment position, int type (0 refine, 1 祈灵, 2 keep)
		CM_UPGRADE_EQUIP = 14864,       // UpgradeEquip: int equipment position, int stone position, int type (0 next level's data, 1 strengthen, 2 current data)
		CM_GEM_FUSION = 14866,          // DoGemStoneFusion: int x4 positions of the fused, int centre, int lucky item, int lucky item to buy
		CM_GEM_INLAY = 14868,           // DoGemStoneInlay: int x4 positions of the gems (or type ids), int equipment position
		CM_EXTRACT_UPGRADE_STONE = 16384, // ExtractUpgradeStone: int equipment position, int lucky item position, int type to buy
		CM_GET_GIFT = 16389,
		// the HUD: UpdateChinaLimit, sent once the game is entered (UIMsgReceive, ENTER_GAME)
		CM_UPDATE_CHINA_LIMIT = 15152,  // string id card, string name, int type (Global.isChild)
		// the bag, the worn equipment and the depots (InterClient; answered with SM_ITEM_ADD / SM_ITEM_REMOVE / SM_MONEY_UPDATE)
		CM_GET_FROM_TREASURES_DEPOT = 13456,    // int count (0 all)
		CM_RECOVER_TREASURES_EQUIPMENT = 13461,
		CM_NPC_SELL = 13376,            // uint npc id, int pos, int type_id
		CM_BAG_USE_ITEM = 13824,        // int pos, int type_id, int count, int tag
		CM_UNDRESS_ITEM = 13840,        // int pos (worn)
		CM_ITEM_POSITION_EXCHANGE = 13856,  // int from, int to
		CM_DROP_ITEM = 13872,           // int pos, int type_id
		CM_DESTORY_ITEM = 13888,        // int pos, int type_id
		CM_SORT_ITEM = 13904,           // int flags: 2 bag, 1 depot, 3 treasure depot
		CM_ADD_DEPOT_SLOT = 15104,      // int count
		CM_DIVIDE_ITEM = 16360,         // int pos, int count
		/// <summary>
		/// No count is written, so the positions are read until the payload runs out. A field put
		/// after them would be taken for a position.
		/// </summary>
		CM_BATCH_NPC_SELL = 16383,      // uint npc id, int pos ... (to the end)

		// ---- server -> client ----
		// login (payloads: InterPayload; result codes: InterResult)
		SM_AUTHENTICATE = 12289,        // int result, string session id
		SM_SESSION_CLOSED = 12290,      // string reason: the server ends the session (account signed in elsewhere)
		SM_LIST_CHARACTER = 12305,      // int count, count x InterPayload.Char
		SM_CREATE_CHARACTER = 12321,    // int result, InterPayload.Char (the new character, or the name asked for)
		SM_DELETE_CHARACTER = 12337,    // int result, string name
		SM_ENTER_GAME = 12353,          // int result; sent after the messages below when the game is entered
		SM_MAIN_CHARACTER = 12354,      // InterPayload.MainCharacter
		SM_MAP_ENTER = 12355,           // InterPayload.Map
		SM_ITEM_LIST = 12356,           // int count, count x InterPayload.Item: the main character's bag and worn items
		SM_SKILL_LIST = 12357,          // int count, count x InterPayload.Skill
		SM_SKILL_ACTIVE = 12363,        // after SM_SKILL_LIST in the game (a level reached teaches a skill): int skill type,
		                                // int isactive (0: just activated, its toast shows: ChatMessage.GetSkillActive)
		SM_EXP_UPDATE = 12364,          // in the game, exp gained: int the gain, uint exp, uint next level's exp, int level
		// chat (InterClient.Chat): a line relayed to the players the channel reaches (X_CHAT + 1), and the
		// sender's own line back to the sender (X_CHAT + 2)
		SM_NORMAL_CHAT = 12545,         // NormalChat + 1: string name, string msg, int vipflag
		SM_NORMAL_CHAT_SENT = 12546,    // NormalChat + 2: string msg
		SM_PRIVATE_CHAT = 12561,        // PrivateChat + 1: as SM_NORMAL_CHAT
		SM_PRIVATE_CHAT_SENT = 12562,   // PrivateChat + 2: string target, string msg
		SM_GUILD_CHAT = 12577,
		SM_GUILD_CHAT_SENT = 12578,
		SM_GROUP_CHAT = 12593,
		SM_GROUP_CHAT_SENT = 12594,
		SM_HORN_CHAT = 12625,
		SM_HORN_CHAT_SENT = 12626,
		SM_WORLD_CHAT = 12641,
		SM_WORLD_CHAT_SENT = 12642,
		/// <summary>
		/// 12657 and 12658 are SM_SYSTEM_MSG's id + 1 and + 2, numbered as if they answered it.
		/// </summary>
		SM_MAIL_NEW = 12657,            // the server's notices after the system message: int index, a new mail
		SM_MAIL_DELETE = 12658,         // int index: the mail is gone (its attachment taken)
		SM_ACTIVITY_LIST = 16416,       // after entering: int count, count x int the open activities' window ids (mEnable_Window)
		/// <summary>
		/// The flag is count * 10 + state. For example 20 is count 2 and running, and 23 is count 2
		/// and ended.
		/// </summary>
		SM_ACTIVITY_FLAG = 16417,       // after SM_ACTIVITY_LIST (and when one starts or ends): int window id, int flag (count * 10 + state: 0 running, else ended)
		SM_COUNTDOWN = 16418,           // before SM_ACTIVITY_LIST: int activity id, int seconds until it is due (mCountDownTime)
		SM_GIFT_PACK = 16390,           // GetGift + 1 (and a gift pack's script, 100): int type, int stat (1 taken), string its items' names ("a,b,")
		SM_GIFT_GOT = 16391,            // GetGift + 2: int window, int xx, int yy, string txt (the tip), string goodname
		SM_LIVENESS = 16419,            // after entering (and when it changes): int points, int points added, int points at most, string what added them ("" none)
		SM_MAIL_LIST = 16364,           // OpenMail + 1: int count, count x (int index, int istate: 0 not read, 1 read)
		SM_MAIL_TITLE = 16366,          // GetMailTitle + 1: int index, string title, string sender
		SM_MAIL_DATA = 16368,           // GetMailData + 1: int index, string content, int item (the attachment's type, 0 none)
		SM_MAIL_ITEM = 16370,           // GetMailItem + 1: int index (the attachment is in the bag)
		/// <summary>
		/// It is a server message on a request-style id, a multiple of 16 (0x3170).
		/// </summary>
		SM_SYSTEM_MSG = 12656,          // 0x3170, the chat block's end: string msg, int lv, int flags (the digits of lv
		                                // say where it shows: ChatMessage.ShowSystemMessage)
		// the map's actors (after SM_ENTER_GAME, and as they come and go)
		SM_MAP_MEET = 12358,            // InterPayload.Ghost: an actor (monster, npc, player) in sight
		SM_MAP_BYE = 12359,             // uint id: the actor left the sight (or its body went)
		SM_MAP_CHANGE = 12360,          // after SM_MAP_ENTER in the game: int x, int y of the character on the new map, int his camp there (0: none)
		SM_FBCOUNT_TIME = 12362,        // after SM_MAP_CHANGE onto or off a dungeon's map (and its time ending): int seconds left
		                                // (0: no count down), string title (the floor)
		SM_SENDNAMES = 12361,           // after the actor's SM_MAP_MEET: uint id, string name: the actor's name changed (RETURN_SENDNAMES)
		// the server's scripts (GameScripts on the stand-in)
		SM_NPC_TALK = 13313,            // NpcTalk + 1: uint npc id, int flags, int param, string title, string msg (GetTalkData's markup)
		SM_ICON_TALK = 13317,           // IconTalk + 1: string title (the script), int talkid, string msg
		SM_PLAYER_TALK = 13321,         // PlayerTalk + 1: int seed, string msg
		SM_TASK = 13314,                // NpcTalk + 2: InterPayload.Task (an empty short text removes the task)
		SM_BLACKBOARD = 13318,          // IconTalk + 2, pushed by a map's war script: string the board (empty: none; ZYZ.setData's text)
		SM_TREASURE_DIG = 13319,        // IconTalk + 3 ("TreasureDig" 1 or 10, after the prizes' places of the treasure depot): int digs
		SM_ITEM_DESP = 13969,           // GetItemDesp + 1: InterPayload.ItemDef
		SM_WALK = 12801,                // Walk + 1: uint id, int dir, int x, int y: an actor walks a step
		SM_RUN = 12817,                 // Run + 1: uint id, int dir, int x, int y: an actor runs
		SM_TURN = 12833,                // Turn + 1: uint id, int dir
		/// <summary>
		/// A skill's answers take + 1, + 2, + 3, + 4 and + 6, that is 12881, 12882, 12883, 12884
		/// and 12886.
		/// </summary>
		SM_INJURY = 12881,              // UseSkill + 1: uint srcid, int newhp, int change, int delay (ms)
		SM_DIE = 12882,                 // UseSkill + 2: uint srcid, int delay (ms)
		SM_KILLED = 12884,              // UseSkill + 4, to the killed player: string "killer?items_flag", int free relive level
		SM_RELIVE = 12913,              // Relive + 1: uint id, int hp, int x, int y: the actor stands again
		SM_ATTACK_MODE = 13057,         // ChangeAttackMode + 1: int mode kept
		SM_USE_SKILL = 12883,           // UseSkill + 3: uint owner, int skill, int x, int y, uint target: the owner strikes
		SM_SKILL_CD = 12886,            // UseSkill + 6 (a skill used): int skill, int seconds its button waits (RIGHTROTARY_SKILLCD)
		SM_WASH_RESULT = 13498,         // EquipPrayerUpgrade + 1: string the attribute refined (XiLian.WashResule's names), int its new value
		/// <summary>
		/// For example "1,2;3,4" holds two lists of two values each.
		/// </summary>
		SM_ITEM_STRONG_INFO = 14865,    // UpgradeEquip + 1: string, ";"-separated lists of ","-separated values
		// the main character's bag, worn equipment and depots (InterClient.Bag; an item added or changed: SM_ITEM_ADD)
		SM_ITEM_REMOVE = 13825,         // BagUseItem + 1: int position: the place is empty
		SM_HPMP_UPDATE = 13826,         // BagUseItem + 2: int hp, max hp, mp, max mp of the main character
		SM_GUILD_LIST = 14081,          // ListGuild + 1: int page, int count, count x InterClient.GuildRow
		SM_GUILD_INFO = 14097,          // GetGuildInfo + 1: InterClient.GuildRow, int my donation, int next level's funds, string notice, int king
		SM_MY_GUILD = 14113,            // CreateGuild + 1 (and after entering, joining, leaving, donating): string guild, int title, int auto-approve, int funds, int my donation
		SM_GUILD_SHOP = 16338,          // ReqGuildShop + 1 (after the SM_ITEM_DESP of its goods): int page, int count, count x InterPayload.Goods
		                                // (limit_param: how many the member may still buy)
		SM_GUILD_BUY = 16342,           // GuildBuy + 1 (after SM_ITEM_ADD and SM_MY_GUILD): int index, int how many he may still buy
		SM_GUILD_MEMBERS = 14161,       // ListGuildMember + 1: string guild, int list, int count, count x (string name, int level, int donation, int title, int lasttime, int reborn)
		SM_MAIN_POWER = 13827,          // BagUseItem + 3 (after wearing): int the main character's combat power
		SM_DEPOT_SLOT_ADD = 15105,      // AddDepotSlot + 1: int the depot's places bought in all
		SM_SYNC_NPC = 12365,            // after SM_ENTER_GAME: uint the 元宝 shop's npc, the one the portable shop buys from and sells to
		SM_PING = 15121,                // Ping + 1: int server time; resets the watchdog
		// friends, rankings (InterClient.Social)
		SM_FRIEND_LIST = 14609,         // FriendFresh + 1 (also after FriendChange): int count, count x InterClient.FriendFields
		SM_GROUP_INFO = 14337,          // CreateGroup + 1 (after every change of the team, to its members): int group id (0 none),
		                                // string leader, int count, count x InterClient.TeamMemberFields
		SM_GROUP_STATE = 14338,         // CreateGroup + 2 (after SM_GROUP_INFO): int count, count x InterClient.TeamStateFields
		SM_TRADE_INVITE = 13569,        // TradeInvite + 1, to the invited: string inviter
		/// <summary>
		/// Both sides get the message with "my" and "his" seen from the receiver, so one side's
		/// gold is the other's "his gold".
		/// </summary>
		SM_TRADE = 13585,               // AgreeTradeInvite + 1 (after every change, to both): string the other ("" ended), int his level,
		                                // int my gold, my 元宝, my submit, his gold, his 元宝, his submit, int count, count x InterPayload.Item (his)
		SM_GROUP_JOIN = 14369,          // JoinGroup + 1, to the leader: string player who asks to join
		SM_GROUP_INVITE = 16372,        // FastTeam + 1, to the invited: string leader, int group id
		SM_PLAYER_INFO = 12945,         // InfoPlayer + 1 (after the SM_ITEM_DESP of his items): InterPayload.Ghost, int power,
		                                // int count, count x InterPayload.Item (what he wears)
		SM_CHART_INFO = 15185,          // GetChartInfo + 1: int chart, int page, int own rank (0: not ranked), int count, count x InterClient.ChartFields
		// the main character's bag and money, changed in the game
		SM_ITEM_ADD = 13361,            // NpcBuy + 1 (and after any change): InterPayload.Item, int show_flags (the count gained, 0 silent)
		SM_MONEY_UPDATE = 13362,        // NpcBuy + 2 (and after any change): int gold, gold bound, vcoin, vcoin bound: the new amounts
		// shops
		SM_VCOIN_SHOP_LIST = 13201,     // VcoinShopList + 1: InterPayload.Shop of the 元宝 shop's npc
		SM_NPC_SHOP = 13329,            // NpcShop + 1: InterPayload.Shop
		// VIP: the end of the VIP time in seconds from entering the game (UIMsgReceive.VIPTIMELIMIT)
		SM_VIP_STAMP = 16263,           // GetVipinfo + 1: int the end (VIP_RECEIVE_STAMP)
		SM_VIP_DRAW = 16264,            // GetVipinfo + 2 (and ReqToDraw's answer): int 0 the day's reward not drawn, 1 drawn
		SM_VIP_ONLINE = 16270,          // ReqToBuyVip + 1: int the new end (VIP_ONLINE)
		SM_REBORN_INFO = 16266,         // RebornAttributeChange + 1 (and after RebornUpdate, the 转生使者's talk): InterPayload.Reborn
		SM_ZHUANSHENG_SUCCESS = 16274,  // RebornUpdate + 2 (+ 1 is Fly): uint the reborn character (to the players of his map)
		// skills
		SM_MOUNT_DESP = 16379,          // GetMountDesp + 1: the mount type's InterMountDef (type, resource, grade, next exp, speed, the adds)
		SM_MOUNT = 16380,               // GetMountDesp + 2: the character's mount (type, index, exp, resource id)
		SM_SKILL_DESP = 16386,          // GetSkillDesp + 1: int version (-1 none), int skill id, string this level's effect, string the next's
		// the HUD
		SM_CHINA_LIMIT = 15153,         // UpdateChinaLimit + 1: string the anti-addiction tip (an account under the limit)
		SM_NEWFUNCTION_INFO = 15154,    // UpdateChinaLimit + 2: int flag (2 open, 0 the next to open), string function, string msg, string detail
		SM_OFFLINE_TIPS = 15155,        // UpdateChinaLimit + 3: int 1 offline exp waits (the left top's offline tip), 0 taken
		// a script's window (ServerScript's, as 修炼)
		SM_CLIENT_WINDOW = 15201,       // ServerScript + 1: int the window the client opens (StateCode.SevenDayActivity: 300 the level-up window)
		/// <summary>
		/// The higher id is sent first. Ids give no order of sending.
		/// </summary>
		SM_ATTR_UPDATE = 15202,         // ServerScript + 2 (before SM_CLIENT_WINDOW): int the main character's dc, mc, sc, ac, mac
	}
}
