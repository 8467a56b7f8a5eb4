using System.Collections.Generic;

namespace InterMsg
{
	// InterClient: the answers of the server's scripts (NpcTalk, IconTalk, ItemTalk, ServerScript), raised
	// as the dictionaries the UI's cases read (NPC_TALK, ICON, PLAYERTALK)
	public partial class InterClient
	{
		private void netNpcTalk(ByteArray msg)
		{
			InterPayload p = InterPayload.Reader(msg);
			Dictionary<object, object> d = new Dictionary<object, object>();
			d["srcid"] = p.Uint(0);
			d["flags"] = p.Int(0);
			d["param"] = p.Int(0);
			d["title"] = p.String(null);
			d["msg"] = p.String(null);
			InterClientEvent.Call_NPC_TALK(d);
		}

		private void netIconTalk(ByteArray msg)
		{
			InterPayload p = InterPayload.Reader(msg);
			Dictionary<object, object> d = new Dictionary<object, object>();
			d["title"] = p.String(null);
			d["talkid"] = p.Int(0);
			d["msg"] = p.String(null);
			d["srcid"] = 0u;	// no npc says it (the toast's setData reads it)
			InterClientEvent.Call_ICON(d);
		}

		private void netPlayerTalk(ByteArray msg)
		{
			InterPayload p = InterPayload.Reader(msg);
			Dictionary<object, object> d = new Dictionary<object, object>();
			d["seed"] = p.Int(0);
			d["msg"] = p.String(null);
			InterClientEvent.Call_PLAYERTALK(d);
		}

		private void netTask(ByteArray msg)
		{
			InterTask t = new InterTask();
			InterPayload.Reader(msg).Task(t);
			InterClientEvent.Call_TASK(t);
		}
	}
}
