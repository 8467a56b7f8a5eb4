// Message numbers of the mall and wing panels (sent to uiToui, or as a tag in Msgparam.param).
public enum MsgType
{
	Model_MallMesageReturn = 2,				// the panel was opened from the mall (ShenQiShenJia.mFromID 2 goes back to it)
	WingKey = (int)UIMessage.BUYMORE,			// Wing.reloads: the recharge panel, as Equip.reloads sends 5890
}
