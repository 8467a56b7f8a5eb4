// Kinds of asset-bundle jobs AfAssetLoader queues (one queue per kind; MAP jobs are cleared on map change).
public enum TaskType
{
	ITEM,
	MAP,
	NeedntUnload,
	PANEL,
}
