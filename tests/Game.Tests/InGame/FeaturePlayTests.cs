using Xunit;

namespace Game.Tests.InGame
{
	// The feature plays (特色玩法) as the Player runs them (stubs/Player/runs/events.txt): the right top's 日常 button opens
	// the activity panel's daily page, whose 每日活动 (window 148, meirihuodong) opens the plays' list (tesewanfapanel, the
	// web's data/xml/TesewanfaXmlkkk/rchd.xml): each play with its time and lowest level, the first chosen with its
	// description and rewards; 前往 (GotoActivity) walks the character to the play's place: 神识之塔's entrance.
	[Collection("InterClientEvent")]
	public class FeaturePlayTests : InGameTest
	{
		const string ACTIVITY = "UI/Camera/Center/BGController/activitypanel(Clone)";
		const string PLAYS = "UI/Camera/Center/Windows/tesewanfapanel(Clone)";
		const string PLAY = PLAYS + "/mTesewanfaItemListPanel/mTesewanfaItemPref(Clone)";

		[Fact]
		public void ThePlaysListShowsTheirTimesAndGoingWalksToThePlay()
		{
			EnterGame();
			Type("click UI/Camera/LittleMap/RightTopIcon/TopGrid/RCButton");
			Until(() => Shown(ACTIVITY + "/Items/1"), "the daily page's 每日活动");
			Type("click " + ACTIVITY + "/Items/1");
			Until(() => Text(PLAY + "/mLevelLab") == "Lv.30", "the plays");
			Assert.Equal("全天", Text(PLAY + "/mHdTimeLab"));
			Assert.Equal("最低等级:", Text(PLAY + "/mLevelStateLab"));
			Assert.Equal(3, UnityEngine.GameObject.Find(PLAYS + "/mTesewanfaItemListPanel").GetComponentsInChildren<TesewanfaItem>().Length);
			Assert.Equal("找土城的转生使者转生，属性大增", Text(PLAYS + "/mHdDescribeLab"));
			Assert.Equal("金创药(中)", Text(PLAYS + "/mRewardListPanel/mRewardPref(Clone)/mNameLabel"));
			Assert.True(Shown(PLAYS + "/mGotoActivityButton"));

			Until(() => DisplayMap.mGround.initflag == 2, "the map shown");
			Type("send " + PLAYS + " GotoActivity");
			Until(() => !Shown(PLAYS), "the plays' panel closed");
			Until(() => Shown("UI/Camera/Center/Windows/zhuanshengshizhe(Clone)"), "walked to the rebirth envoy: his panel");
		}
	}
}
