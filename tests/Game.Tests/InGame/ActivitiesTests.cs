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
		const string LIVENESS = "UI/Camera/Center/Windows/livenesspanel(Clone)";
		const string ICONS = "UI/Camera/LittleMap/RightTopIcon";
		const string FULI = "UI/Camera/Center/BGController/fulipanel(Clone)";
		const string SEVEN_DAY = "UI/Camera/Center/BGController/7daypanel(Clone)";
		const string ZGBQ = "UI/Camera/Center/BGController/zgbq(Clone)";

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
			Until(() => Text(ICONS + "/HDNumLabel") == "3", "the three open activities counted");
			Assert.True(Shown(ICONS + "/HDNumObj"));

			Type("click " + ICONS + "/TopGrid/HDButton");
			Until(() => Shown(ACTIVITY), "the activity panel");
			ActivityController panel = UnityEngine.GameObject.Find(ACTIVITY).GetComponent<ActivityController>();
			Assert.Equal(ActivityController.ActivityType.HuoDong, panel.mActivityType);
			Assert.Equal(new[] { 146, 151, 112, 144, 143, 141, 126, 140, 121, 123, 148, 207, 120, 119, 136 }, (System.Collections.Generic.List<int>)Global.mInterClient.mEnable_Window["windownid"]);
		}

		// the activity page shows the open ones (146, 151, 140: the buttons "1", "2", "3" of ActivityController's places)
		// with their red dots and counts; one ending (the server's typed line "activity 151 0")
		// takes its button away; 146's button opens the liveness panel with the server's points
		[Fact]
		public void TheActivityPageShowsTheOpenActivitiesWithTheirCountsAndLosesAnEndedOne()
		{
			EnterGame();
			Until(() => Text(ICONS + "/HDNumLabel") == "3", "the three open activities counted");
			Type("click " + ICONS + "/TopGrid/HDButton");
			Until(() => Shown(ACTIVITY + "/Items/2/Sign"), "the activities' red dots");
			Assert.True(Shown(ACTIVITY + "/Items/1/Sign"));
			Assert.Equal("2", Text(ACTIVITY + "/Items/2/activityNum"));
			Assert.True(Shown(ACTIVITY + "/Items/3"));

			GameServer.GameSession.SetActivity(mHost, 151, 0);
			Until(() => !Shown(ACTIVITY + "/Items/2"), "the ended activity's button gone");
			Until(() => Text(ICONS + "/HDNumLabel") == "2", "one activity less counted");
			Assert.True(Shown(ACTIVITY + "/Items/1/Sign"));

			Type("click " + ACTIVITY + "/Items/1");
			Until(() => Shown(LIVENESS), "the liveness panel");
			Assert.Equal("40/220", Text(LIVENESS + "/mPointLabel"));
		}

		// the online gift (112, the welfare page's "3") counts down to its next row (1 minute online, 55 s were
		// before; the count down is the server's, to the second); at the count down's end the open page shows its red dot
		[Fact]
		public void TheOnlineGiftCountsDownOnTheWelfarePageAndThenShowsItsRedDot()
		{
			mHost.mWorld.FindCharacter("战神无双").online = 55;
			EnterGame();
			Type("click " + ICONS + "/TopGrid/FLButton");
			Until(() => Shown(ACTIVITY + "/Items/3"), "the online gift's button");
			string left = Text(ACTIVITY + "/countdown/mTimeLabel");
			int due = 60 - mHost.InGame()[0].OnlineSeconds();
			Assert.True(Math.Abs(int.Parse(left.Substring(3)) - due) <= 1, left + ", due " + due);	// each side rounds its own second
			Assert.False(Shown(ACTIVITY + "/Items/3/Sign"));
			Until(() => Text(ACTIVITY + "/countdown/mTimeLabel") == "", "the count down's end");
			Until(() => Shown(ACTIVITY + "/Items/3/Sign"), "the online gift's red dot");
			Assert.Equal("1", Text(ACTIVITY + "/Items/3/activityNum"));
		}

		// the welfare panel from the welfare page's button N (its State: 1 福利大厅 the level gift, 3 the online gift, 5 the CD key)
		Fuli OpenWelfare(int button)
		{
			Type("click " + ICONS + "/TopGrid/FLButton");
			Until(() => Shown(ACTIVITY + "/Items/" + button), "the welfare page");
			Type("click " + ACTIVITY + "/Items/" + button);
			Until(() => Shown(FULI), "the welfare panel");
			Fuli fuli = UnityEngine.GameObject.Find(FULI).GetComponent<Fuli>();
			if (button != 5)
				Until(() => fuli.GetData, "the welfare's rows");
			Until(() => DisplayMap.mGround.initflag == 2, "the map shown");	// the floats wait for it
			return fuli;
		}

		// the level gift (world.json "levelGift": 30, 35, 40; he is 35): the reached rows can be taken, a row
		// taken gives its items once; one above his level is refused
		[Fact]
		public void TheLevelGiftGivesTheReachedRowsOnce()
		{
			EnterGame();
			int had = BagCount(10101);
			Fuli fuli = OpenWelfare(1);
			Assert.Equal(new[] { "30", "35", "40" }, Array.ConvertAll(fuli.mObjList.ToArray(), o => o.NeedParam.text));
			Assert.Equal(new[] { "lingqu_a", "lingqu_a", "lingqu_b" }, Array.ConvertAll(fuli.mObjList.ToArray(), o => o.LQButtonBG.spriteName));

			Type("send " + FULI + "/objitem/Obj1 LingQu");
			Until(() => Shown(FULI + "/objitem/Obj1/YLQ"), "the row taken");
			Assert.False(Shown(FULI + "/objitem/Obj1/LQButton"));
			Until(() => BagCount(10101) == had + 5 && BagCount(12001) == 3, "its items in the bag");
			Assert.Equal(new[] { 2 }, Me.levelGiftTaken);

			Type("send " + FULI + "/objitem/Obj1 LingQu");
			Until(() => Tip("已经领取过了"), "taken twice refused");
			Type("send " + FULI + "/objitem/Obj2 LingQu");
			Until(() => Tip("等级不足"), "the level not reached refused");
			Assert.Equal(had + 5, BagCount(10101));
			Assert.Equal(new[] { 2 }, Me.levelGiftTaken);
		}

		// the online gift (world.json "onlineGift": 1, 10, 30 minutes; he was online 700 s): due rows can be
		// taken once, one not yet due is refused
		[Fact]
		public void TheOnlineGiftGivesTheDueRowsOnce()
		{
			mHost.mWorld.FindCharacter("战神无双").online = 700;
			EnterGame();
			int had = BagCount(10001);
			Fuli fuli = OpenWelfare(3);
			Assert.Equal(new[] { "1", "10", "30" }, Array.ConvertAll(fuli.mObjList.ToArray(), o => o.NeedParam.text));
			Assert.Equal(new[] { "lingqu_a", "lingqu_a", "lingqu_b" }, Array.ConvertAll(fuli.mObjList.ToArray(), o => o.LQButtonBG.spriteName));

			Type("send " + FULI + "/objitem/Obj0 OnLineLinQu");
			Until(() => Shown(FULI + "/objitem/Obj0/YLQ"), "the row taken");
			Until(() => BagCount(10001) == had + 2, "its items in the bag");
			Type("send " + FULI + "/objitem/Obj0 OnLineLinQu");
			Until(() => Tip("已经领取过了"), "taken twice refused");
			Type("send " + FULI + "/objitem/Obj2 OnLineLinQu");
			Until(() => Tip("在线时间不足"), "a row not yet due refused");
			Assert.Equal(new[] { 1 }, Me.onlineTaken);
			Assert.Equal(had + 2, BagCount(10001));
		}

		// a CD key taken on the web (newgetgift.php, world.json "giftCodes") puts its gift in the bag (FreshGift);
		// a wrong or used code shows the web's tip
		[Fact]
		public void ACdKeyGivesItsGiftOnceAndAWrongOneShowsTheTip()
		{
			EnterGame();
			int had = BagCount(10101);
			OpenWelfare(5);
			Type("type " + FULI + "/CD_KEY NOT-A-CODE", "send " + FULI + " CD_KEY_Click");
			Until(() => Alert() == "礼包码无效或已领取", "the wrong code's tip");

			Type("type " + FULI + "/CD_KEY LOCAL-GIFT-001", "send " + FULI + " CD_KEY_Click");
			Until(() => BagCount(10101) == had + 5, "the gift in the bag");
			Type("type " + FULI + "/CD_KEY LOCAL-GIFT-001", "send " + FULI + " CD_KEY_Click");
			mConsole.Frames(5);
			Until(() => UI.mPopupParent.GetComponentsInChildren<TaskTips>().Length == 2, "the used code's tip");
			Assert.Equal("礼包码无效或已领取", Alert());
			Assert.Equal(had + 5, BagCount(10101));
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

		// the 7-day login gift from the welfare page's "2" (141; world.json "sevenDay"): day 1 can be claimed, the
		// next not yet; a claim gives its items, a second the same day is refused, and the day stays claimed
		[Fact]
		public void TheSevenDayGiftGivesTodaysDayOnceAndTheDayStaysClaimed()
		{
			EnterGame();
			int had = BagCount(10001);
			SevenDay panel = OpenSevenDay();
			Assert.Equal(new[] { "lingqu_a", "lingqu_b" }, new[] { panel.mObjList[0].LQButtonBG.spriteName, panel.mObjList[1].LQButtonBG.spriteName });

			Type("send " + SEVEN_DAY + "/ListItem/Item(Clone) LingQu");
			Until(() => panel.mObjList[0].LQ.activeSelf && !panel.mObjList[0].LQButton.activeSelf, "day 1 claimed");
			Until(() => BagCount(10001) == had + 3, "its items in the bag");
			Until(() => DisplayMap.mGround.initflag == 2, "the map shown");	// the floats wait for it
			Type("send " + SEVEN_DAY + "/ListItem/Item(Clone) LingQu");
			Until(() => Tip("今天已经领取过了"), "a second claim today refused");

			Type("send " + SEVEN_DAY + " ClosePanel");
			Until(() => !Shown(SEVEN_DAY) && Shown(ACTIVITY), "back on the welfare page");
			panel = OpenSevenDay();
			Assert.True(panel.mObjList[0].LQ.activeSelf);
			Assert.Equal("lingqu_b", panel.mObjList[1].LQButtonBG.spriteName);
			Assert.Equal(had + 3, BagCount(10001));
			Assert.Single(Me.sevenDayTaken);
		}

		// a gift pack (助广宝旗, the 特惠 page's 126, world.json "giftPacks": 50 元宝): too few 元宝 refused with the
		// tip, then bought it gives its items and spends the 元宝 once; a second time is refused
		[Fact]
		public void AGiftPackBoughtWithVcoinGivesItsItemsOnce()
		{
			EnterGame();
			int had = BagCount(10002);
			Type("click " + ICONS + "/TopGrid/THButton");
			Until(() => Shown(ACTIVITY + "/Items/2"), "the gift pack's button");
			Type("click " + ACTIVITY + "/Items/2");
			Until(() => Shown(ZGBQ), "the gift pack's panel");
			Until(() => UnityEngine.GameObject.Find(ZGBQ).GetComponent<ZGBQ>().tex[0].material != null, "its items");
			Until(() => DisplayMap.mGround.initflag == 2, "the map shown");	// the tips wait for it

			Me.vcoin = 10;
			Type("send " + ZGBQ + " OpenButton_Click");
			Until(() => Alert() == "元宝不足", "too few 元宝 refused");
			Me.vcoin = 1000;
			Type("send " + ZGBQ + " OpenButton_Click");
			Until(() => Alert() == "获得助广宝旗礼包", "the pack bought");
			Until(() => BagCount(10002) == had + 2 && Global.mInterClient.mMainCharacter.mVCoin == 950, "its items in the bag, the 元宝 spent");
			Assert.Equal(new[] { 2 }, Me.giftPacksTaken);

			Type("send " + ZGBQ + " OpenButton_Click");
			Until(() => Alert() == "已经领取过了", "a second time refused");
			Assert.Equal(950, Me.vcoin);
		}

		// the 特惠 page's other packs: 终极技能 (121, zjjn(Clone), 助界礼包: free) is taken once; 千玩风尚 (123,
		// qwfw(Clone): 10800 元宝) is refused with too few
		[Fact]
		public void TheOtherGiftPacksAreTakenOnceOrRefusedForTheirPrice()
		{
			const string ZJJN = "UI/Camera/Center/BGController/zjjn(Clone)", QWFW = "UI/Camera/Center/BGController/qwfw(Clone)";
			EnterGame();
			int had = BagCount(12002);
			Type("click " + ICONS + "/TopGrid/THButton");
			Until(() => Shown(ACTIVITY + "/Items/6") && Shown(ACTIVITY + "/Items/7"), "the packs' buttons");
			Type("click " + ACTIVITY + "/Items/6");
			Until(() => Shown(ZJJN) && UnityEngine.GameObject.Find(ZJJN).GetComponent<ZJJN>().tex[0].material != null, "the pack's items");
			Until(() => UnityEngine.GameObject.Find(ZJJN).GetComponent<ZJJN>().tex[0].material.mainTexture != null, "the first item's icon");
			Type("send " + ZJJN + " Item1_Click");	// its intro: +2强化石
			Assert.Equal("将装备强化到+2", UnityEngine.GameObject.Find(ZJJN).GetComponentInChildren<ShowPanel>().GetComponentInChildren<UILabel>().text);
			Until(() => DisplayMap.mGround.initflag == 2, "the map shown");	// the tips wait for it
			Type("send " + ZJJN + " GetButton_Click");
			Until(() => Alert() == "获得助界礼包", "the pack taken");
			Until(() => BagCount(12002) == had + 1, "its items in the bag");
			Type("send " + ZJJN + " GetButton_Click");
			Until(() => Alert() == "已经领取过了", "a second time refused");

			Type("click " + GAME_CON + "GamePanelOut", "frames 2");
			if (!Shown(ACTIVITY))
				Type("click " + ICONS + "/TopGrid/THButton");
			Until(() => Shown(ACTIVITY + "/Items/7"), "the 特惠 page");
			Type("click " + ACTIVITY + "/Items/7");
			Until(() => Array.IndexOf(Labels(QWFW), "10800") >= 0, "the second pack's price");
			Type("send " + QWFW + " OpenButton_Click");
			Until(() => Alert() == "元宝不足", "too few 元宝 refused");
			Assert.Equal(88, Me.vcoin);
			Assert.Equal(new[] { 3 }, Me.giftPacksTaken);
		}

		// 强化礼包 (the 活动 page's qianghualibao, qhlb(Clone), script "qhlb": 30 元宝, he has 88): its items listed, bought
		// it gives them and spends the 元宝; closed, the 活动 page shows again
		[Fact]
		public void TheStrengthenPackIsBoughtWithVcoinAndClosesBackToTheActivityPage()
		{
			const string QHLB = "UI/Camera/Center/BGController/qhlb(Clone)";
			EnterGame();
			int had = BagCount(12004);
			Type("click " + ICONS + "/TopGrid/HDButton");
			Until(() => Shown(ACTIVITY), "the 活动 page");
			Type("send " + ACTIVITY + " qianghualibao");
			Until(() => Shown(QHLB) && UnityEngine.GameObject.Find(QHLB).GetComponent<QHLB>().tex[2].material != null, "the pack's items");
			Until(() => DisplayMap.mGround.initflag == 2, "the map shown");	// the tips wait for it
			Type("send " + QHLB + " OpenButton_Click");
			Until(() => Alert() == "获得强化礼包", "the pack bought");
			Until(() => BagCount(12004) == had + 2 && BagCount(13004) == 1 && Global.mInterClient.mMainCharacter.mVCoin == 58, "its items in the bag, the 元宝 spent");
			Assert.Equal(new[] { 1 }, Me.giftPacksTaken);

			Type("click " + GAME_CON + "GamePanelOut");
			Until(() => !Shown(QHLB) && Shown(ACTIVITY + "/Items/1"), "back on the 活动 page");
			Assert.Equal(ActivityController.ActivityType.HuoDong, UnityEngine.GameObject.Find(ACTIVITY).GetComponent<ActivityController>().mActivityType);
		}

		// the 特惠 page's recharge packs: 首充 (207, "1") and 超值豪礼 (136, "5") open their panels, with nothing to claim
		// (a recharge's reward: the SDK never pays) and close; 基金 (the panel's jijin) shows his level and closes back
		// to the 特惠 page
		[Fact]
		public void TheRechargePacksOpenFromTheTeHuiPageAndTheFundClosesBackToIt()
		{
			const string SHOU = "UI/Camera/Center/BGController/shouchongpanel(Clone)", CHAO = "UI/Camera/Center/BGController/chaozhipanel(Clone)";
			const string JIJIN = "UI/Camera/Center/BGController/jijinpanel(Clone)";
			EnterGame();
			foreach (string[] pack in new[] { new[] { "1", SHOU }, new[] { "5", CHAO } })
			{
				if (!Shown(ACTIVITY))
					Type("click " + ICONS + "/TopGrid/THButton");
				Until(() => Shown(ACTIVITY + "/Items/" + pack[0]), "the pack's button");
				Type("click " + ACTIVITY + "/Items/" + pack[0]);
				Until(() => Shown(pack[1]), "the pack's panel");
				Assert.False(Shown(ACTIVITY));
				Type("click " + GAME_CON + "GamePanelOut");
				Until(() => !Shown(pack[1]), "the pack's panel closed");
			}

			Type("click " + ICONS + "/TopGrid/THButton");
			Until(() => Shown(ACTIVITY), "the 特惠 page");
			Type("send " + ACTIVITY + " jijin 0");
			Until(() => Text(JIJIN + "/mLevelLabel") == "35", "the fund's panel with his level");
			Type("click " + GAME_CON + "GamePanelOut");
			Until(() => !Shown(JIJIN) && Shown(ACTIVITY + "/Items/2"), "back on the 特惠 page");
			Assert.Equal(ActivityController.ActivityType.TeHui, UnityEngine.GameObject.Find(ACTIVITY).GetComponent<ActivityController>().mActivityType);
		}

		// the 特惠 page's 花间玩泉 (120, "3") opens the 神器神甲 showcase (script "hjwq") with its goods; 至尊VIP (119, "4")
		// the VIP panel, which closes back to the 特惠 page
		[Fact]
		public void TheTeHuiPagesShowcaseAndVipButtonsOpenTheirPanels()
		{
			const string SQSJ = "UI/Camera/Center/BGController/sqsjpanel(Clone)", VIP = "UI/Camera/Center/BGController/vippanel(Clone)";
			EnterGame();
			Type("click " + ICONS + "/TopGrid/THButton");
			Until(() => Shown(ACTIVITY + "/Items/3"), "花间玩泉's button");
			Type("click " + ACTIVITY + "/Items/3");
			Until(() => Text(SQSJ + "/Right/WidgetPrefab(Clone)/Coast") == "50", "the showcase's first goods");
			Assert.True(Shown(SQSJ + "/Left/LeftButton1"));

			Type("click " + GAME_CON + "GamePanelOut", "frames 2");
			if (!Shown(ACTIVITY))
				Type("click " + ICONS + "/TopGrid/THButton");
			Until(() => Shown(ACTIVITY + "/Items/4"), "至尊VIP's button");
			Type("click " + ACTIVITY + "/Items/4");
			Until(() => Text(VIP + "/mStateLabel") == "[ff0000]未开通[-]", "the VIP panel");
			Type("click " + GAME_CON + "GamePanelOut");
			Until(() => !Shown(VIP) && Shown(ACTIVITY + "/Items/4"), "back on the 特惠 page");
		}

		// 九游豪礼 (the activity panel's jiuyouhuiyuan, 9ugiftpanel(Clone), script "jyhl"): its three rows' items, none
		// claimable (JYGift's UCVip: no one here is a 九游 member)
		[Fact]
		public void TheJiuyouGiftShowsItsRowsNoneClaimable()
		{
			const string JY = "UI/Camera/Center/BGController/9ugiftpanel(Clone)";
			EnterGame();
			Type("click " + ICONS + "/TopGrid/HDButton");
			Until(() => Shown(ACTIVITY), "the activity panel");
			Type("send " + ACTIVITY + " jiuyouhuiyuan");
			Until(() => Shown(JY + "/Row2/ItemPanel/18001"), "its rows");
			JYGift gift = UnityEngine.GameObject.Find(JY).GetComponent<JYGift>();
			Assert.Equal("5", Text(JY + "/Row0/ItemPanel/10001/Num"));
			Assert.Equal(2, gift.ItemPanel[2].childCount);
			Assert.All(gift.LQButtonBG, b => Assert.Equal("lingqu_b", b.spriteName));
			Assert.All(gift.LQButton, b => Assert.False(b.GetComponent<UnityEngine.Collider>().enabled));
			Assert.All(gift.YLQ, y => Assert.False(y.activeSelf));
		}

		// the invitations (world.json "invites": 逍遥子's, then 灵儿's) come as "<confirm_game>" talks: the icon shows the
		// newest one's head; a tap lists them newest first (head, name, level and 转, what for); a row's button flies to
		// where its inviter stands (灵儿: 比奇城 120,96) and closes the list
		[Fact]
		public void TheInvitationsListNewestFirstAndARowFliesToItsInviter()
		{
			const string JYL = "UI/Camera/Center/BGController/jylpanel(Clone)";
			EnterGame();
			Until(() => Shown(GAME_CON + "GamePanel/mJYLIcon"), "the invitations' icon");
			GamePanelController icons = UnityEngine.GameObject.Find(GAME_CON + "GamePanel").GetComponent<GamePanelController>();
			Assert.Equal("101", icons.mJYLHead.spriteName);

			Type("send " + GAME_CON + "GamePanel OnJYLIconClick");
			Until(() => Shown(JYL + "/itemTransform/itemPrefab(Clone)"), "the invitations' rows");
			JYLItem[] rows = UnityEngine.GameObject.Find(JYL + "/itemTransform").GetComponentsInChildren<JYLItem>();
			Assert.Equal(new[] { "灵儿\nLv.22[1转]", "逍遥子\nLv.40" }, Array.ConvertAll(rows, r => r.labelName.text));
			Assert.Equal(new[] { "邀你同闯比奇", "邀你组队" }, Array.ConvertAll(rows, r => r.labelDesc.text));
			Assert.Equal(new[] { "101", "102" }, Array.ConvertAll(rows, r => r.spriteHead.spriteName));
			Assert.False(Shown(GAME_CON + "GamePanel/mJYLIcon"));

			Type("send " + JYL + "/itemTransform/itemPrefab(Clone) OnItemClick");
			Until(() => Me.map == "bq" && Me.x == 120 && Me.y == 96, "flown to 灵儿");
			Until(() => !Shown(JYL), "the list closed");
		}

		SevenDay OpenSevenDay()
		{
			if (!Shown(ACTIVITY))
				Type("click " + ICONS + "/TopGrid/FLButton");
			Until(() => Shown(ACTIVITY + "/Items/2"), "the welfare page's 7-day button");
			Type("click " + ACTIVITY + "/Items/2");
			Until(() => Shown(SEVEN_DAY), "the 7-day panel");
			SevenDay panel = UnityEngine.GameObject.Find(SEVEN_DAY).GetComponent<SevenDay>();
			Until(() => panel.mObjList.Count == 7, "its seven days");
			return panel;
		}

		static string[] Labels(string path)
		{
			UnityEngine.GameObject go = UnityEngine.GameObject.Find(path);
			if (go == null) return new string[0];
			return Array.ConvertAll(go.GetComponentsInChildren<UILabel>(), l => l.text);
		}

		// a tap on the icon ends its 15 s wait: the list opened from it stays, and no cancel goes to the server
		[Fact]
		public void TheInvitationsListOpenedFromTheIconIsNotCancelledWhenTheIconsTimeRunsOut()
		{
			const string JYL = "UI/Camera/Center/BGController/jylpanel(Clone)";
			EnterGame();
			Until(() => Shown(GAME_CON + "GamePanel/mJYLIcon"), "the invitations' icon");
			Type("send " + GAME_CON + "GamePanel OnJYLIconClick");
			Until(() => Shown(JYL + "/itemTransform/itemPrefab(Clone)"), "the invitations' rows");
			int scripts = mHost.Received(global::InterMsg.MessageType.CM_SERVER_SCRIPT);
			Type("frames 800");		// 16 s of frames, past the icon's 15 s
			System.Threading.Thread.Sleep(200);
			Assert.Equal(scripts, mHost.Received(global::InterMsg.MessageType.CM_SERVER_SCRIPT));
			Assert.True(Shown(JYL + "/itemTransform/itemPrefab(Clone)"));
		}
	}
}
