using System.Collections.Generic;
using GameServer;
using InterMsg;
using Player;
using UnityEngine;
using Xunit;

namespace Game.Tests.InGame
{
	// Friends, rankings: the panels opened from the HUD, filled from the world's lists and charts.
	[Collection("InterClientEvent")]
	public class SocialTests : InGameTest
	{
		const string BAR = GAME_CON + "ShortcutBar/Items/";
		const string PANELS = "UI/Camera/Center/BGController/";
		const string FRIENDS = PANELS + "friendspanel(Clone)";
		const string RANKING = PANELS + "rankingpanel(Clone)";
		const string TEAM = PANELS + "teampanel(Clone)";
		const string PROPERTY = PANELS + "otherplayerproperty(Clone)";
		const string WINDOWS = "UI/Camera/Center/Windows/";
		const string CHAT = "UI/Camera/Chat/";
		const string CHAT_PANEL = CHAT + "chattingpanel(Clone)";

		/// <summary>
		/// The grid's children's names; empty when the grid is not found, so a wait for Count == 0
		/// also holds while the panel is closed.
		/// </summary>
		List<string> Rows(string path)
		{
			List<string> rows = new List<string>();
			GameObject grid = GameObject.Find(path);
			if (grid != null)
				foreach (Transform t in grid.transform)
					rows.Add(t.name);
			return rows;
		}

		// the label's text; a path may name the rows whose names hold a '/' (as the Player's lines do)
		static string Label(string path)
		{
			GameObject go = PlayerConsole.FindPath(path);
			UILabel[] labels = go == null ? new UILabel[0] : go.GetComponents<UILabel>();
			return labels.Length == 0 ? null : labels[0].text;
		}

		static string Sprite(string path)
		{
			// GameObject.Find, so only for paths with no '/' inside a name.
			GameObject go = GameObject.Find(path);
			UISprite[] sprites = go == null ? new UISprite[0] : go.GetComponents<UISprite>();
			return sprites.Length == 0 ? null : sprites[0].spriteName;
		}

		WorldCharacter Character(string name)
		{
			// Locked, as the host changes the world while the client runs.
			lock (mHost.mWorld)
				return mHost.mWorld.FindCharacter(name);
		}

		WorldFriend Friend(string name)
		{
			// Null once the friend is deleted.
			lock (mHost.mWorld)
				return Me.friends.Find(f => f.name == name);
		}

		[Fact]
		public void TheFriendsPanelListsFriendsEnemiesAndTheBlackListWithTheirState()
		{
			EnterGame();
			Type("click " + BAR + "Friends");
			Until(() => Rows(FRIENDS + "/friendsItem").Count == 1, "the friends list");
			// 逍遥子 is not in the game: greyed, after the ones online, no job or level
			Assert.Equal(new[] { "1/逍遥子" }, Rows(FRIENDS + "/friendsItem"));
			Assert.Equal("/", Label(FRIENDS + "/friendsItem/1/逍遥子/Level"));
			// On line of all friends: 0 of 1.
			Assert.Equal("[00ff00]0[-]/1", Text(FRIENDS + "/Percent"));

			Type("send " + FRIENDS + " Enemy_Click");
			Until(() => Rows(FRIENDS + "/friendsItem").Contains("1/小白"), "the enemies");

			// the name menu moves him to the black list: the server keeps it and answers the new list
			Type("send " + FRIENDS + " Friends_Click");
			Until(() => Rows(FRIENDS + "/friendsItem").Contains("1/逍遥子"), "the friends again");
			Type("click " + FRIENDS + "/friendsItem/1/逍遥子");
			Assert.True(Shown(FRIENDS + "/InteractivePanel"));
			Type("send " + FRIENDS + " DragToBlackListButton_Click");
			// Waits on both the server's title and the emptied friends list.
			Until(() => Friend("逍遥子").title == World.BLACKLIST && Rows(FRIENDS + "/friendsItem").Count == 0, "the move to the black list");
			Type("send " + FRIENDS + " BlackList_Click");
			Until(() => Rows(FRIENDS + "/friendsItem").Contains("1/逍遥子"), "the black list");

			// deleted: off every list
			Type("click " + FRIENDS + "/friendsItem/1/逍遥子", "send " + FRIENDS + " DeleteButton_Click");
			Until(() => Friend("逍遥子") == null && Rows(FRIENDS + "/friendsItem").Count == 0, "the deletion");
		}

		[Fact]
		public void TheRankingsListEachChartFromTheWorldAndTheNameMenuAddsAFriend()
		{
			EnterGame();
			Type("click " + BAR + "Ranking");
			// it opens on the level chart of all: the reborn first, then by level
			Until(() => Rows(RANKING + "/rankItem").Count == 5, "the level chart");
			Assert.Equal(new[] { "1_灵儿", "2_逍遥子", "3_小石头", "4_战神无双", "5_小白" }, Rows(RANKING + "/rankItem"));
			Assert.Equal("22 [f1cc00][1转][-]", Text(RANKING + "/rankItem/1_灵儿/label4"));
			// His own place on the chart shown.
			Assert.Equal("4", Text(RANKING + "/MyPoint"));

			// the warriors' chart: two warriors by level, the own place first
			Type("send " + RANKING + " ZS_Click");
			Until(() => Rows(RANKING + "/rankItem").Count == 2, "the warriors");
			Assert.Equal(new[] { "1_战神无双", "2_小白" }, Rows(RANKING + "/rankItem"));
			Assert.Equal("35", Text(RANKING + "/rankItem/1_战神无双/label4"));
			Assert.Equal("战士", Text(RANKING + "/rankItem/1_战神无双/label3"));
			// His place among the warriors is first.
			Assert.Equal("1", Text(RANKING + "/MyPoint"));

			// the rich: gold, and no reborn mark
			Type("send " + RANKING + " FH_Click");
			Until(() => Rows(RANKING + "/rankItem").Contains("1_小白"), "the gold chart");
			Assert.Equal("90000", Text(RANKING + "/rankItem/1_小白/label4"));
			// Second for gold, after 小白's 90000.
			Assert.Equal("2", Text(RANKING + "/MyPoint"));

			// a tap on a name opens the name menu; its "add friend" puts him on the friends list
			Type("click " + RANKING + "/rankItem/1_小白");
			Assert.True(Shown(RANKING + "/OperatePanel"));
			Type("send " + RANKING + " AddFriend");
			Until(() => Friend("小白") != null && Friend("小白").title == World.FRIEND, "the new friend");
			Assert.False(Shown(RANKING + "/OperatePanel"));
		}

		// more than a page: the second page is asked while the list's scroll bar stands at its end, its rows
		// follow the first page's
		[Fact]
		public void AChartOfMoreThanAPageLoadsItsNextPage()
		{
			lock (mHost.mWorld)
			{
				// Eight more warriors on another account: 5 + 8 = 13 rows, more than one page.
				WorldAccount newbie = mHost.mWorld.FindAccount("newbie");
				for (int i = 0; i < 8; i++)
					newbie.characters.Add(new WorldCharacter { name = "新人" + i, job = World.JOB_WARRIOR, level = 10 - i });
			}
			EnterGame();
			Type("click " + BAR + "Ranking");
			Until(() => Rows(RANKING + "/rankItem").Count == 13, "two pages");
			// 新人7, at level 3 the lowest, comes last.
			Assert.Equal("13_新人7", Rows(RANKING + "/rankItem")[12]);
			// One chart request per page.
			Assert.Equal(2, mHost.Received(MessageType.CM_GET_CHART_INFO));
		}

		// the other player says a line in the world; its name in the own chat window opens the name menu
		void OtherSays(OtherPlayer other, string text)
		{
			// He speaks first so his name is in my chat window for the menu.
			other.Type("click " + CHAT + "ChattingButton");
			other.Shows(CHAT_PANEL, "(?m)^chattingpanel");
			other.Type("send " + CHAT_PANEL + " SelectWorldButton_Click");
			other.Type("type " + CHAT_PANEL + "/input " + text);
			other.Type("send " + CHAT_PANEL + " SendMesButton_Click");
			Type("click " + CHAT + "ChattingButton");
			Until(() => Shown(CHAT_PANEL + "/uiMessagePanel/changePref(Clone)"), "his line");
		}

		void NameMenu(string name)
		{
			Type("click " + CHAT_PANEL + "/uiMessagePanel/changePref(Clone) event:local_name_" + name);
			Until(() => Shown(CHAT_PANEL + "/buttonPanel(Clone)"), "the name menu");
		}

		[Fact]
		public void WithTheOtherPlayerInTheGameHeIsAFriendOnLineAndJoinsATeamThatChangesLeaderKicksAndEnds()
		{
			EnterGame();
			// Disposed at the end, even when an assert fails.
			using (OtherPlayer other = new OtherPlayer(mHost, "test2"))
			{
				other.EnterGame(mHost, "逍遥子");
				// in the game, he is on line on my friends list: first, with his job and level
				Type("click " + BAR + "Friends");
				// Prefix 0: on line, listed ahead of those off line.
				Until(() => Rows(FRIENDS + "/friendsItem").Contains("0/逍遥子"), "my friend on line");
				Assert.Equal("40", Label(FRIENDS + "/friendsItem/0/逍遥子/Level"));
				Assert.Equal("道士", Label(FRIENDS + "/friendsItem/0/逍遥子/Job"));
				// 1 of 1 on line.
				Assert.Equal("[00ff00]1[-]/1", Text(FRIENDS + "/Percent"));

				OtherSays(other, "组队吗");

				// while his team panel's setting refuses teams, an invitation is refused with the tip
				other.Type("click " + BAR + "Team");
				other.Shows(TEAM, "(?m)^teampanel");
				other.Type("click " + TEAM + "/checkbox");
				other.Type("send " + TEAM + " Enable_Team");
				other.Show(TEAM);		// (his lines so far are done)
				NameMenu("逍遥子");
				Type("click " + CHAT_PANEL + "/buttonPanel(Clone)/yqzd");
				// The refusal shows in his output, and he gets no invitation icon.
				Until(() => other.Output.Contains("已拒绝加入战神无双 的队伍"), "his refusal");
				Assert.DoesNotMatch("(?m)^ +mTeamInviteIncon", other.Show(GAME_CON + "GamePanel"));

				// The check box clicked and sent again: teams allowed once more.
				other.Type("click " + TEAM + "/checkbox");
				other.Type("send " + TEAM + " Enable_Team");
				other.Show(TEAM);		// (his lines so far are done)
				NameMenu("逍遥子");
				Type("click " + CHAT_PANEL + "/buttonPanel(Clone)/yqzd");

				// he sees the invitation's icon, opens it and agrees
				other.Shows(GAME_CON + "GamePanel", "(?m)^ +mTeamInviteIncon");
				other.Type("send " + GAME_CON + "GamePanel OnTeamInviteClick");
				other.Shows(WINDOWS + "teaminvitepanel(Clone)/NAME", "战神无双[\\s\\S]*邀请你加入队伍");
				other.Type("send " + WINDOWS + "teaminvitepanel(Clone) AgreeJoinGroup");

				// the team panel lists both, the leader (the inviter) marked, with level and state
				Type("click " + BAR + "Team");
				Until(() => Rows(TEAM + "/TeamItem").Count == 2 && Text(TEAM + "/TeamItem/逍遥子/STATE") == "在线", "the team of two");
				// huangying marks the leader, baiying a member.
				Assert.Equal("huangying", Sprite(TEAM + "/TeamItem/战神无双/ICON"));
				Assert.Equal("baiying", Sprite(TEAM + "/TeamItem/逍遥子/ICON"));
				Assert.Equal("40", Text(TEAM + "/TeamItem/逍遥子/LEVEL"));
				Assert.Equal("道士", Text(TEAM + "/TeamItem/逍遥子/JOB"));

				// he leads now
				Type("send " + TEAM + "/TeamItem/逍遥子 Mem_Click", "send " + TEAM + " Transfer_Captain");
				Until(() => Sprite(TEAM + "/TeamItem/逍遥子/ICON") == "huangying", "the new leader");
				lock (mHost.mWorld)
					Assert.Equal("逍遥子", mHost.mWorld.TeamOf(Me).leader.name);

				// he kicks me out: my panel empties, his lists himself
				other.Type("click " + BAR + "Team");
				other.Shows(TEAM + "/TeamItem", "(?m)^ +战神无双");
				other.Type("send " + TEAM + "/TeamItem/战神无双 Mem_Click");
				other.Type("send " + TEAM + " Kick_Out");
				// mGroupID 0: the client holds no team.
				Until(() => Rows(TEAM + "/TeamItem").Count == 0 && Global.mInterClient.mMainCharacter.mGroupID == 0, "out of the team");
				// His panel lists himself and no longer me.
				other.Shows(TEAM + "/TeamItem", "^(?![\\s\\S]*战神无双)[\\s\\S]*逍遥子");

				// the last one leaving ends the team
				other.Type("send " + TEAM + " Leave_Team");
				// The team is gone on the server once its last member leaves.
				Until(() => { lock (mHost.mWorld) return mHost.mWorld.TeamOf(Character("逍遥子")) == null; }, "the team's end");
			}
		}

		// a player in a team, chosen as the target (the attack button's player tab): his status's menu asks to
		// join his team (JoinGroup); he, the leader, sees the request (TEAMREQ: teamreqpanel) and takes me in;
		// the menu inspects him, adds him as a friend and whispers to him; when he leaves the game the team
		// panel shows him off line (TEAMSTA)
		[Fact]
		public void AskingToJoinAnotherPlayersTeamFromHisStatusBringsTheLeadersAnswer()
		{
			const string STATUS = GAME_CON + "OtherPlayerStatus";
			using (OtherPlayer other = new OtherPlayer(mHost, "test2"))
			{
				other.EnterGame(mHost, "逍遥子");
				other.Type("click " + BAR + "Team");
				other.Shows(TEAM, "(?m)^teampanel");
				other.Type("send " + TEAM + " Creat_Team");
				other.Shows(TEAM + "/TeamItem", "(?m)^ +逍遥子");
				// Removed so the InFriend step below has to add him anew.
				lock (mHost.mWorld)
					Character("战神无双").friends.RemoveAll(f => f.name == "逍遥子");
				EnterGame();
				Until(() => System.Linq.Enumerable.Any(Global.mInterClient.mMap.mGhosts.Values, g => g.mName == "逍遥子" && g.mGroupID != 0), "him and his team on the map");
				// he entered in peace, where the tab picks no player: the PK-mode menu's 全体 first
				Type("click " + GAME_CON + "LeftTop/PeaceMode", "frames 1", "click " + GAME_CON + "LeftTop/OtherPanel(Clone)/5.AllButton");
				// Waits for the mode the 全体 button sets before the tab picks him.
				Until(() => Global.mInterClient.mMainCharacter.mAttackMode == 100, "the mode all");
				Type("send " + GAME_CON + "MainPanel/AttackButton TabClickPlayer");
				Until(() => Text(STATUS + "/Label_name") == "逍遥子", "his status");
				// Each menu action opens the menu first with OtherButton.
				Type("send " + STATUS + " OtherButton", "send " + STATUS + " InTeam");

				other.Shows(WINDOWS + "teamreqpanel(Clone)/NAME", "战神无双[\\s\\S]*申请加入你的队伍");
				other.Type("send " + WINDOWS + "teamreqpanel(Clone) AgreeJoinGroup");
				Until(() => Global.mInterClient.mMainCharacter.mGroupID != 0, "my team");
				lock (mHost.mWorld)
				{
					WorldTeam t = mHost.mWorld.TeamOf(Me);
					Assert.Equal("逍遥子", t.leader.name);
					Assert.Equal(2, t.members.Count);
				}

				// the status's menu inspects him too
				Type("send " + STATUS + " OtherButton", "send " + STATUS + " CheckEquip");
				Until(() => Text(PROPERTY + "/Label_Name") == "逍遥子" && Text(PROPERTY + "/Label_Level") == "40", "his equipment");

				// and adds him as a friend (FriendChange on the server), and whispers: the chat on his name
				Type("send " + STATUS + " OtherButton", "send " + STATUS + " InFriend");
				Until(() => { lock (mHost.mWorld) return Character("战神无双").friends.Exists(f => f.name == "逍遥子" && f.title == World.FRIEND); }, "my new friend");
				Type("send " + STATUS + " OtherButton", "send " + STATUS + " PrivateTask");
				Until(() => Shown(CHAT_PANEL), "the chat");
				mConsole.Frames(2);
				// The whisper's input starts with a slash, his name and a space.
				Assert.Equal("/逍遥子 ", GameObject.Find(CHAT_PANEL + "/input").GetComponent<UIInput>().value);

				// my team panel lists him on line with his level; gone from the game, his state is off line
				Type("click " + BAR + "Team");
				Until(() => Text(TEAM + "/TeamItem/逍遥子/STATE") == "在线", "the team panel");
				// After he quits, his row stays with state 离线 and his last level.
				other.Type("quit");
				Until(() => Text(TEAM + "/TeamItem/逍遥子/STATE") == "离线", "his state off line");
				Assert.Equal("40", Text(TEAM + "/TeamItem/逍遥子/LEVEL"));
			}
		}

		[Fact]
		public void InspectingAPlayerFromTheRankingsShowsHisStatsAndWhatHeWears()
		{
			EnterGame();
			Type("click " + BAR + "Ranking");
			Until(() => Rows(RANKING + "/rankItem").Contains("2_逍遥子"), "the level chart");
			Type("click " + RANKING + "/rankItem/2_逍遥子", "send " + RANKING + " CheckEquip");
			// His stats count as in once the power shows.
			Until(() => Text(PROPERTY + "/Label_Power") == "2140", "his stats");
			Assert.Equal("40", Text(PROPERTY + "/Label_Level"));
			Assert.Equal("逍遥子", Text(PROPERTY + "/Label_Name"));
			Assert.Equal("daoshi", Sprite(PROPERTY + "/mJob"));
			// his clothes (布衣, worn at -6) on the figure; his items' definitions came with him
			Assert.True(Shown(PROPERTY + "/Clothing"));
			// -6 is where the clothes are worn.
			Assert.Equal(-6, UI.PlayerProperty.Clothing.buttonPos);
			// His item's definition came with his data, so the client can name it.
			Assert.Equal("布衣", Global.mInterClient.mItemDesp2[30001].mName);
			// a tap on them shows their tip
			Type("click " + PROPERTY + "/Clothing");
			Until(() => Shown("UI/Camera/Center/ItemTipPanel"), "his clothes' tip");
			Assert.StartsWith("[fedc33]布衣[-]", Text("UI/Camera/Center/ItemTipPanel/mNameLabel"));
		}
	}
}
