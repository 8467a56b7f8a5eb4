using System.Collections.Generic;

namespace InterMsg
{
	// InterClient: the friends list and the charts (rankings), read into the model and raised as the
	// data the panels read (Friends.setInitData: mMainCharacter.mFriends; Ranking.setrealData: the rows).
	// The row layouts are written here once for both sides: each Fields method writes the row with a Writer
	// and fills it with a Reader.
	public partial class InterClient
	{
		private static readonly string[] FRIEND_INTS = { "title", "online_state", "job", "level", "rebornlevel" };
		private static readonly string[] CHART_INTS = { "DDJob", "DDRebornLevel", "DDParam" };

		// a friend, enemy or black-listed player: "name", "title" (100 friend, 50 enemy, 20 black list),
		// "online_state" (1 in the game), "job", "level", "rebornlevel"
		public static void FriendFields(InterPayload p, Dictionary<object, object> f)
		{
			Fields(p, f, "name", FRIEND_INTS);
		}

		// a chart's row: "DDName", "DDJob", "DDRebornLevel", "DDParam" (the value ranked)
		public static void ChartFields(InterPayload p, Dictionary<object, object> row)
		{
			Fields(p, row, "DDName", CHART_INTS);
		}

		private static void Fields(InterPayload p, Dictionary<object, object> d, string name, string[] ints)
		{
			object v;
			d[name] = p.String(d.TryGetValue(name, out v) ? (string)v : null);
			foreach (string key in ints)
				d[key] = p.Int(d.TryGetValue(key, out v) ? (int)v : 0);
		}

		private void netFriendList(ByteArray msg)
		{
			InterPayload p = InterPayload.Reader(msg);
			int n = p.Count(0);
			Dictionary<object, object> friends = mMainCharacter.mFriends;
			lock (friends)
			{
				friends.Clear();
				for (int i = 0; i < n; i++)
				{
					Dictionary<object, object> f = new Dictionary<object, object>();
					FriendFields(p, f);
					friends[f["name"]] = f;
				}
			}
			InterClientEvent.Call_FRIENDSLIST();
		}

		// each row also carries its chart and page ("DDType", "DDPage")
		private void netChartInfo(ByteArray msg)
		{
			InterPayload p = InterPayload.Reader(msg);
			int chart = p.Int(0);
			int page = p.Int(0);
			mChartMyRank = p.Int(0);
			List<Dictionary<object, object>> rows = new List<Dictionary<object, object>>();
			int n = p.Count(0);
			for (int i = 0; i < n; i++)
			{
				Dictionary<object, object> row = new Dictionary<object, object>();
				row["DDType"] = chart;
				row["DDPage"] = page;
				ChartFields(p, row);
				rows.Add(row);
			}
			InterClientEvent.Call_RANKLIST(rows);
		}

		// a player inspected: he goes into mMap.mMiniGhosts with what he wears (mInfoItems by position)
		private void netPlayerInfo(ByteArray msg)
		{
			InterPayload p = InterPayload.Reader(msg);
			InterGhost g = new InterGhost();
			p.Ghost(g);
			g.mAllce = p.Int(0);
			List<InterItem> items = new List<InterItem>();
			p.List(items, p.Item);
			foreach (InterItem it in items)
				g.mInfoItems[it.mPosition] = it;
			lock (mMap.mMiniGhosts)
				mMap.mMiniGhosts[g.mID] = g;
			Dictionary<object, object> d = new Dictionary<object, object>();
			d["name"] = g.mName;
			d["player_id"] = g.mID;
			InterClientEvent.Call_PLAYER_INFO(d);
		}
	}
}
