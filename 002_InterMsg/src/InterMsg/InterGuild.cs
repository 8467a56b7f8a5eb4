/*
 * Holds one guild's summary and its member table. The strings start empty and the member
 * dictionary starts empty, so none of them is null after construction.
 */
using System.Collections.Generic;

namespace InterMsg
{
	// 行会 (InterClient.mGuildList 的值)
	public class InterGuild
	{
		public InterGuild()
		{
		}

		public string mName = "";

		public int mLevel;

		public string mMasterName = "";

		public int mMemberNumber;

		public int Member_Max;

		public int mDonation;

		public int mMydonation;

		public int mNextLevelDonation;

		public string mNotice = "";

		public int IsKingGuild;

		// 成员名 -> {"nick_name", "level", "donation", "title", "lasttime", "rebornlevel"}
		public Dictionary<object, object> mRealMembers = new Dictionary<object, object>();
	}
}
