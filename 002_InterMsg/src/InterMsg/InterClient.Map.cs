using System.Collections.Generic;

namespace InterMsg
{
	// InterClient: the actors of the map (mMap.mGhosts) coming and going, and their strikes
	public partial class InterClient
	{
		private void netMapMeet(ByteArray msg)
		{
			InterGhost g = new InterGhost();
			InterPayload.Reader(msg).Ghost(g);
			lock (mMap.mGhosts)
				mMap.mGhosts[g.mID.ToString()] = g;
			InterClientEvent.Call_MAP_MEET(g.mID);
		}

		private void netMapBye(ByteArray msg)
		{
			uint id = msg.readUnsignedInt();
			lock (mMap.mGhosts)
				mMap.mGhosts.Remove(id.ToString());
			InterClientEvent.Call_MAP_BYE(id);
		}

		// an actor's step (SM_WALK) or run (SM_RUN): "srcid" (uint), "dir", "newx", "newy"
		private void netMove(ByteArray msg, bool run)
		{
			InterPayload p = InterPayload.Reader(msg);
			Dictionary<object, object> d = new Dictionary<object, object>();
			uint id = p.Uint(0);
			d["srcid"] = id;
			d["dir"] = p.Int(0);
			d["newx"] = p.Int(0);
			d["newy"] = p.Int(0);
			lock (mMap.mGhosts)
			{
				InterGhost g;
				if (mMap.mGhosts.TryGetValue(id.ToString(), out g))
				{
					g.mDir = (int)d["dir"];
					g.mX = (int)d["newx"];
					g.mY = (int)d["newy"];
				}
			}
			if (run)
				InterClientEvent.Call_PLAYER_RUN(d);
			else
				InterClientEvent.Call_PLAYER_WALK(d);
		}

		private void netTurn(ByteArray msg)
		{
			InterPayload p = InterPayload.Reader(msg);
			Dictionary<object, object> d = new Dictionary<object, object>();
			uint id = p.Uint(0);
			d["srcid"] = id;
			d["dir"] = p.Int(0);
			lock (mMap.mGhosts)
			{
				InterGhost g;
				if (mMap.mGhosts.TryGetValue(id.ToString(), out g))
					g.mDir = (int)d["dir"];
			}
			InterClientEvent.Call_PLAYER_TURN(d);
		}

		private void netUseSkill(ByteArray msg)
		{
			InterPayload p = InterPayload.Reader(msg);
			Dictionary<object, object> d = new Dictionary<object, object>();
			d["ownerid"] = p.Uint(0);
			d["skill"] = p.Int(0);
			d["x"] = p.Int(0);
			d["y"] = p.Int(0);
			d["paramid"] = p.Uint(0);
			InterClientEvent.Call_USE_SKILL(d);
		}
	
		// after SM_MAP_ENTER when the character changes maps: where he stands on the new one, and his side there
		// (mTeamID: the camp of a camp war, 0 elsewhere)
		private void netMapChange(ByteArray msg)
		{
			InterPayload p = InterPayload.Reader(msg);
			mMainCharacter.mX = p.Int(0);
			mMainCharacter.mY = p.Int(0);
			mMainCharacter.mTeamID = p.Int(0);
			InterClientEvent.Call_MAP_CHANGE();
		}

		// an actor (the main character too) stands again: "srcid" (uint), "hp", "x", "y"
		private void netRelive(ByteArray msg)
		{
			InterPayload p = InterPayload.Reader(msg);
			Dictionary<object, object> d = new Dictionary<object, object>();
			uint id = p.Uint(0);
			d["srcid"] = id;
			d["hp"] = p.Int(0);
			d["x"] = p.Int(0);
			d["y"] = p.Int(0);
			lock (mMap.mGhosts)
			{
				InterGhost g;
				if (mMap.mGhosts.TryGetValue(id.ToString(), out g))
				{
					g.mHp = (int)d["hp"];
					g.mDead = 0;
					g.mX = (int)d["x"];
					g.mY = (int)d["y"];
				}
			}
			InterClientEvent.Call_RELIVE_NOTIFY(d);
		}

		private void netAttackMode(ByteArray msg)
		{
			mMainCharacter.mAttackMode = msg.readInt();
			InterClientEvent.Call_ATTACK_MODE_RES(mMainCharacter.mAttackMode);
		}

		// who killed the main character: "name?items_flag" (RevivalController.SetDieDate), and the level from
		// which he may revive where he fell
		private void netKilled(ByteArray msg)
		{
			InterPayload p = InterPayload.Reader(msg);
			string killer = p.String(null);
			mFreeReliveLevel = p.Int(0);
			InterClientEvent.Call_KILLED(killer);
		}
	
		// the main character's exp after a kill: the bar (ExpControl) and the number (RecieveEXPMessage) read it
		private void netExpUpdate(ByteArray msg)
		{
			InterPayload p = InterPayload.Reader(msg);
			Dictionary<object, object> d = new Dictionary<object, object>();
			d["ExperienceChangeValue"] = p.Int(0);
			mMainCharacter.mExperience = p.Uint(0);
			mMainCharacter.mExperienceNext = p.Uint(0);
			int level = p.Int(0);
			d["levelup"] = level != mMainCharacter.mLevel;
			mMainCharacter.mLevel = level;
			InterClientEvent.Call_EXP_UPDATE(d);
		}

		private void netSkillCD(ByteArray msg)
		{
			InterPayload p = InterPayload.Reader(msg);
			int skill = p.Int(0);
			InterClientEvent.Call_SKILL_CD(skill, p.Int(0));
		}

		// a script raised the main character's attributes (修炼: a level more; its hp and mp came with SM_HPMP_UPDATE)
		private void netAttrUpdate(ByteArray msg)
		{
			InterPayload p = InterPayload.Reader(msg);
			InterCharacter me = mMainCharacter;
			me.mMaxDC = p.Int(0);
			me.mMaxMC = p.Int(0);
			me.mMaxSC = p.Int(0);
			me.mMaxAC = p.Int(0);
			me.mMaxMAC = p.Int(0);
		}

		// the window a script opens (300: the level-up window, AddPoint)
		private void netClientWindow(ByteArray msg)
		{
			InterClientEvent.Call_SevenDayActivity(InterPayload.Reader(msg).Int(0));
		}
	}
}
