using UnityEngine;
using Xunit;

namespace Game.Tests.InGame
{
	// The VIP job as the Player runs it (stubs/Player/runs/shops.txt): the VIP panel from the left top with the
	// time from the server; the VIP card bought with 元宝 from the bag's depot tip (ReqToBuyVip) makes the
	// character a VIP, whose daily reward is drawn once (ReqToDraw).
	[Collection("InterClientEvent")]
	public class VipTests : InGameTest
	{
		const string VIP = "UI/Camera/Center/BGController/vippanel(Clone)";
		const string BAG = "UI/Camera/Center/BGController/equippanel(Clone)";

		// the VIP time is the program's (static): the next program starts without it
		public override void Dispose()
		{
			base.Dispose();
			UIMsgReceive.VIPTIME = 0;
		}

		static string Sprite(string path)
		{
			GameObject go = GameObject.Find(path);
			// Reads the object's own sprite, not its children's; null when the object is missing.
			UISprite[] sprites = go == null ? new UISprite[0] : go.GetComponents<UISprite>();
			return sprites.Length == 0 ? null : sprites[0].spriteName;
		}

		// a VIP (world.json vipEnd ahead) has the left top's VIP mark from the entry on: the VIP time comes with
		// UpdateChinaLimit's answer, the VIP panel unopened
		[Fact]
		public void AVipHasTheVipMarkFromTheEntry()
		{
			// vipEnd is in ticks, ten days after now.
			mHost.mWorld.FindCharacter("战神无双").vipEnd = System.DateTime.UtcNow.AddDays(10).Ticks;
			EnterGame();
			Until(() => Sprite(GAME_CON + "LeftTop/VipButtonBg") == "VIP_b", "the VIP mark");
			// 10 days are 864000 s; the 60 s slack covers the time between setting vipEnd and the
			// answer.
			Assert.InRange(UIMsgReceive.VIPTIME, 10 * 86400 - 60, 10 * 86400);
		}

		[Fact]
		public void AVipCardBoughtWithVcoinGivesTheTimeAndTheDailyDraw()
		{
			mHost.mWorld.FindCharacter("战神无双").vcoin = 400;
			EnterGame();
			Type("click " + GAME_CON + "LeftTop/VipButtonBg");
			Until(() => Text(VIP + "/mStateLabel") == "[ff0000]未开通[-]", "the VIP panel");

			Type("click " + GAME_CON + "ShortcutBar/Items/Equip");
			Until(() => Shown(BAG), "the bag");
			Type("send " + BAG + " VIP_openDepot", "send " + BAG + " BuyVip");
			// The card gives 30 days, so anything past 29 days shows that it has arrived.
			Until(() => UIMsgReceive.VIPTIME > 29 * 86400, "the VIP time");
			// The card took 360 of the 400 元宝.
			Assert.Equal(40, Me.vcoin);

			Type("click " + GAME_CON + "LeftTop/VipButtonBg");
			Until(() => Shown(VIP) && Text(VIP + "/mStateLabel") == "[00ff00]会员中[-]", "the VIP panel");
			Until(() => Sprite(VIP + "/mDrawButtonBG") == "lingqu", "the draw button");
			// The 5 s above allow for rounding of the server's time.
			Assert.InRange(UIMsgReceive.VIPTIME, 30 * 86400 - 60, 30 * 86400 + 5);
			// Either text, since a minute may pass before the label is read.
			Assert.Contains(Text(VIP + "/mTimeLabel"), new[] { "30天0小时0分", "29天23小时59分" });
			Type("send " + VIP + " Draw_Click");
			Until(() => Sprite(VIP + "/mDrawButtonBG") == "yilingqu", "the drawn reward");
			// The daily draw pays 40 bound 元宝; the unbound ones are left as they were.
			Assert.Equal(40, Me.vcoinBind);
		}
	}
}
