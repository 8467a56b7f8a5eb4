using UnityEngine;
using Xunit;

namespace Game.Tests.InGame
{
	// The server-opening event (开服活动) as the Player runs it (stubs/Player/runs/events.txt): from the right
	// top's 开服 button its panel opens on the level race (script "levelgift", world.json "kaifuLevels"): the time left, the
	// rows with their gifts, 领取 for a level reached and the tab's red dot counting them; taking a row gives its
	// gift once and the dot goes. The rankings' tabs list the world's characters and guilds.
	[Collection("InterClientEvent")]
	public class KaifuTests : InGameTest
	{
		const string KAIFU = "UI/Camera/Center/BGController/kaifuactivitypanel(Clone)";
		/// <summary>
		/// The same path names the first row of whichever tab is shown. The tests switch tabs and
		/// read it again.
		/// </summary>
		const string ROW = KAIFU + "/mContentTran/mGuildRewardPref(Clone)";	// the first row (level 30; the guild ranking's first)
		const string RANK = KAIFU + "/mContentTran/mRankRewardItem(Clone)";	// the level ranking's first row

		[Fact]
		public void TheLevelRaceListsItsRowsAndAReachedRowIsTakenOnce()
		{
			EnterGame();
			// Counted before the panel opens, since the gift lands in the same stack.
			int had = BagCount(10001);
			Type("click UI/Camera/LittleMap/RightTopIcon/TopGrid/KFButton");
			Until(() => Text(KAIFU + "/red0") == "1", "the red dot: one row to take");
			Assert.Equal("35", Text(KAIFU + "/mMyUpLevelLabList0"));
			Until(() => Text(KAIFU + "/mUpLevelTimeLabList0") == "6", "the time left");	// 6 days 23 .. of 7
			Assert.Equal("30", Text(ROW + "/mLevelLab"));
			Assert.Equal("金创药(小)", Text(ROW + "/mRewardTran/mRewardItem(Clone)/mNameLabel"));

			Type("send " + ROW + " Lingqu");
			// The level-30 row gives 3 金创药(小).
			Until(() => BagCount(10001) == had + 3, "the gift in the bag");
			// The row's texture marks it taken. The dot went because no other row is due.
			Until(() => Shown(ROW + "/mButtonTexture") && !Shown(KAIFU + "/red0"), "taken: no dot");
			// The server keeps taken rows by number. Row 1 is the level-30 one.
			Assert.Equal(new System.Collections.Generic.List<int> { 1 }, Me.kaifuTaken);
		}

		// the level ranking's tab (script "levelchart"): the world's characters by level in the brackets of world.json
		// "kaifuRanks" with their rewards, my rank and bracket; the reward waits for the event's end
		[Fact]
		public void TheLevelRankingListsTheWorldsCharactersAndItsRewardWaitsForTheEnd()
		{
			OpenKaifu();
			Type("send " + KAIFU + " Click_LevelRank");
			Until(() => Text(RANK + "/mRankLab") == "1", "the ranks");
			Assert.Equal("逍遥子[f7be00](lv.40)[-]", Text(RANK + "/mNameList0"));
			// The second child is the 2-3 bracket, whose second name is this character.
			RankRewardItem second = GameObject.Find(KAIFU + "/mContentTran").transform.GetChild(1).GetComponent<RankRewardItem>();
			Assert.Equal("2-3", second.mRankLab.text);
			Assert.Equal("战神无双[f7be00](lv.35)[-]", second.mNameList[1].text);
			Assert.Equal("+3强化石", Text(RANK + "/mRewardTran/mRewardPref(Clone)/mNameLabel"));
			Assert.Equal("3", Text(KAIFU + "/mLevelRankTitleLabList0"));	// my rank, my bracket
			Assert.Equal("2-3", Text(KAIFU + "/mLevelRankTitleLabList1"));
			Until(() => Text(KAIFU + "/mLevelRankTimeLabList0") == "6", "the time left");	// 6 days 23 .. of 7

			// Tip() looks for the refusal among the floats, which wait for the map.
			Until(() => DisplayMap.mGround.initflag == 2, "the map shown");	// the floats wait for it
			Type("send " + KAIFU + " Lingqu");
			Until(() => Tip("活动结束后才能领取"), "the refusal");
			Assert.False(Me.kaifuRankTaken);
		}

		// once the event ended the rankings' rewards are due (their tabs' red dots): my bracket's of the level ranking,
		// my guild's rank's of the guild ranking (script "guildchart": the guilds by their members' power, world.json
		// "kaifuGuilds"); each is taken once
		[Fact]
		public void AfterTheEndTheRankingsRewardsAreTakenOnce()
		{
			// One second in the past and set before the panel opens, so the server reports the
			// event ended.
			mHost.mWorld.kaifuEnds = System.DateTimeOffset.UtcNow.ToUnixTimeSeconds() - 1;
			// Makes 战神无双 a member of 傲视群雄, so that guild's power takes in his and its reward is
			// his to take.
			mHost.mWorld.FindGuild("【1区】傲视群雄").members.Add(new GameServer.WorldGuildMember { name = "战神无双" });
			OpenKaifu();
			Until(() => Text(KAIFU + "/red3") == "1" && Text(KAIFU + "/red6") == "1", "the rankings' red dots");
			int had = BagCount(12002);
			Type("send " + KAIFU + " Click_LevelRank");
			// lingqu_a is a reward to take, yilingqu one taken.
			Until(() => GameObject.Find(KAIFU + "/mRankTitleSpList2").GetComponent<UISprite>().spriteName == "lingqu_a", "my reward to take");
			Type("send " + KAIFU + " Lingqu");
			Until(() => BagCount(12002) == had + 1, "the reward in the bag");
			Until(() => GameObject.Find(KAIFU + "/mRankTitleSpList2").GetComponent<UISprite>().spriteName == "yilingqu", "taken");
			Until(() => DisplayMap.mGround.initflag == 2, "the map shown");
			Type("send " + KAIFU + " Lingqu");
			Until(() => Tip("已经领取过了"), "a second time refused");

			had = BagCount(50001);
			Type("send " + KAIFU + " Click_GuildRank");
			Until(() => Text(ROW + "/mGuildNameLab") == "傲视群雄", "the guilds");	// 2140 + my 1860
			Assert.Equal("战力:4000", Text(ROW + "/mGuildPower"));
			Transform rows = GameObject.Find(KAIFU + "/mContentTran").transform;
			Assert.Equal("龙腾天下", rows.GetChild(1).GetComponent<GuildRewardItem>().mGuildNameLab.text);
			Assert.Equal("[ff0000]虚位以待[-]", rows.GetChild(2).GetComponent<GuildRewardItem>().mGuildNameLab.text);
			// lingqu_b on another guild's row: not this character's to take.
			Assert.Equal("lingqu_b", rows.GetChild(1).GetComponent<GuildRewardItem>().mButtonSP.spriteName);
			Type("send " + ROW + " Lingqu");
			Until(() => BagCount(50001) == had + 3, "my guild's reward in the bag");
			Until(() => Shown(ROW + "/mButtonTexture") && !Shown(KAIFU + "/red6"), "taken: no dot");
			// red3 is gone too, since the level ranking's reward was taken above.
			Assert.False(Shown(KAIFU + "/red3"));
		}

		// the power race (script "levelgift" OpenCE, world.json "kaifuPowers") lists its rows by power with mine, a row reached
		// is taken once; the wing race (OpenWings, "kaifuWings") and the spirit race (OpenYs, "kaifuSpirits") their rows by
		// the wing's and the spirit's level; 全民有礼 (OpenHours) how many of the world reached its level
		[Fact]
		public void ThePowerAndWingRacesListTheirRowsAndAReachedRowIsTakenOnce()
		{
			OpenKaifu();
			int had = BagCount(10101);
			Type("send " + KAIFU + " Click_UpPower");
			Until(() => Text(ROW + "/mPowerLab") == "1500", "the power race's rows");
			// 1860 reaches the 1500 row but not the 3000 one, hence lingqu_a and then lingqu_b.
			Assert.Equal("1860", Text(KAIFU + "/mMyUpLevelLabList1"));
			Transform rows = GameObject.Find(KAIFU + "/mContentTran").transform;
			Assert.Equal("lingqu_a", rows.GetChild(0).GetComponent<GuildRewardItem>().mButtonSP.spriteName);
			Assert.Equal("lingqu_b", rows.GetChild(1).GetComponent<GuildRewardItem>().mButtonSP.spriteName);	// 3000
			Assert.Equal("1", Text(KAIFU + "/red1"));
			Type("send " + ROW + " Lingqu");
			Until(() => BagCount(10101) == had + 3, "the gift in the bag");
			Until(() => Shown(ROW + "/mButtonTexture") && !Shown(KAIFU + "/red1"), "taken: no dot");
			// Power rows are kept as "CE" and the row number, apart from kaifuTaken.
			Assert.Equal(new System.Collections.Generic.List<string> { "CE1" }, Me.kaifuRowsTaken);

			Type("send " + KAIFU + " Click_WingRank");
			Until(() => Text(ROW + "/mLevelLab") == "1", "the wing race's rows");
			Assert.Equal("1", Text(KAIFU + "/mMyUpLevelLabList0"));	// 一级翅膀 worn
			Assert.Equal("羽灵", Text(ROW + "/mRewardTran/mRewardItem(Clone)/mNameLabel"));

			Type("send " + KAIFU + " Click_SpriteRank");
			Until(() => Text(ROW + "/mRewardTran/mRewardItem(Clone)/mNameLabel") == "金创药(中)", "the spirit race's rows");
			Assert.Equal("1", Text(KAIFU + "/mMyUpLevelLabList0"));	// the lowest realm's
			Assert.Equal("lingqu_a", GameObject.Find(KAIFU + "/mContentTran").transform.GetChild(0).GetComponent<GuildRewardItem>().mButtonSP.spriteName);

			Type("send " + KAIFU + " Click_AllReward");
			// The label is compared whole, its colour tags included.
			Until(() => Text(KAIFU + "/mQfylLab") == "[ff0000]全服40级玩家 2/3 未达成[-]", "全民有礼");
		}

		// the power ranking (script "levelchart" OpenCE, world.json "kaifuPowerRanks": the world's characters by power, each
		// bracket's rewards and their worth) and the mount ranking (OpenMount, "kaifuMountRanks": the characters with a mount
		// by its grade); once the event ended my bracket's rewards are taken once each
		[Fact]
		public void ThePowerAndMountRankingsListTheirBracketsAndAfterTheEndTheirRewardsAreTaken()
		{
			OpenKaifu();
			Type("send " + KAIFU + " Click_PowerRank");
			Until(() => Text(RANK + "/mValueLab") == "2000", "the power ranking");	// 2 祝福油
			Assert.Equal("3", Text(KAIFU + "/mLevelRankTitleLabList0"));	// after 逍遥子 and 小石头, 2140
			Assert.Equal("2-5", Text(KAIFU + "/mLevelRankTitleLabList1"));
			Type("send " + KAIFU + " Click_MountRank");
			Until(() => Text(RANK + "/mNameList0") == "战神无双[f7be00](lv.1)[-]", "the mount ranking");
			Assert.Equal("1", Text(KAIFU + "/mountMyLevel"));
			Assert.Equal("朱果", Text(RANK + "/mRewardTran/mRewardPref(Clone)/mNameLabel"));
			// The panel is closed before kaifuEnds moves, so opening it again reads the ended
			// event.
			Type("click UI/Camera/GameCon/GamePanelOut");
			Until(() => !Shown(KAIFU), "closed");

			mHost.mWorld.kaifuEnds = System.DateTimeOffset.UtcNow.ToUnixTimeSeconds() - 1;
			Type("click UI/Camera/LittleMap/RightTopIcon/TopGrid/KFButton");
			Until(() => Text(KAIFU + "/red2") == "1" && Text(KAIFU + "/red10") == "1", "the rankings' red dots");
			int had = BagCount(12102);
			Type("send " + KAIFU + " Click_MountRank");
			Until(() => GameObject.Find(KAIFU + "/mountTitleBtn").GetComponent<UISprite>().spriteName == "lingqu_a", "my reward to take");
			Type("send " + KAIFU + " Lingqu");
			// The dot and the bag are awaited together, since either can arrive first.
			Until(() => BagCount(12102) == had + 2 && !Shown(KAIFU + "/red10"), "the reward in the bag");
			Assert.Equal("yilingqu", GameObject.Find(KAIFU + "/mountTitleBtn").GetComponent<UISprite>().spriteName);
			had = BagCount(12002);
			Type("send " + KAIFU + " Click_PowerRank");
			Until(() => GameObject.Find(KAIFU + "/mRankTitleSpList2").GetComponent<UISprite>().spriteName == "lingqu_a", "my reward to take");
			Type("send " + KAIFU + " Lingqu");
			Until(() => BagCount(12002) == had + 1 && !Shown(KAIFU + "/red2"), "the reward in the bag");
			Assert.True(Me.kaifuPowerRankTaken && Me.kaifuMountRankTaken);
		}

		void OpenKaifu()
		{
			EnterGame();
			Type("click UI/Camera/LittleMap/RightTopIcon/TopGrid/KFButton");
			Until(() => Shown(ROW + "/mLevelLab"), "the level race");
		}

	}
}
