/*
 * Holds the per-copy values of one item: where it sits, level, durability, flags and the additions
 * from upgrading, strengthening, gems and refining. InterPayload.Item moves most of these in wire
 * order, position first. mCritRate, mPAccuracy, mPDodge, mProtect, the mUpd fields, mStrongMp and
 * the lower-case washpray pair are not part of that payload.
 */
namespace InterMsg
{
	// 一件物品(背包、身上、仓库)；定义见 InterItemDef
	public class InterItem
	{
		public InterItem()
		{
		}

		public int mTypeID;

		// 背包 0..99, 身上装备为负数
		public int mPosition;

		public int mSubType;

		public int mZipNum;

		public int mLevel;

		public int mLuck;

		public int mDuration;

		public int mDuraMax;

		// 位 1 绑定, 位 8 (1 << 3) 附加属性开启
		public int mItemFlags;

		public int mUpgradeCount;

		public int mComat_effectiveness;

		public int mCritRate;

		public int mPAccuracy;

		public int mPDodge;

		public int mProtect;

		public int mAddAC;

		public int mAddMAC;

		public int mAddDC;

		public int mAddMC;

		public int mAddSC;

		public int mAddHp;

		public int mAddMp;

		public int mUpdAC;

		public int mUpdMAC;

		public int mUpdDC;

		public int mUpdMC;

		public int mUpdSC;

		public int mStone1;

		public int mStone2;

		public int mStone3;

		public int mStone4;

		public int mStrongHp;

		public int mStrongMp;

		public int mStrongAc;

		public int mStrongAcMax;

		public int mStrongMac;

		public int mStrongMacMax;

		public int mStrongDc;

		public int mStrongDcMax;

		public int mStrongMc;

		public int mStrongMcMax;

		public int mStrongSc;

		public int mStrongScMax;

		// 洗炼: 自己的物品
		public int mWashPrayAdd;

		public int mWashPrayflags;

		// 洗炼: 他人的物品
		public int washprayadd;

		public int washprayflags;
	}
}
