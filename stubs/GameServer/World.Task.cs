// Stand-in for the game server's world, lets the project's code run here: the tasks (data/world.json "tasks")
// and each character's own (WorldCharacter.tasks: id, state, kills; .tasksDone), as the task tracker gets
// them (InterTask) and as the npcs offer and take them in their dialogs (the "task" and "reward" of the
// dialog's {"taskroot": ...}).
using System.Collections.Generic;
using System.Text.Json.Nodes;
using InterMsg;

namespace GameServer
{
	public partial class World
	{
		public const int TASK_DOING = 1, TASK_DONE = 2;		// InterTask.mState: on the way, to hand in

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
				it.mShortDesp = t.state == TASK_DONE ? d.doneText : d.text.Replace("{count}", t.count + "/" + d.count);
				it.mParam_2 = d.count;
			}
			return it;
		}

		// the task the npc takes back now (ready to hand in), or the one he offers (its former done), or null
		public WorldTaskDef TaskAt(WorldCharacter c, string npc, out string stat)
		{
			stat = "done";
			foreach (WorldTask t in c.tasks)
			{
				WorldTaskDef d = FindTask(t.id);
				if (d != null && d.npc == npc && t.state == TASK_DONE)
					return d;
			}
			stat = "acpt";
			foreach (WorldTaskDef d in tasks)
			{
				if (d.giver == npc && !c.tasksDone.Contains(d.id) && !c.tasks.Exists(t => t.id == d.id)
					&& (d.after == 0 || c.tasksDone.Contains(d.after)))
					return d;
			}
			return null;
		}

		// the npc's first talk: his own text, or the task he takes back or offers with its reward
		public string NpcFirstTalk(WorldCharacter c, string npc)
		{
			string stat;
			WorldTaskDef d = TaskAt(c, npc, out stat);
			if (d == null)
				return NpcDialog(npc, FIRST_TALK);
			JsonArray reward = new JsonArray();
			if (d.gold > 0)
				reward.Add(new JsonObject { ["img"] = "i/gold.png", ["name"] = "金币", ["num"] = d.gold.ToString() });
			foreach (WorldItem it in d.items)
			{
				InterItemDef def = FindItemDef(it.type, null);
				if (def != null)
					reward.Add(new JsonObject { ["img"] = "i/" + def.mIconID + ".png", ["name"] = def.mName, ["num"] = it.count.ToString() });
			}
			JsonObject root = new JsonObject
			{
				["content"] = stat == "done" ? d.finish : d.offer,
				["task"] = new JsonObject { ["id"] = d.id.ToString(), ["stat"] = stat },
				["reward"] = reward
			};
			return new JsonObject { ["taskroot"] = root }.ToJsonString();
		}

		// a kill counts for the character's tasks on that monster; answers the tasks that changed
		public List<WorldTask> TaskKill(WorldCharacter c, string monster)
		{
			List<WorldTask> changed = new List<WorldTask>();
			foreach (WorldTask t in c.tasks)
			{
				WorldTaskDef d = FindTask(t.id);
				if (d == null || t.state != TASK_DOING || d.monster != monster)
					continue;
				t.count++;
				if (t.count >= d.count)
					t.state = TASK_DONE;
				changed.Add(t);
			}
			return changed;
		}
	}

	public class WorldTaskDef
	{
		public int id;
		public string name = "";
		public string giver = "";		// the npc who offers it ("" given otherwise)
		public string npc = "";			// the npc who takes it back
		public int after;				// the task done before it is offered
		public string monster = "";		// to kill, count times ({count} in text: the kills so far)
		public int count;
		public string text = "";		// the tracker's text on the way: where to go as [url=event:local_goto_map_x_y_name]...[/url]
		public string doneText = "";	// the tracker's text when it is to be handed in
		public string offer = "";		// the giver's talk offering it
		public string finish = "";		// the npc's talk taking it back
		public int gold;				// the reward
		public List<WorldItem> items = new List<WorldItem>();
	}

	public partial class WorldCharacter
	{
		public List<WorldTask> tasks = new List<WorldTask>();
		public List<int> tasksDone = new List<int>();
	}

	public class WorldTask
	{
		public int id, state, count;
	}
}
