/*
 * Holds per-type mount data: base stat additions, the growth per sub-level in the fields suffixed
 * _up, the experience needed for the next step and a speed bonus. GetPhase derives the phase from
 * the type id alone.
 */
namespace InterMsg
{
	// 坐骑定义 (InterClient.mMountDesp 的值)；类型号 = 阶 * 10000000 + 职业、星级编号
	public class InterMountDef
	{
		public InterMountDef()
		{
		}

		public int mType_id;

		public int mResource_id;

		// 星级
		public int mGrade;

		public int mNextExp;

		public int mAdd_Speed;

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

		// 每个小等级的成长
		public int mAdd_hp_up;

		public int mAdd_ac_up;

		public int mAdd_acmax_up;

		public int mAdd_mac_up;

		public int mAdd_macmax_up;

		public int mAdd_dc_up;

		public int mAdd_dcmax_up;

		public int mAdd_mc_up;

		public int mAdd_sc_up;

		public int mAdd_sc_max_up;

		public int mAdd_comat_effectiveness_up;

		// 坐骑的阶: 类型号的最高位 (1 阶 1xxxxxxx)
		public static int GetPhase(int type_id)
		{
			// Integer division drops the lower seven digits. 12030405 / 10000000 = 1 and 30000001
			// gives 3, while any id below 10000000 gives 0.
			return type_id / 10000000;
		}
	}
}
