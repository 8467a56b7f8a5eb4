// Index in RotaryContrillers.ButtonTrans where a quick item-use shortcut goes.
public enum EnumItemButtonPositon
{
	/// <summary>
	/// Must stay a valid index into ButtonTrans.
	/// </summary>
	BarBottomLeft = 0,
}
