// InterItemDef.SubType values ItemUser tests before using an item.
public static class IN_ITEM_TYPE
{
	public const int Print = 3;		// an item that puts items into the bag: the bag must have room
}
