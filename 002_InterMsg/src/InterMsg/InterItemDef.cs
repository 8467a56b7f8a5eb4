/*
 * Holds the shared definition of an item type. InterPayload.ItemDef fills its fields in wire
 * order. The static predicates classify a bare type id purely by numeric range, so several of them
 * can be true at once. A gem such as 130500 passes both IsGemStone and IsEquipment, and 310000
 * passes IsEquipment and IsYuanShenEquip.
 */
namespace InterMsg
{
	// 物品定义 (InterClient.mItemDesp2 的值)
	// 类型号: 1xxxx 消耗品与材料, 2xxxx 武器, 3xxxx 衣服, 4xxxx..11xxxx 首饰等,
	// 12xxxx 魔化装备, 130000..138999 宝石 (139000 宝石碎片), 150000..310000 元神装备, 310001.. 翅膀
	public class InterItemDef
	{
		public InterItemDef()
		{
		}

		public int mTypeID;

		public string mName = "";

		public string mDesp = "";

		public string mDesp2 = "";

		public int mIconID;

		public int mInnerID;

		public int mResourceID;

		// 1 蓝 2 紫 3 金 4 橙 5 红
		public int mQuality;

		public int mLuck;

		public int mCurse;

		public int mTeXiao;

		public int SubType;

		// 宝石孔: 每 8 位一个孔
		public int mHoldType;

		// 1 可放快捷栏, 2/3 一键使用
		public int mDoAction;

		public int mPrice;

		public int mDurationMax;

		// 100 战士 101 法师 102 道士
		public int mNeedType;

		// 需要等级 (元神装备为元神等级)
		public int mNeedParam;

		// 需要转生等级
		public int mNeedParam2;

		public int HPChange;

		public int MPChange;

		public int ZipType;

		public int ZipNumber;

		public int mAC;

		public int mACMax;

		public int mMAC;

		public int mMACMax;

		public int mDC;

		public int mDCMax;

		public int mMC;

		public int mMCMax;

		public int mSC;

		public int mSCMax;

		public int mMaxHp;

		public int mMaxMp;

		public int mMaxHpPres;

		public int mMaxMpPres;

		public int mHpRecover;

		public int mMpRecover;

		public int mCritRate;

		public int mAccuracy;

		public int mDodge;

		public int mAntiMagic;

		public int mAntiPoison;

		public int mComatEffectiveness;

		// 极品附加
		public int mJPAddAC;

		public int mJPAddMAC;

		public int mJPAddDC;

		public int mJPAddMC;

		public int mJPAddSC2;

		public int mJPAddHp;

		/// <summary>
		/// Starts as an empty array rather than null, so looping over it is safe before any extra
		/// attributes are set.
		/// </summary>
		public InterItemPlusDef[] mPlusA = new InterItemPlusDef[0];

		// 消耗品: 药品、卷轴、材料等
		public static bool IsDissipative(int type_id)
		{
			// Zero and negative ids are false. 19999 is true and 20000 is false.
			return type_id > 0 && type_id < 20000;
		}

		// 药品 (10846 起为羽毛)
		public static bool IsDrug(int type_id)
		{
			// The upper bound is exclusive: 10799 counts as a drug and 10800 does not.
			return type_id >= 10000 && type_id < 10800;
		}

		// 可穿戴装备 (含魔化装备、宝石、元神装备；不含翅膀)
		public static bool IsEquipment(int type_id)
		{
			// The upper bound 310000 is inclusive, and wings begin at 310001, so IsWingEquip and
			// this range never overlap.
			return type_id >= 20000 && type_id <= 310000;
		}

		public static bool IsMagicEquipment(int type_id)
		{
			// Integer division keeps the leading digits: 125000 / 10000 = 12 gives true, and
			// 130000 gives 13, which is false.
			return type_id / 10000 == 12;
		}

		public static bool IsGemStone(int type_id)
		{
			return type_id >= 130000 && type_id < 139000;
		}

		public static bool IsYuanShenEquip(int type_id)
		{
			return type_id >= 150000 && type_id <= 310000;
		}

		public static bool IsWingEquip(int type_id)
		{
			// Both ends are exclusive, so 310001 through 319999 count as wings.
			return type_id > 310000 && type_id < 320000;
		}

		public static bool IsCloth(int type_id)
		{
			// For example, 35000 / 10000 = 3 gives true.
			return type_id / 10000 == 3;
		}

		// 神器: 武器、衣服中的 x9xxx 段
		public static bool Isshenqi(int type_id)
		{
			// 29500 gives 2 and a remainder of 9500 ≥ 9000, so it is true. 28999 leaves 8999, so
			// it is false.
			return (type_id / 10000 == 2 || type_id / 10000 == 3) && type_id % 10000 >= 9000;
		}
	}
}
