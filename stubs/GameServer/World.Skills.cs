// Stand-in for the game server's skill data, lets the project's code run here: each skill's effect a level
// (0: not learned, 1..3) as its tip shows it; the skills a level reached teaches.
using System.Collections.Generic;
using InterMsg;

namespace GameServer
{
	public partial class World
	{
		public Dictionary<int, List<string>> skillTips = new Dictionary<int, List<string>>();

		// the skills of the character's job (1xx warrior, 4xx mage, 5xx taoist) whose first level his level
		// reaches and he has not got: learnt now, at level 1
		public List<int> SkillsReached(WorldCharacter c)
		{
			List<int> learnt = new List<int>();
			foreach (KeyValuePair<int, InterSkillDef> d in skillDefs)
			{
				int job = d.Key / 100 == 1 ? JOB_WARRIOR : d.Key / 100 == 4 ? JOB_WARRIOR + 1 : d.Key / 100 == 5 ? JOB_TAOIST : -1;
				if (job != c.job || d.Value.L1_need > c.level || c.skills.Exists(s => s.type == d.Key))
					continue;
				c.skills.Add(new WorldSkill { type = d.Key, level = 1 });
				learnt.Add(d.Key);
			}
			return learnt;
		}
	}
}
