namespace InterMsg
{
	// 转生: the main character's rebirth from the server (RebirthPanel.SetDate reads it)
	public partial class InterClient
	{
		private void netRebornInfo(ByteArray msg)
		{
			InterPayload.Reader(msg).Reborn(mMainCharacter);
			InterClientEvent.Call_REBORN_INFO();
		}
	}
}
