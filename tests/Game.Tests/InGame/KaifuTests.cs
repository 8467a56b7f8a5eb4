using Xunit;

namespace Game.Tests.InGame
{
	// The server-opening event (开服活动) as the Player runs it (stubs/Player/runs/events.txt): from the right
	// top's 开服 button its panel opens on the level race (script "levelgift", world.json "kaifuLevels"): the time left, the
	// rows with their gifts, 领取 for a level reached and the tab's red dot counting them; taking a row gives its
	// gift once and the dot goes.
	[Collection("InterClientEvent")]
	public class KaifuTests : InGameTest
	{
		const string KAIFU = "UI/Camera/Center/BGController/kaifuactivitypanel(Clone)";
		const string ROW = KAIFU + "/mContentTran/mGuildRewardPref(Clone)";	// the first row (level 30)

		[Fact]
		public void TheLevelRaceListsItsRowsAndAReachedRowIsTakenOnce()
		{
			EnterGame();
			int had = BagCount(10001);
			Type("click UI/Camera/LittleMap/RightTopIcon/TopGrid/KFButton");
			Until(() => Text(KAIFU + "/red0") == "1", "the red dot: one row to take");
			Assert.Equal("35", Text(KAIFU + "/mMyUpLevelLabList0"));
			Until(() => Text(KAIFU + "/mUpLevelTimeLabList0") == "6", "the time left");	// 6 days 23 .. of 7
			Assert.Equal("30", Text(ROW + "/mLevelLab"));
			Assert.Equal("金创药(小)", Text(ROW + "/mRewardTran/mRewardItem(Clone)/mNameLabel"));

			Type("send " + ROW + " Lingqu");
			Until(() => BagCount(10001) == had + 3, "the gift in the bag");
			Until(() => Shown(ROW + "/mButtonTexture") && !Shown(KAIFU + "/red0"), "taken: no dot");
			Assert.Equal(new System.Collections.Generic.List<int> { 1 }, Me.kaifuTaken);
		}

	}
}
