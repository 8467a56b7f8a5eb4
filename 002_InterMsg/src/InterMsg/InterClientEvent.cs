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
