/*
 * Turns the login-phase replies into client state and events: the session id, character list, main
 * character, map, items, skills and item definitions. It also sends the enter-game request.
 * Handlers that fill shared collections lock them while writing. netMapEnter puts mMainCharacter
 * into the new map's ghosts, so the main-character message must arrive before it.
 */
using System.Collections.Generic;

namespace InterMsg
{
	// InterClient: the login replies (authenticate, character list, create, delete, enter game, item
	// definitions) read into the model, and the enter-game request. Payload layouts: InterPayload.
	public partial class InterClient
	{
		public void EnterGame(string character_name)
		{
			ByteArray ba = BuildBA((int)MessageType.CM_ENTER_GAME);
			writeString(ba, character_name);
			SendMsg(ba);
		}

		private void netAuthenticate(ByteArray msg)
		{
			InterPayload p = InterPayload.Reader(msg);
			int result = p.Int(0);
			// The session string is read even on failure so that the rest of the payload stays in
			// order; it is kept only on SUCCESS.
			string session = p.String(null);
			if (result == InterResult.SUCCESS)
				mSessionID = session;
			InterClientEvent.Call_AUTHENTICATE(result);
		}

		private void netSessionClosed(ByteArray msg)
		{
			string reason = InterPayload.Reader(msg).String(null);
			// the server closes the connection next: that is not a lost connection
			threadRecflag = false;
			if (pingTimer != null)
				pingTimer.Stop();
			InterClientEvent.Call_SESSION_CLOSED(reason);
		}

		private void netListCharacter(ByteArray msg)
		{
			InterPayload p = InterPayload.Reader(msg);
			List<InterChar> chars = new List<InterChar>();
			// Reads into a local list first, so the lock on mCharList covers only the swap.
			p.List(chars, p.Char);
			lock (mCharList)
			{
				mCharList.Clear();
				mCharList.AddRange(chars);
			}
			InterClientEvent.Call_LIST_CHARACTER();
		}

		private void netCreateCharacter(ByteArray msg)
		{
			InterPayload p = InterPayload.Reader(msg);
			int result = p.Int(0);
			InterChar c = new InterChar();
			// The character is read whatever the result, so resname carries its name even when
			// creation failed.
			p.Char(c);
			if (result == InterResult.SUCCESS)
			{
				lock (mCharList)
					mCharList.Add(c);
			}
			Dictionary<string, object> info = new Dictionary<string, object>();
			info["result"] = result;
			info["resname"] = c.mName;
			InterClientEvent.Call_CREATE_CHARACTER(info);
		}

		// the list is left to the caller (SelectCharacter.SuccessDelete removes the character)
		private void netDeleteCharacter(ByteArray msg)
		{
			InterPayload p = InterPayload.Reader(msg);
			int result = p.Int(0);
			// A trailing string is read and dropped.
			p.String(null);
			InterClientEvent.Call_DELETE_CHARACTER(result);
		}

		private void netMainCharacter(ByteArray msg)
		{
			InterCharacter c = new InterCharacter();
			InterPayload.Reader(msg).MainCharacter(c);
			mMainCharacter = c;
		}

		private void netMapEnter(ByteArray msg)
		{
			InterMap m = new InterMap();
			InterPayload.Reader(msg).Map(m);
			// the main character stands on the map he enters (the display finds him among its ghosts)
			m.mGhosts[mMainCharacter.mID.ToString()] = mMainCharacter;
			mMap = m;
		}

		private void netItemList(ByteArray msg)
		{
			InterPayload p = InterPayload.Reader(msg);
			// Items arrive after a count and are keyed by mPosition; if two share a position, the
			// last one stays.
			int n = p.Count(0);
			lock (mMainCharacter.mItems)
			{
				mMainCharacter.mItems.Clear();
				for (int i = 0; i < n; i++)
				{
					InterItem it = new InterItem();
					p.Item(it);
					mMainCharacter.mItems[it.mPosition] = it;
				}
			}
		}

		private void netSkillList(ByteArray msg)
		{
			InterPayload p = InterPayload.Reader(msg);
			int n = p.Count(0);
			lock (mMainCharacter.mSkills)
			{
				mMainCharacter.mSkills.Clear();
				for (int i = 0; i < n; i++)
				{
					InterSkill s = new InterSkill();
					InterSkillDef d = new InterSkillDef();
					p.Skill(s, d);
					mMainCharacter.mSkills[s.mTypeID] = s;
					// Locks are taken in the order mSkills, then mSkillDesp. A skill and its
					// definition share the same type id.
					lock (mSkillDesp)
						mSkillDesp[s.mTypeID] = d;
				}
			}
		}

		private void netItemDesp(ByteArray msg)
		{
			InterItemDef d = new InterItemDef();
			InterPayload.Reader(msg).ItemDef(d);
			// LivenessController reads mItemDesp2 under the same lock. A repeated type id replaces
			// the earlier definition.
			lock (mItemDesp2)
				mItemDesp2[d.mTypeID] = d;
		}

		private void netEnterGame(ByteArray msg)
		{
			InterClientEvent.Call_ENTER_GAME(InterPayload.Reader(msg).Int(0));
		}
	}
}
