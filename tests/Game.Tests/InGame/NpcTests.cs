using GameServer;
using Xunit;

namespace Game.Tests.InGame
{
	// Talking to an npc: the task tracker's link walks to it, the talk opens the dialog panel with the npc's
	// text, a link of the text answers the npc and the next talk follows; a link of the text walks to another
	// npc, whose talk opens his function's panel as the code routes it (传送员, 转生使者, a shop).
	[Collection("InterClientEvent")]
	public class NpcTests : InGameTest
	{
		const string TASKS = GAME_CON + "LeftTaskPanel";
		const string DIALOG = "UI/Camera/Center/DialogPanel";

		[Fact]
		public void TheTaskLinkLeadsToTheNpcWhoseDialogAnswersItsLinks()
		{
			EnterGame();
			// The tracker's label may not exist yet; ?? "" keeps Contains from being called on
			// null.
			Until(() => (Text(TASKS + "/tasklabels0") ?? "").Contains("去找新手指导员"), "the task in the tracker");
			Type("send " + TASKS + " StartToGetTask " + TASKS + "/tasklabels0");
			Until(() => Shown(DIALOG), "the npc's dialog");
			Assert.Equal("新手指导员", Text(DIALOG + "/mNpcNameLabel"));
			Assert.Contains("你终于来了", Text(DIALOG + "/ListLabel"));

			// Clicks the label's link named talk_about, which answers the npc.
			Type("click " + DIALOG + "/ListLabel event:talk_about");
			Until(() => Text(DIALOG + "/ListLabel").Contains("比奇城"), "the npc's next talk");
		}

		// a task of an npc with a script (传送员): his task button hands it in as any npc's
		[Fact]
		public void ATaskIsHandedInToTheTeleporter()
		{
			WorldCharacter hero = mHost.mWorld.FindCharacter("战神无双");
			// With the list cleared, done task 160 is the only one, so the first tracker label is
			// its hand-in.
			hero.tasks.Clear();
			hero.tasks.Add(new WorldTask { id = 160, state = World.TASK_DONE });
			EnterGame();
			// Gold is read after entering, so the reward is checked as exactly 300 on top of it.
			int gold = Me.gold;
			Until(() => (Text(TASKS + "/tasklabels0") ?? "").Contains("去找传送员"), "the task in the tracker");
			Type("send " + TASKS + " StartToGetTask " + TASKS + "/tasklabels0");
			Until(() => Shown(DIALOG + "/mTaskPanel"), "his task dialog");
			Type("send " + DIALOG + " GetTaskButton");
			Until(() => Me.gold == gold + 300, "the task's reward");
			Assert.DoesNotContain(Me.tasks, t => t.id == 160);
		}

		// the guide's dialog, then its link to another npc: the character walks there and talks to him
		[Fact]
		public void TheTeleportersTalkOpensTheTransferPanel()
		{
			// Each of these tests starts at the guide's dialog and follows one of its links to
			// another npc.
			GoFromTheGuideTo("event:local_goto_tc_331_266_传送员");
			Until(() => Shown("UI/Camera/Center/BGController/transferpanel(Clone)"), "the transfer panel");
			Assert.Equal("传送员", XmlDataParse.mInstance.mTalkNPCName);
		}

		[Fact]
		public void TheRebirthEnvoysTalkOpensHisPanelWithIt()
		{
			GoFromTheGuideTo("event:local_goto_tc_333_270_转生使者");
			Until(() => Shown("UI/Camera/Center/Windows/zhuanshengshizhe(Clone)"), "the rebirth envoy's panel");
			Assert.Contains("达到80级", Text("UI/Camera/Center/Windows/zhuanshengshizhe(Clone)/mDespLabel"));
		}

		[Fact]
		public void TheShopkeepersShopLinkOpensHisShop()
		{
			GoFromTheGuideTo("event:local_goto_tc_335_263_药店老板");
			Until(() => Shown(DIALOG) && Text(DIALOG + "/ListLabel").Contains("买药"), "the shopkeeper's dialog");
			Type("click " + DIALOG + "/ListLabel event:talk_shop");
			Until(() => Shown("UI/Camera/Center/Windows/mallpanel(Clone)/mNpcShopItemList/Item1"), "his shop's goods");
			Assert.Equal("金创药(小)", Text("UI/Camera/Center/Windows/mallpanel(Clone)/mNpcShopItemList/Item0/mNameLabel"));
			Assert.Equal(1, DisplayMap.mMallState);
		}
	}
}
