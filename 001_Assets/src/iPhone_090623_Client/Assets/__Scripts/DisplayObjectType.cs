// DisplayPixesObject.mObjectType values (InterGhost.mType): 501 players, 502/507 monsters, 999 the main player.
public enum DisplayObjectType
{
	ObjectType_Ghost = 501,
	ObjectType_Mercenary = 502,
	ObjectType_Monster = 507,
	ObjectType_LocalPlayer = 999,
}
