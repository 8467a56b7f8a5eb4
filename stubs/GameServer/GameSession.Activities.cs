// Stand-in for the game server's activities, lets the project's code run here: after entering the game the
// open activities (their window ids), then each one's count, running.
using System.Collections.Generic;
using InterMsg;

namespace GameServer
{
	public partial class GameSession
	{
		public ByteArray[] ActivityList()
		{
			List<WorldActivity> open = mHost.mWorld.activities;
			List<ByteArray> msgs = new List<ByteArray>();
			InterPayload p = Msg(MessageType.SM_ACTIVITY_LIST);
			p.Count(open.Count);
			foreach (WorldActivity a in open)
				p.Int(a.window);
			msgs.Add(p.Buffer);
			foreach (WorldActivity a in open)
			{
				p = Msg(MessageType.SM_ACTIVITY_FLAG);
				p.Int(a.window);
				p.Int(a.count * 10);	// UIMsgReceive.GUILD: count * 10 + 0 running
				msgs.Add(p.Buffer);
			}
			return msgs.ToArray();
		}
	}
}
