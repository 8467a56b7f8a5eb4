// Stand-in for the game server, lets the project's code run here: the character's tasks as the tracker
// gets them (SM_TASK) when entering the game, when a kill counts, and from the npcs' dialogs.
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
			foreach (WorldTask t in World.TaskKill(mChar, monster))
				msgs.Add(TaskMsg(World.ToTask(t)));
			if (msgs.Count > 0)
				Send(msgs.ToArray());
		}
	}
}
