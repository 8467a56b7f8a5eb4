/*
 * Holds one owned mount's instance values: type, index, experience, sub-level count and the stat
 * additions it grants, including combat effectiveness.
 */
namespace InterMsg
{
	// 角色的坐骑
	public class InterMount
	{
		public InterMount()
		{
		}

		public int mTypeId;

		public int mIndexId;

		public int mUExp;

		public int mSubLevelNum;

		public int mAdd_hp;

		public int mAdd_ac;

		public int mAdd_acmax;

		public int mAdd_mac;

		public int mAdd_macmax;

		public int mAdd_dc;

		public int mAdd_dcmax;

		public int mAdd_mc;

		public int mAdd_mcmax;

		public int mAdd_sc;

		public int mAdd_sc_max;

		public int mAdd_comat_effectiveness;
	}
}
