using UnityEngine;

public class GamePanelOut : MonoBehaviour
{
    public UIMsgReceive _UIMSG;
    public PanelName OutTarget = GamePanelOut.PanelName.QUITOTHERPANEL;
    public string quitMsgParam = string.Empty;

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

    private void OnClick()
    {
        GarteRel.Msgparam param = new GarteRel.Msgparam();
        switch (OutTarget)
        {
            case GamePanelOut.PanelName.QUITSHENQIPANEL:
                param.msgType = 13585;
                break;
            case GamePanelOut.PanelName.QUIT7DAYPANEL:
                param.msgType = 13571;
                break;
            case GamePanelOut.PanelName.QUITFULIPANEL:
                param.msgType = 13577;
                break;
            case GamePanelOut.PanelName.CLOSEBONUS:
                param.msgType = 4162;
                break;
            case GamePanelOut.PanelName.CLOSEBONUSDEPOT:
                param.msgType = 4164;
                break;
            case GamePanelOut.PanelName.CLOSEBONUSITEM:
                param.msgType = 1043;
                break;
            case GamePanelOut.PanelName.QUITKAIFU:
                param.msgType = 14337;
                break;
            case GamePanelOut.PanelName.QUITTESEWANFAPANEL:
                param.msgType = 4168;
                break;
            case GamePanelOut.PanelName.QUITBOSSPANEL:
                param.msgType = 4176;
                break;
            case GamePanelOut.PanelName.QUITJIJINPANEL:
                param.msgType = 13600;
                break;
            case GamePanelOut.PanelName.QUITKFYLPANEL:
                param.msgType = 4105;
                break;
            case GamePanelOut.PanelName.QUITSHOUCHONGPANEL:
                param.msgType = 13588;
                break;
            case GamePanelOut.PanelName.QUITZJJNPANEL:
                param.msgType = 4115;
                break;
            case GamePanelOut.PanelName.QUITQWFWPANEL:
                param.msgType = 4113;
                break;
            case GamePanelOut.PanelName.QUITZZHYPANEL:
                param.msgType = 4119;
                break;
            case GamePanelOut.PanelName.QUITZGBQPANEL:
                param.msgType = 4121;
                break;
            case GamePanelOut.PanelName.QUITQHLBPANEL:
                param.msgType = 4117;
                break;
            case GamePanelOut.PanelName.QUITCHAOZHIPANEL:
                param.msgType = 13590;
                break;
            case GamePanelOut.PanelName.QUITRECHARGEACTIVITY:
                param.msgType = 14849;
                break;
            case GamePanelOut.PanelName.QUITEVERYDAYPANEL:
                param.msgType = 13573;
                break;
            case GamePanelOut.PanelName.QUITJYPANEL:
                param.msgType = 13602;
                break;
            case GamePanelOut.PanelName.QUITMOUNT:
                param.msgType = 15361;
                break;
            case GamePanelOut.PanelName.QUITVIP:
                param.msgType = 5889;
                break;
            case GamePanelOut.PanelName.QUITNEWRICHANG:
                param.msgType = 13592;
                break;
            case GamePanelOut.PanelName.QUITSIHUO:
                param.msgType = 13604;
                break;
            case GamePanelOut.PanelName.QUITCZJL:
                param.msgType = 15617;
                break;
            case GamePanelOut.PanelName.QUITOTHEREQUIP:
                param.msgType = 3844;
                if (!string.IsNullOrEmpty(quitMsgParam))
                {
                    param.param = quitMsgParam;
                }
                if (_UIMSG.hdtsPanel != null)
                    _UIMSG.SetDepth(_UIMSG.hdtsPanel, 80, 1);
                break;
            case GamePanelOut.PanelName.QUITEMAILPANEL:
                param.msgType = 14593;
                break;
            case GamePanelOut.PanelName.QUITIMPERIALHEGEMONYPANEL:
                param.msgType = 16897;
                break;
            case GamePanelOut.PanelName.QUITLIVENESSPANEL:
                param.msgType = 13569;
                break;
            case GamePanelOut.PanelName.QUITEIGHTDIAGRAMSPANEL:
                param.msgType = 16641;
                break;
            case GamePanelOut.PanelName.QUITOFFLINEPANEL:
                param.msgType = 15105;
                break;
            case GamePanelOut.PanelName.QUITJYLPANEL:
                param.msgType = 17665;
                break;
            case GamePanelOut.PanelName.QUITOTHERPANEL:
                _UIMSG.PanelOut(true);
                break;
        }
        Global.mUIReceive.SendMessage("uiToui", param);
    }
}
