/*
 * A popup that opens with VIP shown and Tips hidden; Init picks which of two labels is visible.
 * BuyVIP and BuyYuanbao each post a Msgparam with their own msgType to Global.mUIReceive through
 * "uiToui" and destroy the popup. Cancel only plays the sound and destroys it.
 */
using UnityEngine;

public class BuyVIPPanel : MonoBehaviour {

    public GameObject VIP;
    public GameObject Tips;

    public UILabel mFeiXieLabel;
    public UILabel mBiaoQingLabel;
    // Use this for initialization
    void Start()
    {
        VIP.SetActive(true);
        Tips.SetActive(false);
    }
    public void Init(int state)
    {
        // Only states 0 and 1 change the labels; any other state leaves both as they were.
        if (state == 0)
        {
            mFeiXieLabel.gameObject.SetActive(true); ;
            mBiaoQingLabel.gameObject.SetActive(false);
        }
        if (state == 1)
        {
            mFeiXieLabel.gameObject.SetActive(false); ;
            mBiaoQingLabel.gameObject.SetActive(true);
        }
    }
    void BuyVIP()
    {
        GarteRel.Msgparam param = new GarteRel.Msgparam();
        param.msgType = 5888;
        Global.mUIReceive.SendMessage("uiToui", param);
        Destroy(this.gameObject);
    }

    void Cancel()
    {
        Global.OpenCloseSound();
        Destroy(this.gameObject);
    }

    void BuyYuanbao()
    {
        Global.OpenCloseSound();
        VIP.SetActive(true);
        Tips.SetActive(false);
        GarteRel.Msgparam param = new GarteRel.Msgparam();
        param.msgType = 5890;
        Global.mUIReceive.SendMessage("uiToui", param);
        Destroy(this.gameObject);
    }
}
