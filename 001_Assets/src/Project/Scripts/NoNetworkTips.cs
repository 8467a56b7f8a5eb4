	/*
	 * Places a tips panel and a logo relative to a bottom-right anchor, downloads the logo image,
	 * and handles the connect and login buttons. Each handler first sends DESTROY_NOTICE through
	 * Global.mUIReceive. The connect handler then asks to connect if DisplayMap.mConnectState is
	 * CONNECT_SERVER; otherwise it clears auto-login, resets the state and sends ATTIREWEAR. The
	 * login handler sends ATTIREWEAR and switches account through the Recieve component found in
	 * Start.
	 */
	using UnityEngine;
using System.Collections;

public class NoNetworkTips : MonoBehaviour
{
	private const int DESTROY_NOTICE = 8193;
	private const int ASKCONNECT = 8196;
	private const int ATTIREWEAR = 5120;
	private const int CONNECT_SERVER = 5;
	private const int UNCONNECT = 0;

	public Transform mTips;
	
	public Transform RightDownAnchor;
	
	public UITexture mLogo;
	
	private Recieve m_Recieve;
	
	void Start ()
	{
		////logo
		mLogo.transform.parent.localPosition = new Vector3 (RightDownAnchor.localPosition.x - 240, RightDownAnchor.localPosition.y + 550, 0);
		
		// The tips panel sits 475 units left of and 145 units above the anchor.
		mTips.localPosition = new Vector3 (RightDownAnchor.localPosition.x - 475, RightDownAnchor.localPosition.y + 145, 0);

		// ClickToLogin relies on this lookup, so Start must run first. If no AF_Recieve object
		// exists, Find returns null and this line throws.
		m_Recieve = GameObject.Find ("AF_Recieve").GetComponent<Recieve> ();
		
		StartCoroutine ("DownLogo");
	}
	
	IEnumerator DownLogo ()
	{
		WWW www = new WWW (config.LOGO_PATH);
		
		yield return www;
		
		// On failure the error is only logged, and the logo keeps its current texture.
		if (www.error != null) {
			Debug.Log (www.error);
			
		} else {
			mLogo.mainTexture = Global.byte2texture (www.bytes);
			mLogo.MakePixelPerfect ();
		}
	}

	/****To connect the Internet****/
	void ClickToConnect ()
	{
		Global.OpenCloseSound();
		// The same param object is reused. Only msgType changes between the synchronous
		// SendMessage calls.
		GarteRel.Msgparam param = new GarteRel.Msgparam ();
		
		param.msgType = DESTROY_NOTICE;
		Global.mUIReceive.SendMessage ("uiToui", param);
		
		if (DisplayMap.mConnectState == CONNECT_SERVER) {
			param.msgType = ASKCONNECT;
			Global.mUIReceive.SendMessage ("uiToui", param);
		} else {
			DisplayMap.mIsAutoLogin = false;
			DisplayMap.mConnectState = UNCONNECT;
			
			param.msgType = ATTIREWEAR;
			Global.mUIReceive.SendMessage ("uiToui", param);
		}	
	}
	
	/****To Login****/
	void ClickToLogin ()
	{
		Global.OpenCloseSound();
		DisplayMap.mIsAutoLogin = false;
		GarteRel.Msgparam param = new GarteRel.Msgparam ();
		
		param.msgType = DESTROY_NOTICE;
		Global.mUIReceive.SendMessage ("uiToui", param);
		
		param.msgType = ATTIREWEAR;
		Global.mUIReceive.SendMessage ("uiToui", param);
		
		m_Recieve.SwitchAccount();
	}
}
