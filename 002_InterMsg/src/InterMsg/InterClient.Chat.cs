using System.Collections.Generic;

namespace InterMsg
{
	// InterClient: the chat lines the server relays and the sender's own lines it sends back, raised with their
	// channel as the chat window numbers it (0 private, 1 normal, 2 team, 3 guild, 4 world, 5 horn)
	public partial class InterClient
	{
		public const int CHAT_PRIVATE = 0, CHAT_NORMAL = 1, CHAT_TEAM = 2, CHAT_GUILD = 3, CHAT_WORLD = 4, CHAT_HORN = 5;

		// the channel of a chat message id (a relayed line or its sender's copy)
		private static int ChatChannel(int msgtype)
		{
			switch (msgtype)
			{
				case (int)MessageType.SM_PRIVATE_CHAT:
				case (int)MessageType.SM_PRIVATE_CHAT_SENT:
					return CHAT_PRIVATE;
				case (int)MessageType.SM_GROUP_CHAT:
				case (int)MessageType.SM_GROUP_CHAT_SENT:
					return CHAT_TEAM;
				case (int)MessageType.SM_GUILD_CHAT:
				case (int)MessageType.SM_GUILD_CHAT_SENT:
					return CHAT_GUILD;
				case (int)MessageType.SM_WORLD_CHAT:
				case (int)MessageType.SM_WORLD_CHAT_SENT:
					return CHAT_WORLD;
				case (int)MessageType.SM_HORN_CHAT:
				case (int)MessageType.SM_HORN_CHAT_SENT:
					return CHAT_HORN;
				default:
					return CHAT_NORMAL;
			}
		}

		// another player's line: "name", "msg", "vipflag"
		private void netChat(int msgtype, ByteArray msg)
		{
			InterPayload p = InterPayload.Reader(msg);
			Dictionary<object, object> d = new Dictionary<object, object>();
			d["name"] = p.String(null);
			d["msg"] = p.String(null);
			d["vipflag"] = p.Int(0);
			InterClientEvent.Call_CHAT(ChatChannel(msgtype), d);
		}

		// the main character's own line as the server took it: "msg" (private: and "targetname")
		private void netChatSent(int msgtype, ByteArray msg)
		{
			InterPayload p = InterPayload.Reader(msg);
			Dictionary<object, object> d = new Dictionary<object, object>();
			if (msgtype == (int)MessageType.SM_PRIVATE_CHAT_SENT)
				d["targetname"] = p.String(null);
			d["msg"] = p.String(null);
			InterClientEvent.Call_CHAT_SENT(ChatChannel(msgtype), d);
		}

		// a system message: "msg", "lv", "flags"
		private void netSystemMsg(ByteArray msg)
		{
			InterPayload p = InterPayload.Reader(msg);
			Dictionary<object, object> d = new Dictionary<object, object>();
			d["msg"] = p.String(null);
			d["lv"] = p.Int(0);
			d["flags"] = p.Int(0);
			InterClientEvent.Call_SYSTEM_MSG(d);
		}
	}
}
