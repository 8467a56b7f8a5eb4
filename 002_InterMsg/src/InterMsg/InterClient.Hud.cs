namespace InterMsg
{
	// InterClient: what the HUD is told once in the game: the anti-addiction tip (UpdateChinaLimit's answer)
	public partial class InterClient
	{
		private void netChinaLimit(ByteArray msg)
		{
			InterPayload p = InterPayload.Reader(msg);
			InterClientEvent.Call_CHINA_LIMIT(p.String(null));
		}
	}
}
