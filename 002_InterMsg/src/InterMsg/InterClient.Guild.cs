using System.Collections.Generic;

namespace InterMsg
{
	// InterClient: the guild's answers read into mGuildList and the main character (GuildList, MyGuild,
	// GuildMember and ReqGuildList read them there)
	public partial class InterClient
	{
		// a guild's row of the list: name, then GuildFields
		public static void GuildRow(InterPayload p, InterGuild g)
		{
			g.mName = p.String(g.mName);
			GuildFields(p, g);
		}

		// after the name: level, leader, members, the most members, funds (繁荣度)
		public static void GuildFields(InterPayload p, InterGuild g)
		{
			g.mLevel = p.Int(g.mLevel);
			g.mMasterName = p.String(g.mMasterName);
			g.mMemberNumber = p.Int(g.mMemberNumber);
			g.Member_Max = p.Int(g.Member_Max);
			g.mDonation = p.Int(g.mDonation);
		}

		// the guild of this name in mGuildList (its members kept)
		private InterGuild Guild(string name)
		{
			InterGuild g;
			// This adds to mGuildList, so callers hold lock(mGuildList). An existing guild object
			// is reused, so data read into it earlier, such as mRealMembers, stays.
			if (!mGuildList.TryGetValue(name, out g))
			{
				g = new InterGuild();
				g.mName = name;
				mGuildList[name] = g;
			}
			return g;
		}

		// page 0 lists anew; the next pages add their guilds
		private void netGuildList(ByteArray msg)
		{
			InterPayload p = InterPayload.Reader(msg);
			int page = p.Int(0);
			int n = p.Count(0);
			lock (mGuildList)
			{
				// Page 0 drops every guild, and their member lists with them. Later pages merge
				// into what is there.
				if (page == 0)
					mGuildList.Clear();
				for (int i = 0; i < n; i++)
					GuildFields(p, Guild(p.String(null)));
			}
			InterClientEvent.Call_RETURN_GUILD_LIST();
		}

		private void netGuildInfo(ByteArray msg)
		{
			InterPayload p = InterPayload.Reader(msg);
			lock (mGuildList)
			{
				InterGuild g = Guild(p.String(null));
				GuildFields(p, g);
				// These fields follow the shared ones and come only in this message.
				g.mMydonation = p.Int(0);
				g.mNextLevelDonation = p.Int(0);
				g.mNotice = p.String(null);
				g.IsKingGuild = p.Int(0);
			}
			InterClientEvent.Call_GET_GUILD_DATA();
		}

		private void netMyGuild(ByteArray msg)
		{
			InterPayload p = InterPayload.Reader(msg);
			InterCharacter me = mMainCharacter;
			me.mGuildName = p.String(null);
			me.mGuildTitle = p.Int(0);
			me.mGuildSet = p.Int(0);
			me.GuildDonation = p.Int(0);
			me.MemberDonation = p.Int(0);
			InterClientEvent.Call_GET_MY_GUILD_DATA();
		}

		private void netGuildMembers(ByteArray msg)
		{
			InterPayload p = InterPayload.Reader(msg);
			string name = p.String(null);
			// This skips an int that is not used.
			p.Int(0);
			int n = p.Count(0);
			Dictionary<object, object> members = new Dictionary<object, object>();
			for (int i = 0; i < n; i++)
			{
				Dictionary<object, object> m = new Dictionary<object, object>();
				m["nick_name"] = p.String(null);
				m["level"] = p.Int(0);
				m["donation"] = p.Int(0);
				m["title"] = p.Int(0);
				m["lasttime"] = p.Int(0);
				m["rebornlevel"] = p.Int(0);
				// Rows are keyed by nick name, so a repeated name keeps only its last row.
				members[m["nick_name"]] = m;
			}
			lock (mGuildList)
				Guild(name).mRealMembers = members;
			InterClientEvent.Call_GET_GUILDMEMBER_LIST();
		}

		// the guild shop's page: its goods by pos in mMainCharacter.mGuildGoods (ReqGuildShop emptied them)
		private void netGuildShop(ByteArray msg)
		{
			InterPayload p = InterPayload.Reader(msg);
			p.Int(0);
			List<InterGoods> goods = new List<InterGoods>();
			p.List(goods, p.Goods);
			lock (mMainCharacter.mGuildGoods)
				foreach (InterGoods g in goods)
					mMainCharacter.mGuildGoods[g.pos] = g;
			InterClientEvent.Call_GUILD_SHOP();
		}

		// goods bought: how many more of them the member may buy
		private void netGuildBuy(ByteArray msg)
		{
			InterPayload p = InterPayload.Reader(msg);
			Dictionary<string, int> d = new Dictionary<string, int>();
			d["index"] = p.Int(0);
			d["num"] = p.Int(0);
			lock (mMainCharacter.mGuildGoods)
				if (mMainCharacter.mGuildGoods.ContainsKey(d["index"]))
					mMainCharacter.mGuildGoods[d["index"]].limit_param = d["num"];
			InterClientEvent.Call_RETURN_GUILD_DATA(d);
		}
	}
}
