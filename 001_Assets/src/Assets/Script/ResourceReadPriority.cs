namespace net
{
	// NetLoadData.LoadData tag of the seven-day panel's icon loads.
	public static class ResourceReadPriority
	{
		public const int kRuntimeMiner = UIMsgType.SEVENDAY_ICONLOAD;
	}
}
