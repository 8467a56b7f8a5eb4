namespace InterMsg
{
	// InterClient: a treasure dig ("TreasureDig" 1 or 10) is done, its prizes are in the treasure depot (RETURN_LOCALBOX_INFO)
	public partial class InterClient
	{
		private void netTreasureDig(ByteArray msg)
		{
			InterPayload p = InterPayload.Reader(msg);
			p.Int(0);
			InterClientEvent.Call_RETURN_LOCALBOX_INFO();
		}
	}
}
