using UnityEngine;
using Xunit;

namespace Game.Tests.InGame
{
	// Imperial hegemony (皇城争霸) as the Player runs it (stubs/Player/runs/events.txt): the activity panel's 诸侯争霸
	// opens its panel (script "WarKing") with the holding guild, its days and worships, the war's state and the
	// statues of the city's posts; its buttons worship the lord, give the lord's benefit, and take a guild leader's
	// application for the war, each refused with its tip to those it is not for.
	[Collection("InterClientEvent")]
	public class ImperialHegemonyTests : InGameTest
	{
		/// <summary>
		/// The panel is a clone under BGController. It goes when one of its buttons is used, so
		/// every step after a click opens it again through OpenPanel.
		/// </summary>
		const string PANEL = "UI/Camera/Center/BGController/imperialhegemonypanel(Clone)";

		void OpenPanel()
		{
			Until(() => DisplayMap.mGround != null && DisplayMap.mGround.initflag == 2, "the map (the server's floats show on it)");
			Type("click UI/Camera/LittleMap/RightTopIcon/TopGrid/HDButton");
			Until(() => Shown("UI/Camera/Center/BGController/activitypanel(Clone)/Items/2"), "the activity panel");
			Type("click UI/Camera/Center/BGController/activitypanel(Clone)/Items/2");		// 诸侯争霸 (151)
			// The clone shows before the server's answer fills it. A non-empty worship count is
			// the sign that the labels hold the holding guild's data.
			Until(() => Text(PANEL + "/worshipNum") != null && Text(PANEL + "/worshipNum") != "", "the imperial hegemony");
		}

		[Fact]
		public void ThePanelShowsTheHoldingGuildAndWorshipIsOnceADay()
		{
			EnterGame();
			OpenPanel();
			Assert.Equal("【1区】龙腾天下", Text(PANEL + "/guildName"));
			Assert.Equal("2", Text(PANEL + "/conquerDay"));
			Assert.Equal("15", Text(PANEL + "/worshipNum"));
			Assert.Equal("暂无公会报名", Text(PANEL + "/openTip"));
			Until(() => Text(PANEL + "/lord/name") == "逍遥子", "the lord's statue");		// the guild's leader
			Until(() => Text(PANEL + "/leftHufa/name") == "小白", "the left guard's statue");
			// The label is compared whole, the two trailing spaces included.
			Assert.Equal("虚位以待  ", Text(PANEL + "/lordWife/name"));

			int gold = Me.gold;
			Type("click " + PANEL + "/worship");
			Until(() => Tip("膜拜城主成功"), "the worship");
			// A worship adds 1000 gold on the server. The second, refused one must leave it there.
			Assert.Equal(gold + 1000, Me.gold);
			Until(() => !Shown(PANEL), "the panel closed");
			OpenPanel();
			// The count went from 15 to 16 by this character's worship.
			Assert.Equal("16", Text(PANEL + "/worshipNum"));
			Type("click " + PANEL + "/worship");
			Until(() => Tip("今天已经膜拜过了"), "the second worship refused");
			Assert.Equal(gold + 1000, Me.gold);
		}

		[Fact]
		public void TheLordsBenefitIsTheLordsAndTheWarIsAppliedForByAnotherGuildsLeader()
		{
			EnterGame();
			OpenPanel();
			Type("click " + PANEL + "/lordBenefit");
			Until(() => Tip("只有城主才能领取城主福利"), "the benefit refused");
			OpenPanel();
			Type("click " + PANEL + "/applyFight");
			Until(() => Tip("只有公会会长才能申请攻城"), "the application refused");
		}

		// the lord (逍遥子, the holding guild's leader): his benefit and his guild's award, once a day; his guild
		// does not apply against itself; a war applied for shows its count down
		[Fact]
		public void TheLordTakesHisBenefitAndHisGuildsAwardOnce()
		{
			// Set before EnterGame so the panel's first answer carries a war an hour ahead. The
			// seconds spent logging in make the count down start at 00:59.
			mHost.mWorld.imperialHegemony.warAt = System.DateTimeOffset.UtcNow.ToUnixTimeSeconds() + 3600;
			EnterGame("test2");
			OpenPanel();
			Assert.Equal("距离皇城争霸开启", Text(PANEL + "/openTip"));
			// Only the minutes are compared, since the seconds depend on how long the login took.
			Assert.StartsWith("00:59:", Text(PANEL + "/leftTime"));
			int vcoin = Me.vcoin;
			Type("click " + PANEL + "/lordBenefit");
			Until(() => Tip("领取城主福利"), "the benefit");
			Assert.Equal(vcoin + 100, Me.vcoin);
			OpenPanel();
			Type("click " + PANEL + "/lordBenefit");
			Until(() => Tip("今天已经领取过了"), "the second benefit refused");
			Assert.Equal(vcoin + 100, Me.vcoin);

			// The award gives 5 of item 10001, so the bag's count is taken before it.
			int potions = BagCount(10001);
			OpenPanel();
			Type("click " + PANEL + "/award");
			Until(() => BagCount(10001) == potions + 5, "the guild's award in the bag");
			OpenPanel();
			Type("click " + PANEL + "/applyFight");
			Until(() => Tip("守城公会不能申请攻城"), "the holding guild's application refused");
		}

		[Fact]
		public void AStatuesTapOpensItsPlayersEquipment()
		{
			EnterGame();
			OpenPanel();
			Until(() => Text(PANEL + "/lord/name") == "逍遥子", "the lord's statue");
			Type("click " + PANEL + "/lord");
			Until(() => Text("UI/Camera/Center/BGController/otherplayerproperty(Clone)/Label_Name") == "逍遥子", "his equipment");
		}

		// 小白 (the left guard) wears nothing: his statue has nothing to wait for, its spinner goes
		[Fact]
		public void AStatueWithNothingToLoadStopsItsSpinner()
		{
			EnterGame();
			OpenPanel();
			Until(() => Text(PANEL + "/leftHufa/name") == "小白", "the left guard's statue");
			Until(() => !GameObject.Find(PANEL + "/leftHufa").GetComponent<IHCharacter>().loading.activeSelf, "the spinner gone");
		}
	}
}
