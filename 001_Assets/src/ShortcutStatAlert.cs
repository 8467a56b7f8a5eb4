/*
 * On a locked shortcut, a click shows an alert giving the level that unlocks the feature named by
 * ItemName; any other name does nothing.
 */
using UnityEngine;

public class ShortcutStatAlert : MonoBehaviour 
{
	public string ItemName = string.Empty;
	
	void OnClick()
	{
		switch(ItemName)
		{
		case "Skill":
			Global.Alert("达到1级即可开启技能功能！");
			break;
		case "Wing":
			Global.Alert("达到34级即可开启翅膀功能！");
			break;
		case "Furnace":
			Global.Alert("达到25级即可开启锻造功能！");
			break;
		case "Ranking":
			Global.Alert("达到30级即可开启排行榜功能！");
			break;
		case "Guild":
			Global.Alert("达到41级即可开启公会功能！");
			break;
		case "Spirit":
			Global.Alert("达到45级即可开启元神功能！");
			break;
		case "Mount":
			Global.Alert("达到50级即可开启坐骑功能！");
			break;
		case "Medal":
			Global.Alert("达到60级即可开启勋章功能！");
			break;
		}
	}
}
