/*
 * Int codes 0, 1 and 2 name the player's key bag, storage bag and equipment.
 */
namespace InterMsg
{
	// 行会捐献的三种方式 (InterClient.Donate)
	public class StorageType
	{
		public const int STORAGETYPE_PALYER_KEYBAG = 0;
		public const int STORAGETYPE_PALYER_STORAGEBAG = 1;
		public const int STORAGETYPE_PALYER_EQUIP = 2;
	}
}
