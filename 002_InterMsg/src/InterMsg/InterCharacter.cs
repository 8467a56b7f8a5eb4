/*
 * Data holder for a player character that extends InterGhost with experience, currencies, weight
 * limits, rebirth and hunt-life stats, trade state, and tables of items, skills, tasks and
 * friends. It has no behavior; every field is public and set by other code. The collections and
 * trade fields start as usable instances, so they are not null on a new object, while mMounts
 * starts null.
 */
using System.Collections.Generic;

namespace InterMsg
{
	public class InterCharacter : InterGhost
	{
		public InterCharacter()
		{
		}
		/// <summary>
		/// Unsigned, unlike the other counters, so it cannot hold a negative value.
		/// </summary>
		public uint mExperience;

		public uint mExperienceNext;

		public int mGameMoneyBind;

		public int mVCoin;

		public int mVCoinBind;

		public int mConsignGameMoney;

		public int mConsignVcoin;

		public int mMaxBurden;

		public int mBurden;

		public int mMaxLoad;

		public int mLoad;

		public int mMaxBrawn;

		public int mBrawn;

		public int mJob;

		public int mGender;

		public int mGhostMode;

		public int mGroupPickMode;

		public int mAttackMode;

		public int mRebornPropsPoint;

		public int mDCReb;

		public int mMCReb;

		public int mSCReb;

		public int mACReb;

		public int mMACReb;

		public int mAccuracyReb;

		public int mDodgeReb;

		public int mHPMAXReb;

		public int mMPMAXReb;

		public int mRebornSuccessProb;

		public int mGiftRebornTimes;

		public int mRemainRebornTimes;

		public int mRebornNeedGameMoney;

		public int mRebornNeedVCoin;

		public int mRemainAliveTimes;

		public int mSpecialDead;

		public int mHuntLifeDC;

		public int mHuntLifeDCMAX;

		public int mHuntLifeMC;

		public int mHuntLifeMCMAX;

		public int mHuntLifeSC;

		public int mHuntLifeSCMAX;

		public int mHuntLifeAC;

		public int mHuntLifeACMAX;

		public int mHuntLifeMAC;

		public int mHuntLifeMACMAX;

		public int mHuntLifeHP;

		public int mHuntLifeMP;

		public int mHuntLifeAccuracy;

		public int mHuntLifeDodge;

		public int mHuntLifeLuck;

		public int mHuntLifeCritRate;

		public int mHuntLifeAntiMagic;

		public int mNeedLevel;

		public int mDownLevel;

		public int mAddAttrPoint;

		/// <summary>
		/// Has no initializer, so it stays null until something assigns a mount.
		/// </summary>
		public InterMount mMounts;

		public int mTradeGameMoney;

		public int mTradeVcoin;

		public int mTradeSubmit;

		public int mTradeDesGameMoney;

		public int mTradeDesVcoin;

		public int mTradeDesSubmit;

		public int mTradeDesLevel;

		public int mBagSlotAdd;

		public int mDepotSlotAdd;

		public int mLoadtime;

		/// <summary>
		/// Each member is an untyped key-value table; this class fixes none of its keys.
		/// </summary>
		public List<Dictionary<object, object>> mGroupMembers = new List<Dictionary<object, object>>();

		public Dictionary<int, InterGoods> mGuildGoods = new Dictionary<int, InterGoods>();

		/// <summary>
		/// The nine Incr fields are preset per instance to 17, 20, 20, 40, 40, 400, 1000, 10 and
		/// 20, and each character's values can then be changed on their own.
		/// </summary>
		public int IncrDCPoint = 17;

		public int IncrMCPoint = 20;

		public int IncrSCPoint = 20;

		public int IncrACPoint = 40;

		public int IncrMACPoint = 40;

		public int IncrAccuracyPoint = 400;

		public int IncrDodgePoint = 1000;

		public int IncrHPMAXPoint = 10;

		public int IncrMPMAXPoint = 20;

		/// <summary>
		/// Keys are typed as object, so lookups compare boxed values and a key's runtime type must
		/// match, e.g. int 1 and long 1 are different keys; values must be cast on read.
		/// </summary>
		public Dictionary<object, object> mItems = new Dictionary<object, object>();

		public Dictionary<object, object> mEquipWindows = new Dictionary<object, object>();

		public Dictionary<object, object> mConsignSellItems = new Dictionary<object, object>();

		public Dictionary<object, object> mConsignSellItemsInfo = new Dictionary<object, object>();

		public Dictionary<object, object> mConsignBuyItems = new Dictionary<object, object>();

		public Dictionary<object, object> mSkills = new Dictionary<object, object>();

		public Dictionary<object, object> mTasks = new Dictionary<object, object>();

		public Dictionary<object, object> mFriends = new Dictionary<object, object>();

		public Dictionary<object, object> mThisTradeItems = new Dictionary<object, object>();

		public Dictionary<object, object> mDesTradeItems = new Dictionary<object, object>();

		/// <summary>
		/// Starts empty rather than null, and trading starts allowed.
		/// </summary>
		public string mTradeTarget = "";

		public bool mTradeAllow = true;
	}
}
