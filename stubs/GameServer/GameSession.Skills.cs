// Stand-in for the game server's skills, lets the project's code run here: a skill's tips (GetSkillDesp) for
// the level the character has and the next, from the world's skill tips.
using System.Collections.Generic;
using InterMsg;

namespace GameServer
{
	public partial class GameSession
	{
		// GetSkillDesp(skill, level): level 0 asks for the character's level of the skill
		[Request(MessageType.CM_GET_SKILL_DESP)]
		private void GetSkillDesp(ByteArray msg)
		{
			int skill = msg.readInt();
			int level = msg.readInt();
			if (level == 0)
			{
				WorldSkill s = mChar.skills.Find(k => k.type == skill);
				level = s == null ? 0 : s.level;
			}
			List<string> tips;
			bool known = World.skillTips.TryGetValue(skill, out tips);
			GameServerHost.Log("GetSkillDesp " + skill + " level " + level + ": " + (known ? "tips" : "none"));
			InterPayload p = Msg(MessageType.SM_SKILL_DESP);
			p.Int(known ? 1 : -1);
			p.Int(skill);
			p.String(known && level < tips.Count ? tips[level] : "");
			p.String(known && level + 1 < tips.Count ? tips[level + 1] : "");
			Send(p);
		}
	}
}
