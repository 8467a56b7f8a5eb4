using System.Linq;
using GameServer;
using UnityEngine;
using Xunit;

namespace Game.Tests.InGame
{
	// The treasure dig (寻宝) as the Player runs it (stubs/Player/runs/events.txt): the activity panel's
	// ShowBonusPanel opens the treasure panel (script "TreasureDig"); a dig spends a 洛阳铲 a time, its prizes (drawn
	// from world.json "treasure") go to the treasure depot and RETURN_LOCALBOX_INFO asks "TreasureFind", whose answer
	// the find page lists; the catalogue (TreasureItem) lists the world's prizes by tab.
	[Collection("InterClientEvent")]
	public class TreasureTests : InGameTest
	{
		const string DIG = "UI/Camera/Center/BGController/bonuspanel(Clone)";
		const string CATALOGUE = "UI/Camera/Center/BGController/bonusitempanel(Clone)";
		const string FOUND = DIG + "/mFindPanel/mFindLabel";
		const int SHOVEL = 19101;

		// the 洛阳铲 the server's character holds
		int Shovels()
		{
			// Only places 0..999 count, so prizes sent to the treasure depot are left out.
			return Me.items.Where(i => i.type == SHOVEL && i.pos >= 0 && i.pos < 1000).Sum(i => i.count);
		}

		void Open(int shovels = 12)
		{
			EnterGame();
			Type("click UI/Camera/LittleMap/RightTopIcon/TopGrid/FLButton");
			Until(() => Shown("UI/Camera/Center/BGController/activitypanel(Clone)"), "the activity panel");
			Type("send UI/Camera/Center/BGController/activitypanel(Clone) ShowBonusPanel 0");
			// The label must show the shovels held, 12 unless the test sets another count.
			Until(() => Shown(DIG) && Text(DIG + "/mDigNumLabel") == shovels.ToString(), "the treasure panel with the shovels held");
		}

		[Fact]
		public void DigsPutTheirPrizesInTheTreasureDepotTheFindPageListsThemAndTheCatalogueThePrizes()
		{
			// only 1级物防宝石 can be drawn
			foreach (WorldTreasurePrize p in mHost.mWorld.treasure.prizes)
				p.weight = p.type == 130100 ? 1 : 0;
			Open();
			Type("send " + DIG + " One_Treasure");
			Until(() => Shown(FOUND) && Text(FOUND) == "1级物防宝石 x1", "the find page");
			// One dig takes one 洛阳铲: 12 to 11.
			Assert.Equal(11, Shovels());
			Assert.Equal(130100, Me.ItemAt(World.TREASURE_FIRST + 2).type);	// after 炼狱 and +2高级强化石
			Type("send " + DIG + " BackToBonusPanel");
			Until(() => !Shown(FOUND), "the find page closed");

			Type("send " + DIG + " Ten_Treasure");
			// The find page puts each prize on its own line.
			Until(() => Shown(FOUND) && Text(FOUND).Split('\n').Length == 10, "the ten prizes found");
			Assert.All(Text(FOUND).Split('\n'), l => Assert.Equal("1级物防宝石 x1", l));
			// Ten digs take ten: 11 to 1.
			Assert.Equal(1, Shovels());
			// 1 + 10 gems, all in the treasure depot.
			Assert.Equal(11, Me.items.Count(i => i.type == 130100 && i.pos >= World.TREASURE_FIRST));

			Type("send " + DIG + " ShowItems");
			Until(() => Shown(CATALOGUE + "/ItemTran/3_40001"), "the catalogue's equipment");
			// Each catalogue item is named tab_id.
			Assert.Equal(new[] { "0_20002", "1_30002", "2_20003", "3_40001" },
				GameObject.Find(CATALOGUE + "/ItemTran").GetComponentsInChildren<SevenDayItem>().Select(i => i.name));
			Type("send " + CATALOGUE + " Gem_Click");
			Until(() => Shown(CATALOGUE + "/ItemTran/3_12001"), "the gems");
			// Two frames let the first tab's items go before their absence is checked.
			mConsole.Frames(2);
			Assert.False(Shown(CATALOGUE + "/ItemTran/0_20002"));
		}

		// the panel takes a dig's cost from the server (world.json "treasure" need: 2 here), ten digs need 20
		[Fact]
		public void TenDigsWithFewerShovelsAreRefusedWithTheTip()
		{
			// Ten digs at 2 each need 20, one more than the 19 held.
			mHost.mWorld.treasure.need = 2;
			mHost.mWorld.FindCharacter("战神无双").items.Find(i => i.type == SHOVEL).count = 19;
			Open(19);
			Until(() => Text(DIG + "/mNeedDigNumLabel") == "2", "the server's cost");
			Type("send " + DIG + " Ten_Treasure");
			Until(() => Alert() == "洛阳铲不足", "the tip");
			// Frames that give any spend time to show; none is expected.
			mConsole.Frames(10);
			Assert.Equal(19, Shovels());
			Assert.False(Shown(DIG + "/mFindPanel"));
		}
	}
}
