/*
 * Sorts bag items for the portable shop's sell page against the main character: drugs, own-job
 * equipment, low-level, over-strengthened and high-quality equipment. Definitions are looked up in
 * mItemDesp2 by type id, and checks that need a definition return false when it is missing.
 */
using InterMsg;

// 随身商店出售页给背包物品分类用
public class PortableShopHelper
{
	// 强化到这个等级以上的装备不卖 (剥离面板收 >3 的)
	public const int HIGH_STRONG_LEVEL = 3;

	// 金色以上的装备不卖
	public const int HIGH_QUALITY = 3;

	// 比自己等级低这么多的本职业装备算低级装备
	public const int LOW_LEVEL_GAP = 10;

	public bool IsDrug(int typeID)
	{
		return InterItemDef.IsDrug(typeID);
	}

	public bool IsMyJobEquip(InterItem it)
	{
		InterItemDef def = GetDef(it);
		if (def == null)
		{
			return false;
		}
		return def.mNeedType == 0 || def.mNeedType == Global.mInterClient.mMainCharacter.mJob;
	}

	public bool IsLowLevelEquip(InterItem it)
	{
		InterItemDef def = GetDef(it);
		if (def == null)
		{
			return false;
		}
		InterGhost main = Global.mInterClient.mMainCharacter;
		// Reborn level is compared first; the level gap counts only when reborn levels are equal.
		// Example: at main level 50, a need level of 40 is low (40 + 10 <= 50) and a need level of
		// 41 is not.
		if (def.mNeedParam2 != main.mRebornLevel)
		{
			return def.mNeedParam2 < main.mRebornLevel;
		}
		return def.mNeedParam + LOW_LEVEL_GAP <= main.mLevel;
	}

	public bool IsHighStrongEquip(InterItem it)
	{
		return it.mUpgradeCount > HIGH_STRONG_LEVEL;
	}

	public bool IsHighLevelEquip(InterItem it)
	{
		InterItemDef def = GetDef(it);
		return def != null && def.mQuality >= HIGH_QUALITY;
	}

	private InterItemDef GetDef(InterItem it)
	{
		InterItemDef def = null;
		if (it != null)
		{
			Global.mInterClient.mItemDesp2.TryGetValue(it.mTypeID, out def);
		}
		return def;
	}
}
