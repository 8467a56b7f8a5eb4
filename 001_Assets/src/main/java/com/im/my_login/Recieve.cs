/*
 * Connects the game to an Android SDK class through static JNI calls, string key/value pairs and
 * callback methods named U3D_*. At startup it initialises the SDK, picks a server address, points
 * the SDK URLs at it, then starts crash reporting and the SDK. A cached address is probed first;
 * otherwise a JSON list is fetched and each entry is probed concurrently. Login results fill uid
 * and forward an SDK_LOGIN message to the UI. Payment first asks Client_Url for a cpid and only
 * then starts the SDK charge. Regaining focus retries login after a delay while uid is still
 * empty.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;


public class Recieve : MonoBehaviour
{
	/// <summary>
	/// CallSDKFun and GetFromSDK create a new AndroidJavaClass for this name on every call and
	/// dispose of it afterwards.
	/// </summary>
	private const string AF_SDK_CLASS = "com.brivania.library.AFSDK";
	
	private const string BuglyAppIDForAndroid = "YOUR_BUGLY_APP_ID";
	
	public bool EnterInnerNet = false;
	public string uid   = string.Empty;
	public string mServer = "PC_BrivaniaTest";
	
	/// <summary>
	/// Set by ChargeCoin and read later by the DoGetCpidAndPay coroutine.
	/// </summary>
	private int mCoinNum = 0;
	
	/// <summary>
	/// Stays true until the first non-empty login result; WaitAndTryLogin uses it to choose between
	/// Login and SwitchAccount.
	/// </summary>
	private bool isFirstLogin = true;
	/// <summary>
	/// Set by whichever address probe succeeds; TrySetupFromJson checks it before starting each
	/// further probe.
	/// </summary>
	private bool mHasBestIpSet = false;
	
	/// <summary>
	/// Created once and reused by every focus-triggered retry.
	/// </summary>
	private WaitForSeconds WaitTryLoginTime = new WaitForSeconds(3f);
	
	/// <summary>
	/// globalInit must come before any global value is read or written. Waiting on DoSetupBestIP
	/// makes sure the URLs are rewritten before AF_Init, and the Bugly channel reads SDK values
	/// that only exist after globalInit.
	/// </summary>
	IEnumerator Start()
	{
		CallSDKFun("globalInit", "unity3d", 0);
		yield return StartCoroutine(DoSetupBestIP ());
		InitBugly ();
	
		CallSDKFun("AF_Init");
	}

	string GetBuglyChannel(){
		// With Sdk "a" and SDK_LOGIN_EXTRA "b", this gives "a_b".
		return GetSDKValue ("Sdk") + "_" + GetSDKValue ("SDK_LOGIN_EXTRA");
	}

	public void SetBuglyUserId(string userId){
		BuglyAgent.SetUserId (userId);
	}

	void InitBugly(){
		BuglyAgent.ConfigDebugMode (false);
		BuglyAgent.ConfigDefault (GetBuglyChannel (), null, string.Empty, 0);
		BuglyAgent.InitWithAppId (BuglyAppIDForAndroid);
		BuglyAgent.EnableExceptionHandler ();
	}

	/// <summary>
	/// If either cached key is missing, or the probe fails, both keys are deleted and the JSON list
	/// is used instead. On success the URLs are rewritten and the method returns without fetching
	/// the list.
	/// </summary>
	IEnumerator DoSetupBestIP(){
		string ip = PlayerPrefs.GetString ("the_best_ip");
		string port = PlayerPrefs.GetString ("the_best_port");
		if (string.IsNullOrEmpty (ip) || string.IsNullOrEmpty (port)) {
			PlayerPrefs.DeleteKey("the_best_ip");
			PlayerPrefs.DeleteKey("the_best_port");
		} else {
			string url = string.Format ("http://{0}:{1}/check.html", ip, port);
			Coroutine<bool> routine = this.StartCoroutine<bool> (CheckUrlValid (url));
			yield return routine.coroutine;
			
			bool isOk = false;
			// If the probe produced no bool, the cast throws, and the empty catch leaves isOk
			// false, so the cached address is treated as invalid.
			try{
				bool the_result = (bool)routine.Value;
				isOk = the_result;
			}catch{
			}

			if(!isOk){
				PlayerPrefs.DeleteKey("the_best_ip");
				PlayerPrefs.DeleteKey("the_best_port");
			}else{
				SetupClientURL(ip, port);
				mHasBestIpSet = true;

				yield break;
			}
		}
		yield return StartCoroutine (TrySetupFromJson ());
	}


	/// <summary>
	/// Expects info.ip to be either an array or a single object, each entry holding a host in
	/// "#text" and a port in "-port". Probes are started without waiting for them, so this method
	/// ends before any result arrives. Any parse failure is logged and nothing is retried.
	/// </summary>
	IEnumerator TrySetupFromJson(){
		using (WWW www = new WWW ("https://cdn.example/xml/address_new.json")) {
			yield return www;
			
			if(string.IsNullOrEmpty(www.error)){
				string jsonText = www.text.Trim();
				
				try{
					JsonData theJson = JsonMapper.ToObject (jsonText);
					JsonData info = theJson["info"];
					JsonData ips = info["ip"];

					int length;
					if(ips.IsArray){
						length = ips.Count;
						for(int i = 0; i < length; ++i){
							if(mHasBestIpSet){
								break;
							}
							JsonData ip = ips[i];
							string _ip = (string)ip["#text"];
							string _port = (string)ip["-port"];
							
							StartCoroutine(ProcessJsonData(_ip, _port));
						}
					}else if(ips.IsObject){
						string _ip = (string)ips["#text"];
						string _port = (string)ips["-port"];
						
						StartCoroutine(ProcessJsonData(_ip, _port));
					}
					
				}catch{
					Debug.Log(String.Format("!!! error parse json text = {0}", jsonText));
				}
			}
		}
	}



	/// <summary>
	/// A successful probe caches the pair in PlayerPrefs for the next start and redirects both SDK
	/// URLs.
	/// </summary>
	IEnumerator ProcessJsonData(string _ip, string _port){
		string url = string.Format ("http://{0}:{1}/check.html", _ip, _port);
		Coroutine<bool> routine = this.StartCoroutine<bool> (CheckUrlValid (url));
		yield return routine.coroutine;
		
		bool the_result = (bool)routine.Value;
		if (the_result) {
			PlayerPrefs.SetString ("the_best_ip", _ip);
			PlayerPrefs.SetString ("the_best_port", _port);
			
			
			SetupClientURL (_ip, _port);
			
			mHasBestIpSet = true;
		}	
	}

	/// <summary>
	/// Client_Url and Update_Url are both switched to the same host and port.
	/// </summary>
	void SetupClientURL(string ip, string port){
		SetupAndroidURL ("Client_Url", ip, port);
		SetupAndroidURL ("Update_Url", ip, port);
	}

	void SetupAndroidURL(string key, string ip, string port){
		string url_update = GetSDKValue (key);
		if (!url_update.StartsWith ("http")) {
			Debug.Log(string.Format("!!! SetupAndroidURL key = {0}, value = {1} not start with http", key, url_update));
			return;
		}
		int index = url_update.IndexOf("/", 7);
		string subfix = url_update.Substring(index);
		string newURL_update = string.Format ("http://{0}:{1}{2}", ip, port, subfix);
		SetSDKValue (key, newURL_update);
	}

	/// <summary>
	/// The last value this yields is a bool, which callers read through
	/// Coroutine&lt;bool&gt;.Value. Any non-empty error gives false; the response body is ignored.
	/// </summary>
	IEnumerator CheckUrlValid(string url){
		using (WWW www = new WWW(url)) {
			yield return www;
			if (!string.IsNullOrEmpty (www.error)) {
				yield return false;
			} else {
				yield return true;
			}
		}
	}

	/// <summary>
	/// Called back once the SDK has finished initialising; it starts the login.
	/// </summary>
	void U3D_InitResult(string param){
		Login ();
	}
	
	void Update(){
		if (Input.GetKeyDown (KeyCode.Escape)) {
			CallSDKFun("AF_QuitDialog");
		}
	}

	
	public void Login(){
		CallSDKFun("AF_Login");
	}
	
	void U3D_LoginResult(string param){
		Debug.Log ("!!! U3D_LoginResult param = " + param);
		// An empty result is ignored. uid stays empty, so the next focus retry can try again.
		if(!string.IsNullOrEmpty(param)){
			uid = param;
			isFirstLogin = false;
			//登陆后进入游戏
			Enter_Game();
		}
	}
	
	//登陆成功后调用此方法进入游戏
	void Enter_Game(){
		Dictionary<string, string> lists = new Dictionary<string, string>();
		lists ["uid"] = uid;
		lists ["sessionId"] = string.Empty;
		lists ["pid"] = string.Empty;

		GarteRel.Msgparam msgp = new GarteRel.Msgparam ();
		msgp.msgType = (int)(EventMsg.SDK_LOGIN);
		msgp.param = lists;
		Global.mUIReceive.SendMessage ("uiToui", msgp);

		// From_Id falls back to "1" when the SDK has no value for it.
		string updateFromId = GetSDKValue ("From_Id");
		if (string.IsNullOrEmpty (updateFromId)) {
			updateFromId = "1";
		}
		SDKApi.update(this, updateFromId);
	}
	
	//切换账号
	public void SwitchAccount(){
		// Clearing uid lets WaitAndTryLogin treat the player as logged out.
		uid = string.Empty;
		CallSDKFun("AF_SwitchAccount");
	}



	
	public void OpenAccountsManager(){
		CallSDKFun("AF_EnterUserCenter");
	}

	public void isSessionValid(){
		CallSDKFun ("AF_CheckSessionValid");
	}

	void backtologin (){
		GarteRel.Msgparam msg = new GarteRel.Msgparam ();
		msg.msgType = (int)(EventMsg.DEL_INTER_GHOST);
		msg.param = false;
		Global.mUIReceive.SendMessage ("uiToui", msg);
	}

	void U3D_BackToLogin (string param){
		uid = string.Empty;
		
		// When a map target exists, the DEL_INTER_GHOST message is sent after 0.2 s through Invoke
		// by name; otherwise any open login panels are closed.
		if (DisplayMap.mTarget != null) {
			Invoke("backtologin", 0.2f);
		}else{
			UIMsgReceive msg = Global.mUIReceive.GetComponent<UIMsgReceive>();
			if(msg != null)
			{
				msg.CloseAllLoginPanel();
			}
		}
	}

	public string getChannel (){
		return GetSDKValue ("Channel");
	}
	
	/// <summary>
	/// A Test_Game_Charge_CoinNum value that parses as an integer replaces coinNum; a parse failure
	/// keeps the argument. The money string is coinNum times 10, so 6 coins gives "60".
	/// </summary>
	public void ChargeCoin (int coinNum, float money = 0){
		string coinNumStr = GetSDKValue("Test_Game_Charge_CoinNum");

		try {
			if (!string.IsNullOrEmpty (coinNumStr)) {
				int temp = Convert.ToInt32(coinNumStr);
				coinNum = temp;
			}
		} catch {
		}

		mCoinNum = coinNum;

		string charge_money = (coinNum * 10).ToString();

		SetSDKValue ("Game_Charge_Money", charge_money);
		SetSDKValue ("Game_Charge_CoinNum", coinNum.ToString());
		

		StartCoroutine (DoGetCpidAndPay ());
	}

	/// <summary>
	/// Posts a GET_CPID form to Client_Url and hides the loading object whatever the outcome. A
	/// non-empty cpid is stored and AF_Charge is called. A network error, bad JSON or empty cpid
	/// instead shows the unavailable alert.
	/// </summary>
	IEnumerator DoGetCpidAndPay(){
		string zoneId = DisplayMap.mServerId;
		string username = ((InterMsg.InterGhost)Global.mInterClient.mMainCharacter).mName;
		string extra = GetSDKValue ("Game_Charge_Extra_Info");
		if (string.IsNullOrEmpty (extra)) {
			extra = string.Empty;
		}

		WWWForm sdkForm = new WWWForm ();
		sdkForm.AddField ("operation", "GET_CPID");
		sdkForm.AddField ("zoneId", zoneId);
		sdkForm.AddField ("paytouser", uid);
		sdkForm.AddField ("chrname", username);
		sdkForm.AddField ("coinNum", mCoinNum);
		sdkForm.AddField ("extra", extra);
		string url = GetSDKValue ("Client_Url");
		WWW www = new WWW (url, sdkForm);
		yield return www;
		Global.mUIReceive.GetComponent<UIMsgReceive> ().JiaZai.SetActive (false);
		bool isServerOk = false;
		if (string.IsNullOrEmpty (www.error)) {
			try{
				Debug.Log("!!! GetCpidOK text = " + www.text.Trim());
				JsonData theJson = JsonMapper.ToObject(www.text.Trim());
					string cpid = (string)theJson["cpid"];
					if(!string.IsNullOrEmpty(cpid)){
						isServerOk = true;
						SetSDKValue ("Game_Charge_Cpid", cpid);
						CallSDKFun("AF_Charge");
					}
			}catch {
			}
		}
		if (!isServerOk) {
			Global.Alert ("充值暂时不可用，请稍后再试。");
		}
	}

	/// <summary>
	/// Called back after a charge. It clears cpid and money whatever param holds.
	/// </summary>
	void U3D_PayResult(string param){
		SetSDKValue ("Game_Charge_Cpid", string.Empty);
		SetSDKValue ("Game_Charge_Money", string.Empty);
	}
	
	void U3D_SessionResult(string param){
		// Only the exact string "true" counts as valid.
		bool isValid = param == "true";
		Global.mUIReceive.SendMessage("IsBackToLogin", isValid);
	}

	public void OnRoleCreate(string roleName){
		SetSDKValue ("Game_Server_Id", DisplayMap.mServerId);
		SetSDKValue ("Game_Server_Name", DisplayMap.mServerName);
		SetSDKValue ("Game_Role_Name", roleName);
		CallSDKFun("AF_OnRoleCreate");
	}

	public void OnGameMoneyChange(System.Object obj){
		SetSDKValue ("Game_Role_Money", Global.mInterClient.mMainCharacter.mVCoin.ToString());
	}
	
	public void OnEnterGame(){
		SetupGameMiniData ();
		CallSDKFun("AF_OnEnterGame");
	}
	/// <summary>
	/// Writes a snapshot of the server and role values for the SDK. The VIP level is "1" when
	/// VIPTIME is positive and "0" otherwise.
	/// </summary>
	void SetupGameMiniData(){
		SetSDKValue ("Game_Server_Id", DisplayMap.mServerId);
		SetSDKValue ("Game_Server_Name", DisplayMap.mServerName);
		
		SetSDKValue ("Game_Role_Name", ((InterMsg.InterGhost)Global.mInterClient.mMainCharacter).mName);
		SetSDKValue ("Game_Role_Level", ((InterMsg.InterGhost)Global.mInterClient.mMainCharacter).mLevel.ToString());
		
		SetSDKValue ("Game_Role_Guild_Name", ((InterMsg.InterGhost)Global.mInterClient.mMainCharacter).mGuildName);
		
		//vip
		SetSDKValue ("Game_Role_Vip_Level", UIMsgReceive.VIPTIME > 0 ? "1":"0");
		
		SetSDKValue ("Game_Role_Money", Global.mInterClient.mMainCharacter.mVCoin.ToString());
	}
	public void OnRoleLevelUp(){
		SetupGameMiniData ();
		CallSDKFun("AF_OnRoleLevelUp");
	}

	/// <summary>
	/// The coroutine is started by its string name so that StopCoroutine with the same name can
	/// cancel a pending retry when focus is lost.
	/// </summary>
	void OnApplicationFocus (bool isFocus){
		if (isFocus) {
			StartCoroutine("WaitAndTryLogin");
		} else {
			StopCoroutine("WaitAndTryLogin");
		}
	}
	
	/// <summary>
	/// After 3 seconds, with still no uid, it calls Login before the first successful login and
	/// SwitchAccount after it.
	/// </summary>
	IEnumerator WaitAndTryLogin (){
		yield return WaitTryLoginTime;
		
		if (string.IsNullOrEmpty (uid)) {
			if(isFirstLogin){
				Login();
			}else{
				SwitchAccount();
			}
		}
	}
	
	
	
	/// <summary>
	/// args are passed to the static Java method as one object array.
	/// </summary>
	static void CallSDKFun(string method, params object [] args){
		using (AndroidJavaClass jc = new AndroidJavaClass (AF_SDK_CLASS)) {
			jc.CallStatic(method, args);
		}
	}
	
	static T GetFromSDK<T>(string method, params object [] args){
		using (AndroidJavaClass jc = new AndroidJavaClass (AF_SDK_CLASS)) {
			return jc.CallStatic<T>(method, args);
		}
	}
	
	
	public static void SetSDKValue(string key, string value){
		CallSDKFun ("globalSetValue", key, value);
	}
	
	/// <summary>
	/// Every SDK value, such as URLs, channel or charge data, is read through globalGetValue by
	/// key.
	/// </summary>
	public static string GetSDKValue(string key){
		return GetFromSDK<string>("globalGetValue", key);
	}

}
