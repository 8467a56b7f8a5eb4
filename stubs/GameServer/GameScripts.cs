// Stand-in for the game server's scripts, lets the project's code run here: the talks the client asks for by
// name (IconTalk's first argument, ServerScript's param) are answered by one small handler a name, marked
// [Script("name")], working on the world's state. The handlers of each game area stand in the pieces of
// this partial class (GameScripts.*.cs); they run on the session's thread under the world's lock.
using System;
using System.Collections.Generic;
using System.Reflection;
using InterMsg;

namespace GameServer
{
	public static partial class GameScripts
	{
		private static readonly Dictionary<string, MethodInfo> sScripts = FindScripts();

		private static Dictionary<string, MethodInfo> FindScripts()
		{
			Dictionary<string, MethodInfo> found = new Dictionary<string, MethodInfo>();
			foreach (MethodInfo m in typeof(GameScripts).GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
				foreach (ScriptAttribute s in m.GetCustomAttributes<ScriptAttribute>())
					found.Add(s.Name, m);
			return found;
		}

		public static bool Has(string name)
		{
			return name != null && sScripts.ContainsKey(name);
		}

		// false: no script of that name
		public static bool Run(ScriptCall call)
		{
			MethodInfo m;
			if (call.Name == null || !sScripts.TryGetValue(call.Name, out m))
			{
				GameServerHost.Log("script \"" + call.Name + "\" (" + call.Param + "): no such script");
				return false;
			}
			GameServerHost.Log("script \"" + call.Name + "\" (" + call.Param + ")");
			m.Invoke(null, new object[] { call });
			return true;
		}
	}

	// one call of a script: who asks, with what, and the answers it sends back
	public class ScriptCall
	{
		public GameSession Session;
		public string Name;			// the script
		public string Map = "";		// IconTalk's map
		public string Param = "";
		public uint NpcId;			// NpcTalk: the npc talked to
		public int Seed;			// ItemTalk: the item's seed
		public int ItemType;		// ItemTalk: the item's type (the item dialog's srcid)

		public WorldCharacter Me
		{
			get { return Session.mChar; }
		}

		public World World
		{
			get { return Session.World; }
		}

		// the ICON talk (UIMsgReceive.NpcTalkWindow routes it by its title, the script's name)
		public void Icon(int talkid, string msg)
		{
			Icon(Name, talkid, msg);
		}

		public void Icon(string title, int talkid, string msg)
		{
			InterPayload p = GameSession.Msg(MessageType.SM_ICON_TALK);
			p.String(title);
			p.Int(talkid);
			p.String(msg);
			Session.Send(p);
		}

		// an npc's dialog (NPC_TALK: XmlDataParse.GetTalkData reads its markup)
		public void Npc(uint npcId, string title, string msg, int flags = 0, int param = 0)
		{
			InterPayload p = GameSession.Msg(MessageType.SM_NPC_TALK);
			p.Uint(npcId);
			p.Int(flags);
			p.Int(param);
			p.String(title);
			p.String(msg);
			Session.Send(p);
		}

		// a talk to the player (PLAYERTALK: UIMsgReceive.CheckPLAYERTalk)
		public void PlayerTalk(string msg, int seed = 0)
		{
			InterPayload p = GameSession.Msg(MessageType.SM_PLAYER_TALK);
			p.Int(seed);
			p.String(msg);
			Session.Send(p);
		}
	}

	[AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
	public class ScriptAttribute : Attribute
	{
		public readonly string Name;

		public ScriptAttribute(string name)
		{
			Name = name;
		}
	}
}
