using GameServer;
using Xunit;

namespace Game.Tests.InGame
{
	// The wing panel's job as the Player runs it (stubs/Player/runs/wing.txt): HUD "Wing" opens the panel (script
	// "chibang" 100: what each level takes) on the level above the worn wing with its materials and gold; LevelUp
	// takes them on the server and the worn wing rises, the panel turns to the next level; lacking its feather
	// the next is refused with the tip; the one-key upgrade buys what is missing with 元宝.
	[Collection("InterClientEvent")]
	public class WingTests : InGameTest
	{
		const string WING = "UI/Camera/Center/BGController/wingpanel(Clone)";

		[Fact]
		public void AWingLevelUpSpendsItsMaterialsAndALackingOneIsRefused()
		{
			EnterGame();
			Type("click " + GAME_CON + "ShortcutBar/Items/Wing");
			// The panel fills from the script, so its needs are awaited before the labels are
			// read.
			Until(() => Text(WING + "/WingMaterialNumlabel2") == "1/1", "the second level's needs");
			Assert.Equal("一级翅膀", Text(WING + "/WingMateriallabel1"));
			// Held/needed: 3 held against the 2 needed.
			Assert.Equal("3/2", Text(WING + "/WingMaterialNumlabel3"));
			// The gold held is shown in 万 (52300 as 5w), against the 10000 needed.
			Assert.Equal("5w/10000", Text(WING + "/WingMaterialNumlabel4"));

			Type("send " + WING + " LevelUp");
			Until(() => Me.ItemAt(World.POS_WING).type == 310002, "the second level worn");
			// The level took its 10000 gold.
			Assert.Equal(52300 - 10000, Me.gold);
			// 3 held less the 2 taken.
			Assert.Equal(1, mHost.mWorld.BagCount(Me, World.FEATHER_SPIRIT));
			// The second level's single feather is used up.
			Assert.Equal(0, mHost.mWorld.BagCount(Me, 10847));
			// The third level needs a feather that is not held: 0/1.
			Until(() => Text(WING + "/WingMateriallabel1") == "二级翅膀" && Text(WING + "/WingMaterialNumlabel2") == "0/1", "the third level's needs");

			// no 三级羽毛: refused (the tip shows once the map is loaded)
			Until(() => DisplayMap.mGround != null && DisplayMap.mGround.initflag == 2, "the map");
			Type("send " + WING + " LevelUp");
			Until(() => Tip("翅膀材料不足"), "the refusal");
			// On the refusal the worn wing and the gold are left as they were.
			Assert.Equal(310002, Me.ItemAt(World.POS_WING).type);
			Assert.Equal(52300 - 10000, Me.gold);
		}

		// the one-key upgrade (YuanBaoLevelUp, the key and price of the server's talk 3) buys the missing feather
		// and 羽灵 with 元宝; too few 元宝 for the next is refused by the panel with its tip
		[Fact]
		public void TheOneKeyUpgradeBuysTheMissingMaterialsWith元宝()
		{
			EnterGame();
			Type("click " + GAME_CON + "ShortcutBar/Items/Wing");
			// Everything for the second level is held, so the one-key price is 0.
			Until(() => Text(WING + "/FastLevelNeedYuanBao") == "[fbc501]0[-] 兑换翅膀材料一键升级", "the second level's price");
			Type("send " + WING + " YuanBaoLevelUp");
			// The third level lacks its feather and 羽灵, priced at 45 元宝.
			Until(() => Text(WING + "/FastLevelNeedYuanBao") == "[fbc501]45[-] 兑换翅膀材料一键升级", "the third level's price");
			Assert.Equal(310002, Me.ItemAt(World.POS_WING).type);

			Type("send " + WING + " YuanBaoLevelUp");
			Until(() => Me.ItemAt(World.POS_WING).type == 310003, "the third level worn");
			// 88 元宝 at the start, less the third level's 45.
			Assert.Equal(88 - 45, Me.vcoin);
			// Both levels took their gold: 10000 and then 20000.
			Assert.Equal(52300 - 10000 - 20000, Me.gold);
			// The 羽灵 held went into the third level along with what was bought.
			Assert.Equal(0, mHost.mWorld.BagCount(Me, World.FEATHER_SPIRIT));

			// the fourth: 四级羽毛 and 6 羽灵, 60 元宝 > 43
			Until(() => Text(WING + "/FastLevelNeedYuanBao") == "[fbc501]60[-] 兑换翅膀材料一键升级", "the fourth level's price");
			Until(() => DisplayMap.mGround != null && DisplayMap.mGround.initflag == 2, "the map");
			Type("send " + WING + " YuanBaoLevelUp");
			// Alert can be null before the box shows; ?? "" keeps Contains from throwing.
			Until(() => (Alert() ?? "").Contains("一键升级成四级翅膀需要元宝60"), "the refusal");
			// Frames to show that nothing is taken after the refusal.
			mConsole.Frames(10);
			Assert.Equal(310003, Me.ItemAt(World.POS_WING).type);
			Assert.Equal(88 - 45, Me.vcoin);
		}

		// the quick buy (BuyPlugs): the missing feather's tip (WingTip) offers its purchase; the buy window shows the
		// goods of the shop's page 20 and buys them with 元宝 on the server, the panel counts the feather and its
		// one-key price follows
		[Fact]
		public void TheQuickBuyOfAMissingMaterialSpends元宝AndTheWingPanelCountsIt()
		{
			const string TIP = "UI/Camera/Center/ItemTipPanel/";
			const string BUY = "UI/Camera/Center/BGController/buyplugs(Clone)";
			EnterGame();
			Type("click " + GAME_CON + "ShortcutBar/Items/Wing");
			Until(() => Text(WING + "/WingMaterialNumlabel2") == "1/1", "the second level's needs");
			Type("send " + WING + " LevelUp");
			Until(() => Text(WING + "/WingMateriallabel1") == "二级翅膀" && Text(WING + "/WingMaterialNumlabel2") == "0/1", "the third level's needs");

			Type("send " + WING + " WingTip 1");
			Until(() => Shown(TIP + "mButtonRoot/BuyButton"), "the feather's tip");
			Type("click " + TIP + "mButtonRoot/BuyButton");
			// The three-level feather is priced at 30 元宝.
			Until(() => Text(BUY + "/mPriceLabel") == "30", "the feather's price");
			Assert.Equal("三级羽毛", Text(BUY + "/mNameLabel"));
			Type("send " + BUY + " Buy_Click");
			Until(() => Text(WING + "/WingMaterialNumlabel2") == "1/1", "the bought feather counted");
			Assert.Equal(88 - 30, Me.vcoin);
			// 10848 is the third-level feather just bought.
			Assert.Equal(1, mHost.mWorld.BagCount(Me, 10848));
			Assert.False(Shown(BUY));
			// With the feather held, the one-key price drops from 45 by its 30.
			Until(() => Text(WING + "/FastLevelNeedYuanBao") == "[fbc501]15[-] 兑换翅膀材料一键升级", "the one-key price without the feather");
		}
	}
}
