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
			// The first play's level label marks the list as filled.
			Until(() => Text(PLAY + "/mLevelLab") == "Lv.30", "the plays");
			Assert.Equal("全天", Text(PLAY + "/mHdTimeLab"));
			Assert.Equal("最低等级:", Text(PLAY + "/mLevelStateLab"));
			Assert.Equal(3, UnityEngine.GameObject.Find(PLAYS + "/mTesewanfaItemListPanel").GetComponentsInChildren<TesewanfaItem>().Length);
			Assert.Equal("找土城的转生使者转生，属性大增", Text(PLAYS + "/mHdDescribeLab"));
			Assert.Equal("金创药(中)", Text(PLAYS + "/mRewardListPanel/mRewardPref(Clone)/mNameLabel"));
			Assert.True(Shown(PLAYS + "/mGotoActivityButton"));

			// The walk needs the map shown.
			Until(() => DisplayMap.mGround.initflag == 2, "the map shown");
			Type("send " + PLAYS + " GotoActivity");
			Until(() => !Shown(PLAYS), "the plays' panel closed");
			Until(() => Shown("UI/Camera/Center/Windows/zhuanshengshizhe(Clone)"), "walked to the rebirth envoy: his panel");
		}

		// the plays' 今日活动 mark (TesewanfaItem.HuoDongZhong) follows the server's clock (UIMsgReceive.mServerNowTime: the
		// main character's mLoadtime and the time since entering, checked from rchd.xml's "time_zone"s): shown on the
		// double exp play within its hours
		[Fact]
		public void TheTodaysMarkFollowsTheServersClock()
		{
			EnterGame();
			// The server's HHmm equals the local time or the minute before, since the minute may
			// turn between the reads.
			Until(() => UI.mServerNowTime == Now() || UI.mServerNowTime == Now(-1), "the server's clock");
			Type("click UI/Camera/LittleMap/RightTopIcon/TopGrid/RCButton");
			Until(() => Shown(ACTIVITY + "/Items/1"), "the daily page's 每日活动");
			Type("click " + ACTIVITY + "/Items/1");
			Until(() => Text(PLAY + "/mLevelLab") == "Lv.30", "the plays");
			TesewanfaItem[] plays = UnityEngine.GameObject.Find(PLAYS + "/mTesewanfaItemListPanel").GetComponentsInChildren<TesewanfaItem>();
			Assert.Equal("shuangbeijingyan", plays[2].mNameId);
			int now = Now();
			// The double exp play's hours, each start included and each end excluded: 1259 is on,
			// 1300 is off.
			bool on = (now >= 1200 && now < 1300) || (now >= 2000 && now < 2100) || (now >= 2200 && now < 2300);
			mConsole.Frames(2);
			Assert.Equal(on, plays[2].HuoDongZhong.gameObject.activeSelf);
			Assert.False(plays[0].HuoDongZhong.gameObject.activeSelf);		// (全天: no hours, no mark)
		}

		// the local time as HHmm (the minute before: -1)
		static int Now(int minutes = 0)
		{
			// HHmm as a number: 09:05 gives 905.
			return int.Parse(System.DateTime.Now.AddMinutes(minutes).ToString("HHmm"));
		}
	}
}
