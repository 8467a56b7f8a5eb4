using System;
using GameServer;
using Xunit;

namespace Game.Tests.InGame
{
	// The recharge activities as the Player runs them (stubs/Player/runs/activities.txt): the growth activity
	// (RechargeActivity, script "czhd") from the activity panel's button; the recharge rewards (SevenDayCz,
	// "czjianglipanel", script "czjl") from the activity panel's 7-day and single recharge buttons and from the
	// recharge panel's. Nothing is paid (the SDK stand-in answers not paid), so no reward can be taken until the
	// world holds a recharge.
	[Collection("InterClientEvent")]
	public class RechargeActivitiesTests : InGameTest
	{
		const string ACTIVITY = "UI/Camera/Center/BGController/activitypanel(Clone)";
		const string SHOW = "UI/Camera/Center/BGController/rechargeactivitypanel(Clone)";
		const string REWARDS = "UI/Camera/Center/BGController/czjianglipanel(Clone)";
		const string RECHARGE = "UI/Camera/Center/BGController/bmppanel(Clone)";

		/// <summary>
		/// Opens the activity panel from the map's top right icon; each activity is then sent to
		/// it.
		/// </summary>
		void OpenActivityPage()
		{
			Type("click UI/Camera/LittleMap/RightTopIcon/TopGrid/HDButton");
			Until(() => Shown(ACTIVITY), "the activity panel");
		}

		// the growth activity lists its tabs; the first shows its rows' items and what he recharged (nothing)
		[Fact]
		public void TheGrowthActivityShowsItsTabsAndWhatWasRecharged()
		{
			EnterGame();
			OpenActivityPage();
			Type("send " + ACTIVITY + " czhd 0");
			Until(() => Shown(SHOW), "the growth activity");
			RechargeActivity panel = UnityEngine.GameObject.Find(SHOW).GetComponent<RechargeActivity>();
			Assert.Equal("成长活动", panel.Label_Title.text);
			// The explanation is filled with the rows, and ends in 0元 since nothing is paid.
			Until(() => panel.Label_Explanation.text.EndsWith("已充值: 0元"), "the first tab's rows");
			Assert.Equal(new[] { "累计充值", "单笔充值" }, Array.ConvertAll(panel.ButtonItemsGrid.GetComponentsInChildren<RechargeActivityButton>(), b => b.ButtonName.text));
			Assert.Equal(new[] { "累计充值100元", "累计充值500元" }, Array.ConvertAll(panel.TagsItemGrid.GetComponentsInChildren<RechargeActivityTagItems>(), t => t.mTitle.text));

			// the second tab, then its recharge button goes to the recharge panel
			Type("click " + SHOW + "/ButtonItemsGrid/1_ButtonItem");
			Until(() => Array.ConvertAll(panel.TagsItemGrid.GetComponentsInChildren<RechargeActivityTagItems>(), t => t.mTitle.text).Length == 1, "the second tab's row");
			Assert.Equal("单笔充值98元", panel.TagsItemGrid.GetComponentInChildren<RechargeActivityTagItems>().mTitle.text);
			Type("send " + SHOW + " Click_Recharge");
			Until(() => Shown(RECHARGE), "the recharge panel");
		}

		// the 7-day recharge: its day rows not reached (nothing recharged): a claim refused; a day's recharge in the
		// world makes day 1 claimable, once
		[Fact]
		public void TheSevenDayRechargeRefusesADayNotRecharged()
		{
			EnterGame();
			OpenActivityPage();
			Type("send " + ACTIVITY + " qirichongzhidali 0");
			Until(() => Shown(REWARDS + "/mClipPanelTran/mItem(Clone)"), "the 7-day recharge's rows");
			SevenDayCz panel = UnityEngine.GameObject.Find(REWARDS).GetComponent<SevenDayCz>();
			SevenDayCzObj[] days = panel.mClipPanelTran.GetComponentsInChildren<SevenDayCzObj>();
			Assert.Equal(7, days.Length);
			Assert.Equal("6", panel.mValueLab.text);
			// "lingqu_b" on every day means none is claimable yet; "lingqu_a" marks a claimable
			// row.
			Assert.All(days, d => Assert.Equal("lingqu_b", d.m_LqStateSp.spriteName));
			Until(() => DisplayMap.mGround.initflag == 2, "the map shown");	// the floats wait for it

			// The day is picked by its label, not by its place among the children.
			SevenDayCzObj day1 = Array.Find(days, d => d.mDay == "1");
			Type("send " + REWARDS + "/mClipPanelTran/" + day1.name + " LingQu");
			Until(() => Tip("充值金额不足"), "a day not recharged refused");
			// A refused claim records nothing on the server.
			Assert.Empty(Me.rechargeTaken);
		}

		// the single recharge (world.json: 30 yuan twice, 98 yuan once): nothing recharged, a claim is refused; once
		// the world holds a 98 yuan recharge both rows can be taken, the second once
		[Fact]
		public void TheSingleRechargeGivesARowOnlyOnceItsRechargeIsMade()
		{
			EnterGame();
			// The bag is counted first, so the reward is checked as a rise of 2.
			int had = BagCount(12002);
			OpenActivityPage();
			Type("send " + ACTIVITY + " danbichongzhi");
			Until(() => Shown(REWARDS + "/mClipPanelTran/l2"), "the single recharge's rows");
			SevenDayCz panel = UnityEngine.GameObject.Find(REWARDS).GetComponent<SevenDayCz>();
			// The rows are 30 then 98: l1 is the first in mObjList, l2 the second.
			Assert.Equal(new[] { "30", "98" }, panel.mObjList.ConvertAll(r => r.Need.text).ToArray());
			Assert.All(panel.mObjList, r => Assert.Equal("lingqu_b", r.LQButton.spriteName));
			// Before a recharge, neither the taken mark nor the claims-left count shows.
			Assert.All(panel.mObjList, r => Assert.False(r.YLQ.activeSelf || r.ButtonNumObj.activeSelf));
			Until(() => DisplayMap.mGround.initflag == 2, "the map shown");	// the floats wait for it
			Type("send " + REWARDS + "/mClipPanelTran/l2 LingQing");
			Until(() => Tip("充值金额不足"), "a row not recharged refused");

			// (as if the SDK had paid: the stand-in never does)
			Me.recharges.Add(new WorldRecharge { day = DateTime.Now.ToString("yyyy-MM-dd"), coin = 980 });
			// Closed and opened again, so the rows are asked anew with the recharge held.
			Type("click " + GAME_CON + "GamePanelOut", "frames 2");
			Until(() => !Shown(REWARDS), "closed");
			OpenActivityPage();
			Type("send " + ACTIVITY + " danbichongzhi");
			Until(() => Shown(REWARDS + "/mClipPanelTran/l2"), "the rows again");
			// The reopened panel is looked up again rather than the earlier reference reused.
			panel = UnityEngine.GameObject.Find(REWARDS).GetComponent<SevenDayCz>();
			Assert.All(panel.mObjList, r => Assert.Equal("lingqu_a", r.LQButton.spriteName));
			// The 30 row may be taken twice: 2 claims left before any.
			Assert.Equal("2", panel.mObjList[0].ButtonNum.text);
			Type("send " + REWARDS + "/mClipPanelTran/l2 LingQing");
			// Taken means the mark shown and the claim button hidden.
			Until(() => panel.mObjList[1].YLQ.activeSelf && !panel.mObjList[1].LQButton.gameObject.activeSelf, "the row taken");
			Until(() => BagCount(12002) == had + 2, "its items in the bag");
			Type("send " + REWARDS + "/mClipPanelTran/l2 LingQing");
			// The 98 row gives only once.
			Until(() => Tip("已经领取过了"), "taken twice refused");
			Type("send " + REWARDS + "/mClipPanelTran/l1 LingQing");
			// One of the 30 row's two claims is used, so 1 is left.
			Until(() => panel.mObjList[0].ButtonNum.text == "1", "the first row's claims left");
			// The server keeps the claims in the order taken, each as script and row.
			Assert.Equal(new[] { "dbcz:l2", "dbcz:l1" }, Me.rechargeTaken);
		}

		// the recharge panel's reward button opens the rewards; closing them goes back to the recharge panel
		[Fact]
		public void TheRechargePanelOpensTheRewardsAndTheyGoBackToIt()
		{
			EnterGame();
			Type("click " + GAME_CON + "LeftTop/ChongZhiButton");
			Until(() => Text(RECHARGE + "/RightPanel/CZPrefab0/rmb") == "￥ 6", "the recharge panel");
			Type("send " + RECHARGE + " OpenCZJL");
			Until(() => Shown(REWARDS + "/mClipPanelTran/l1"), "the recharge rewards");
			// The panel keeps where it was opened from (2 here, the recharge panel); closing
			// returns there.
			Assert.Equal(2, UI.CzJlPanel.GetComponent<SevenDayCz>().mFromID);
			Type("click " + GAME_CON + "GamePanelOut", "frames 2");
			Until(() => Shown(RECHARGE) && !Shown(REWARDS), "back on the recharge panel");
		}

		// a tab of an explanation only, no rows: its explanation is shown, with no rows
		[Fact]
		public void AGrowthTabWithoutRowsShowsItsExplanation()
		{
			// Locked, as the host reads the world while it answers the client.
			lock (mHost.mWorld)
				mHost.mWorld.rechargeShow.tabs.Add(new WorldRechargeTab { id = 3, name = "活动说明", text = "活动说明" });
			EnterGame();
			OpenActivityPage();
			Type("send " + ACTIVITY + " czhd 0");
			Until(() => Shown(SHOW), "the growth activity");
			RechargeActivity panel = UnityEngine.GameObject.Find(SHOW).GetComponent<RechargeActivity>();
			Until(() => panel.mContent.activeSelf, "the first tab");
			Type("click " + SHOW + "/ButtonItemsGrid/2_ButtonItem");
			Until(() => panel.mContent.activeSelf && panel.Label_Explanation.text.StartsWith("活动说明"), "the explanation");
			// A tab of only text has no rows.
			Assert.Empty(panel.TagsItemGrid.GetComponentsInChildren<RechargeActivityTagItems>());
		}
	}
}
