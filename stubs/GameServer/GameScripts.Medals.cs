// Stand-in for the game server's scripts, lets the project's code run here: the medal panel's script
// "xunzhang": 100 the list of medals (talk 0), 300 + n what making medal n (80001 + n) takes (talk 1),
// 400 + n making it: its needs taken from the bag (the medal below also from where it is worn), the new
// medal in the bag or worn in its place; answered with the level to show next (talk 2), refused with the tip
// of the lacking need (正气不足) or 背包已满.
using System.Collections.Generic;
using System.Text;

namespace GameServer
{
	public static partial class GameScripts
	{
		const int MEDAL_FIRST = 80001;

		[Script("xunzhang")]
		static void Medals(ScriptCall call)
		{
			int p;
			int.TryParse(call.Param, out p);
			if (p == 100)
			{
				List<int> types = new List<int>();
				StringBuilder sb = new StringBuilder("{\"xzitem\":{\"item\":[");
				foreach (WorldMedal m in call.World.medals)
				{
					if (types.Count > 0)
						sb.Append(',');
					sb.Append("{\"typeid\":\"" + m.type + "\",\"jpgl\":\"" + m.best + "\",\"jpid\":\"" + m.bestType + "\"}");
					types.Add(m.type);
					if (m.bestType > 0)
						types.Add(m.bestType);
					foreach (WorldNeed n in m.Needs)
						if (n != null)
							types.Add(n.type);
				}
				sb.Append("]}}");
				call.Session.SendItemDefs(types);
				call.Icon(0, sb.ToString());
				return;
			}
			WorldMedal medal = call.World.medals.Find(m => m.type == MEDAL_FIRST + p % 100);
			if (medal == null)
				return;
			if (p / 100 == 3)
			{
				List<string> needs = new List<string>();
				for (int i = 0; i < 3; i++)
				{
					WorldNeed n = medal.Needs[i];
					if (n != null)
						needs.Add("\"cl_" + (i + 1) + "\":\"" + n.type + "\",\"cl_" + (i + 1) + "_num\":\"" + n.count + "\"");
				}
				StringBuilder sb = new StringBuilder("{\"item\":{" + string.Join(",", needs) + "}}");
				call.Icon(1, sb.ToString());
			}
			else if (p / 100 == 4)
				MakeMedal(call, medal);
		}

		static void MakeMedal(ScriptCall call, WorldMedal medal)
		{
			World w = call.World;
			WorldCharacter c = call.Me;
			WorldItem worn = c.items.Find(i => i.pos == World.POS_MEDAL);
			List<WorldNeed> needs = new List<WorldNeed>(medal.Needs);
			needs.RemoveAll(n => n == null);
			foreach (WorldNeed n in needs)
			{
				int have = w.BagCount(c, n.type) + (worn != null && worn.type == n.type ? 1 : 0);
				if (have < n.count)
				{
					GameServerHost.Log("xunzhang: making " + medal.type + " refused, " + have + " of " + n.type + " < " + n.count);
					call.Session.SystemMsg(w.FindItemDef(n.type, null).mName + "不足", 100);
					return;
				}
			}
			if (worn == null || needs.Find(n => n.type == worn.type) == null)
				worn = null;
			if (worn == null && !w.BagFits(c, medal.type, 1))
			{
				GameServerHost.Log("xunzhang: making " + medal.type + " refused, the bag is full");
				call.Session.SystemMsg("背包已满", 100);
				return;
			}
			List<WorldItem> changed = new List<WorldItem>();
			foreach (WorldNeed n in needs)
			{
				int fromBag = n.count;
				if (worn != null && worn.type == n.type)
					fromBag--;
				changed.AddRange(w.BagTake(c, n.type, fromBag));
			}
			if (worn != null)
			{
				worn.type = medal.type;		// the new medal is worn in the old one's place
				changed.Add(worn);
			}
			else
				foreach (KeyValuePair<WorldItem, int> added in w.BagAdd(c, medal.type, 1))
					changed.Add(added.Key);
			GameServerHost.Log("xunzhang: made " + medal.type);
			call.Session.SendItems(changed);
			call.Icon(2, (medal.type - MEDAL_FIRST + 2).ToString());
		}
	}
}
