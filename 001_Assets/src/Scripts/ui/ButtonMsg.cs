/*
 * Sends functionName to target on click, press down or press up, whichever trigger selects. Msg is
 * passed as the argument unless it is null, in which case the message goes without one.
 */
using UnityEngine;

public class ButtonMsg : MonoBehaviour {
    public GameObject target;
    public string functionName;
    public enum Trigger
    {
        OnClick, OnPressUp, OnPressDown
    }
    public string Msg;
    public Trigger trigger = Trigger.OnClick;

    void OnClick()
    {
        if (trigger == Trigger.OnClick)
            SendMsg();
    }
    void OnPress(bool isDown)
    {
        if (isDown)
        {
            if (trigger == Trigger.OnPressDown)
            {
                SendMsg();
            }
        }
        else
            if (trigger == Trigger.OnPressUp)
            {
                SendMsg();
            }
    }
    void SendMsg()
    {
        if (Msg != null)
        {
            target.SendMessage(functionName, Msg);
        }
        else
        {
            target.SendMessage(functionName);
        }
    }
}
