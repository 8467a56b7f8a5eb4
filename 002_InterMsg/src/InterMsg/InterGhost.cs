/*
 * Holds one map actor as public fields. InterPayload.Ghost reads and writes only part of them, in
 * wire order: id, name, type, position, direction, levels, hp, job and gender, looks, vip, the
 * dead flag, guild name and group. The other fields keep their defaults unless something else sets
 * them. String fields start empty and collections start as empty containers, so none of them is
 * null after construction.
 */
using System.Collections.Generic;

namespace InterMsg
{
	// 地图上的角色(玩家、NPC、怪物)；InterCharacter 是主角
	public class InterGhost
	{
		// 行动状态 (DisplayGameObjectMain.mState)
		public enum CT_ACTION
		{
			CT_NONE = 0,
			CT_WALK = 1
		}

		public InterGhost()
		{
		}

		/// <summary>
		/// Unsigned on the wire, since InterPayload.Ghost moves it with the unsigned int calls.
		/// InterMap.mMiniGhosts uses it as a key, and InterMap.mGhosts uses its string form.
		/// </summary>
		public uint mID;

		public string mName = "";

		// 500 NPC, 501 玩家, 其他为怪物
		public int mType;

		public int mX;

		public int mY;

		public int mDir;

		public int mLevel;

		public int mRebornLevel;

		public int yuanshenlevel;

		public int mHp;

		public int mMaxHp;

		public int mMp;

		public int mMaxMp;

		public int mMaxDC;

		public int mMaxMC;

		public int mMaxSC;

		public int mMaxAC;

		public int mMaxMAC;

		// 战斗力
		public int mAllce;

		public int mGameMoney;

		public int mGemStone;

		public int mGhostJob;

		public int mGhostGender;

		// 全身强化等级
		public int mUpgradeCount;

		public int mVip;

		public int mTeXiao;

		public int mInsignia;

		public int mCloth;

		public int mWeapon;

		public int mWing;

		// 坐骑, -1 没有
		public int mMount = -1;

		public int mEquipEffect;

		public Dictionary<int, int> mStatus = new Dictionary<int, int>();

		// 1 死亡
		public int mDead;

		public bool mSpecialMonster;

		public int mNameColor;

		public int mMonsterNameColor;

		public string mNamePre = "";

		public string mNamePro = "";

		public int mTeamID;

		public string mTeamName = "";

		public int mGroupID;

		public string mGroupLeader = "";

		public string mGuildName = "";

		// 101 申请中, 200 长老, 1000 会长
		public int mGuildTitle;

		public int mGuildSet;

		public int GuildDonation;

		public int MemberDonation;

		public int mPKValue;

		public int mPKState;

		// NPC 商店: 当前页与商品
		public int mNpcGoodPage;

		public List<InterGoods> mNpcGoods = new List<InterGoods>();

		// 查看他人装备: 位置 -> 物品
		public Dictionary<int, InterItem> mInfoItems = new Dictionary<int, InterItem>();

		/// <summary>
		/// This is the only reference field without an initializer, so it stays null until
		/// something assigns a mount.
		/// </summary>
		public InterMount mInfoMounts;
	}
}
