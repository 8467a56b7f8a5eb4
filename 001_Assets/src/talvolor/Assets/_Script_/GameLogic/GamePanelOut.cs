/*
 * Close-button behaviour for many panels. The panel to close is chosen in the Inspector through
 * OutTarget. On click, the matching UIMsgType is put into a GarteRel.Msgparam and sent by
 * SendMessage as "uiToui" to Global.mUIReceive. Each PanelName member has its own case.
 * QUITOTHERPANEL also calls PanelOut(true) on the _UIMSG reference directly, and QUITOTHEREQUIP
 * also passes quitMsgParam and adjusts a panel's depth.
 */
using UnityEngine;

public class GamePanelOut : MonoBehaviour
{
    public UIMsgReceive _UIMSG;
    /// <summary>
    /// Defaults to the generic case, which closes through PanelOut instead of setting a specific
    /// message type.
    /// </summary>
    public PanelName OutTarget = GamePanelOut.PanelName.QUITOTHERPANEL;
    /// <summary>
    /// Read only for QUITOTHEREQUIP; an empty value leaves the message parameter unset.
    /// </summary>
    public string quitMsgParam = string.Empty;

    /// <summary>
    /// Unity stores enum fields by their numeric value. Inserting or reordering members here
    /// therefore shifts the target of every button already set up in the Inspector, so new members
    /// belong at the end.
    /// </summary>
    public enum PanelName
    {
        QUITSHOUCHONGPANEL,
        QUITKFYLPANEL,
        QUITZJJNPANEL,
        QUITQWFWPANEL,
        QUITZZHYPANEL,
        QUITZGBQPANEL,
        QUITQHLBPANEL,
        QUITEMAILPANEL,
        QUITCHAOZHIPANEL,
        QUITSHENQIPANEL,
        QUIT7DAYPANEL,
        QUITFULIPANEL,
        CLOSEBONUS,
        CLOSEBONUSDEPOT,
        CLOSEBONUSITEM,
        QUITKAIFU,
        QUITTESEWANFAPANEL,
        QUITBOSSPANEL,
        QUITJIJINPANEL,
        QUITRECHARGEACTIVITY,
        QUITEVERYDAYPANEL,
        QUITJYPANEL,
		QUITMOUNT,
		QUITVIP,
        QUITNEWRICHANG,
        QUITSIHUO,
        QUITCZJL,
        QUITOTHEREQUIP,
        QUITIMPERIALHEGEMONYPANEL,
        QUITLIVENESSPANEL,
        QUITEIGHTDIAGRAMSPANEL,
        QUITOFFLINEPANEL,
        QUITOTHERPANEL,
        QUITJYLPANEL,
    }

    /// <summary>
    /// NGUI delivers OnClick to this component when its collider is clicked. The Msgparam is built
    /// fresh on each click, so no field carries over from an earlier close.
    /// </summary>
    private void OnClick()
    {
        GarteRel.Msgparam param = new GarteRel.Msgparam();
        // Most cases pass the same name through, but several map to differently named types:
        // CLOSEBONUSITEM sends QUITBONUSITEM, QUITVIP sends CLOSEVIPPANEL, QUITSIHUO sends
        // QUITSIHUOPANEL and QUITOFFLINEPANEL sends QUITOFFLINE.
        switch (OutTarget)
        {
            case GamePanelOut.PanelName.QUITSHENQIPANEL:
                param.msgType = UIMsgType.QUITSHENQIPANEL;
                break;
            case GamePanelOut.PanelName.QUIT7DAYPANEL:
                param.msgType = UIMsgType.QUIT7DAYPANEL;
                break;
            case GamePanelOut.PanelName.QUITFULIPANEL:
                param.msgType = UIMsgType.QUITFULIPANEL;
                break;
            case GamePanelOut.PanelName.CLOSEBONUS:
                param.msgType = UIMsgType.CLOSEBONUS;
                break;
            case GamePanelOut.PanelName.CLOSEBONUSDEPOT:
                param.msgType = UIMsgType.CLOSEBONUSDEPOT;
                break;
            case GamePanelOut.PanelName.CLOSEBONUSITEM:
                param.msgType = UIMsgType.QUITBONUSITEM;
                break;
            case GamePanelOut.PanelName.QUITKAIFU:
                param.msgType = UIMsgType.QUITKAIFU;
                break;
            case GamePanelOut.PanelName.QUITTESEWANFAPANEL:
                param.msgType = UIMsgType.QUITTESEWANFAPANEL;
                break;
            case GamePanelOut.PanelName.QUITBOSSPANEL:
                param.msgType = UIMsgType.QUITBOSSPANEL;
                break;
            case GamePanelOut.PanelName.QUITJIJINPANEL:
                param.msgType = UIMsgType.QUITJIJINPANEL;
                break;
            case GamePanelOut.PanelName.QUITKFYLPANEL:
                param.msgType = UIMsgType.QUITKFYLPANEL;
                break;
            case GamePanelOut.PanelName.QUITSHOUCHONGPANEL:
                param.msgType = UIMsgType.QUITSHOUCHONGPANEL;
                break;
            case GamePanelOut.PanelName.QUITZJJNPANEL:
                param.msgType = UIMsgType.QUITZJJNPANEL;
                break;
            case GamePanelOut.PanelName.QUITQWFWPANEL:
                param.msgType = UIMsgType.QUITQWFWPANEL;
                break;
            case GamePanelOut.PanelName.QUITZZHYPANEL:
                param.msgType = UIMsgType.QUITZZHYPANEL;
                break;
            case GamePanelOut.PanelName.QUITZGBQPANEL:
                param.msgType = UIMsgType.QUITZGBQPANEL;
                break;
            case GamePanelOut.PanelName.QUITQHLBPANEL:
                param.msgType = UIMsgType.QUITQHLBPANEL;
                break;
            case GamePanelOut.PanelName.QUITCHAOZHIPANEL:
                param.msgType = UIMsgType.QUITCHAOZHIPANEL;
                break;
            case GamePanelOut.PanelName.QUITRECHARGEACTIVITY:
                param.msgType = UIMsgType.QUITRECHARGEACTIVITY;
                break;
            case GamePanelOut.PanelName.QUITEVERYDAYPANEL:
                param.msgType = UIMsgType.QUITEVERYDAYPANEL;
                break;
            case GamePanelOut.PanelName.QUITJYPANEL:
                param.msgType = UIMsgType.QUITJYPANEL;
                break;
            case GamePanelOut.PanelName.QUITMOUNT:
                param.msgType = UIMsgType.QUITMOUNT;
                break;
            case GamePanelOut.PanelName.QUITVIP:
                param.msgType = UIMsgType.CLOSEVIPPANEL;
                break;
            case GamePanelOut.PanelName.QUITNEWRICHANG:
                param.msgType = UIMsgType.QUITNEWRICHANG;
                break;
            case GamePanelOut.PanelName.QUITSIHUO:
                param.msgType = UIMsgType.QUITSIHUOPANEL;
                break;
            case GamePanelOut.PanelName.QUITCZJL:
                param.msgType = UIMsgType.QUITCZJL;
                break;
            case GamePanelOut.PanelName.QUITOTHEREQUIP:
                param.msgType = UIMsgType.QUIT_OTHER_EQUIP;
                if (!string.IsNullOrEmpty(quitMsgParam))
                {
                    param.param = quitMsgParam;
                }
                // When hdtsPanel exists, its depth is set through SetDepth with 80 and 1 as part
                // of closing the equipment view.
                if (_UIMSG.hdtsPanel != null)
                    _UIMSG.SetDepth(_UIMSG.hdtsPanel, 80, 1);
                break;
            case GamePanelOut.PanelName.QUITEMAILPANEL:
                param.msgType = UIMsgType.QUITEMAILPANEL;
                break;
            case GamePanelOut.PanelName.QUITIMPERIALHEGEMONYPANEL:
                param.msgType = UIMsgType.QUIT_IMPERIALHEGEMONY_PANEL;
                break;
            case GamePanelOut.PanelName.QUITLIVENESSPANEL:
                param.msgType = UIMsgType.QUITLIVENESSPANEL;
                break;
            case GamePanelOut.PanelName.QUITEIGHTDIAGRAMSPANEL:
                param.msgType = UIMsgType.QUIT_EIGHTDIAGRAMS_PANEL;
                break;
            case GamePanelOut.PanelName.QUITOFFLINEPANEL:
                param.msgType = UIMsgType.QUITOFFLINE;
                break;
            case GamePanelOut.PanelName.QUITJYLPANEL:
                param.msgType = UIMsgType.QUIT_JYLPANEL;
                break;
            case GamePanelOut.PanelName.QUITOTHERPANEL:
                // This case assigns no msgType, so the message sent below carries whatever value a
                // new Msgparam starts with.
                _UIMSG.PanelOut(true);
                break;
        }
        // The send happens for every case, including QUITOTHERPANEL after PanelOut has already
        // run.
        Global.mUIReceive.SendMessage("uiToui", param);
    }
}
