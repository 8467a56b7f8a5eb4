/*
 * Handles the two buttons of the SDK login panel: login goes to the Recieve on AF_Recieve when
 * that object exists, and close sends LOGINPANEL_SWITCH_ACCOUNT straight to the UI receiver's
 * uiToui.
 */
using UnityEngine;

/// <summary>
/// 爱风 SDK 登录界面: 点登录交给 SDK (Recieve.Login), 关闭按钮发 CLOSEAIFENGLOGIN 关掉它
/// </summary>
public class aifengloginPanel : MonoBehaviour
{
    public UIMsgReceive _UIMsgReceive;

    void Login_Click()
    {
        Global.OpenCloseSound();
        GameObject af = GameObject.Find("AF_Recieve");
        if (af != null)
        {
            af.GetComponent<Recieve>().Login();
        }
    }

    void Close_Click()
    {
        Global.OpenCloseSound();
        GarteRel.Msgparam msg = new GarteRel.Msgparam();
        msg.msgType = (int)UIMessage.LOGINPANEL_SWITCH_ACCOUNT;
        _UIMsgReceive.uiToui(msg);
    }
}
