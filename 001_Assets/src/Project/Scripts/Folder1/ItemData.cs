// NetLoadData tag of the eight-diagrams item icons.
public class ItemData
{
	public enum EM_DATA_TYPE
	{
		EM_DATA_ITEMICON = UIMsgType.EIGHTDIAGRAMS_ICONLOAD,
	}
}
