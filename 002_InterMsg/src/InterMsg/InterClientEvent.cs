using System;
using System.Collections.Generic;

namespace InterMsg
{
	// What InterClient tells the game: the game (GameMsgReceive) subscribes to these events, the library
	// raises them with Call_*. They are raised on the network and timer threads.
	public static class InterClientEvent
	{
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
		public static event Action<int> ITEM_DESP;

		// where: the part of InterClient that lost the connection
		public static void Call_NOTIFY_DISCONNECT(string where)
		{
			debug("disconnect: " + where);
			Action<string> e = NOTIFY_DISCONNECT;
			if (e != null)
				e(where);
		}

		// "srcid", "newhp", "change"
		public static void Call_INJURY(Dictionary<object, object> msg)
		{
			Action<Dictionary<object, object>> e = INJURY;
			if (e != null)
				e(msg);
		}

		// "srcid", "change"
		public static void Call_DIE(Dictionary<object, object> msg)
		{
			Action<Dictionary<object, object>> e = DIE;
			if (e != null)
				e(msg);
		}

		// "info": List<object> of string[] per position
		public static void Call_NOTIFY_ITEM_STRONG_INFO(Dictionary<object, object> msg)
		{
			Action<Dictionary<object, object>> e = NOTIFY_ITEM_STRONG_INFO;
			if (e != null)
				e(msg);
		}

		// the main character reached the end of its path (attack: it walked there to attack)
		public static void Call_PLAYER_GOTO_END(bool attack)
		{
			Action<bool> e = PLAYER_GOTO_END;
			if (e != null)
				e(attack);
		}

		// TheInit: 0 connected, else the socket error (SocketError) of the failed connect
		public static void Call_CONNECT(int result)
		{
			debug("connect: " + result);
			Action<int> e = CONNECT;
			if (e != null)
				e(result);
		}

		// InterResult: SUCCESS (list the characters), 101-105 refused, AUTH_SERVER_FULL
		public static void Call_AUTHENTICATE(int result)
		{
			Action<int> e = AUTHENTICATE;
			if (e != null)
				e(result);
		}

		// the account's characters are in InterClient.mCharList
		public static void Call_LIST_CHARACTER()
		{
			Action e = LIST_CHARACTER;
			if (e != null)
				e();
		}

		// "result" (int, InterResult), "resname" (string, the character's name)
		public static void Call_CREATE_CHARACTER(Dictionary<string, object> msg)
		{
			Action<Dictionary<string, object>> e = CREATE_CHARACTER;
			if (e != null)
				e(msg);
		}

		// InterResult.SUCCESS or NO_CHARACTER
		public static void Call_DELETE_CHARACTER(int result)
		{
			Action<int> e = DELETE_CHARACTER;
			if (e != null)
				e(result);
		}

		// InterResult.SUCCESS (mMainCharacter, mMap, the bag, skills and their item definitions are filled)
		// or NO_CHARACTER
		public static void Call_ENTER_GAME(int result)
		{
			Action<int> e = ENTER_GAME;
			if (e != null)
				e(result);
		}

		// the server ended the session; reason: the tip to show
		public static void Call_SESSION_CLOSED(string reason)
		{
			debug("session closed: " + reason);
			Action<string> e = SESSION_CLOSED;
			if (e != null)
				e(reason);
		}

		// the definition of this item type arrived in InterClient.mItemDesp2
		public static void Call_ITEM_DESP(int type_id)
		{
			Action<int> e = ITEM_DESP;
			if (e != null)
				e(type_id);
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
