using System.Collections.Generic;
using System.Net.Sockets;
using System.Threading;

namespace InterMsg
{
	// InterClient's fields: the pieces InterClient.Requests, .TipLines and .EquipTip declare methods only.
	public partial class InterClient
	{
		// ---- model, filled by ParseMsg and read by the scripts ----
		public InterCharacter mMainCharacter = new InterCharacter();
		public Dictionary<int, InterItemDef> mItemDesp2 = new Dictionary<int, InterItemDef>();
		public InterMap mMap = new InterMap();
		public Dictionary<int, InterSkillDef> mSkillDesp = new Dictionary<int, InterSkillDef>();
		public Dictionary<int, InterMountDef> mMountDesp = new Dictionary<int, InterMountDef>();
		public Dictionary<string, InterGuild> mGuildList = new Dictionary<string, InterGuild>();
		public List<InterChar> mCharList = new List<InterChar>();
		// other players' worn equipment, by player id then by position
		public Dictionary<int, Dictionary<int, InterEquipWindow>> mTargetEquipWindow = new Dictionary<int, Dictionary<int, InterEquipWindow>>();
		// the portable shop's npc (mNpcGoodPage, mNpcGoods)
		public InterGhost mVcoinShopNpc = new InterGhost();
		public uint mVcoinShopNpcID;
		// activity count downs: dicts "id", "NowTime" (long), "delay"
		public Dictionary<object, object> mCountDownTime = new Dictionary<object, object>();
		// "num" (int), "windownid" (List<int>)
		public Dictionary<string, object> mEnable_Window = new Dictionary<string, object>();
		// map id -> ids of the maps it leads to
		public Dictionary<string, List<string>> mMiniMapConn = new Dictionary<string, List<string>>();
		public string mBlackBoardMsg = string.Empty;
		// given by the server when authenticated (SessionID())
		public string mSessionID = string.Empty;
		public int mChartMyRank;
		public int mMaxWarMailNum;
		public int mFreeReliveLevel;
		public int mWalkSpeedWarriorClientParam;
		public int mWarState;

		// fusion limits (HeCheng, QiangHua, BoLi, Wing), written fixed in the client ("在客户端写死数据",
		// "见InterClient.CS"); the server's world file holds the same: 3 of a level fuse into one of the next,
		// strengthening stones 12001.. and feathers 10846.. and war souls 19201.. of 10 levels, gems
		// 130000 + type * 100 + level - 1 of 6 types (0..5: 生命 物防 魔防 物攻 魔攻 道攻) and 10 levels; the
		// bound ones first. The gem chips are 139000: HeCheng tells them by an item's hundreds digit, which
		// mGemStoneDebrislType holds (139000's 0)
		public int mUpStoneFusionNum = 3;
		public int mFeatherFusionNum = 3;
		public int mGemStoneFusionNum = 3;
		public int mUpStoneMaxLevel = 10;
		public int mFeatherMaxLevel = 10;
		public int mGemStoneMaxLevel = 10;
		public int mGemStoneTypeMax = 5;
		public int mGemStoneDebrislType = 0;
		public int mFusionPriorityBindFlag = 1;
		public int mWuHunFusionNum = 3;
		public int mWuHunMaxLevel = 10;

		// magic dodge shown in the tip as mAntiMagic * 100 / mMaxMagicAnti %
		public int mMaxMagicAnti = 10;

		// ---- request counters ----
		public Dictionary<int, uint> mSkillTimeRecord = new Dictionary<int, uint>();
		private int mMoveStep;
		private int mRunTag;
		private int mSkillSendTag;
		private int mUseItemSendTag;
		private uint Time_YeManChongZhuang;

		// ---- connection ----
		private const int HEAD_Length = InterFrame.HEAD_Length;
		private Socket mSock;
		private Thread mRecvThread;
		/// <summary>
		/// DestroyTheEnd clears this from another thread while the receive thread and sendCallback
		/// read it. Volatile makes them see the change without a lock.
		/// </summary>
		private volatile bool threadRecflag;
		/// <summary>
		/// DestroyTheEnd holds this mutex while it shuts down, closes and clears mSock.
		/// </summary>
		private Mutex sendMutex = new Mutex();
		private System.Timers.Timer pingTimer;
		private System.Timers.Timer delayTimer;
		/// <summary>
		/// This is read only when TheInit creates pingTimer. A later change does not affect a timer
		/// already running.
		/// </summary>
		public int mPingInterval = 1000;
		public uint mPingTick;
		/// <summary>
		/// This is set to 0 on connect and on each SM_PING.
		/// </summary>
		public int mPingWatchDog;
		// receive state: the frame being read, the decoded message
		private bool mMsgLengthReaded;
		private int mMsgLength;
		/// <summary>
		/// This is little-endian, as NewMsg sets it.
		/// </summary>
		public ByteArray mMsg = NewMsg();
		// SM_INJURY / SM_DIE waiting for their time: "tttime", "msgid", "srcid", "change", "newhp"
		public List<Dictionary<object, object>> mDelayMsg = new List<Dictionary<object, object>>();
	}
}
