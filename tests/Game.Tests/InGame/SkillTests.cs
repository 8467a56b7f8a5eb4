using Xunit;

namespace Game.Tests.InGame
{
	// The skill panel's job as the Player runs it (stubs/Player/runs/shops.txt): the job's skills with their
	// levels and training, a skill's tips from the server, the skill put on the skill wheel.
	[Collection("InterClientEvent")]
	public class SkillTests : InGameTest
	{
		const string SKILLS = "UI/Camera/Center/BGController/skillpanel(Clone)";

		[Fact]
		public void TheSkillPanelShowsTheSkillsTheirTipsAndPutsOneOnTheWheel()
		{
			EnterGame();
			Type("click " + GAME_CON + "ShortcutBar/Items/Skill");
			// Skill rows are named by place and skill name.
			Until(() => Shown(SKILLS + "/mItemList/4_Item斩月攻杀"), "the skill panel");
			Assert.Equal("Lv.1", Text(SKILLS + "/mItemList/4_Item斩月攻杀/uLevel"));
			// 120 of the 350 training the next level needs.
			Assert.Equal("120/350", Text(SKILLS + "/mItemList/4_Item斩月攻杀/uExpNum"));

			Type("click " + SKILLS + "/mItemList/4_Item斩月攻杀");
			Until(() => Text(SKILLS + "/mCurSkillTips") == "攻击时额外造成10%伤害", "the skill's tips");
			Assert.Equal("攻击时额外造成20%伤害", Text(SKILLS + "/mNextSkillTips"));

			// FitOutSkill, then the wheel's button 3 takes the chosen skill; its ButtonID then
			// reads 102.
			Type("send " + SKILLS + " FitOutSkill", "click " + GAME_CON + "MainPanel/ButtonTrans3");
			mConsole.Frames(2);
			Assert.Equal(102, UI.Rotary.ButtonTrans[3].ButtonID);
		}
	}
}
