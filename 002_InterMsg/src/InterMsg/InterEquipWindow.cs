/*
 * Holds one equipment slot's position and level as plain fields.
 */
namespace InterMsg
{
	// 查看他人装备时的一个装备栏 (InterClient.mTargetEquipWindow)
	public class InterEquipWindow
	{
		public InterEquipWindow()
		{
		}

		public int mPosition;

		public int mLevel;
	}
}
