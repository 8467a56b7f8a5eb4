using System.Collections.Generic;

namespace InterMsg
{
	// InterClient: the team, read into the main character (mGroupID, mGroupLeader, mGroupMembers: what team and
	// XmlDataParse's team tab read), the invitation and the request to join raised for the UI (TEAMINVITE, TEAMREQ).
	// The member rows are written here once for both sides (a Writer writes them, a Reader fills them).
	public partial class InterClient
	{
		private static readonly string[] MEMBER_INTS = { "jobs", "genders", "levels", "vips" };
		private static readonly string[] STATE_INTS = { "state", "levels" };

		// a member: "name", "jobs", "genders" (+ 100000 while off line), "levels", "vips" (VIP time)
		public static void TeamMemberFields(InterPayload p, Dictionary<object, object> m)
		{
			Fields(p, m, "name", MEMBER_INTS);
		}

		// a member's state: "name", "state" (100 off line, 101 on line), "levels"
		public static void TeamStateFields(InterPayload p, Dictionary<object, object> m)
		{
			Fields(p, m, "name", STATE_INTS);
		}

		private void netGroupInfo(ByteArray msg)
		{
			InterPayload p = InterPayload.Reader(msg);
			int group = p.Int(0);
			string leader = p.String(null);
			int n = p.Count(0);
			List<Dictionary<object, object>> members = new List<Dictionary<object, object>>();
			for (int i = 0; i < n; i++)
			{
				Dictionary<object, object> m = new Dictionary<object, object>();
				TeamMemberFields(p, m);
				members.Add(m);
			}
			lock (mMainCharacter.mGroupMembers)
			{
				mMainCharacter.mGroupID = group;
				mMainCharacter.mGroupLeader = leader;
				mMainCharacter.mGroupMembers.Clear();
				mMainCharacter.mGroupMembers.AddRange(members);
			}
			InterClientEvent.Call_TEAMINFO();
		}

		private void netGroupState(ByteArray msg)
		{
			InterPayload p = InterPayload.Reader(msg);
			int n = p.Count(0);
			lock (mMainCharacter.mGroupMembers)
			{
				for (int i = 0; i < n; i++)
				{
					Dictionary<object, object> state = new Dictionary<object, object>();
					TeamStateFields(p, state);
					Dictionary<object, object> m = mMainCharacter.mGroupMembers.Find(x => (string)x["name"] == (string)state["name"]);
					if (m != null)
					{
						m["state"] = state["state"];
						m["levels"] = state["levels"];
					}
				}
			}
			InterClientEvent.Call_TEAMSTA();
		}

		private void netGroupJoin(ByteArray msg)
		{
			InterClientEvent.Call_TEAMREQ(InterPayload.Reader(msg).String(null));
		}

		private void netGroupInvite(ByteArray msg)
		{
			InterPayload p = InterPayload.Reader(msg);
			Dictionary<object, object> d = new Dictionary<object, object>();
			d["leader_name"] = p.String(null);
			d["group_id"] = p.Int(0);
			InterClientEvent.Call_TEAMINVITE(d);
		}
	}
}
