// DisplayMap.mIsPickUpItem values (0: not picking up).
public enum PickUpItemType
{
	None = 0,
}
