using Xunit;

namespace Game.Tests.InGame
{
	// Talking to an npc: the task tracker's link walks to it, the talk opens the dialog panel with the npc's
	// text, a link of the text answers the npc and the next talk follows.
	[Collection("InterClientEvent")]
	public class NpcTests : InGameTest
	{
		const string TASKS = GAME_CON + "LeftTaskPanel";
		const string DIALOG = "UI/Camera/Center/DialogPanel";

		[Fact]
		public void TheTaskLinkLeadsToTheNpcWhoseDialogAnswersItsLinks()
		{
			EnterGame();
			Until(() => (Text(TASKS + "/tasklabels0") ?? "").Contains("去找新手指导员"), "the task in the tracker");
			Type("send " + TASKS + " StartToGetTask " + TASKS + "/tasklabels0");
			Until(() => Shown(DIALOG), "the npc's dialog");
			Assert.Equal("新手指导员", Text(DIALOG + "/mNpcNameLabel"));
			Assert.Contains("你终于来了", Text(DIALOG + "/ListLabel"));

			Type("click " + DIALOG + "/ListLabel event:talk_about");
			Until(() => Text(DIALOG + "/ListLabel").Contains("比奇城"), "the npc's next talk");
		}

	}
}
