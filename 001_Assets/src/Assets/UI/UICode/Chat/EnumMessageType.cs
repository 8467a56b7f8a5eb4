// uiToui number of ChatMessage's quick item-use shortcut: AddRotary reads its Type_Id, Item_Pos, Button_Type,
// IconID, Button_Pos and Cover.
public enum EnumMessageType
{
	/// <summary>
	/// Follows UIMessage.SKILLROTARYADD; changing that constant changes this number.
	/// </summary>
	ShowItemUse = (int)UIMessage.SKILLROTARYADD,
}
