using System.Collections.Generic;
using GameServer;
using UnityEngine;
using Xunit;

namespace Game.Tests.InGame
{
	// The guild panel from the HUD's Guild button, against the world's guilds (龙腾天下: leader 逍遥子 of the
	// account test2, member 小白; 傲视群雄: auto-approves).
	[Collection("InterClientEvent")]
	public class GuildTests : InGameTest
	{
		const string PANEL = "UI/Camera/Center/BGController/guildpanel(Clone)";
		/// <summary>
		/// The paths end with '/' so a row or child name can follow; where the panel itself takes a
		/// message, TrimEnd('/') takes the slash off.
		/// </summary>
		const string LIST = PANEL + "/MyPanel/4_guildlist(Clone)/GuildListGrid/";
		const string MY = PANEL + "/MyPanel/1_myguild(Clone)/";
		const string MEMBERS = PANEL + "/MyPanel/2_member(Clone)/";
		const string CREATE = PANEL + "/MyPanel/5_creatguild(Clone)/";
		/// <summary>
		/// The list's rows are named by the guild's full name, prefix included, while the row's
		/// name label shows the name without it.
		/// </summary>
		const string LONG = "【1区】龙腾天下", AOSHI = "【1区】傲视群雄";

		void OpenGuild(string user = "test")
		{
			EnterGame(user);
			Type("click " + GAME_CON + "ShortcutBar/Items/Guild");
			Until(() => Shown(PANEL), "the guild panel");
		}

		WorldGuild Guild(string name)
		{
			// The world is read under its own lock, the same lock every change to it in these
			// tests takes.
			lock (mHost.mWorld)
				return mHost.mWorld.FindGuild(name);
		}

		[Fact]
		public void WithoutAGuildThePanelListsTheGuildsByFundsAndSearchesThemByName()
		{
			OpenGuild();
			Until(() => Shown(LIST + AOSHI), "the guild list");
			Assert.Equal("1", Text(LIST + LONG + "/paiming"));
			Assert.Equal("龙腾天下", Text(LIST + LONG + "/name"));
			Assert.Equal("2", Text(LIST + LONG + "/level"));
			Assert.Equal("2/40", Text(LIST + LONG + "/renshu"));
			Assert.Equal("逍遥子", Text(LIST + LONG + "/master"));
			Assert.Equal("25000", Text(LIST + LONG + "/fanrong"));
			Assert.Equal("2", Text(LIST + AOSHI + "/paiming"));

			// the list at its end asks for the next page, which has no more (it lists all again when it comes)
			Until(() => mHost.Received(global::InterMsg.MessageType.CM_LIST_GUILD) == 2, "the next page");
			// The second page's reply lists every guild again. It gets time to arrive first,
			// because if it came after the search it would bring 龙腾天下 back.
			System.Threading.Thread.Sleep(200);
			Type("frames 2", "type " + PANEL + "/SearchLabel 傲视", "send " + PANEL + " Search", "frames 2");
			Assert.True(Shown(LIST + AOSHI));
			Assert.False(Shown(LIST + LONG));
		}

		// the form's own checks, then the server's (level and gold), then the guild made and the panel on it
		[Fact]
		public void CreatingChecksTheNameThenTheServerAsksLevelAndGoldAndThePanelTurnsToMyGuild()
		{
			OpenGuild();
			// '#' is one of the characters the form itself refuses.
			Type("send " + PANEL + " CreatGuild_Click", "type " + CREATE + "NameInput 龙#队", "send " + CREATE.TrimEnd('/') + " Sure");
			Until(() => Alert() == "含有'_、#、##、:、?'等非法字符,无法创建!", "the name's tip");
			// Eight characters, one past the limit of seven.
			Type("type " + CREATE + "NameInput 一二三四五六七八", "send " + CREATE.TrimEnd('/') + " Sure");
			Until(() => Alert() == "公会名限7字以内,请重新输入", "the length's tip");
			// Neither refused name reached the server.
			Assert.Equal(0, mHost.Received(global::InterMsg.MessageType.CM_CREATE_GUILD));

			Until(() => DisplayMap.mGround.initflag == 2, "the loading's end (tips show from then)");
			// 100 gold is short of the price, so the server refuses with a tip and makes no guild.
			lock (mHost.mWorld)
				Me.gold = 100;
			Type("type " + CREATE + "NameInput 龙之队", "send " + CREATE.TrimEnd('/') + " Sure");
			Until(() => Tip("金币不足"), "the gold tip");
			Assert.Null(Guild("【1区】龙之队"));

			// Creating costs 50000 gold: 60000 − 50000 leaves the 10000 checked below.
			lock (mHost.mWorld)
				Me.gold = 60000;
			Type("send " + PANEL + " CreatGuild_Click", "type " + CREATE + "NameInput 龙之队", "type " + CREATE + "NoteInput 欢迎", "send " + CREATE.TrimEnd('/') + " Sure");
			Until(() => Text(MY + "mGuildName") == "龙之队", "my guild");
			Assert.Equal("会长", Text(MY + "mGuildJob"));
			Assert.Equal("战神无双", Text(MY + "mGuildCommander"));		// sent as 【1区】战神无双
			Assert.Equal("欢迎", Text(MY + "mGuildNoticeInput"));
			Assert.Equal(10000, Me.gold);
			Assert.Equal("战神无双", Guild("【1区】龙之队").Leader.name);
		}

		// a tap on a guild of the list applies; an auto-approving guild takes the player in at once
		[Fact]
		public void JoiningAnAutoApprovingGuildMakesAMemberAndShowsMyGuild()
		{
			OpenGuild();
			Until(() => Shown(LIST + AOSHI), "the guild list");
			Type("click " + LIST + AOSHI);
			Until(() => Text(MY + "mGuildName") == "傲视群雄", "my guild");
			Assert.Equal("会员", Text(MY + "mGuildJob"));
			Assert.Equal("2/40", Text(MY + "mGuildNumb"));
			Assert.Equal(World.GUILD_MEMBER, Guild(AOSHI).members.Find(m => m.name == "战神无双").title);
		}

		// a guild that does not auto-approve keeps the player waiting until its leader takes him in
		[Fact]
		public void TheLeaderTakesAnApplicantInFromTheRequestsPage()
		{
			OpenGuild();
			Until(() => Shown(LIST + LONG), "the guild list");
			Type("click " + LIST + LONG);
			// The application makes the player an applicant, not a member, which the my-guild page
			// refuses below.
			Until(() => Global.mInterClient.mMainCharacter.mGuildTitle == World.GUILD_APPLICANT, "the application");
			Type("send " + PANEL + " MyGuild_Click");
			Until(() => Alert() == "您还未加入任何公会", "the applicant's tip");
			// The application is kept in the server's world, so it outlasts the restart; the
			// leader then comes in on his own account.
			Restart();

			OpenGuild("test2");		// 逍遥子, the leader
			Type("send " + PANEL + " ReqList_Click");
			string row = PANEL + "/MyPanel/3_reqlist(Clone)/ReqListGrid/战神无双";
			Until(() => Shown(row), "the applicant");
			Assert.Equal("35", Text(row + "/level"));
			Type("click " + row + "/agree");
			Until(() => Guild(LONG).members.Find(m => m.name == "战神无双").title == World.GUILD_MEMBER, "the member");
			Until(() => !Shown(row), "the requests page without him");
		}

		// my guild: the leader's notice kept, a donation spends the gold and raises the funds and the level
		[Fact]
		public void TheLeaderEditsTheNoticeAndADonationRaisesTheFunds()
		{
			OpenGuild("test2");
			Type("send " + PANEL + " MyGuild_Click");
			Until(() => Text(MY + "mGuildProsperity") == "25000", "my guild");
			Assert.Equal("每晚八点攻城", Text(MY + "mGuildNoticeInput"));
			// The shortfall to the next level, in red markup: 25000 funds and 5000 more make
			// 30000.
			Assert.Equal("[ff0000]5000[-]", Text(MY + "NeedPro"));
			Type("type " + MY + "mGuildNoticeInput 明晚集合", "send " + MY.TrimEnd('/') + " SaveNote");
			Until(() => Guild(LONG).notice == "明晚集合", "the notice");

			int gold = Me.gold;
			lock (mHost.mWorld)
				Guild(LONG).funds = 29950;
			// One donation takes 10000 gold and adds 100 to the funds (29950 → 30050) and to the
			// leader's contribution (20000 → 20100).
			Type("send " + MY.TrimEnd('/') + " GiveGold");
			Until(() => Text(MY + "mGuildProsperity") == "30050", "the funds");
			Assert.Equal(gold - 10000, Me.gold);
			Assert.Equal(3, Guild(LONG).level);
			Assert.Equal("20100", Text(MY + "mGuildContribution"));
		}

		// the members page: titles; the leader raises a member to elder and lowers him out of the guild; a
		// member may not
		[Fact]
		public void TheLeaderRaisesAndExpelsAMemberFromTheMembersPage()
		{
			OpenGuild("test2");
			Type("send " + PANEL + " MemberList_Click");
			Until(() => Member("小白") != null, "the members");
			Assert.Equal("逍遥子", Text(MEMBERS + "MemberList/MemberListPref(Clone)/MEMBERNAME"));	// the leader first
			// MemberOperate picks the row by its name and the next message acts on it, so each
			// action sends both.
			Type("send " + MEMBERS.TrimEnd('/') + " MemberOperate 小白", "send " + MEMBERS.TrimEnd('/') + " tisheng");
			Until(() => Guild(LONG).members.Find(m => m.name == "小白").title == World.GUILD_ELDER, "the elder");
			Until(() => Member("小白") != null && Member("小白").Find("MEMBERZHIWEI").GetComponent<UILabel>().text == "长老", "the elder's row");
			Type("send " + MEMBERS.TrimEnd('/') + " MemberOperate 小白", "send " + MEMBERS.TrimEnd('/') + " jiangdi");
			Until(() => Guild(LONG).members.Find(m => m.name == "小白").title == World.GUILD_MEMBER, "the member again");
			// The next MemberOperate needs 小白's row, so its return is awaited after the change.
			Until(() => Member("小白") != null, "the member's row");
			Type("send " + MEMBERS.TrimEnd('/') + " MemberOperate 小白", "send " + MEMBERS.TrimEnd('/') + " tichu");
			Until(() => Guild(LONG).members.Find(m => m.name == "小白") == null, "the member out");
		}

		// the city's posts (GuildMember's 元帅 ... 1000000 + n) are given by the leader of the guild holding the
		// city; another guild's leader is refused with the tip
		[Fact]
		public void TheHoldingGuildsLeaderGivesAPostOfTheCity()
		{
			OpenGuild("test2");
			Type("send " + PANEL + " MemberList_Click");
			Until(() => Member("小白") != null, "the members");
			Type("send " + MEMBERS.TrimEnd('/') + " MemberOperate 小白", "send " + MEMBERS.TrimEnd('/') + " OnMarshalClick");
			Until(() => mHost.mWorld.imperialHegemony.posts[3] == "小白", "the marshal");

			Until(() => DisplayMap.mGround.initflag == 2, "the loading's end (tips show from then)");
			lock (mHost.mWorld)
				Guild(LONG).isKing = 0;
			Type("send " + MEMBERS.TrimEnd('/') + " MemberOperate 小白", "send " + MEMBERS.TrimEnd('/') + " OnGeneralClick");
			Until(() => Tip("权限不够"), "the refusal");
			// The post the refused click aimed at stays empty.
			Assert.Equal("", mHost.mWorld.imperialHegemony.posts[4]);
		}

		// the members page: a row's menu invites the member (on line) to a team (FastTeam): a team is made and
		// he sees the invitation's icon
		[Fact]
		public void TheMembersPageInvitesAMemberToATeam()
		{
			lock (mHost.mWorld)
				Guild(LONG).members.Add(new WorldGuildMember { name = "战神无双" });
			// Another client plays him meanwhile: the invitation needs him on line, and its icon
			// is looked for on that client.
			using (OtherPlayer other = new OtherPlayer(mHost, "test"))
			{
				other.EnterGame(mHost, "战神无双");
				OpenGuild("test2");
				Type("send " + PANEL + " MemberList_Click");
				Until(() => Member("战神无双") != null, "the members");
				Type("send " + MEMBERS.TrimEnd('/') + " MemberOperate 战神无双", "send " + MEMBERS.TrimEnd('/') + " yaoqing");
				other.Shows(GAME_CON + "GamePanel", "(?m)^ +mTeamInviteIncon");
				lock (mHost.mWorld)
					Assert.Equal("逍遥子", mHost.mWorld.TeamOf(mHost.mWorld.FindCharacter("逍遥子")).leader.name);
			}
		}

		// the auto-approve setting is the leader's (an elder's) alone; a member leaves from my guild, the
		// leader may not
		[Fact]
		public void OnlyTheLeaderSetsAutoApprovalAndAMemberLeavesButTheLeaderMayNot()
		{
			OpenGuild();
			Until(() => Shown(LIST + AOSHI), "the guild list");
			// Joining the auto-approving guild first makes the player a plain member.
			Type("click " + LIST + AOSHI);
			Until(() => Text(MY + "mGuildName") == "傲视群雄", "my guild");
			Type("send " + PANEL + " GuildSet_Click");
			Until(() => Alert() == "权限不够,无法更改此设置", "the member's tip");
			// On my guild, Sure leaves the guild.
			Type("send " + MY.TrimEnd('/') + " Sure");
			Until(() => Guild(AOSHI).members.Find(m => m.name == "战神无双") == null, "out of the guild");
			Until(() => Global.mInterClient.mMainCharacter.mGuildName == "", "no guild");
			Restart();

			OpenGuild("test2");
			Type("send " + PANEL + " MyGuild_Click");
			Until(() => Text(MY + "mGuildName") == "龙腾天下", "my guild");
			Type("send " + PANEL + " GuildSet_Click");
			// 龙腾天下 starts without auto-approval, so the leader's click turns it on, both in the
			// world and on his client.
			Until(() => Guild(LONG).autoApprove == 1 && Global.mInterClient.mMainCharacter.mGuildSet == 1, "auto-approval on");
			Type("send " + MY.TrimEnd('/') + " Sure");
			Until(() => Alert() == "会长无法退出公会", "the leader's tip");
			Assert.Equal("逍遥子", Guild(LONG).Leader.name);
		}

		// the guild channel of the chat: a member's line goes to the server, which sends it to the members
		[Fact]
		public void AMembersGuildChatLineGoesToTheGuild()
		{
			const string CHAT = "UI/Camera/Chat/chattingpanel(Clone)";
			EnterGame("test2");
			// The leader's title is awaited so the client knows its guild before the guild channel
			// is used.
			Until(() => Global.mInterClient.mMainCharacter.mGuildTitle == World.GUILD_LEADER, "the guild");
			Type("click UI/Camera/Chat/ChattingButton");
			Until(() => Shown(CHAT), "the chat panel");
			Type("frames 2", "send " + CHAT + " SelectGuildButton_Click", "type " + CHAT + "/input 今晚攻城", "send " + CHAT + " SendMesButton_Click");
			// Exactly one guild line is sent; the window then shows it as the server sends it
			// back.
			Until(() => mHost.Received(global::InterMsg.MessageType.CM_GUILD_CHAT) == 1, "the guild line");
			Until(() => System.Array.Exists(GameObject.Find(CHAT + "/uiMessagePanel").GetComponentsInChildren<ChatText>(), t => t.label.text.Contains("今晚攻城")), "the line in the window");
		}

		// the guild shop from my guild: the mall in its guild mode, goods paid with the member's contribution and
		// limited each a member; too little contribution is refused
		[Fact]
		public void TheGuildShopSellsForContributionUpToEachGoodsLimit()
		{
			const string MALL = "UI/Camera/Center/Windows/mallpanel(Clone)";
			const string GOODS = MALL + "/mGuildShopItemList/";
			OpenGuild("test2");
			Type("send " + PANEL + " MyGuild_Click");
			Until(() => Text(MY + "mGuildContribution") == "20000", "my guild");
			Type("send " + MY.TrimEnd('/') + " GuildShop");
			Until(() => Shown(GOODS + "Item1"), "the guild shop");
			Assert.Equal(2, DisplayMap.mMallState);
			Assert.Equal("+1强化石", Text(GOODS + "Item0/mNameLabel"));
			Assert.Equal("3", Text(GOODS + "Item0/mLimitNumLab"));
			Assert.Equal("20000", Text(MALL + "/mGongxianzhiLab"));

			int stones = BagCount(12001);
			// Plus raises the count to 2: the limit falls 3 → 1 and the contribution 20000 →
			// 19800, 100 apiece.
			Type("send " + MALL + " BuyButtonClick " + GOODS + "Item0/mBuyButton", "send " + MALL + " Plus", "frames 1", "send " + MALL + " SureButton_Click");
			Until(() => Text(GOODS + "Item0/mLimitNumLab") == "1", "what is left to buy");
			Assert.Equal("19800", Text(MALL + "/mGongxianzhiLab"));
			Assert.Equal(stones + 2, BagCount(12001));
			// The member's contribution is kept in donation.
			Assert.Equal(19800, Guild(LONG).members.Find(m => m.name == "逍遥子").donation);

			Until(() => DisplayMap.mGround.initflag == 2, "the loading's end (tips show from then)");
			lock (mHost.mWorld)
				Guild(LONG).members.Find(m => m.name == "逍遥子").donation = 100;
			Type("send " + MALL + " BuyButtonClick " + GOODS + "Item1/mBuyButton", "frames 1", "send " + MALL + " SureButton_Click");
			Until(() => Tip("贡献值不足"), "the contribution's tip");
			Assert.Equal(0, BagCount(18001));
		}

		// the members page's row of this member (the rows share one name)
		Transform Member(string name)
		{
			GameObject list = GameObject.Find(MEMBERS + "MemberList");
			// With no list yet the result is null, which the Until callers retry.
			if (list != null)
				for (int i = 0; i < list.transform.childCount; i++)
				{
					Transform row = list.transform.GetChild(i);
					// Children without a name label are passed over.
					Transform label = row.Find("MEMBERNAME");
					if (label != null && label.GetComponent<UILabel>().text == name)
						return row;
				}
			return null;
		}

		// an elder may not leave from my guild either (he hands his post on first)
		[Fact]
		public void AnElderMayNotLeave()
		{
			lock (mHost.mWorld)
				Guild(LONG).members.Add(new WorldGuildMember { name = "战神无双", title = World.GUILD_ELDER });
			OpenGuild();
			Type("send " + PANEL + " MyGuild_Click");
			Until(() => Text(MY + "mGuildJob") == "长老", "my guild");
			Type("send " + MY.TrimEnd('/') + " Sure");
			Until(() => Alert() == "长老无法直接退出公会", "the elder's tip");
			Assert.NotNull(Guild(LONG).members.Find(m => m.name == "战神无双"));
		}
	}
}
