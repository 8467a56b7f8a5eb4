namespace InterMsg
{
	// InterClient: the ones that come in sight on the map (mMap.mGhosts) and the task list
	public partial class InterClient
	{
		private void netMapMeet(ByteArray msg)
		{
			InterGhost g = new InterGhost();
			InterPayload.Reader(msg).Ghost(g);
			lock (mMap.mGhosts)
			{
				mMap.mGhosts[g.mID.ToString()] = g;
			}
			InterClientEvent.Call_MAP_MEET(g.mID);
		}

		private void netTask(ByteArray msg)
		{
			InterTask t = new InterTask();
			InterPayload.Reader(msg).Task(t);
			InterClientEvent.Call_TASK(t);
		}
	}
}
