/*
 * Holds one conditional extra attribute of an equipment type. mNeedType picks the kind of
 * requirement and mNeedParam1 holds its parameter. The bonuses are auto-properties, while the two
 * requirement fields stay plain fields.
 */
namespace InterMsg
{
	// 装备附加属性 (InterItemDef.mPlusA)；属性值由提示代码按名字反射读取，所以是属性
	public class InterItemPlusDef
	{
		public InterItemPlusDef()
		{
		}

		// 200 物品等级, 201 标志位, 202 附加点数, 203 角色等级
		public int mNeedType;

		public int mNeedParam1;

		public int mACMax { get; set; }

		public int mMACMax { get; set; }

		public int mDCMax { get; set; }

		public int mMCMax { get; set; }

		public int mSCMax { get; set; }

		public int mLuck { get; set; }

		public int Accuracy { get; set; }

		public int Dodge { get; set; }

		public int AntiMagic { get; set; }

		public int AntiPosion { get; set; }

		public int MaxHP { get; set; }

		public int MaxMP { get; set; }

		public int MaxHPPres { get; set; }

		public int MaxMPPres { get; set; }
	}
}
