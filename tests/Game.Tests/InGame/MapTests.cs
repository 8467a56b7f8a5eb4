using System.Threading;
using GameServer;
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
		const uint CHICKEN = 50001;			// 鸡: 60 HP, defence 2, next to 战神无双 (attack 42)
		const string ATTACK = GAME_CON + "MainPanel/AttackButton";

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
			Assert.Same(chicken, GameObject.Find("Game/50001").GetComponent<DisplayObjectPlayer>());
		}

		[Fact]
		public void Attack_button_hits_the_monster_until_it_dies_then_it_comes_back()
		{
			EnterGame();
			WorldMonster m = mHost.mWorld.FindMap("tc").FindMonster(CHICKEN);
			m.respawn = 3;
			Until(() => Actor(CHICKEN) != null, "the chicken");

			Type("click " + ATTACK);
			Until(() => Actor(CHICKEN).mCurHp == 20, "the first hit: 60 - (42 - 2)");
			Assert.Contains("\"-40\"", Shown("Game"));

			Thread.Sleep(650);		// UseSkill holds a near skill 600 ms
			Type("click " + ATTACK);
			Until(() => Actor(CHICKEN).mState == DisplayObjectPlayer.STATE_DIE, "the chicken's death");
			Assert.True(m.dead);
			Until(() => Actor(CHICKEN) == null, "the body going");

			Until(() => Actor(CHICKEN) != null, "the chicken back");
			Assert.Equal(60, Actor(CHICKEN).mCurHp);
		}

		// the printed tree under path
		new string Shown(string path)
		{
			mOut.GetStringBuilder().Clear();
			Type("show " + path);
			return mOut.ToString();
		}
	}
}
