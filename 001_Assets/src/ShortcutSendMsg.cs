using UnityEngine;

public class ShortcutSendMsg : MonoBehaviour 
{
	UISettingPanel _Set;
	Chat _Chat;
	
	public string mKey;

	public bool ReadyStat = false;
	
	public UISprite ItemIcon;
	public UISprite ItemIconForeground;
	public UISprite ItemIconBG;
	public UILabel ItemLabel;
	
	void Update()
	{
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
				MsgParam.msgType = 768;
				break;
			case "Medal":
				MsgParam.msgType = 6912;
				break;
			case "Skill":
				MsgParam.msgType = 1280;
				break;
			case "Furnace":
				MsgParam.msgType = 1792; MsgParam.param = 1;
			break;
			case "Ranking":
				MsgParam.msgType = 2048;
				break;
			case "Spirit":
				MsgParam.msgType = 3584;
				break;
			case "Mall":
			{
				if(mOpenMallTime > 0f) return;
				mOpenMallTime = 2f;
				Global.mInterClient.VcoinShopList(0, 0);
				return;
			}
			case "Set":
				MsgParam.msgType = 2560;
				
				if(DisplayMap.ChangeCameraSize)
				{
					LoginController.startChange = false;
					UICamera.mainCamera.orthographicSize = DisplayMap.UICameraSize;
				}
				
				break;
			
			case "Friends":
				MsgParam.msgType = 512;
				break;
			case "Team":
				MsgParam.msgType = 256;
				break;
			case "Guild":
				MsgParam.msgType = 1536;
				break;
			case "Equip":
				MsgParam.msgType = 1024;
				break;
			case "Chatting":
				MsgParam.msgType = 3072;
				break;
			case "Chat":
				MsgParam.msgType = 3072;
				break;
			case "Wing":
				MsgParam.msgType = 8449;
				break;
			case "Mount":
				MsgParam.msgType = 15360;
				break;
		}
		
		Global.mUIReceive.gameObject.SendMessage("uiToui", MsgParam);
	}
}
