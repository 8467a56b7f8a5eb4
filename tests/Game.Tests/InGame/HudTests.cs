using Xunit;

namespace Game.Tests.InGame
{
	// The HUD: its buttons open their panels by a click, as a player's tap.
	[Collection("InterClientEvent")]
	public class HudTests : InGameTest
	{
		const string BAR = GAME_CON + "ShortcutBar/Items/";

		[Fact]
		public void AShortcutButtonOpensItsPanelByItsKey()
		{
			EnterGame();
			Type("click " + BAR + "Role");
			Until(() => UI.attributePanel != null, "the role panel");
			Assert.True(UI.attributePanel.activeInHierarchy);
		}
	}
}
