using GameServer;
using Xunit;

namespace Game.Tests.InGame
{
	// The spirit panel's job as the Player runs it (stubs/Player/runs/spirit.txt): HUD "Spirit" opens the panel with
	// the spirit's equipment (worn at -30 ..), its level and realms from the world (script "ys"); raising a realm
	// spends 神识点 and gold and adds its bonus to the combat power; without enough 神识点 it is refused with the tip.
	[Collection("InterClientEvent")]
	public class SpiritTests : InGameTest
	{
		const string SPIRIT = "UI/Camera/Center/BGController/spiritpanel(Clone)";

		[Fact]
		public void ThePanelShowsTheSpiritAndRaisesARealm()
		{
			EnterGame();
			Type("click " + GAME_CON + "ShortcutBar/Items/Spirit");
			Until(() => Text(SPIRIT + "/mHaveLabel") == "600", "the spirit's 神识点");
			Assert.Equal("1", Text(SPIRIT + "/mShenShiLabel"));
			Assert.Equal("2级 +50", Text(SPIRIT + "/mRealmLabels0"));
			Assert.Equal("1级 +20", Text(SPIRIT + "/mRealmLabels1"));
			Until(() => Shown(SPIRIT + "/mEquipItems0/equipImage"), "the spirit's weapon");
			Assert.True(Shown(SPIRIT + "/mEquipItems2/equipImage"));		// the helmet (-36)
			Assert.True(Shown(SPIRIT + "/mEquipItems1/empty"));
			Type("click " + SPIRIT + "/mEquipItems0");
			Until(() => Shown("UI/Camera/Center/ItemTipPanel"), "the weapon's tip");
			Assert.Contains("元神之刃", Text("UI/Camera/Center/ItemTipPanel/mNameLabel"));

			// 魔攻 1 -> 2: 300 神识点 and 3000 gold; the power gains 50 - 20
			Type("click " + SPIRIT + "/mRealmBalls1");
			Assert.Equal("神识300 金币3000", Text(SPIRIT + "/mNeedLabel"));
			Type("click " + SPIRIT + "/LevelUpButton");
			Until(() => Text(SPIRIT + "/mRealmLabels1") == "2级 +50", "the realm raised");
			Assert.Equal("300", Text(SPIRIT + "/mHaveLabel"));
			Assert.Equal(52300 - 3000, Me.gold);
			Until(() => Text(SPIRIT + "/mPowerLabel") == (1860 + 30).ToString(), "the power");

			// 道攻 too, then 物防 with no 神识点 left: refused
			Type("click " + SPIRIT + "/mRealmBalls2", "click " + SPIRIT + "/LevelUpButton");
			Until(() => Text(SPIRIT + "/mHaveLabel") == "0", "the second realm");
			Until(() => DisplayMap.mGround != null && DisplayMap.mGround.initflag == 2, "the map (the tip shows on it)");
			Type("click " + SPIRIT + "/mRealmBalls3", "click " + SPIRIT + "/LevelUpButton");
			Until(() => Tip("您的神识点或金币不足"), "the refusal");
			Assert.Equal(1, Me.realms[3]);
			Assert.Equal(52300 - 6000, Me.gold);
		}
	}
}
