// Stand-in for the game server's skills, lets the project's code run here: a skill's tips (GetSkillDesp) for
// the level the character has and the next, from the world's skill tips; the skills a level reached teaches.
using System.Collections.Generic;
using InterMsg;

namespace GameServer
{
	public partial class GameSession
	{
		// the character's skills (as entering the game sends them)
		public ByteArray SkillList()
		{
			InterPayload p = Msg(MessageType.SM_SKILL_LIST);
			p.Count(mChar.skills.Count);
			foreach (WorldSkill s in mChar.skills)
				p.Skill(new InterSkill { mTypeID = s.type, mLevel = s.level, mExp = s.exp }, World.SkillDef(s.type));
			return p.Buffer;
		}

		// exp gained: the character's exp and level as they are now
		public ByteArray ExpUpdate(int gain)
		{
			InterPayload p = Msg(MessageType.SM_EXP_UPDATE);
			p.Int(gain);
			p.Uint(mChar.exp);
			p.Uint(mChar.expNext);
			p.Int(mChar.level);
			return p.Buffer;
		}

		// the character's level rose from before: its float, the functions it opens, and the skills it reaches
		// are learnt, each told by its toast (SM_SKILL_ACTIVE)
		public void LevelReached(int before)
		{
			if (mChar.level <= before)
				return;
			SystemMsg("恭喜你升到了" + mChar.level + "级", 100);
			FunctionsReached(before);
			List<int> learnt = World.SkillsReached(mChar);
			if (learnt.Count == 0)
				return;
			GameServerHost.Log("level " + mChar.level + ": learnt " + string.Join(", ", learnt));
			List<ByteArray> msgs = new List<ByteArray> { SkillList() };
			foreach (int type in learnt)
			{
				InterPayload p = Msg(MessageType.SM_SKILL_ACTIVE);
				p.Int(type);
				p.Int(0);
				msgs.Add(p.Buffer);
			}
			Send(msgs.ToArray());
		}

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
