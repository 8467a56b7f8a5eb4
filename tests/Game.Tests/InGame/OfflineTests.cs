using System;
using GameServer;
using Xunit;

namespace Game.Tests.InGame
{
	// The offline exp as the Player runs it (stubs/Player/runs/offline.txt): entering after a time offline
	// (逍遥子's last logout two days ago, the server's typed line "logout"; 24 hours counted at most) the offline panel ("lxgj") offers the exp.
	[Collection("InterClientEvent")]
	public class OfflineTests : InGameTest
	{
		const string OFFLINE = "UI/Camera/Center/BGController/offlinepanel(Clone)";

		// 2x costs 元宝 (48 for 24 hours begun, 逍遥子 has 40: refused); with enough it adds twice the exp once
		[Fact]
		public void TheOfflinePanelOffersTheExpAndTwiceForVcoin()
		{
			// The logout is two days back, but only 24 hours are counted, so 24 hours give 14400
			// exp and twice that is 28800.
			GameScripts.SetLogout(mHost, "逍遥子", 2 * 24 * 60);
			EnterGame("test2");
			Until(() => Shown(OFFLINE) && Text(OFFLINE + "/LabelExp") == "14400", "the offline panel");
			Assert.Equal("24", Text(OFFLINE + "/LabelHour"));
			Assert.Equal("28800", Text(OFFLINE + "/LabelExpDouble"));
			Assert.Equal("（花费48元宝）", Text(OFFLINE + "/LabelYuanBaoDouble"));

			Until(() => DisplayMap.mGround.initflag == 2, "the map shown");	// the floats wait for it
			Type("send " + OFFLINE + " AddExpDouble");
			// The refusal leaves the exp at 8000 and the 元宝 at 40.
			Until(() => Array.IndexOf(Labels("UI/Camera/Chat/TipPanel"), "您当前元宝不足，请充值！") >= 0, "the refusal");
			Assert.Equal(8000u, Me.exp);
			Assert.Equal(40, Me.vcoin);

			// Set under the world's lock, as the test's other writes to the world are.
			lock (mHost.mWorld)
				Me.vcoin = 100;
			Type("send " + OFFLINE + " AddExpDouble");
			Until(() => Me.exp == 8000 + 28800, "twice the exp added");
			// 100 less the 48 the double claim costs.
			Until(() => Global.mInterClient.mMainCharacter.mVCoin == 52, "the 元宝 spent");
			// 8000 + 28800 = 36800, shown against the 52000 the bar holds.
			Until(() => Text(GAME_CON + "Exp/ExpPoint") == "36800/52000", "the exp bar");
			Assert.Equal(36800u, Global.mInterClient.mMainCharacter.mExperience);
			// A second claim after the double one adds nothing; 20 frames give it time to show
			// that.
			Type("send " + OFFLINE + " AddExp");
			mConsole.Frames(20);
			Assert.Equal(8000u + 28800, Me.exp);
			Assert.Equal(52, Me.vcoin);
		}

		// the exp taken fills the bar: the level rises on the server, its float shows and the name over him follows; the taoist's skill of
		// that level (乾坤防御术, 44) is learnt and its toast (ActivateTips) shows
		[Fact]
		public void AClaimThatFillsTheBarFloatsTheLevelUpAndToastsItsSkill()
		{
			GameScripts.SetLogout(mHost, "逍遥子", 2 * 24 * 60);
			lock (mHost.mWorld)
			{
				mHost.mWorld.FindCharacter("逍遥子").level = 43;
				// 40000 + 14400 = 54400 passes 52000 by 2400, which becomes the exp at 44.
				mHost.mWorld.FindCharacter("逍遥子").exp = 40000;	// of 52000: the 14400 taken fill it
			}
			EnterGame("test2");
			Until(() => Shown(OFFLINE) && DisplayMap.mGround.initflag == 2, "the offline panel on the map");
			Type("send " + OFFLINE + " AddExp");
			Until(() => Tip("恭喜你升到了44级"), "the level up's float");
			Assert.Equal(44, Me.level);
			Assert.Equal(2400u, Me.exp);
			Until(() => Text("Game/Hero(Clone)/mTextName") == "逍遥子 Lv.44", "the name's level");
			Until(() => Shown("UI/Camera/Center/Windows/activatetipspanel(Clone)"), "the new skill's toast");
			Assert.Equal("乾坤防御术", Text("UI/Camera/Center/Windows/activatetipspanel(Clone)/NameLabel"));
			Assert.Contains(Me.skills, s => s.type == 509 && s.level == 1);
		}

		static string[] Labels(string path)
		{
			UnityEngine.GameObject go = UnityEngine.GameObject.Find(path);
			// With no tip panel the array is empty, IndexOf gives -1 and the wait goes on.
			if (go == null) return new string[0];
			return Array.ConvertAll(go.GetComponentsInChildren<UILabel>(), l => l.text);
		}
	}
}
