namespace InterMsg
{
	// Message ids of InterClient's protocol, shared with the server stand-in.
	// Requests (CM_, client -> server) are numbered in blocks of 16 by topic, as the literals in
	// BuildBA(...) are (0x31x0 chat, 0x32x0 moving and fighting, 0x34x0 npc, 0x38x0 group, 0x3Bx0 misc,
	// 16259.. later additions); only the ids no piece wrote before, and those the server stand-in
	// answers, are named here. A server message (SM_) that answers or follows a request takes the
	// request's id + 1 (+ 2 ...); messages are read by InterClient.ParseMsg. processRecv parses a
	// message only when more than its 2-byte id is left, so every server message carries a payload.
	public enum MessageType
	{
		// ---- client -> server ----
		CM_AUTHENTICATE = 12288,        // 0x3000
		CM_LIST_CHARACTER = 12304,      // 0x3010
		CM_CREATE_CHARACTER = 12320,    // 0x3020
		CM_DELETE_CHARACTER = 12336,    // 0x3030
		CM_NORMAL_CHAT = 12544,         // 0x3100, before PrivateChat 0x3110
		CM_PLAYER_TALK = 13320,         // 0x3408, after NpcTalk 0x3400 and IconTalk 0x3404
		CM_GET_ITEM_DESP = 13968,       // GetItemDesp
		CM_GROUP_KICK_MEMBER = 14448,   // 0x3870, after GroupSetLeader 0x3860
		CM_PING = 15120,                // Ping
		CM_SHOW_PANEL = 16388,          // after ChangeGuildSet 16387
		CM_GET_GIFT = 16389,

		// ---- server -> client ----
		SM_INJURY = 12881,              // UseSkill + 1: uint srcid, int newhp, int change, int delay (ms)
		SM_DIE = 12882,                 // UseSkill + 2: uint srcid, int delay (ms)
		SM_ITEM_STRONG_INFO = 14865,    // UpgradeEquip + 1: string, ";"-separated lists of ","-separated values
		SM_PING = 15121,                // Ping + 1: int server time; resets the watchdog
	}
}
