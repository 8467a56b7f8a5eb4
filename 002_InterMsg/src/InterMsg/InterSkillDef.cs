namespace InterMsg
{
	// 技能定义 (InterClient.mSkillDesp 的值)
	public class InterSkillDef
	{
		public InterSkillDef()
		{
		}

		// 耗魔: spell_def + spell * (等级 + 1) / 4
		public int spell;

		public int spell_def;

		// 各级修炼经验
		public int L1_train;

		public int L2_train;

		public int L3_train;

		// 各级需要角色等级
		public int L1_need;

		public int L2_need;

		public int L3_need;
	}
}
