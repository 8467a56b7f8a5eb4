/*
 * Sits on each shortcut button. OnClick maps mKey to a UI message type and sends it through
 * Global.mUIReceive's "uiToui"; ItemActive switches the button from its locked look to its
 * unlocked look. The Mall key instead requests the shop list directly, behind a 2-second cooldown
 * that Update counts down.
 */
using UnityEngine;

public class ShortcutSendMsg : MonoBehaviour 
{
	UISettingPanel _Set;
	Chat _Chat;
	
	public string mKey;

	/// <summary>
	/// Set by ShortcutBarController while an unlock effect flies here, so the layout keeps a slot
	/// for this button.
	/// </summary>
	public bool ReadyStat = false;
	
	public UISprite ItemIcon;
	public UISprite ItemIconForeground;
	public UISprite ItemIconBG;
	public UILabel ItemLabel;
	
	void Update()
	{
		// Dividing by timeScale makes the cooldown count real seconds regardless of game speed.
		if(mOpenMallTime > 0f) mOpenMallTime -= Time.deltaTime / Time.timeScale;
	}
	
	public void ItemActive()
	{
		gameObject.GetComponent<Collider>().enabled = true;
		ItemIconBG.color = Color.white;
		ItemIcon.color = Color.white;
		ItemIconForeground.gameObject.SetActive(false);
		ItemIcon.gameObject.SetActive(true);
		ItemLabel.gameObject.SetActive(false);
	}
	
	float mOpenMallTime;
	private void OnClick()
	{
		
		GarteRel.Msgparam MsgParam = new GarteRel.Msgparam();
		switch(mKey)
		{
			case "Role":
				MsgParam.msgType = UIMsgType.SHOWROLEPANEL;
				break;
			case "Medal":
				MsgParam.msgType = UIMsgType.SHOW_MEDAL_PANEL;
				break;
			case "Skill":
				MsgParam.msgType = UIMsgType.SHOW_SKILL_PANEL;
				break;
			case "Furnace":
				MsgParam.msgType = UIMsgType.SHOWFURNACEPANEL; MsgParam.param = 1;
			break;
			case "Ranking":
				MsgParam.msgType = UIMsgType.SHOW_RANKING_PANEL;
				break;
			case "Spirit":
				MsgParam.msgType = UIMsgType.SHOW_SPIRIT_PANEL;
				break;
			case "Mall":
			{
				// A click within 2 seconds of the last shop request returns without sending
				// anything.
				if(mOpenMallTime > 0f) return;
				mOpenMallTime = 2f;
				Global.mInterClient.VcoinShopList(0, 0);
				return;
			}
			case "Set":
				MsgParam.msgType = UIMsgType.SHOWSETPANEL;
				
				// Restores the UI camera size before the settings panel opens.
				if(DisplayMap.ChangeCameraSize)
				{
					LoginController.startChange = false;
					UICamera.mainCamera.orthographicSize = DisplayMap.UICameraSize;
				}
				
				break;
			
			case "Friends":
				MsgParam.msgType = UIMsgType.SHOWFRIENDSPANEL;
				break;
			case "Team":
				MsgParam.msgType = UIMsgType.SHOWTEAMPANEL;
				break;
			case "Guild":
				MsgParam.msgType = UIMsgType.SHOW_GUILD_PANEL;
				break;
			case "Equip":
				MsgParam.msgType = UIMsgType.SHOWEQUIPPANEL;
				break;
			case "Chatting":
				MsgParam.msgType = UIMsgType.SHOWCHATPANEL;
				break;
			case "Chat":
				MsgParam.msgType = UIMsgType.SHOWCHATPANEL;
				break;
			case "Wing":
				MsgParam.msgType = UIMsgType.SHOW_WING_PANEL;
				break;
			case "Mount":
				MsgParam.msgType = UIMsgType.SHOW_MOUNT;
				break;
		}
		
		// A key without a case still sends MsgParam, with msgType left unset.
		Global.mUIReceive.gameObject.SendMessage("uiToui", MsgParam);
	}
}
