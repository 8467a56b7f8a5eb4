namespace InterMsg
{
	// 角色学会的技能
	public class InterSkill
	{
		public InterSkill()
		{
		}

		public int mTypeID;

		public int mLevel;

		public int mExp;

		public int mParam1;

		// 近身技能: 普通攻击 100 与战士技能 101..199 (法师 4xx, 道士 5xx 为远程)
		public static bool IsNearSkill(int skill_type)
		{
			return skill_type >= 100 && skill_type < 200;
		}
	}
}
