// Stand-in for the game server, lets the project's code run here: the character's tasks as the tracker
// gets them (SM_TASK) when entering the game, when a kill counts, and from the npcs' dialogs; a task done by a
// kill brings its npc's dialog from afar.
using System.Collections.Generic;
using InterMsg;

namespace GameServer
{
	public partial class GameSession
	{
		public ByteArray TaskMsg(InterTask t)
		{
			InterPayload p = Msg(MessageType.SM_TASK);
			p.Task(t);
			return p.Buffer;
		}

		// the character killed a monster: the tasks it counts for
		private void TaskKill(string monster)
		{
			List<ByteArray> msgs = new List<ByteArray>();
			List<WorldTask> changed = World.TaskKill(mChar, monster);
			foreach (WorldTask t in changed)
				msgs.Add(TaskMsg(World.ToTask(t)));
			if (msgs.Count > 0)
				Send(msgs.ToArray());
			foreach (WorldTask t in changed)
				if (t.state == World.TASK_DONE)
					FarNpcTalk(World.FindTask(t.id).npc);
		}

		// the npc who takes a task back calls from afar once it is done (PLAYERTALK "<far_npc:name_id>" and his
		// talk: UIMsgReceive.CheckPLAYERTalk opens his dialog), where he stands on the character's map
		private void FarNpcTalk(string name)
		{
			WorldMap map = World.FindMap(mChar.map);
			WorldNpc npc = map == null ? null : map.npcs.Find(n => n.name == name);
			if (npc == null)
				return;
			GameServerHost.Log("npc \"" + name + "\" calls from afar");
			new ScriptCall { Session = this }.PlayerTalk("<far_npc:" + npc.name + "_" + npc.id + ">" + World.NpcFirstTalk(mChar, npc.name));
		}
	}
}
