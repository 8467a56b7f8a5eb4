/*
 * Drives the game client through its console (Type sends clicks, drags and messages, Until polls a
 * condition, Frames steps frames) against an in-process server, mHost, and checks both sides: the
 * client's actors in DisplayMap.mLayerMid and the server's world records such as Me and
 * WorldMonster. Each test edits mHost.mWorld before EnterGame, so the changed monsters, tasks,
 * exits or levels are what the client gets on entering. Actor and Dropped read the client's middle
 * layer and return null until it exists, so they can be polled in Until. OtherPlayer opens a
 * second raw connection to put another character on the map, and Printed captures the console's
 * "show" output from mOut.
 */
using System;
using System.Net.Sockets;
using System.Threading;
using GameServer;
using InterMsg;
using UnityEngine;
using Xunit;

namespace Game.Tests.InGame
{
	// The map's actors and fighting: the monsters of world.json on the character's map, the attack button
	// against the server's plain rule of a hit (attack less defence), a dead monster's body going and the
	// monster coming back.
	[Collection("InterClientEvent")]
	public class MapTests : InGameTest
	{
		/// <summary>
		/// The same id names the monster in the world and the client's actor; with 42 attack
		/// against 2 defence each hit takes 40, so 60 HP goes to 20 on the first hit and to death
		/// on the second.
		/// </summary>
		const uint CHICKEN = 50001;			// 鸡: 60 HP, defence 2, next to 战神无双 (attack 42)
		const string ATTACK = GAME_CON + "MainPanel/AttackButton";
		const string REVIVAL = "UI/Camera/Center/Windows/revivalpanel(Clone)";

		/// <summary>
		/// The cast with "as" also gives null when the id names an object that is not a
		/// DisplayObjectPlayer.
		/// </summary>
		static DisplayObjectPlayer Actor(uint id)
		{
			return DisplayMap.mLayerMid == null ? null : DisplayMap.mLayerMid.find_object(id) as DisplayObjectPlayer;
		}

		[Fact]
		public void Monsters_of_the_map_appear_when_entering()
		{
			EnterGame();
			Until(() => Actor(50003) != null, "the monsters");
			DisplayObjectPlayer chicken = Actor(CHICKEN);
			Assert.Equal("鸡", chicken.mName);
			Assert.Equal((int)DisplayObjectType.ObjectType_Mercenary, chicken.mObjectType);
			Assert.Equal(60, chicken.mMaxHp);
			Assert.Equal(new Vector2(333, 268), new Vector2(chicken.mLogicPositionX, chicken.mLogicPositionY));
			// The actor's GameObject is named by its id under "Game".
			Assert.Same(chicken, GameObject.Find("Game/50001").GetComponent<DisplayObjectPlayer>());
		}

		// the web stand-in's data.inf (5 directions of 10 blank frames) reaches the actor's animation through VDD.TheInitAF
		[Fact]
		public void Actors_animation_loads_its_frames()
		{
			EnterGame();
			Until(() => Actor(CHICKEN) != null, "the chicken");
			// The cache can hold null or unloaded animations, so any loaded one is enough; frame
			// index 49 is the last of the 5 × 10 frames.
			Until(() => Array.Exists(Actor(CHICKEN).mPlayer.mDressCache[DisplayGameObject.PART_CLOTH],
				a => a != null && a.isLoaded() && a.mVDD.getDirCount() == 5 && a.mVDD.getWidth(49) == 1), "the chicken's frames");
		}

		// the frame order (streaming vda/h.vda, NetLoaderAnimVDA) and the bundle's sprites: the actor's sprite
		// shows the frame of its direction (鸡 faces 6, drawn mirrored as 2) and steps through the action's frames
		[Fact]
		public void An_actor_shows_the_frames_of_its_action()
		{
			EnterGame();
			Until(() => Actor(CHICKEN) != null && Actor(CHICKEN).Clothing_sprite.Collection != null, "the chicken's first frame");
			GarteRel.DisplayAnim anim = Actor(CHICKEN).mPlayer.mDressCache[DisplayGameObject.PART_CLOTH][0];
			Assert.Equal(8, anim.mFrameCount);
			tk2dSprite sprite = Actor(CHICKEN).Clothing_sprite;
			Assert.Equal(anim.mVDD.getAF(), sprite.Collection);
			// The range 20 to 27 spans the 8 frames checked above, one direction's run of sprites.
			Assert.InRange(sprite.spriteId, 20, 27);
			// A negative x scale is how the mirrored drawing shows.
			Assert.True(sprite.transform.localScale.x < 0);
			int first = sprite.spriteId;
			Until(() => sprite.spriteId != first, "the next frame");
		}

		[Fact]
		public void Attack_button_hits_the_monster_until_it_dies_then_it_comes_back()
		{
			EnterGame();
			WorldMonster m = mHost.mWorld.FindMap("tc").FindMonster(CHICKEN);
			// A short respawn is set before the kill so the chicken's return falls within the
			// test's waits.
			m.respawn = 3;
			Until(() => Actor(CHICKEN) != null, "the chicken");

			Type("click " + ATTACK);
			Until(() => Actor(CHICKEN).mCurHp == 20, "the first hit: 60 - (42 - 2)");
			// Printed dumps the "Game" tree, where the hit's floating text "-40" appears.
			Assert.Contains("\"-40\"", Printed("Game"));

			Thread.Sleep(650);		// UseSkill holds a near skill 600 ms
			Type("click " + ATTACK);
			Until(() => Actor(CHICKEN).mState == DisplayObjectPlayer.STATE_DIE, "the chicken's death");
			Assert.True(m.dead);
			Until(() => Actor(CHICKEN) == null, "the body going");

			Until(() => Actor(CHICKEN) != null, "the chicken back");
			Assert.Equal(60, Actor(CHICKEN).mCurHp);
		}

		[Fact]
		public void A_monster_picked_by_the_tab_is_walked_to_and_hit()
		{
			// With the chicken gone the scarecrow is the nearest monster, the one the tab must
			// pick; 42 attack less its 6 defence gives the 36 damage checked below.
			mHost.mWorld.FindMap("tc").monsters.RemoveAll(m => m.id == CHICKEN);
			WorldMonster scarecrow = mHost.mWorld.FindMap("tc").FindMonster(50003);	// 稻草人 at 338,274: defence 6
			EnterGame();
			Until(() => Actor(50003) != null, "the scarecrow");
			Type("send " + ATTACK + " TabClickMonster");
			Until(() => DisplayMap.mTarget.AttackTarget == Actor(50003), "the nearest monster picked");
			Type("click " + ATTACK);
			Until(() => scarecrow.damage > 0, "the walk there and the blow");
			Assert.Equal(36, scarecrow.damage);
			// The character ends within one cell of the scarecrow, since he walks up to it before
			// striking.
			Assert.True(System.Math.Abs(Me.x - 338) <= 1 && System.Math.Abs(Me.y - 274) <= 1);
		}

		[Fact]
		public void The_dead_monster_drops_an_item_that_pick_up_takes_into_the_bag()
		{
			EnterGame();
			Until(() => Actor(CHICKEN) != null, "the chicken");
			Type("click " + ATTACK);
			Until(() => Actor(CHICKEN).mCurHp == 20, "the first hit");
			Thread.Sleep(650);
			Type("click " + ATTACK);
			DisplayObjectPlayer drop = null;
			Until(() => (drop = Dropped()) != null, "the chicken's drop");
			Assert.Equal(new Vector2(333, 268), new Vector2(drop.mLogicPositionX, drop.mLogicPositionY));
			Assert.Equal(10001, drop.mPlayer.isDress(0));		// drawn as the item (its look), not as a man
			Assert.Equal("金创药(小)", drop.mTextName.text);

			// as the auto fight does when no monster is left (DisplayGameObjectMain.autoAttack): walks there, picks it up
			Assert.True(XmlDataParse.mInstance.CanPickUpItem(false));
			// The drop leaving the middle layer is the sign the character reached it and picked it
			// up.
			Until(() => Dropped() == null, "the pick-up");
			Assert.Equal(13, mHost.mWorld.BagCount(Me, 10001));		// 12 金创药(小) and the one picked up
			Until(() => ((InterItem)Global.mInterClient.mMainCharacter.mItems[0]).mZipNum == 13, "the bag's place 0");
		}

		[Fact]
		public void A_kill_gives_its_exp_and_a_full_bar_a_level()
		{
			mHost.mWorld.FindCharacter("战神无双").exp = 41990;		// 10 short of 42000
			EnterGame();
			Until(() => Actor(CHICKEN) != null && DisplayMap.mGround.initflag == 2, "the chicken, the loading's end");
			Type("click " + ATTACK);
			Until(() => Actor(CHICKEN).mCurHp == 20, "the first hit");
			Thread.Sleep(650);
			Type("click " + ATTACK);
			// 41990 + 30 = 42020 goes past 42000, so the level rises to 36 and 20 exp is left
			// over, both in the client and on the server.
			Until(() => UI._DisplayGround.EXP.ExpPoint.text == "20/42000", "the exp bar");
			Assert.Contains("\"#+30\"", Printed("Game"));
			Assert.Equal(36, Global.mInterClient.mMainCharacter.mLevel);
			Assert.Equal(36, Me.level);
			Assert.Equal(20u, Me.exp);
			// levelSpriteList1 shows the second digit of the level: the 6 of 36.
			Until(() => GameObject.Find(GAME_CON + "LeftTop/levelSpriteList1").GetComponent<UISprite>().spriteName == "6", "36 on the left top");
		}

		[Fact]
		public void A_skill_with_a_cool_down_holds_its_wheel_button()
		{
			const string SKILLS = "UI/Camera/Center/BGController/skillpanel(Clone)";
			const string BUTTON = GAME_CON + "MainPanel/ButtonTrans3";
			EnterGame();
			Until(() => Actor(CHICKEN) != null, "the chicken");
			Type("click " + GAME_CON + "ShortcutBar/Items/Skill");
			Until(() => Shown(SKILLS + "/mItemList/4_Item斩月攻杀"), "the skill panel");
			string item = null;
			// Skill rows are named with an index before "_Item", so the row is found by its
			// suffix.
			foreach (Transform t in GameObject.Find(SKILLS + "/mItemList").transform)
				if (t.name.EndsWith("_Item逐日杀戮"))
					item = t.name;
			// The skill is selected, fitted out and put on wheel button 3; two frames let the
			// wheel take it, after which it holds id 107.
			Type("click " + SKILLS + "/mItemList/" + item, "send " + SKILLS + " FitOutSkill", "click " + BUTTON);
			mConsole.Frames(2);
			Assert.Equal(107, UI.Rotary.ButtonTrans[3].ButtonID);

			Type("click " + BUTTON);
			Until(() => UI.Rotary.ButtonTrans[3].mCDBegin, "the cool-down");
			Assert.Equal(10f, UI.Rotary.ButtonTrans[3].mCDTime);
			// The skill's hit on the chicken does the same 40 as the plain attack.
			Assert.Equal(40, mHost.mWorld.FindMap("tc").FindMonster(CHICKEN).damage);
			Thread.Sleep(1100);			// past UseSkill's own second
			Type("click " + BUTTON);
			Until(() => Alert() == "技能冷却中", "the tip");
			mConsole.Frames(10);
			// Only the first use reached the server: the client turned the second away while its
			// button was cooling down.
			Assert.Equal(1, mHost.Received(MessageType.CM_USE_SKILL));
		}

		// the item lying on the map
		static DisplayObjectPlayer Dropped()
		{
			// Before the map loads there is no middle layer and so nothing lying on it.
			if (DisplayMap.mLayerMid == null)
				return null;
			// Returns the first ground item found; the test map has at most the chicken's drop.
			foreach (DisplayPixesObject o in DisplayMap.mLayerMid.mObjs)
				if (o != null && o.mObjectType == World.TYPE_GROUND_ITEM)
					return (DisplayObjectPlayer)o;
			return null;
		}

		const string JOYSTICK = GAME_CON + "Joystick";

		[Fact]
		public void Joystick_walks_the_character_and_the_server_keeps_his_place_but_not_onto_a_blocked_cell()
		{
			EnterGame();
			Until(() => DisplayMap.mBlockData != null, "the map's data");
			// Dragging up runs into the blocked cell 332,267, so the character stays at 332,268
			// and the server's y agrees.
			Type("drag " + JOYSTICK + " 640 460");		// up: world.json blocks 332,267
			mConsole.Frames(30);
			Assert.Equal(new Vector2(332, 268), new Vector2(DisplayMap.mTarget.mLogicPositionX, DisplayMap.mTarget.mLogicPositionY));
			Assert.Equal(268, Me.y);

			Type("drag " + JOYSTICK + " 540 360");		// left
			Until(() => Me.x <= 330, "two steps left on the server");
			Type("release " + JOYSTICK);
			// Idle alone is not enough: the server's x must match the client's, so both have
			// settled on the same cell.
			Until(() => DisplayMap.mTarget.mState == DisplayObjectPlayer.STATE_IDLE && Me.x == DisplayMap.mTarget.mLogicPositionX, "the stop");
			Assert.Equal(268, Me.y);
			// Direction 6 is the way of the walk left.
			Assert.Equal(6, Me.dir);
		}

		[Fact]
		public void Another_player_appears_walks_and_leaves()
		{
			EnterGame();
			using (OtherPlayer other = new OtherPlayer(mHost, "test2", "逍遥子"))
			{
				uint id = mHost.mWorld.FindCharacter("逍遥子").id;
				Until(() => Actor(id) != null, "the other player");
				Assert.Equal((int)DisplayObjectType.ObjectType_Ghost, Actor(id).mObjectType);
				Assert.Equal("逍遥子", Actor(id).mName);
				Assert.Equal(334, Actor(id).mLogicPositionX);

				other.Walk(2, 335, 266);
				Until(() => Actor(id).mLogicPositionX == 335 && !Actor(id).IsMove(), "his step");
				other.Run(2, 338, 266);
				Until(() => Actor(id).mState == DisplayObjectPlayer.STATE_RUN, "his run");
				Until(() => Actor(id).mLogicPositionX == 338 && !Actor(id).IsMove(), "his run's end");
				other.Run(2, 342, 266);		// 4 cells: more than a run, refused
				Thread.Sleep(200);
				mConsole.Frames(20);
				Assert.Equal(338, Actor(id).mLogicPositionX);
				// Closing the connection inside the block lets the test see the server take the
				// character off the map.
				other.Dispose();
				Until(() => Actor(id) == null, "his going");
			}
		}

		[Fact]
		public void Walking_onto_an_exit_loads_the_other_map()
		{
			mHost.mWorld.FindMap("tc").conns[0].x = 331;	// the exit to 比奇城 one step left
			mHost.mWorld.FindMap("tc").conns[0].y = 268;
			EnterGame();
			Until(() => DisplayMap.mBlockData != null && Actor(CHICKEN) != null, "the map");
			Type("drag " + JOYSTICK + " 540 360");
			Until(() => UI.GameCameraEffect.showLoading, "the loading screen");
			Type("release " + JOYSTICK);
			Until(() => !UI.GameCameraEffect.showLoading, "the other map in");
			Assert.Equal("bq", Me.map);
			Assert.Equal("比奇城", Text("UI/Camera/LittleMap/Label_MapName"));
			// The cell where the exit lands in 比奇城.
			Assert.Equal(new Vector2(141, 81), new Vector2(DisplayMap.mTarget.mLogicPositionX, DisplayMap.mTarget.mLogicPositionY));
			Assert.Null(Actor(CHICKEN));
			// Only one main character object is left under "Game" after the switch of maps.
			Assert.Single(GameObject.Find("Game").GetComponentsInChildren<DisplayGameObjectMain>());
		}

		[Fact]
		public void The_teleporters_panel_flies_to_the_place_chosen()
		{
			const string DIALOG = "UI/Camera/Center/DialogPanel";
			const string TRANSFER = "UI/Camera/Center/BGController/transferpanel(Clone)";
			EnterGame();
			// The tracker's label can be missing at first, so null is read as empty text.
			Until(() => (Text(GAME_CON + "LeftTaskPanel/tasklabels0") ?? "").Contains("去找新手指导员"), "the task in the tracker");
			Type("send " + GAME_CON + "LeftTaskPanel StartToGetTask " + GAME_CON + "LeftTaskPanel/tasklabels0");
			Until(() => Shown(DIALOG), "the guide's dialog");
			Type("click " + DIALOG + "/ListLabel event:talk_about");
			Until(() => Text(DIALOG + "/ListLabel").Contains("传送员"), "the guide's next talk");
			// The link names the map and cell of the teleporter to walk to.
			Type("click " + DIALOG + "/ListLabel event:local_goto_tc_331_266_传送员");
			Until(() => Shown(TRANSFER), "the transfer panel");

			mConsole.Frames(2);
			Type("click " + TRANSFER + "/1_bqwc");
			Until(() => Me.map == "bq" && !Shown(TRANSFER), "the flight, the panel closed");
			Until(() => Text("UI/Camera/LittleMap/Label_MapName") == "比奇城" && !UI.GameCameraEffect.showLoading, "the other map in");
			Assert.Equal(new Vector2(120, 100), new Vector2(DisplayMap.mTarget.mLogicPositionX, DisplayMap.mTarget.mLogicPositionY));
		}

		[Fact]
		public void A_task_walks_to_the_plant_which_is_gathered_into_the_bag()
		{
			const string TASKS = GAME_CON + "LeftTaskPanel";
			mHost.mWorld.FindCharacter("战神无双").tasks.Clear();
			mHost.mWorld.FindCharacter("战神无双").tasks.Add(new WorldTask { id = 103, state = World.TASK_DOING });	// TaskLabelData.TASK_CJ
			EnterGame();
			Until(() => (Text(TASKS + "/tasklabels0") ?? "").Contains("采草药") && Actor(51001) != null && DisplayMap.mGround.initflag == 2, "the task in the tracker, the plant");
			Type("send " + TASKS + " StartToGetTask " + TASKS + "/tasklabels0");
			Until(() => DisplayMap.mPlantLoading.mShowLoading, "the walk there and the bar");
			Assert.True(System.Math.Abs(Me.x - 329) <= 1 && System.Math.Abs(Me.y - 266) <= 1);
			Until(() => BagCount(17001) == 1, "the herb in the bag");
			Assert.Equal(1, mHost.mWorld.BagCount(Me, 17001));
			Until(() => Actor(51001) == null, "the plant gone");
			Until(() => (Text(TASKS + "/tasklabels0") ?? "").Contains("回去找新手指导员"), "the task done");
		}

		[Fact]
		public void A_monster_that_hits_back_kills_the_character_who_revives_in_town()
		{
			// With 1000 attack the chicken's first blow back kills the character.
			mHost.mWorld.FindMap("tc").FindMonster(CHICKEN).attack = 1000;
			EnterGame();
			Until(() => Actor(CHICKEN) != null, "the chicken");
			Type("click " + ATTACK);
			Until(() => Shown(REVIVAL), "the revival panel");
			Assert.Equal(0, Me.hp);
			Assert.Equal(DisplayObjectPlayer.STATE_DIE, DisplayMap.mTarget.mState);
			Assert.Contains("鸡 (怪物)", Printed(REVIVAL + "/Name"));

			Type("send " + REVIVAL + " BackCityRevival");
			Until(() => DisplayMap.mTarget.mState != DisplayObjectPlayer.STATE_DIE, "the revival");
			Assert.False(Shown(REVIVAL));
			Assert.Equal(820, Global.mInterClient.mMainCharacter.mHp);
			// The town revival places him at 330,270 on the server and in the client alike.
			Assert.Equal(new Vector2(330, 270), new Vector2(Me.x, Me.y));
			Assert.Equal(new Vector2(330, 270), new Vector2(DisplayMap.mTarget.mLogicPositionX, DisplayMap.mTarget.mLogicPositionY));
		}

		[Fact]
		public void Reviving_where_he_fell_is_refused_under_the_free_level()
		{
			mHost.mWorld.FindMap("tc").FindMonster(CHICKEN).attack = 1000;
			mHost.mWorld.freeReliveLevel = 40;			// 战神无双 is 35
			EnterGame();
			Until(() => Actor(CHICKEN) != null, "the chicken");
			Type("click " + ATTACK);
			Until(() => Shown(REVIVAL), "the revival panel");
			Type("send " + REVIVAL + " NowRevival");
			mConsole.Frames(20);
			Assert.Equal(0, Me.hp);
			Assert.True(Shown(REVIVAL));
			// The refusal happens in the client: no relive request reaches the server and the
			// character stays dead.
			Assert.Equal(0, mHost.Received(MessageType.CM_RELIVE));
		}

		[Fact]
		public void The_pk_mode_menu_changes_the_attack_mode()
		{
			EnterGame();
			// 101 is the peace mode and 100 the all mode the menu sets below.
			Until(() => Me.attackMode == 101, "the peace mode the left top sets");
			Type("click " + GAME_CON + "LeftTop/PeaceMode");
			Type("click " + GAME_CON + "LeftTop/OtherPanel(Clone)/5.AllButton");
			Until(() => Global.mInterClient.mMainCharacter.mAttackMode == 100, "the all mode");
			Assert.Equal(100, Me.attackMode);
		}

		// a second player on the same server: a plain connection that signs in and enters as InterClient would
		sealed class OtherPlayer : IDisposable
		{
			/// <summary>
			/// One connection per extra player; every message goes out framed by
			/// InterFrame.EncodeRequest and no reply is ever read.
			/// </summary>
			readonly TcpClient mTcp;

			public OtherPlayer(GameServerHost host, string account, string name)
			{
				// Signs in with the host's issued key between the fixed ints, then enters the game
				// as the named character.
				mTcp = new TcpClient(GameServerHost.HOST, host.TcpPort);
				ByteArray ba = InterClient.BuildBA((int)MessageType.CM_AUTHENTICATE);
				ba.writeInt(1);
				WriteString(ba, host.IssueKey(account));
				ba.writeInt(0);
				ba.writeInt(0);
				Send(ba);
				ba = InterClient.BuildBA((int)MessageType.CM_ENTER_GAME);
				WriteString(ba, name);
				Send(ba);
			}

			// as InterClient.writeString
			static void WriteString(ByteArray ba, string s)
			{
				// Strings go out as UTF-8 with a zero byte ending them.
				ba.writeMultiByte(s, "utf-8");
				ba.writeByte(0);
			}

			public void Walk(int dir, int x, int y)
			{
				ByteArray ba = InterClient.BuildBA((int)MessageType.CM_WALK);
				// The walk writes y before x and the direction after them, while the run writes
				// the direction first; each order is the one its message is read in.
				ba.writeInt(y);
				ba.writeInt(x);
				ba.writeUnsignedInt(0);
				ba.writeInt(dir);
				ba.writeInt(1);
				Send(ba);
			}

			public void Run(int dir, int x, int y)
			{
				ByteArray ba = InterClient.BuildBA((int)MessageType.CM_RUN);
				ba.writeInt(3);
				ba.writeInt(dir);
				ba.writeInt(y);
				ba.writeInt(x);
				ba.writeUnsignedInt(0);
				Send(ba);
			}

			void Send(ByteArray ba)
			{
				mTcp.GetStream().Write(InterFrame.EncodeRequest(ba));
			}

			public void Dispose()
			{
				// Closing the socket is all the server sees of him leaving.
				mTcp.Close();
			}
		}

		// the map's tiles shown (each an MmsMap under the ground's mMapItem)
		static int Tiles()
		{
			// Counts the tiles as MmsMap components under the ground's mMapItem.
			return Camera.main.GetComponent<DisplayGround>().mMapItem.GetComponentsInChildren<MmsMap>().Length;
		}

		[Fact]
		public void Entering_again_shows_the_map_tiles_from_the_cache()
		{
			EnterGame();
			Until(() => Tiles() > 0, "the tiles from the web");
			// Extra frames let the rest of the tiles arrive and be stored, so the count taken is
			// the full set the cache must give back after the restart.
			mConsole.Frames(200);
			int tiles = Tiles();
			Restart();
			EnterGame();
			Until(() => Tiles() == tiles, "the " + tiles + " tiles from the cache");
		}

		// the printed tree under path
		string Printed(string path)
		{
			// Clearing first leaves only this show's output in the returned text.
			mOut.GetStringBuilder().Clear();
			Type("show " + path);
			return mOut.ToString();
		}
	}
}
