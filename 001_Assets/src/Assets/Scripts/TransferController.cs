/*
 * Handles clicks on the transfer panel. The clicked object's name, up to the first '_', picks a
 * destination code, and DisplayMap.mTransferState adds a "talk_" or "itemtalk_" prefix, giving an
 * "event:" link that XmlDataParse.ParseLinkText handles. Most destinations play the fly effect
 * first. A handled click, like CloseUI, then sends QUITTRANSFERPANEL through Global.mUIReceive's
 * "uiToui" message to close the panel. Start must run before any click, because it caches the
 * XmlDataParse from the object named "Game".
 */
using UnityEngine;
using InterMsg;
using GarteRel;
using System.Xml.XPath;

public class TransferController : MonoBehaviour {

    /// <summary>
    /// Null until Start has run.
    /// </summary>
    XmlDataParse _xmlDataParse;
	// Use this for initialization
	void Start () {
        _xmlDataParse = GameObject.Find("Game").GetComponent<XmlDataParse>();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
    public void ClickToFly(GameObject sender)
    {
        if (sender != null)
        {
            // A name such as "3_btn" splits into "3" and "btn"; only the first part picks the
            // destination.
            string[] parameter = sender.name.Split('_');
            // A name without '_' gives a single part, so the click is ignored and the panel stays
            // open.
            if (parameter.Length > 1)
            {
                string id = "event:";
                // A state other than 0 or 1 adds no prefix, so the destination code follows
                // "event:" directly.
                if (DisplayMap.mTransferState == 0)
                {
                    id += "talk_";
                }
                else if (DisplayMap.mTransferState == 1)
                {
                    id += "itemtalk_"; 
                }
                // For example, state 1 and a button named "3_x" give "event:itemtalk_bjxd". Cases
                // 12, 13, 14 and 16 skip the fly effect. A code with no case, such as 4 or 18,
                // appends nothing, but the link is still parsed below.
                switch (parameter[0])
                {
                    case "0":
                        _xmlDataParse.PlayFlyEffect();
                        id += "xhc";
                        break;
                    case "1":
                        _xmlDataParse.PlayFlyEffect();
                        id += "bqwc";
                        break;
                    case "2":
                        _xmlDataParse.PlayFlyEffect();
                        id += "tc";
                        break;
                    case "3":
                        _xmlDataParse.PlayFlyEffect();
                        id += "bjxd";
                        break;
                    case "5":
                        _xmlDataParse.PlayFlyEffect();
                        id += "swsm";
                        break;
                    case "6":
                        _xmlDataParse.PlayFlyEffect();
                        id += "fqkd";
                        break;
                    case "7":
                        _xmlDataParse.PlayFlyEffect();
                        id += "smsd";
                        break;
                    case "8":
                        _xmlDataParse.PlayFlyEffect();
                        id += "wmsy";
                        break;
                    case "9":
                        _xmlDataParse.PlayFlyEffect();
                        id += "wgdyc";
                        break;
                    case "10":
                        _xmlDataParse.PlayFlyEffect();
                        id += "digong1";
                        break;
                    case "11":
                        _xmlDataParse.PlayFlyEffect();
                        id += "dongxue1";
                        break;
                    case "12":
                        id += "boss";
                        break;
                    case "13":
                        id += "bsmz";
                        break;
                    case "14":
                        id += "qhsj";
                        break;
                    case "15":
                        _xmlDataParse.PlayFlyEffect();
                        id += "sc";
                        break;
                    case "16":
                        id += "zzgj";
                        break;
                    case "17":
                        _xmlDataParse.PlayFlyEffect();
                        id += "dyry";
                        break;
                    case "19":
                        _xmlDataParse.PlayFlyEffect();
                        id += "dg";
                        break;
                }
                // Runs for every split name, whether or not a case matched.
                _xmlDataParse.ParseLinkText(id, string.Empty, false, 0);
                Msgparam param = new Msgparam();
                param.msgType = UIMsgType.QUITTRANSFERPANEL;
                // The panel is closed only after the link has been passed on.
                Global.mUIReceive.SendMessage("uiToui", param);
            }
        }
        
        
    }
    /// <summary>
    /// Closes the panel with the same message, without parsing any link.
    /// </summary>
    public void CloseUI()
    {
        Msgparam param = new Msgparam();
        param.msgType = UIMsgType.QUITTRANSFERPANEL;
        Global.mUIReceive.SendMessage("uiToui", param);
    }
    public void PlaySound()
    {
        Global.OpenCloseSound();
    }
}
