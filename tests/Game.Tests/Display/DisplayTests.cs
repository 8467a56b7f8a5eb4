/*
 * Drives map actors and a skill effect directly on DisplayMap's middle layer, with no server
 * involved. The constructor resets the engine loop and the static DisplayMap and GameMsgReceive
 * state, NewActor builds each actor from the player prefab, and each test advances actors or
 * effects by calling TheUpdate itself. Dispose clears the same statics again, so every test
 * depends on starting from the constructor's state. Because that state is static, the assembly
 * runs its tests one at a time.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests.Display
{
	// The map's actors, their bodies and the skill effects, as DisplayGround and the network side drive them.
	public class DisplayTests : System.IDisposable
	{
		/// <summary>
		/// Parent of every actor NewActor makes; the fireball test also expects the cast's effect
		/// object among its children.
		/// </summary>
		GameObject mGame;

		public DisplayTests()
		{
			// Clears what an earlier test left: the engine loop's state and GameMsgReceive's
			// static attack-effect list, which the fireball test sees as the pool its effect
			// object returns to.
			EngineLoop.Reset();
			GameMsgReceive.ClearAttackEffectList();
			mGame = new GameObject("Game");
			GameObject attackEffect = (GameObject)Resources.Load("Effect/AttackEffect");
			attackEffect.GetComponent<Renderer>().sharedMaterial = new Material(Shader.Find("Sprites/Default"));   // the prefab's sprite material
			mGame.AddComponent<GameMsgReceive>().Res_AttackEffect = attackEffect;
			DisplayMap.mLayerMid = new DisplayLayer();
			DisplayMap.mLayerMid.TheInit();
			// These are defaults that the hiding test overrides; Dispose puts mShowPlayerNum and
			// mTarget back too, since they are static and would otherwise reach the next test.
			DisplayMap.mAnimLoader = null;      // no art: the clips run their default length
			DisplayMap.mShowPlayerNum = -1;
			DisplayMap.PlayerHide = false;
			DisplayMap.mTarget = null;
		}

		public void Dispose()
		{
			// Dropping the layer keeps this test's actors out of the next test's lookups.
			DisplayMap.mLayerMid = null;
			DisplayMap.mTarget = null;
			DisplayMap.mShowPlayerNum = -1;
			GameMsgReceive.ClearAttackEffectList();
		}

		// an actor as the map makes one from its prefab
		DisplayObjectPlayer NewActor(uint id, int x, int y, int type)
		{
			// Type 501 is a player and 502 a monster in these tests; the hiding test counts only
			// the 501s against the shown number.
			GameObject go = (GameObject)Object.Instantiate(Resources.Load("GameController/Player/Player"));
			go.transform.parent = mGame.transform;
			DisplayObjectPlayer p = go.GetComponent<DisplayObjectPlayer>();
			p.mParam = id;
			p.mObjectType = type;
			p.set_owner(DisplayMap.mLayerMid);
			p.set_position(x, y);
			DisplayMap.mLayerMid.add_object(p);
			return p;
		}

		[Fact]
		public void FireballCastFliesFromTheCasterToTheTargetAndEnds()
		{
			DisplayObjectPlayer caster = NewActor(1, 2, 2, 501);
			DisplayObjectPlayer target = NewActor(2, 8, 5, 502);
			Eff eff = new Eff();
			eff.skill_type = 401;       // 小炎球术: cast, fly, hit
			eff.ownerID = 1;
			eff.paramID = 2;

			caster.magic(eff);

			Assert.Equal(DisplayObjectPlayer.STATE_MAGIC, caster.mState);
			// The effect is the mGame child that is neither actor and whose name contains
			// AttackEffect; if none matches, mapFly stays null and the next line throws.
			DisplayEffectMapFly mapFly = null;
			foreach (Transform child in mGame.transform)
			{
				if (child.gameObject != caster.gameObject && child.gameObject != target.gameObject && child.name.Contains("AttackEffect"))
					mapFly = child.GetComponent<DisplayEffectMapFly>();
			}
			DisplayEffectOwnerFlyTarget fireball = mapFly._OwnerFlyTarget;
			Assert.NotNull(fireball);
			bool done = false;
			// The loop below stops as soon as the fly reports that it has ended.
			fireball.complete = () => done = true;
			GameObject sprite = fireball.mFly.EffectObj.gameObject;
			// Only this position's x and y are compared with the sprite's.
			Vector3 at = target.transform.localPosition;

			bool reached = false;
			// The cap of 200 ticks makes a fireball that never completes fail on Assert.True(done)
			// instead of hanging the run.
			for (int tick = 0; tick < 200 && !done; tick++)
			{
				fireball.TheUpdate();       // what the effect object's DisplayEffectMapFly does each gap
				// A position counts only while mPlayFlag is on and before completion, so reached
				// means the hit played at the target.
				if (!done && fireball.mPosition.mPlayFlag)
					reached |= sprite.transform.localPosition.x == at.x && sprite.transform.localPosition.y == at.y;
			}

			Assert.True(reached);           // the hit played where the target stands
			Assert.True(done);
			Assert.False(sprite.activeSelf);    // the borrowed effect object went back to the pool
			Assert.Null(fireball.mFly);
		}

		[Fact]
		public void AttackPlaysItsClipThenTheActorStandsAgain()
		{
			DisplayObjectPlayer actor = NewActor(3, 4, 4, 502);
			Eff hit = new Eff();
			hit.skill_type = 100;
			hit.ownerID = 3;

			actor.attack(hit);
			Assert.Equal(DisplayObjectPlayer.STATE_ATTACK, actor.mState);
			Assert.Equal(Action.attack, actor.mPlayer.Action);

			// The 50-tick cap stops a clip that never ends; ticks > 1 then shows the attack lasted
			// beyond a single update.
			int ticks = 0;
			while (actor.mState == DisplayObjectPlayer.STATE_ATTACK && ticks < 50)
			{
				actor.TheUpdate();
				ticks++;
			}

			Assert.True(ticks > 1);
			Assert.Equal(DisplayObjectPlayer.STATE_IDLE, actor.mState);
			Assert.Equal(Action.noAction, actor.mPlayer.Action);
		}

		[Fact]
		public void PlayersBeyondTheShownNumberAreHiddenUntilThereIsRoom()
		{
			// The main target has id 100, which matches none of the actors made below.
			DisplayMap.mTarget = new GameObject("Hero").AddComponent<DisplayGameObjectMain>();
			DisplayMap.mTarget.mParam = 100;
			DisplayMap.mShowPlayerNum = 2;      // EffectSettingPanel: show 2 players
			DisplayObjectPlayer a = NewActor(11, 1, 1, 501);
			DisplayObjectPlayer b = NewActor(12, 2, 1, 501);
			DisplayObjectPlayer c = NewActor(13, 3, 1, 501);
			NewActor(14, 4, 1, 502);            // monsters are always shown

			// With two players allowed, a and b stay shown and c, the third player, is hidden;
			// monster 14 is not counted.
			Assert.False(a.HideObj);
			Assert.True(c.HideObj);
			c.render();
			Assert.False(c.Clothing_sprite.gameObject.activeSelf);
			// Hiding does not take actors off the layer: lookups by id 12 and by cell (2, 1) still
			// reach b.
			Assert.Same(b, DisplayMap.mLayerMid.find_object(12));
			Assert.Same(b, DisplayMap.mLayerMid.find_object_position(2, 1));

			// Removing a frees one place, so c, the first player waiting, is shown again.
			DisplayMap.mLayerMid.remove_object(a);      // a leaves the map

			Assert.False(c.HideObj);
			Assert.Equal(2, DisplayMap.mLayerMid.UnHideObjs.Count);
		}
	}
}
