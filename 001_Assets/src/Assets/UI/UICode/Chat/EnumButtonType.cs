// RotaryButton.ButtonType of a shortcut that uses an item (Equip drops items on the rotary as 1027; skills are 1283).
public enum EnumButtonType
{
	/// <summary>
	/// Takes the value of UIMsgType.EQUIPPANEL, so it changes whenever that constant changes.
	/// </summary>
	ItemUse = UIMsgType.EQUIPPANEL,
}
