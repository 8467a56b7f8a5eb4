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
	}
}
