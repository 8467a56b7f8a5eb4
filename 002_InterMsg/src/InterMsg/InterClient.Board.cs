namespace InterMsg
{
	// InterClient: the war's black board a map's script pushes (UIMsgReceive, RETURN_BLACKBOARD: the ZYZ panel
	// reads mBlackBoardMsg; an empty board closes it), and an actor's new name (RETURN_SENDNAMES)
	public partial class InterClient
	{
		private void netBlackBoard(ByteArray msg)
		{
			InterPayload p = InterPayload.Reader(msg);
			mBlackBoardMsg = p.String(string.Empty);
			InterClientEvent.Call_RETURN_BLACKBOARD();
		}

		private void netSendNames(ByteArray msg)
		{
			InterPayload p = InterPayload.Reader(msg);
			uint id = p.Uint(0);
			string name = p.String(string.Empty);
			lock (mMap.mGhosts)
			{
				InterGhost g;
				if (!mMap.mGhosts.TryGetValue(id.ToString(), out g))
					return;
				g.mName = name;
			}
			InterClientEvent.Call_RETURN_SENDNAMES(id);
		}
	}
}
