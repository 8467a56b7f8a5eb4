using Xunit;

namespace Game.Tests.InGame
{
	// The medal panel's job as the Player runs it (stubs/Player/runs/shops.txt): the medals with what making
	// each takes (script "xunzhang"), making one spends its needs and shows the effect; too few needs make nothing.
	[Collection("InterClientEvent")]
	public class MedalTests : InGameTest
	{
		const string MEDALS = "UI/Camera/Center/BGController/medalpanel(Clone)";

		[Fact]
		public void MakingAMedalSpendsItsNeedsAndShowsTheEffect()
		{
			EnterGame();
			Type("click " + GAME_CON + "ShortcutBar/Items/Medal");
			Until(() => Text(MEDALS + "/mNeedZhengQiNum") == "10/10", "the first medal's needs");
			Assert.Equal("一级勋章", Text(MEDALS + "/mCurMedalName"));
			Assert.True(Shown(MEDALS + "/mMedalItemPanel/MedalItem_80003"));

			// Making the first medal spends 5 of its 10 正气, so the panel then reads 5/10 for the
			// next one, and medal 80001 sits in slot 3.
			Type("send " + MEDALS + " MedalLevelUp");
			Until(() => Text(MEDALS + "/mCurMedalName") == "二级勋章" && Text(MEDALS + "/mNeedZhengQiNum") == "5/10", "the next medal");
			Assert.Contains(Me.items, i => i.type == 80001 && i.pos == 3);
			Assert.Contains(Me.items, i => i.type == 80201 && i.count == 5);
			Assert.Equal("1/1", Text(MEDALS + "/mNeedMedalNum"));
			// A fixed wait, not Until: the effect's sprite must have reached "00012" within these
			// 40 frames.
			mConsole.Frames(40);
			Assert.Equal("00012", UI.mMedal.mMedalEffect.mMedalSprite.spriteName);

			// 正气 5 of 10: the second medal is not made, the tip says so
			Until(() => DisplayMap.mGround != null && DisplayMap.mGround.initflag == 2, "the map");
			Type("send " + MEDALS + " MedalLevelUp");
			Until(() => Tip("正气不足"), "the refusal");
			Assert.DoesNotContain(Me.items, i => i.type == 80002);
			Assert.Contains(Me.items, i => i.type == 80001 && i.pos == 3);
		}
	}
}
