using System.Collections.Generic;
using InterMsg;
using Xunit;

namespace Game.Tests.InGame
{
	// The blood-jade dungeon (血玉副本) as the Player runs it (stubs/Player/runs/events.txt): the daily page's 副本 button
	// (OpenFuBen) lists the dungeons (the web's mrrw.xml); 前往 walks to the envoy 血玉使者, whose talk "进入血玉副本" takes
	// the character onto the dungeon's map (world.json "fb3", "xueyu"): its count down starts and XueYuFB opens
	// (UPDATE_XUEYUFB, type -1: the monsters left); each monster's death tells the monsters left, XueYuFB's button
	// (GetGift of its type) clears the rest for 元宝 (自动消灭魔物) and the last death gives the rewards.
	[Collection("InterClientEvent")]
	public class XueYuFBTests : InGameTest
	{
		const string ACTIVITY = "UI/Camera/Center/BGController/activitypanel(Clone)";
		const string PLAYS = "UI/Camera/Center/Windows/tesewanfapanel(Clone)";
		const string PLAY = PLAYS + "/mTesewanfaItemListPanel/mTesewanfaItemPref(Clone)";
		const string DIALOG = "UI/Camera/Center/DialogPanel";
		const string XUEYU = "UI/Camera/Center/Windows/XueYuFBPanel(Clone)";
		const string COUNT_DOWN = "UI/Camera/Center/Windows/fbcounttime(Clone)";
		const uint MONSTER = 50301;		// by the way in (world.json "fb3")

		readonly List<int> mLeft = new List<int>();		// the monsters left, as UPDATE_XUEYUFB told them

		/// <summary>
		/// Runs on the client's message thread, so the list is filled under its lock; type -1
		/// carries the monsters left in "stat".
		/// </summary>
		void OnPack(Dictionary<object, object> pack)
		{
			if ((int)pack["type"] == -1)
				lock (mLeft)
					mLeft.Add((int)pack["stat"]);
		}

		public override void Dispose()
		{
			// The event is static: without this, the handler would stay hooked for the tests that
			// follow.
			InterClientEvent.GIFT_PACK -= OnPack;
			base.Dispose();
		}

		void EnterTheDungeon()
		{
			// Hooked before entering, so the first count (sent on arrival) is not missed.
			InterClientEvent.GIFT_PACK += OnPack;
			EnterGame();
			Until(() => DisplayMap.mGround != null && DisplayMap.mGround.initflag == 2, "the map shown");
			Type("click UI/Camera/LittleMap/RightTopIcon/TopGrid/RCButton");
			Until(() => Shown(ACTIVITY + "/Items/2"), "the daily page's 副本");
			Type("click " + ACTIVITY + "/Items/2");
			// The dungeon's list item shows its level, Lv.30.
			Until(() => Text(PLAY + "/mLevelLab") == "Lv.30", "the dungeons' list");
			Assert.Equal("xueyufuben", UnityEngine.GameObject.Find(PLAY + "/mHdNameSP").GetComponent<UISprite>().spriteName);
			Type("send " + PLAYS + " GotoActivity");
			Until(() => Text(DIALOG + "/mNpcNameLabel") == "血玉使者", "walked to the envoy: his talk");
			Type("click " + DIALOG + "/ListLabel event:talk_enter");
			Until(() => Me.map == "fb3" && Shown(XUEYU), "the dungeon and its panel");
		}

		[Fact]
		public void TheDungeonCountsItsMonstersDownAndItsButtonClearsThemForVcoin()
		{
			EnterTheDungeon();
			// The count down starts at five minutes; 04:5x shows it has begun.
			Until(() => (Text(COUNT_DOWN + "/time") ?? "").StartsWith("04:5"), "the count down");
			Assert.True(Shown("UI/Camera/LittleMap/mLeaveButton"));
			lock (mLeft)
				Assert.Equal(new[] { 2 }, mLeft);

			Until(() => DisplayMap.mLayerMid.find_object(MONSTER) != null, "the monster by him");
			Type("click " + GAME_CON + "MainPanel/AttackButton");
			// The first hit leaves the monster at 20 HP; the second kills it.
			Until(() => ((DisplayObjectPlayer)DisplayMap.mLayerMid.find_object(MONSTER)).mCurHp == 20, "the first hit");
			System.Threading.Thread.Sleep(650);		// UseSkill holds a near skill 600 ms
			Type("click " + GAME_CON + "MainPanel/AttackButton");
			Until(() => { lock (mLeft) return mLeft.Contains(1); }, "one monster left");
			int vcoin = Me.vcoin, stones = BagCount(12001);
			Type("send " + XUEYU + " GetButton_Click");
			Until(() => { lock (mLeft) return mLeft.Contains(0); } , "none left");
			Until(() => BagCount(12001) == stones + 1 && Alert() == "血玉副本通关，获得奖励", "the rewards");
			// Clearing the rest cost 20 元宝.
			Assert.Equal(vcoin - 20, Me.vcoin);
			Assert.True(mHost.mWorld.FindMap("fb3").monsters.TrueForAll(m => m.dead));

			Type("send " + XUEYU + " GetButton_Click");		// nothing left to clear: refused, nothing spent
			Until(() => Alert() == "魔物已经全部消灭", "the refusal");
			Assert.Equal(vcoin - 20, Me.vcoin);
		}

		[Fact]
		public void ClearingWithoutEnoughVcoinIsRefused()
		{
			EnterTheDungeon();
			// Set under the world's lock, since the server's threads read it; 19 is one short of
			// the 20 needed.
			lock (mHost.mWorld)
				Me.vcoin = 19;
			Type("send " + XUEYU + " GetButton_Click");
			Until(() => Alert() == "元宝不足", "the refusal");
			Assert.Equal(19, Me.vcoin);
			// The refusal kills no monster.
			Assert.True(mHost.mWorld.FindMap("fb3").monsters.TrueForAll(m => !m.dead));
		}
	}
}
