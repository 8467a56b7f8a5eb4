namespace InterMsg
{
	// InterClient: the war's black board a map's script pushes (UIMsgReceive, RETURN_BLACKBOARD: the ZYZ panel
	// reads mBlackBoardMsg; an empty board closes it)
	public partial class InterClient
	{
		private void netBlackBoard(ByteArray msg)
		{
			InterPayload p = InterPayload.Reader(msg);
			mBlackBoardMsg = p.String(string.Empty);
			InterClientEvent.Call_RETURN_BLACKBOARD();
		}
	}
}
