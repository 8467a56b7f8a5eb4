/*
 * Shows a full-screen instruction picture and, once it is tapped, fades it out and tells the UI
 * receiver to close it. Start stretches BlackBG over the area between the screen anchors, On_Click
 * starts the fade and blocks further clicks, and Update sends the quit message once alpha reaches
 * zero.
 */
using UnityEngine;

public class GameInstruction : MonoBehaviour {

    public UITexture BlackBG;
    public UITexture Tex;
	public BoxCollider ThisBox;
    private UIMsgReceive _uiMsgRce;
    private bool mIsQuit = false;
    void Start()
    {
        _uiMsgRce = Global.mUIReceive.GetComponent<UIMsgReceive>();
        BlackBG.width = (int)((_uiMsgRce.rightAnchor.transform.localPosition.x - _uiMsgRce.leftAnchor.transform.localPosition.x) * DisplayMap.UICameraSize);
        BlackBG.height = (int)((_uiMsgRce.TopAnchor.transform.localPosition.y - _uiMsgRce.DownAnchor.transform.localPosition.y) * DisplayMap.UICameraSize);
        
    }

	void Update () {
        if (mIsQuit)
        {
            // Alpha drops by 2 per second, so a fully opaque picture is gone in half a second.
            Tex.alpha -= Time.deltaTime *2;
            if (Tex.alpha <= 0)
            {
                mIsQuit = false;
                SendUIMsg();
            }
        }
	}

    public void On_Click()
    {
		mIsQuit = true;
		ThisBox.enabled = false;
    }

    private void SendUIMsg()
    {
        GarteRel.Msgparam mpara = new GarteRel.Msgparam();
        mpara.msgType = UIMsgType.QUITGAMEINST;
        Global.mUIReceive.SendMessage("uiToui", mpara);
    }

}
