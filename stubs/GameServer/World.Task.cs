// Stand-in for the game server's world, lets the project's code run here: the tasks (data/world.json "tasks")
// and each character's own (WorldCharacter.tasks: id and state), as the task tracker gets them (InterTask).
using System.Collections.Generic;
using InterMsg;

namespace GameServer
{
	public partial class World
	{
		public List<WorldTaskDef> tasks = new List<WorldTaskDef>();

		public WorldTaskDef FindTask(int id)
		{
			return tasks.Find(t => t.id == id);
		}

		// the tracker's line of a character's task (an unknown task: the empty text that removes it)
		public InterTask ToTask(WorldTask t)
		{
			WorldTaskDef d = FindTask(t.id);
			InterTask it = new InterTask { mTaskID = t.id, mState = t.state, mParam_1 = t.count };
			if (d != null)
			{
				it.mName = d.name;
				it.mShortDesp = d.text;
				it.mParam_2 = d.count;
			}
			return it;
		}
	}

	public class WorldTaskDef
	{
		public int id;
		public string name = "";
		public string text = "";		// the tracker's text: where to go as [url=event:local_goto_map_x_y_npc]...[/url]
		public int count;				// monsters to kill
	}

	public partial class WorldCharacter
	{
		public List<WorldTask> tasks = new List<WorldTask>();
	}

	public class WorldTask
	{
		public int id, state, count;
	}
}
