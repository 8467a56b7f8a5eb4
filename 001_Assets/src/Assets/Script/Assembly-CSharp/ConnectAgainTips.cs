/*
 * Loads the login loading texture into a background and scales a black backdrop so it spans the UI
 * receiver's four anchors.
 */
using UnityEngine;

public class ConnectAgainTips : MonoBehaviour
{
	public UITexture mLoadBg;
	public GameObject BlackBG;
	public UIMsgReceive _uiMsgRec;
	private void Start()
	{
		mLoadBg.mainTexture = Global.TextAssetToTexture("Login/LoginLoading");
		_uiMsgRec = Global.mUIReceive.GetComponent<UIMsgReceive>();
		// Scale comes from the anchor distances. For example, a right anchor at 640 and a left
		// anchor at -640 give a width of 1280.
		BlackBG.transform.localScale = new Vector3(
				_uiMsgRec.rightAnchor.transform.localPosition.x - _uiMsgRec.leftAnchor.transform.localPosition.x,
				_uiMsgRec.TopAnchor.transform.localPosition.y - _uiMsgRec.DownAnchor.transform.localPosition.y,
				1);
	}
}
