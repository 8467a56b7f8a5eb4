using System.Threading;
using GameServer;
using Xunit;

namespace Game.Tests.InGame
{
	// Tasks: the server's task list in the tracker, handing a task in at its npc (the dialog's task button:
	// its reward and counts, the next task offered and taken), a kill moving a task's count and its npc
	// calling from afar (PLAYERTALK far_npc) to take it back, the tracker's arrow (ArrowControl) at a
	// recommended task not being done, the npc keeping a task whose reward does not fit the bag.
	[Collection("InterClientEvent")]
	public class TaskTests : InGameTest
	{
		const string TASK = GAME_CON + "LeftTaskPanel/tasklabels0";
		const string DIALOG = "UI/Camera/Center/DialogPanel";
		const string ARROW = GAME_CON + "LeftTaskPanel/arrowControl/arrow0";

		WorldCharacter Hero
		{
			get { return mHost.mWorld.FindCharacter("战神无双"); }
		}

		// the tracker's task leads to its npc: his dialog
		void TalkOverTask(string tracker)
		{
			// The label can be missing before the tracker is built; ?? "" keeps Contains from
			// throwing.
			Until(() => (Text(TASK) ?? "").Contains(tracker), "the task in the tracker: " + tracker);
			Type("send " + GAME_CON + "LeftTaskPanel StartToGetTask " + TASK);
			Until(() => Shown(DIALOG + "/mTaskPanel"), "the npc's dialog with the task button");
		}

		static string Button
		{
			// Find gives null once the dialog is gone, so callers read this only after Shown is
			// true.
			get { return UnityEngine.GameObject.Find(DIALOG + "/mButtonStateImg").GetComponent<UISprite>().spriteName; }
		}

		// the printed tree under path
		string Printed(string path)
		{
			// Clears what was written before, so only this show's tree is returned.
			mOut.GetStringBuilder().Clear();
			Type("show " + path);
			return mOut.ToString();
		}

		[Fact]
		public void HandingInATaskGivesItsRewardAndTheNpcOffersTheNext()
		{
			EnterGame();
			int gold = Me.gold;
			TalkOverTask("去找新手指导员");
			// wanchengrw is the button for handing in; lingqurw below is the one for taking an
			// offered task.
			Assert.Equal("wanchengrw", Button);
			Assert.Contains("你终于来了", Text(DIALOG + "/ListLabel"));
			string rewards = Printed(DIALOG + "/mRewardGrid");
			Assert.Contains("\"金创药(小)\"", rewards);
			// The printed tree's own spacing is matched exactly.
			Assert.Contains("mNumLabel  \"2\"", rewards);		// the reward's count (2 金创药)

			Type("send " + DIALOG + " GetTaskButton");
			// The dialog stays open, and the button turning to lingqurw marks the next task
			// offered.
			Until(() => Shown(DIALOG + "/mTaskPanel") && Button == "lingqurw", "the next task offered");
			// The 500 gold shows both on the server's character and in the client's money.
			Assert.Equal(gold + 500, Me.gold);
			Assert.Equal(gold + 500, Global.mInterClient.mMainCharacter.mGameMoney);
			// The two rewarded 金创药(小) join the stack in slot 0, making it 14.
			Assert.Equal(14, Me.items.Find(i => i.pos == 0).count);
			Assert.Contains("鸡", Text(DIALOG + "/ListLabel"));

			Type("send " + DIALOG + " GetTaskButton");
			Until(() => (Text(TASK) ?? "").Contains("杀死鸡 (0/1)"), "the task taken in the tracker");
			// Only the task handed in (150) counts as done.
			Assert.Equal(new[] { 150 }, Me.tasksDone.ToArray());
		}

		[Fact]
		public void KillingTheTasksMonsterMakesItReadyAndItsNpcCallsFromAfar()
		{
			// Set on the server before entering, so the client gets task 151 in progress and 150
			// already done.
			Hero.tasks.Clear();
			Hero.tasks.Add(new WorldTask { id = 151, state = World.TASK_DOING });
			Hero.tasksDone.Add(150);
			EnterGame();
			Until(() => (Text(TASK) ?? "").Contains("杀死鸡 (0/1)"), "the task");
			Until(() => DisplayMap.mLayerMid.find_object(50001) != null, "the chicken");

			Type("click " + GAME_CON + "MainPanel/AttackButton");
			Until(() => mHost.mWorld.FindMap("tc").FindMonster(50001).damage > 0, "the first hit");
			Thread.Sleep(650);		// a near skill holds 600 ms
			Type("click " + GAME_CON + "MainPanel/AttackButton");
			Until(() => (Text(TASK) ?? "").Contains("回去找新手指导员"), "the task ready to hand in");
			Assert.Equal(World.TASK_DONE, Me.tasks.Find(t => t.id == 151).state);
			Assert.True(Shown(ARROW));		// the tracker's arrow at it: a recommended task, not being done

			// the guide's dialog from afar (PLAYERTALK far_npc): his button hands the task in where he stands
			Until(() => Shown(DIALOG + "/mTaskPanel") && Text(DIALOG + "/ListLabel").Contains("干得好"), "the npc's call from afar");
			Assert.Equal("新手指导员", Text(DIALOG + "/mNpcNameLabel"));
			Assert.Equal("wanchengrw", Button);
			int gold = Me.gold;
			Type("send " + DIALOG + " GetTaskButton");
			Until(() => Me.gold == gold + 1000, "the task's reward");
			// A task handed in leaves the character's list.
			Assert.DoesNotContain(Me.tasks, t => t.id == 151);
			Until(() => !Shown(ARROW), "the arrow gone with the task");
		}

		// a second task: the tracker's second label, whose link walks to its npc; the arrow stays at the recommended one
		[Fact]
		public void ASecondTaskShowsInTheTrackerAndLeadsToItsNpc()
		{
			const string SECOND = GAME_CON + "LeftTaskPanel/tasklabels1";
			Hero.tasks.Add(new WorldTask { id = 160, state = World.TASK_DONE });
			EnterGame();
			Until(() => (Text(SECOND) ?? "").Contains("去找传送员"), "the second task in the tracker");
			Type("send " + GAME_CON + "LeftTaskPanel StartToGetTask " + SECOND);
			Until(() => Shown(DIALOG + "/mTaskPanel"), "his dialog with the task button");
			Assert.Equal("传送员", Text(DIALOG + "/mNpcNameLabel"));
			// The tracker's arrow stays on 150, not on the second task.
			Assert.True(Shown(ARROW));		// 150, recommended and not being done
		}

		[Fact]
		public void TheNpcKeepsATaskWhoseRewardDoesNotFitTheBag()
		{
			// With 3 places, all of them taken, the 2 rewarded potions have nowhere to go.
			mHost.mWorld.bagSize = 3;
			Hero.items.Find(i => i.pos == 0).count = 20;	// 金创药(小): a full stack; the bag's 3 places taken
			EnterGame();
			int gold = Me.gold;
			TalkOverTask("去找新手指导员");

			Type("send " + DIALOG + " GetTaskButton");
			Until(() => Shown(DIALOG + "/mTaskPanel"), "the npc's answer");
			Assert.Equal("wanchengrw", Button);
			// The hand-in is refused whole: no gold is paid and the task stays.
			Assert.Equal(gold, Me.gold);
			Assert.Contains(Me.tasks, t => t.id == 150);
		}
	}
}
