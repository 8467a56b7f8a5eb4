using System;
using System.Collections.Generic;

namespace InterMsg
{
	// What InterClient tells the game: the game (GameMsgReceive) subscribes to these events, the library
	// raises them with Call_*. They are raised on the network and timer threads.
	public static class InterClientEvent
	{
		public static event Action ICON_SLOTADD;
		public static event Action SYNC_NPC;
		public static event Action UPDATE_MOUNT;
		public static event Action<Dictionary<object, object>> RETURN_MAINPOWER;
		public static event Action<string> NOTIFY_DISCONNECT;
		public static event Action<Dictionary<object, object>> INJURY;
		public static event Action<Dictionary<object, object>> DIE;
		public static event Action<Dictionary<object, object>> NOTIFY_ITEM_STRONG_INFO;
		public static event Action<bool> PLAYER_GOTO_END;
		public static event Action<int> CONNECT;
		public static event Action<int> AUTHENTICATE;
		public static event Action LIST_CHARACTER;
		public static event Action<Dictionary<string, object>> CREATE_CHARACTER;
		public static event Action<int> DELETE_CHARACTER;
		public static event Action<int> ENTER_GAME;
		public static event Action<string> SESSION_CLOSED;
		public static event Action RETURN_GUILD_LIST;
		public static event Action GET_GUILD_DATA;
		public static event Action GET_MY_GUILD_DATA;
		public static event Action GET_GUILDMEMBER_LIST;
		public static event Action GUILD_SHOP;
		public static event Action<Dictionary<string, int>> RETURN_GUILD_DATA;
		public static event Action<Dictionary<object, object>> NPC_TALK;
		public static event Action<Dictionary<object, object>> ICON;
		public static event Action<Dictionary<object, object>> PLAYERTALK;
		public static event Action FRIENDSLIST;
		public static event Action<List<Dictionary<object, object>>> RANKLIST;
		public static event Action TEAMINFO;
		public static event Action TEAMSTA;
		public static event Action<string> TEAMREQ;
		public static event Action<Dictionary<object, object>> TEAMINVITE;
		public static event Action<string> TRADE_INVITE;
		public static event Action RESPOND_TRADE;
		public static event Action<Dictionary<object, object>> PLAYER_INFO;
		public static event Action<int, Dictionary<object, object>> CHAT;
		public static event Action<int, Dictionary<object, object>> CHAT_SENT;
		public static event Action<Dictionary<object, object>> SYSTEM_MSG;
		public static event Action ACTIVITY_STARTED;
		public static event Action<Dictionary<string, int>> ACTIVITY_FLAG;
		public static event Action<Dictionary<string, object>> ACTIVITYLEVEL_CHANGE;
		public static event Action<Dictionary<object, object>> GIFT_PACK;
		public static event Action<Dictionary<object, object>> GIFT_GOT;
		public static event Action<List<Dictionary<string, int>>> MAIL_LIST;
		public static event Action<int, Dictionary<object, object>> MAIL;
		public static event Action<Dictionary<object, object>> BUY_NPC_SHOP;
		public static event Action<Dictionary<string, int>> ITEM_ADD;
		public static event Action<Dictionary<object, object>> MONEY_UPDATE;
		public static event Action<Dictionary<string, object>> SKILL_DEGREE_UPDATE;
		public static event Action<Dictionary<object, object>> SKILL_ACTIVE;
		public static event Action<Dictionary<object, object>> EXP_UPDATE;
		public static event Action<Dictionary<object, object>> VIP_RECEIVE_STAMP;
		public static event Action<Dictionary<object, object>> VIP_RECEIVE_DRAW;
		public static event Action<Dictionary<object, object>> VIP_ONLINE;
		public static event Action REBORN_INFO;
		public static event Action<uint> ZHUANSHENG_SUCCESS;
		public static event Action<Dictionary<object, object>> WASH_RESULE;
		public static event Action<uint> MAP_MEET;
		public static event Action<uint> MAP_BYE;
		public static event Action<Dictionary<object, object>> USE_SKILL;
		public static event Action<Dictionary<object, object>> PLAYER_WALK;
		public static event Action<Dictionary<object, object>> PLAYER_RUN;
		public static event Action<int, int> SKILL_CD;
		public static event Action<Dictionary<object, object>> PLAYER_TURN;
		public static event Action MAP_CHANGE;
		public static event Action<Dictionary<object, object>> RELIVE_NOTIFY;
		public static event Action<int> ATTACK_MODE_RES;
		public static event Action<string> KILLED;
		public static event Action<InterTask> TASK;
		public static event Action<string> CHINA_LIMIT;
		public static event Action<Dictionary<object, object>> FBCOUNT_TIME;
		public static event Action RETURN_BLACKBOARD;
		public static event Action RETURN_LOCALBOX_INFO;
		public static event Action<uint> RETURN_SENDNAMES;
		public static event Action<Dictionary<string, object>> NEWFUNCTION_INFO;
		public static event Action<bool> OFFLINE_TIPS;
		public static event Action<int> SevenDayActivity;

		// where: the part of InterClient that lost the connection
		public static void Call_NOTIFY_DISCONNECT(string where)
		{
			debug("disconnect: " + where);
			NOTIFY_DISCONNECT?.Invoke(where);
		}

		// "srcid", "newhp", "change"
		public static void Call_INJURY(Dictionary<object, object> msg)
		{
			INJURY?.Invoke(msg);
		}

		// "srcid", "change"
		public static void Call_DIE(Dictionary<object, object> msg)
		{
			DIE?.Invoke(msg);
		}

		// "info": List<object> of string[] per position
		public static void Call_NOTIFY_ITEM_STRONG_INFO(Dictionary<object, object> msg)
		{
			NOTIFY_ITEM_STRONG_INFO?.Invoke(msg);
		}

		// the main character reached the end of its path (attack: it walked there to attack)
		public static void Call_PLAYER_GOTO_END(bool attack)
		{
			PLAYER_GOTO_END?.Invoke(attack);
		}

		// TheInit: 0 connected, else the socket error (SocketError) of the failed connect
		public static void Call_CONNECT(int result)
		{
			debug("connect: " + result);
			CONNECT?.Invoke(result);
		}

		// InterResult: SUCCESS (list the characters), 101-105 refused, AUTH_SERVER_FULL
		public static void Call_AUTHENTICATE(int result)
		{
			AUTHENTICATE?.Invoke(result);
		}

		// the account's characters are in InterClient.mCharList
		public static void Call_LIST_CHARACTER()
		{
			LIST_CHARACTER?.Invoke();
		}

		// "result" (int, InterResult), "resname" (string, the character's name)
		public static void Call_CREATE_CHARACTER(Dictionary<string, object> msg)
		{
			CREATE_CHARACTER?.Invoke(msg);
		}

		// InterResult.SUCCESS or NO_CHARACTER
		public static void Call_DELETE_CHARACTER(int result)
		{
			DELETE_CHARACTER?.Invoke(result);
		}

		// InterResult.SUCCESS (mMainCharacter, mMap, the bag, skills and their item definitions are filled)
		// or NO_CHARACTER
		public static void Call_ENTER_GAME(int result)
		{
			ENTER_GAME?.Invoke(result);
		}

		// the server ended the session; reason: the tip to show
		public static void Call_SESSION_CLOSED(string reason)
		{
			debug("session closed: " + reason);
			SESSION_CLOSED?.Invoke(reason);
		}

		// an npc's dialog: "srcid" (uint), "flags", "param" (int), "title", "msg" (string)
		public static void Call_NPC_TALK(Dictionary<object, object> msg)
		{
			NPC_TALK?.Invoke(msg);
		}

		// a script's answer: "title" (the script), "talkid" (int), "msg"
		public static void Call_ICON(Dictionary<object, object> msg)
		{
			ICON?.Invoke(msg);
		}

		// a talk to the player: "seed" (int), "msg"
		public static void Call_PLAYERTALK(Dictionary<object, object> msg)
		{
			PLAYERTALK?.Invoke(msg);
		}

		// the friends list is in mMainCharacter.mFriends
		public static void Call_FRIENDSLIST()
		{
			FRIENDSLIST?.Invoke();
		}

		// a page of a chart: its rows ("DDType", "DDPage", "DDName", "DDJob", "DDRebornLevel", "DDParam");
		// the own rank is in mChartMyRank
		public static void Call_RANKLIST(List<Dictionary<object, object>> rows)
		{
			RANKLIST?.Invoke(rows);
		}

		// the team changed: mMainCharacter.mGroupID, mGroupLeader, mGroupMembers
		public static void Call_TEAMINFO()
		{
			TEAMINFO?.Invoke();
		}

		// the members' states ("state", "levels" of mGroupMembers' entries)
		public static void Call_TEAMSTA()
		{
			TEAMSTA?.Invoke();
		}

		// a player asks the leader to join: his name
		public static void Call_TEAMREQ(string name)
		{
			TEAMREQ?.Invoke(name);
		}

		// an invitation: "leader_name", "group_id"
		public static void Call_TEAMINVITE(Dictionary<object, object> invite)
		{
			TEAMINVITE?.Invoke(invite);
		}

		// an inspected player: "name", "player_id" (uint; the player is in mMap.mMiniGhosts)
		public static void Call_PLAYER_INFO(Dictionary<object, object> info)
		{
			PLAYER_INFO?.Invoke(info);
		}

		// a chat line from another player on a channel (InterClient.CHAT_*): "name", "msg", "vipflag" (int)
		public static void Call_CHAT(int channel, Dictionary<object, object> msg)
		{
			CHAT?.Invoke(channel, msg);
		}

		// the main character's own chat line back from the server: "msg" (private: and "targetname")
		public static void Call_CHAT_SENT(int channel, Dictionary<object, object> msg)
		{
			CHAT_SENT?.Invoke(channel, msg);
		}

		// a system message: "msg" (string), "lv", "flags" (int: where and how it shows)
		public static void Call_SYSTEM_MSG(Dictionary<object, object> msg)
		{
			SYSTEM_MSG?.Invoke(msg);
		}

		// the open activities are in mEnable_Window
		public static void Call_ACTIVITY_STARTED()
		{
			ACTIVITY_STARTED?.Invoke();
		}

		// an activity's "windowid", "flag" (count * 10 + state: 0 running, else ended)
		public static void Call_ACTIVITY_FLAG(Dictionary<string, int> flag)
		{
			ACTIVITY_FLAG?.Invoke(flag);
		}

		// the liveness: "allpoint", "addpoint", "addCnt" (int: the points, those just added, the most), "addtype"
		public static void Call_GIFT_PACK(Dictionary<object, object> pack)
		{
			GIFT_PACK?.Invoke(pack);
		}

		public static void Call_GIFT_GOT(Dictionary<object, object> got)
		{
			GIFT_GOT?.Invoke(got);
		}

		public static void Call_ACTIVITYLEVEL_CHANGE(Dictionary<string, object> change)
		{
			ACTIVITYLEVEL_CHANGE?.Invoke(change);
		}

		// the mailbox: each mail's "index", "istate" (0 not read)
		public static void Call_MAIL_LIST(List<Dictionary<string, int>> list)
		{
			MAIL_LIST?.Invoke(list);
		}

		// a mail (MessageType SM_MAIL_*): "index", and the title's "title", "sender" or the content's "content", "item"
		public static void Call_MAIL(int msgtype, Dictionary<object, object> msg)
		{
			MAIL?.Invoke(msgtype, msg);
		}

		// a shop's goods: "srcid" (uint, the npc), "page" (int), "msg", "data" (List<InterGoods>)
		public static void Call_BUY_NPC_SHOP(Dictionary<object, object> msg)
		{
			BUY_NPC_SHOP?.Invoke(msg);
		}

		// an item of the main character's bag changed: "position", "show_flags" (the count gained)
		public static void Call_ITEM_ADD(Dictionary<string, int> msg)
		{
			ITEM_ADD?.Invoke(msg);
		}

		// the main character's money changed: "gm_change", "gmb_change", "vc_change", "vcb_change",
		// "consign_gm_change", "consign_vc_change"
		public static void Call_MONEY_UPDATE(Dictionary<object, object> msg)
		{
			MONEY_UPDATE?.Invoke(msg);
		}

		// the forge refined an item: "attr" (string), "add" (int)
		public static void Call_WASH_RESULE(Dictionary<object, object> msg)
		{
			WASH_RESULE?.Invoke(msg);
		}

		// an actor came in sight: its id (the InterGhost is in InterClient.mMap.mGhosts)
		public static void Call_MAP_MEET(uint id)
		{
			MAP_MEET?.Invoke(id);
		}

		// an actor left: its id (already out of mMap.mGhosts)
		public static void Call_MAP_BYE(uint id)
		{
			MAP_BYE?.Invoke(id);
		}

		// an actor strikes: "ownerid", "paramid" (uint), "skill", "x", "y" (int)
		public static void Call_USE_SKILL(Dictionary<object, object> msg)
		{
			USE_SKILL?.Invoke(msg);
		}

		// an actor walks a step: "srcid" (uint), "dir", "newx", "newy"
		public static void Call_PLAYER_WALK(Dictionary<object, object> msg)
		{
			PLAYER_WALK?.Invoke(msg);
		}

		// an actor runs: "srcid" (uint), "dir", "newx", "newy"
		public static void Call_PLAYER_RUN(Dictionary<object, object> msg)
		{
			PLAYER_RUN?.Invoke(msg);
		}

		// the main character's exp changed (mExperience, mExperienceNext, mLevel): "ExperienceChangeValue", "levelup" (bool)
		public static void Call_EXP_UPDATE(Dictionary<object, object> msg)
		{
			EXP_UPDATE?.Invoke(msg);
		}

		// a skill of the main character waits: its id and the seconds
		public static void Call_SKILL_CD(int skill, int seconds)
		{
			SKILL_CD?.Invoke(skill, seconds);
		}

		// an actor turns: "srcid" (uint), "dir"
		public static void Call_PLAYER_TURN(Dictionary<object, object> msg)
		{
			PLAYER_TURN?.Invoke(msg);
		}

		// a task of the list came, changed or (empty mShortDesp) went
		public static void Call_TASK(InterTask task)
		{
			TASK?.Invoke(task);
		}

		// a dungeon's count down: "limittime" (int seconds, 0 none), "msg" (its title)
		public static void Call_FBCOUNT_TIME(Dictionary<object, object> time)
		{
			FBCOUNT_TIME?.Invoke(time);
		}

		public static void Call_CHINA_LIMIT(string tip)
		{
			CHINA_LIMIT?.Invoke(tip);
		}

		// the black board changed (InterClient.mBlackBoardMsg holds it)
		public static void Call_RETURN_BLACKBOARD()
		{
			RETURN_BLACKBOARD?.Invoke();
		}

		// a treasure dig's prizes went to the treasure depot
		public static void Call_RETURN_LOCALBOX_INFO()
		{
			RETURN_LOCALBOX_INFO?.Invoke();
		}

		// id: the actor of the map whose name changed (its InterGhost holds the new one)
		public static void Call_RETURN_SENDNAMES(uint id)
		{
			RETURN_SENDNAMES?.Invoke(id);
		}

		public static void Call_NEWFUNCTION_INFO(Dictionary<string, object> info)
		{
			NEWFUNCTION_INFO?.Invoke(info);
		}

		// offline exp waits (true) or was taken (false)
		public static void Call_OFFLINE_TIPS(bool active)
		{
			OFFLINE_TIPS?.Invoke(active);
		}

		// the window a script opens (UIMsgReceive.processSevenDayWindown: 300 the level-up window)
		public static void Call_SevenDayActivity(int window)
		{
			SevenDayActivity?.Invoke(window);
		}

		// a skill's tips: "iVersion" (int, -1 none), "iSkillId" (int), "strSkillDesp1" (this level), "strSkillDesp2" (the next)
		public static void Call_SKILL_DEGREE_UPDATE(Dictionary<string, object> msg)
		{
			SKILL_DEGREE_UPDATE?.Invoke(msg);
		}

		// a skill activated: "skill_type", "skill_isactive" (int; 0 just activated)
		public static void Call_SKILL_ACTIVE(Dictionary<object, object> msg)
		{
			SKILL_ACTIVE?.Invoke(msg);
		}

		// the main character is on another map: mMap holds it, mMainCharacter.mX / mY where he stands
		public static void Call_MAP_CHANGE()
		{
			MAP_CHANGE?.Invoke();
		}

		// an actor stands again: "srcid" (uint), "hp", "x", "y"
		public static void Call_RELIVE_NOTIFY(Dictionary<object, object> msg)
		{
			RELIVE_NOTIFY?.Invoke(msg);
		}

		// the attack mode the server keeps (mMainCharacter.mAttackMode)
		public static void Call_ATTACK_MODE_RES(int mode)
		{
			ATTACK_MODE_RES?.Invoke(mode);
		}

		// the main character was killed: "killer?items_flag" (mFreeReliveLevel is set)
		public static void Call_KILLED(string killer)
		{
			KILLED?.Invoke(killer);
		}

		// the VIP time: "level" (int), its end in seconds from entering the game
		public static void Call_VIP_RECEIVE_STAMP(Dictionary<object, object> msg)
		{
			VIP_RECEIVE_STAMP?.Invoke(msg);
		}

		// the day's VIP reward: "draw" (int, 0 not drawn, 1 drawn)
		public static void Call_VIP_RECEIVE_DRAW(Dictionary<object, object> msg)
		{
			VIP_RECEIVE_DRAW?.Invoke(msg);
		}

		// VIP bought: "level" (int), the new end in seconds from entering the game
		public static void Call_VIP_ONLINE(Dictionary<object, object> msg)
		{
			VIP_ONLINE?.Invoke(msg);
		}

		// the main character's rebirth (mRebornLevel, mRebornPropsPoint, mNeedLevel ...) has changed
		public static void Call_REBORN_INFO()
		{
			REBORN_INFO?.Invoke();
		}

		// a character of the map was reborn (his id)
		public static void Call_ZHUANSHENG_SUCCESS(uint id)
		{
			ZHUANSHENG_SUCCESS?.Invoke(id);
		}

		// the guilds are in InterClient.mGuildList
		public static void Call_RETURN_GUILD_LIST()
		{
			RETURN_GUILD_LIST?.Invoke();
		}

		// a guild's details are in mGuildList
		public static void Call_GET_GUILD_DATA()
		{
			GET_GUILD_DATA?.Invoke();
		}

		// the main character's guild, title and contribution changed
		public static void Call_GET_MY_GUILD_DATA()
		{
			GET_MY_GUILD_DATA?.Invoke();
		}

		// the guild's members (or applicants) are in its mRealMembers
		public static void Call_GET_GUILDMEMBER_LIST()
		{
			GET_GUILDMEMBER_LIST?.Invoke();
		}

		// the guild shop's goods are in mMainCharacter.mGuildGoods (by pos)
		public static void Call_GUILD_SHOP()
		{
			GUILD_SHOP?.Invoke();
		}

		// a guild shop's goods bought: "index" (its pos), "num" (how many the member may still buy)
		public static void Call_RETURN_GUILD_DATA(Dictionary<string, int> msg)
		{
			RETURN_GUILD_DATA?.Invoke(msg);
		}

		// a trade invitation: the inviter's name
		public static void Call_TRADE_INVITE(string inviter)
		{
			TRADE_INVITE?.Invoke(inviter);
		}

		// the trade changed: the main character's mTrade* fields and mDesTradeItems hold it
		public static void Call_RESPOND_TRADE()
		{
			RESPOND_TRADE?.Invoke();
		}

		// the depot's places bought: InterCharacter.mDepotSlotAdd holds them
		public static void Call_ICON_SLOTADD()
		{
			ICON_SLOTADD?.Invoke();
		}

		// the portable shop's npc: InterClient.mVcoinShopNpcID holds it
		public static void Call_SYNC_NPC()
		{
			SYNC_NPC?.Invoke();
		}

		// the main character's mount reached a new star or phase
		public static void Call_UPDATE_MOUNT()
		{
			UPDATE_MOUNT?.Invoke();
		}

		// the main character's combat power changed: "oldAllce", "newAllce" (int)
		public static void Call_RETURN_MAINPOWER(Dictionary<object, object> msg)
		{
			RETURN_MAINPOWER?.Invoke(msg);
		}

		public static void debug(string msg)
		{
			Console.WriteLine("[InterMsg] " + msg);
		}

		public static void debug(Exception ex)
		{
			debug(ex.GetType().Name + ": " + ex.Message);
		}
	}
}
