namespace GarteRel
{
	// DisplayPixesObject.mObjectType values (InterGhost.mType): 501 player, 502 monster, 506 pet.
	public static class ObjectType
	{
		public const int player = 501;
		public const int monster = 502;
		public const int pet = 506;
	}
}
