// Stand-in for the game server, lets the project's code run here: the friends list (FriendFresh,
// FriendChange) and the charts (GetChartInfo).
using System.Collections.Generic;
using InterMsg;

namespace GameServer
{
	public partial class GameSession
	{
		[Request(MessageType.CM_FRIEND_FRESH)]
		private void FriendFresh(ByteArray msg)
		{
			SendFriends();
		}

		// title: the list the player goes on (World.FRIEND, ENEMY, BLACKLIST), -1 off every list
		[Request(MessageType.CM_FRIEND_CHANGE)]
		private void FriendChange(ByteArray msg)
		{
			string name = InterFrame.ReadRequestString(msg);
			int title = msg.readInt();
			WorldCharacter other = World.FindCharacter(name);
			GameServerHost.Log("FriendChange \"" + name + "\" " + title + (other == null ? ": no such player" : ""));
			if (other == null)
				SystemMsg("玩家 " + name + " 不存在", 100);
			if (other == null || other == mChar)
				return;
			mChar.friends.RemoveAll(f => f.name == name);
			if (title == World.FRIEND || title == World.ENEMY || title == World.BLACKLIST)
				mChar.friends.Add(new WorldFriend { name = name, title = title });
			SendFriends();
		}

		private void SendFriends()
		{
			InterPayload p = Msg(MessageType.SM_FRIEND_LIST);
			p.Count(mChar.friends.Count);
			foreach (WorldFriend f in mChar.friends)
			{
				WorldCharacter c = World.FindCharacter(f.name);
				Dictionary<object, object> row = new Dictionary<object, object>();
				row["name"] = f.name;
				row["title"] = f.title;
				row["online_state"] = Online(c) ? 1 : 0;
				row["job"] = c == null ? 0 : c.job;
				row["level"] = c == null ? 0 : c.level;
				row["rebornlevel"] = c == null ? 0 : c.reborn;
				InterClient.FriendFields(p, row);
			}
			Send(p);
		}

		// the character is in the game on some session
		private bool Online(WorldCharacter c)
		{
			return c != null && Host.InGame().Exists(s => s.mChar == c);
		}

		// a page of ten rows of the chart, and the asker's place on it
		[Request(MessageType.CM_GET_CHART_INFO)]
		private void GetChartInfo(ByteArray msg)
		{
			int chart = msg.readInt();
			int page = msg.readInt();
			List<WorldCharacter> all = World.Chart(chart);
			InterPayload p = Msg(MessageType.SM_CHART_INFO);
			p.Int(chart);
			p.Int(page);
			p.Int(all.IndexOf(mChar) + 1);
			int first = page * World.CHART_PAGE;
			List<WorldCharacter> rows = first < 0 || first >= all.Count ? new List<WorldCharacter>()
				: all.GetRange(first, System.Math.Min(World.CHART_PAGE, all.Count - first));
			p.Count(rows.Count);
			foreach (WorldCharacter c in rows)
			{
				Dictionary<object, object> row = new Dictionary<object, object>();
				row["DDName"] = c.name;
				row["DDJob"] = c.job;
				row["DDRebornLevel"] = c.reborn;
				row["DDParam"] = World.ChartValue(chart, c);
				InterClient.ChartFields(p, row);
			}
			Send(p);
			GameServerHost.Log("GetChartInfo " + chart + " page " + page + ": " + rows.Count + " of " + all.Count);
		}

		// what a player (any of the world's) wears, with the definitions of those items
		[Request(MessageType.CM_INFO_PLAYER)]
		private void InfoPlayer(ByteArray msg)
		{
			string name = InterFrame.ReadRequestString(msg);
			WorldCharacter c = World.FindCharacter(name);
			GameServerHost.Log("InfoPlayer \"" + name + "\"" + (c == null ? ": no such player" : ""));
			if (c == null)
				return;
			List<ByteArray> msgs = new List<ByteArray>();
			List<WorldItem> worn = c.items.FindAll(it => it.pos < 0);
			foreach (WorldItem it in worn)
			{
				InterItemDef d = World.FindItemDef(it.type, null);
				if (d != null)
					msgs.Add(ItemDesp(d));
			}
			InterPayload p = Msg(MessageType.SM_PLAYER_INFO);
			p.Ghost(World.ToGhost(c));
			p.Int(c.power);
			p.List(worn.ConvertAll(World.ToItem), p.Item);
			msgs.Add(p.Buffer);
			Send(msgs.ToArray());
		}
	}
}
