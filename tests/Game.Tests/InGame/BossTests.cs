using Xunit;

namespace Game.Tests.InGame
{
	// The boss list as the Player runs it (stubs/Player/runs/events.txt): the activity panel's boss button (window 140) opens the
	// boss panel (tesewanfapanel, jyboss.xml of the web's data/xml) with the bosses, their levels and the first one's
	// drops; the server's "BossReliveTime" gives each boss alive (已刷新) or the time to its coming back, counted down.
	[Collection("InterClientEvent")]
	public class BossTests : InGameTest
	{
		const string LIST = "UI/Camera/Center/BGController/tesewanfapanel(Clone)/mTesewanfaItemListPanel";

		void OpenBossList()
		{
			EnterGame();
			Type("click UI/Camera/LittleMap/RightTopIcon/TopGrid/HDButton");
			Until(() => Shown("UI/Camera/Center/BGController/activitypanel(Clone)/mTitle"), "the activity panel");
			Type("click UI/Camera/Center/BGController/activitypanel(Clone)/Items/3");
			Until(() => Text(LIST + "/mTesewanfaItemPref(Clone)/mLevelLab") == "Lv.5", "the bosses");
		}

		[Fact]
		public void TheBossListShowsTheBossesTheirDropsAndTheTimeToADeadOnesComingBack()
		{
			GameServer.WorldMonster boss = mHost.mWorld.FindMap("tc").monsters.Find(m => m.id == 50003);
			boss.dead = true;		// 稻草人, the list's first: back in 10 minutes
			boss.comesBack = System.DateTimeOffset.UtcNow.ToUnixTimeSeconds() + 600;
			OpenBossList();
			Until(() => Text(LIST + "/mTesewanfaItemPref(Clone)/mHdTimeLab").StartsWith("09:"), "the time to its coming back");
			Until(() => Text("UI/Camera/Center/BGController/tesewanfapanel(Clone)/BossDropParent/mRewardPref(Clone)/mNameLabel") == "金创药(小)", "its drops");
		}

		// the boss tab tapped again while it is open keeps its list: a later "BossReliveTime" (the row's own
		// asking) still sets the rows' times
		[Fact]
		public void TheBossTabTappedAgainKeepsTheListForTheServersTimes()
		{
			OpenBossList();
			Until(() => Text(LIST + "/mTesewanfaItemPref(Clone)/mHdTimeLab") == "已刷新", "the boss alive");
			Type("send UI/Camera/Center/BGController/tesewanfapanel(Clone) Click_EliteBoss");
			GameServer.WorldMonster boss = mHost.mWorld.FindMap("tc").monsters.Find(m => m.id == 50003);
			boss.comesBack = System.DateTimeOffset.UtcNow.ToUnixTimeSeconds() + 600;
			boss.dead = true;
			Type("send " + LIST + "/mTesewanfaItemPref(Clone) GetNewState");
			Until(() => Text(LIST + "/mTesewanfaItemPref(Clone)/mHdTimeLab").StartsWith("09:"), "the time to its coming back");
		}
	}
}
