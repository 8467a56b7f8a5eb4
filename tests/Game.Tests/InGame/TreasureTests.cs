using System.Linq;
using GameServer;
using UnityEngine;
using Xunit;

namespace Game.Tests.InGame
{
	// The treasure dig (寻宝) as the Player runs it (stubs/Player/runs/events.txt): the activity panel's
	// ShowBonusPanel opens the treasure panel (script "TreasureDig"); a dig spends a 洛阳铲, one dig's prize goes
	// to the bag as the turntable rolls to it, ten digs' go to the treasure depot and the find page lists them;
	// the catalogue (TreasureItem) lists the world's prizes by tab.
	[Collection("InterClientEvent")]
	public class TreasureTests : InGameTest
	{
		const string DIG = "UI/Camera/Center/BGController/bonuspanel(Clone)";
		const string CATALOGUE = "UI/Camera/Center/BGController/bonusitempanel(Clone)";
		const int SHOVEL = 19101;

		TreasureDig Panel
		{
			get { return GameObject.Find(DIG).GetComponent<TreasureDig>(); }
		}

		// the 洛阳铲 the server's character holds
		int Shovels()
		{
			return Me.items.Where(i => i.type == SHOVEL && i.pos >= 0 && i.pos < 1000).Sum(i => i.count);
		}

		void Open()
		{
			EnterGame();
			Type("click UI/Camera/LittleMap/RightTopIcon/TopGrid/FLButton");
			Until(() => Shown("UI/Camera/Center/BGController/activitypanel(Clone)"), "the activity panel");
			Type("send UI/Camera/Center/BGController/activitypanel(Clone) ShowBonusPanel 0");
			Until(() => Shown(DIG) && !string.IsNullOrEmpty(Text(DIG + "/mWheelLabel")), "the turntable's prizes");
		}

		[Fact]
		public void OneDigRollsTheTurntableToTheDrawnPrizeAndTenDigsFillTheTreasureDepot()
		{
			// only place 5 (1级物防宝石) can be drawn
			foreach (WorldTreasurePrize p in mHost.mWorld.treasure.prizes)
				p.weight = p.type == 130100 ? 1 : 0;
			Open();
			Assert.Equal("12", Text(DIG + "/mDigNumLabel"));
			int had = BagCount(130100);

			Type("send " + DIG + " One_Treasure");
			Until(() => BagCount(130100) == had + 1, "the prize in the bag");
			Until(() => Text(DIG + "/mRollLabel") == "1级物防宝石", "the turntable stopped on it");
			Assert.Equal(135f, Panel.mPointer.localEulerAngles.z);	// 5 of 8 places turned: -225°
			Assert.Equal(11, Shovels());

			Type("send " + DIG + " Ten_Treasure");
			Until(() => Shown(DIG + "/mFindPanel"), "the find page");
			Assert.Equal(10, Text(DIG + "/mFindPanel/mFindLabel").Split('\n').Count(l => l == "1级物防宝石 x1"));
			Assert.Equal(1, Shovels());
			Assert.Equal(10, Me.items.Count(i => i.type == 130100 && i.pos >= World.TREASURE_FIRST));
		}

		[Fact]
		public void TenDigsWithFewerShovelsAreRefusedWithTheTip()
		{
			mHost.mWorld.FindCharacter("战神无双").items.Find(i => i.type == SHOVEL).count = 9;
			Open();
			Type("send " + DIG + " Ten_Treasure");
			Until(() => Alert() == "洛阳铲不足", "the tip");
			mConsole.Frames(10);
			Assert.Equal(9, Shovels());
			Assert.False(Shown(DIG + "/mFindPanel"));
		}

		[Fact]
		public void TheCatalogueListsThePrizesByTab()
		{
			Open();
			Type("send " + DIG + " ShowItems");
			Until(() => Shown(CATALOGUE + "/ItemTran/3_40001"), "the equipment");
			Assert.Equal(new[] { "0_20002", "1_30002", "2_20003", "3_40001" },
				GameObject.Find(CATALOGUE + "/ItemTran").GetComponentsInChildren<SevenDayItem>().Select(i => i.name));
			Type("send " + CATALOGUE + " Gem_Click");
			Until(() => Shown(CATALOGUE + "/ItemTran/3_12001"), "the gems");
			mConsole.Frames(2);
			Assert.False(Shown(CATALOGUE + "/ItemTran/0_20002"));
		}
	}
}
