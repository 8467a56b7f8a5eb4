/*
 * Holds fixed string keys naming configuration entries: service URLs, origin id, rate, currency
 * name, channel, app id and key, and platform.
 */
using UnityEngine;


public class ConstString
{
	public const string SDK = "Sdk";

	public const string CLIENT_URL = "Client_Url";

	public const string PAY_CALLBACK_URL = "Pay_Callback_Url";

	public const string UPDATE_URL = "Update_Url";

	public const string FROM_ID = "From_Id";
	
	public const string RATE = "Rate";
	
	public const string GAME_MONEY_NAME = "Game_Money_Name";

	public const string CHANNEL = "Channel";
    
	public const string APPID = "Appid";
    
	public const string APPKEY = "Appkey";
	
	public const string PLATFORM = "Platform";
}
