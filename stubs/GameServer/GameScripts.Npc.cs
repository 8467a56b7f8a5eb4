// Stand-in for the game server's scripts, lets the project's code run here: an npc's talk (NpcTalk) answers
// the npc's dialog from the world (the first talk: the task he takes back or offers); the dialog's task
// button answers "acpt_ID" (take the task) or "done_ID" (hand it in: its reward, then his next talk); a
// script of the npc's name, where there is one, answers his other talks (his first when he has no task for him).
using System.Collections.Generic;
using InterMsg;

namespace GameServer
{
	public static partial class GameScripts
	{
		// NpcTalk(npc, param): his task's button, else the npc's script, else its dialog for param; false when it has neither
		public static bool NpcTalk(ScriptCall call)
		{
			string stat;
			if (call.Param.StartsWith("acpt_") || call.Param.StartsWith("done_"))
				return TaskButton(call);
			if (Has(call.Name) && (call.Param != World.FIRST_TALK || call.World.TaskAt(call.Me, call.Name, out stat) == null))
				return Run(call);
			string dialog = call.Param == World.FIRST_TALK ? call.World.NpcFirstTalk(call.Me, call.Name) : call.World.NpcDialog(call.Name, call.Param);
			GameServerHost.Log("npc \"" + call.Name + "\" (" + call.Param + ")" + (dialog == null ? ": no such talk" : ""));
			if (dialog == null)
				return false;
			call.Npc(call.NpcId, call.Name, dialog);
			return true;
		}

		// the dialog's task button: only the task the npc has for the character now
		static bool TaskButton(ScriptCall call)
		{
			string stat;
			WorldTaskDef d = call.World.TaskAt(call.Me, call.Name, out stat);
			bool ok = d != null && call.Param == stat + "_" + d.id;
			if (ok && stat == "done" && !d.items.TrueForAll(it => call.World.BagFits(call.Me, it.type, it.count)))
				ok = false;		// the bag is full: the npc keeps the task
			GameServerHost.Log("npc \"" + call.Name + "\" task " + call.Param + (ok ? "" : ": refused"));
			if (!ok)
			{
				call.Npc(call.NpcId, call.Name, call.World.NpcFirstTalk(call.Me, call.Name));
				return true;
			}
			List<ByteArray> msgs = new List<ByteArray>();
			if (stat == "acpt")
			{
				WorldTask t = new WorldTask { id = d.id, state = d.count > 0 ? World.TASK_DOING : World.TASK_DONE };
				call.Me.tasks.Add(t);
				msgs.Add(call.Session.TaskMsg(call.World.ToTask(t)));
			}
			else
			{
				call.Me.tasks.RemoveAll(t => t.id == d.id);
				call.Me.tasksDone.Add(d.id);
				msgs.Add(call.Session.TaskMsg(new InterTask { mTaskID = d.id }));
				call.Me.gold += d.gold;
				msgs.Add(call.Session.MoneyUpdate());
				msgs.AddRange(call.Session.BagGive(d.items));
			}
			call.Session.Send(msgs.ToArray());
			// the npc goes on with what he has next (the task after it), if anything
			if (stat == "done" && call.World.TaskAt(call.Me, call.Name, out stat) != null)
				call.Npc(call.NpcId, call.Name, call.World.NpcFirstTalk(call.Me, call.Name));
			return true;
		}
	}
}
