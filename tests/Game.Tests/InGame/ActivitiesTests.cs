using System;
using InterMsg;
using Xunit;

namespace Game.Tests.InGame
{
	// The activities' jobs as the Player runs them (stubs/Player/runs/activities.txt): the daily sign-in
	// from the left top's button (script "meiriqiandao").
	[Collection("InterClientEvent")]
	public class ActivitiesTests : InGameTest
	{
		const string ACTIVITY = "UI/Camera/Center/BGController/activitypanel(Clone)";
		const string SIGN_IN = "UI/Camera/Center/BGController/signinpanel(Clone)";

		void OpenSignIn()
		{
			Type("click " + GAME_CON + "LeftTop/mActivityButtonList/mEveryDayButton");
			Until(() => Shown(SIGN_IN) && UnityEngine.GameObject.Find(SIGN_IN).GetComponent<EveryDay>().GetData, "the sign-in's days");
		}

		// the server's open activities count on the right top's activity button; a tap opens the activity panel
		[Fact]
		public void TheOpenActivitiesCountOnTheActivityButtonWhichOpensTheirPanel()
		{
			EnterGame();
			const string ICONS = "UI/Camera/LittleMap/RightTopIcon";
			Until(() => Text(ICONS + "/HDNumLabel") == "2", "the two open activities counted");
			Assert.True(Shown(ICONS + "/HDNumObj"));

			Type("click " + ICONS + "/TopGrid/HDButton");
			Until(() => Shown(ACTIVITY), "the activity panel");
			ActivityController panel = UnityEngine.GameObject.Find(ACTIVITY).GetComponent<ActivityController>();
			Assert.Equal(ActivityController.ActivityType.HuoDong, panel.mActivityType);
			Assert.Equal(new[] { 146, 151, 144 }, (System.Collections.Generic.List<int>)Global.mInterClient.mEnable_Window["windownid"]);
		}

		[Fact]
		public void SigningInTodayGivesItsRewardOnce()
		{
			EnterGame();
			int had = BagCount(10001);
			OpenSignIn();
			Assert.Equal("0", Text(SIGN_IN + "/Day"));
			Assert.Equal("lingqu_a", UnityEngine.GameObject.Find(SIGN_IN).GetComponent<EveryDay>().LingQuButtonBG.spriteName);

			Type("send " + SIGN_IN + " LingQu_Click");
			Until(() => Text(SIGN_IN + "/Day") == "1", "signed in");
			Until(() => BagCount(10001) == had + 2, "the day's reward in the bag");
			Assert.Single(Me.signed);

			Until(() => DisplayMap.mGround.initflag == 2, "the map shown");	// the floats wait for it
			Type("send " + SIGN_IN + " LingQu_Click");
			Until(() => Array.IndexOf(Labels("UI/Camera/Chat/TipPanel"), "今天已经签到过了") >= 0, "the refusal");
			Assert.Single(Me.signed);
			Assert.Equal(had + 2, BagCount(10001));
		}

		// a day signed earlier this month counts (last month's does not): it shows signed, the next row is today's
		[Fact]
		public void TheMonthsSignedDaysShowSignedAndTodaySignsTheNextRow()
		{
			DateTime now = DateTime.Now;
			DateTime earlier = now.Day == 1 ? now.AddDays(1) : now.AddDays(1 - now.Day);
			mHost.mWorld.FindCharacter("战神无双").signed.AddRange(new[] { earlier.ToString("yyyy-MM-dd"), now.AddMonths(-1).ToString("yyyy-MM-dd") });
			EnterGame();
			int had = BagCount(10101);
			OpenSignIn();
			Assert.Equal("1", Text(SIGN_IN + "/Day"));
			EveryDay panel = UnityEngine.GameObject.Find(SIGN_IN).GetComponent<EveryDay>();
			Assert.Equal("gouxuan", panel.AllState[0].spriteName);
			Assert.Equal(10101, panel.HasCouldLQ.Pos);

			Type("send " + SIGN_IN + " LingQu_Click");
			Until(() => Text(SIGN_IN + "/Day") == "2", "signed in");
			Until(() => BagCount(10101) == had + 2, "the second day's reward in the bag");
			Assert.Equal("gouxuan", panel.AllState[1].spriteName);
		}

		static string[] Labels(string path)
		{
			UnityEngine.GameObject go = UnityEngine.GameObject.Find(path);
			if (go == null) return new string[0];
			return Array.ConvertAll(go.GetComponentsInChildren<UILabel>(), l => l.text);
		}
	}
}
