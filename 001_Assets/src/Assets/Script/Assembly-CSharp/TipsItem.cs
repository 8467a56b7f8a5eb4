/*
 * Holds UI references for one tips entry, which TipsType tags as Normal, UpgradeCount, Stone or
 * Separated.
 */
using System.Collections.Generic;
using UnityEngine;

internal class TipsItem
{
	public TipsType mTipsType;
	public UILabel mDesp;
	public UISprite mSeparatedSprite;
	public List<Transform> mStoneItemList;
	public List<UITexture> mStoneItemTextureList;
	public List<UISprite> mUpgradeCountList;

	public enum TipsType
	{
		Normal,
		UpgradeCount,
		Stone,
		Separated
	}
}
