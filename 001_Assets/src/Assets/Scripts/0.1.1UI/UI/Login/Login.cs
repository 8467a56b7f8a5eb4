/*
 * Drives the login screen. It shows the current server, copies that server's connection values
 * into Global, DisplayMap and LoginController, and starts entering the game. Init takes a given
 * server, else the one LoginController remembers, else requests the list through FindServerInfo
 * and lets DealServerListResponse pick one and call Init again. FindServerInfo posts a form with
 * channel, uid, SDK extra and version to getjson.php on the best host, and hands the bytes to a
 * callback. A false return from that callback, like a network error, is reported through
 * errorProcess.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

/// <summary>
/// 登录界面 (UIMsgReceive.loginPanel): 显示当前服务器, 进入游戏, 选择服务器, 切换账号.
/// 服务器列表从 getjson.php (func=getServerList) 取得, 选服界面 (SelectServer) 也借它来取.
/// </summary>
public class Login : MonoBehaviour
{
    public UILabel mServerName;         // 当前服务器名
    public UILabel mServerState;        // 当前服务器状态
    public GameObject mTeXiao;          // 点击进入后的特效, 连接失败时关闭
    public BoxCollider mEnterCollider;  // 进入游戏按钮

    /// <summary>
    /// area_id of the current server, saved to PlayerPrefs when entering the game.
    /// </summary>
    private string mAreaID = string.Empty;
    private UIMsgReceive _uiMsgRec;
    private Recieve m_Recieve;
    /// <summary>
    /// Set by the first Init, so Start won't replace a server that was passed to Init before Start
    /// ran.
    /// </summary>
    private bool mInited;

    void Start()
    {
        // Cached here; Init fetches it again itself if it is called before Start.
        _uiMsgRec = Global.mUIReceive.GetComponent<UIMsgReceive>();
        CloseTeXiao();
        if (!mInited)
        {
            Init(null);
        }
    }

    /// <summary>
    /// 设置当前服务器. data 为 null 时用 LoginController 记着的服务器, 没有就取服务器列表, 选上次进的服务器
    /// </summary>
    public void Init(ServerData data)
    {
        mInited = true;
        if (_uiMsgRec == null)
        {
            _uiMsgRec = Global.mUIReceive.GetComponent<UIMsgReceive>();
        }
        if (data == null)
        {
            data = _uiMsgRec._LoginController.mServerData;
        }
        // A server without an id counts as none: the labels are blanked and the list is requested,
        // and the success path calls Init again with a chosen server.
        if (data == null || string.IsNullOrEmpty(data.id))
        {
            mServerName.text = string.Empty;
            mServerState.text = string.Empty;
            StartCoroutine(FindServerInfo("getServerList", null, DealServerListResponse, null));
            return;
        }

        mAreaID = data.area_id;
        mServerName.text = data.name;
        mServerState.text = StateHander(data.state);

        //更新全局数据 (与 SelectServer.ChangeServer 相同)
        Global.server = data.server;
        Global.serverIP = data.ip;
        // When the port doesn't parse, TryParse leaves Global.serverPort at 0.
        int.TryParse(data.port, out Global.serverPort);
        // The chained assignment gives both MAINURL and Global.serverRes the server's res value.
        GarteRel.StaticData.MAINURL = Global.serverRes = data.res;
        DisplayMap.mServerId = data.id;
        DisplayMap.mServerName = data.name;
        DisplayMap.mGameArea = data.gamearea;
        _uiMsgRec._LoginController.mServerID = data.id;
        _uiMsgRec._LoginController.mServerData = data;
    }

    /// <summary>
    /// 向 getjson.php 请求 func 的数据. callback(成功与否, 数据) 处理回应, 返回 false 为数据无法读取;
    /// errorProcess: -1 读取数据失败, -2 连接失败
    /// </summary>
    public IEnumerator FindServerInfo(string func, object param, Func<bool, byte[], bool> callback, Action<int> errorProcess)
    {
        string channel = string.Empty;
        string uid = string.Empty;
        // The SDK receiver is looked up once and cached; without it, channel and uid are sent
        // empty.
        if (m_Recieve == null)
        {
            GameObject af = GameObject.Find("AF_Recieve");
            if (af != null)
            {
                m_Recieve = af.GetComponent<Recieve>();
            }
        }
        if (m_Recieve != null)
        {
            channel = m_Recieve.getChannel();
            uid = m_Recieve.uid;
        }
        string operating = string.Empty;
        string platform = string.Empty;
        if (!string.IsNullOrEmpty(channel))
        {
            // The channel is split on '_': "a_b" sends operating a and platform b, and a channel
            // with no '_' leaves both empty.
            string[] channelData = channel.Split('_');
            if (channelData.Length > 1)
            {
                operating = channelData[0];
                platform = channelData[1];
            }
        }

        WWWForm form = new WWWForm();
        form.AddField("func", func);
        form.AddField("operating", operating);
        form.AddField("platform", platform);
        form.AddField("uid", uid);
        // Null SDK values are sent as empty strings.
        form.AddField("extra", Recieve.GetSDKValue("SDK_LOGIN_EXTRA") ?? string.Empty);
        form.AddField("version", SDKApi.getVersion() ?? string.Empty);
        // Extra fields are added only when param is a Dictionary<string, string>; any other param
        // type is ignored.
        Dictionary<string, string> fields = param as Dictionary<string, string>;
        if (fields != null)
        {
            foreach (KeyValuePair<string, string> kv in fields)
            {
                form.AddField(kv.Key, kv.Value);
            }
        }

        //与公告同一个地址 (LoginController.PostBullentinData), 地址已带端口时不再加 83
        string host = Global.GetBestIP();
        // A host without ':' gets port 83 appended; a host that already has a port is used as is.
        if (host.IndexOf(':') < 0)
        {
            host += ":83";
        }
        WWW getData = new WWW("http://" + host + "/server/getjson.php", form);
        yield return getData;

        // A transport error ends the request here with -2, and the callback is not called.
        if (!string.IsNullOrEmpty(getData.error))
        {
            Debug.Log("!!! FindServerInfo " + func + " error = " + getData.error);
            if (errorProcess != null)
            {
                errorProcess(-2);
            }
            yield break;
        }

        byte[] bytes = getData.bytes;
        // An empty body still reaches the callback, with response false, instead of counting as an
        // error.
        bool response = bytes != null && bytes.Length > 0;
        // A missing callback counts as not handled, so errorProcess gets -1.
        bool dealt = callback != null && callback(response, bytes);
        if (!dealt && errorProcess != null)
        {
            errorProcess(-1);
        }
    }

    /// <summary>
    /// 服务器列表: JSON 数组, 每项是一个服务器, 键为 ServerData 的字段名 (id, name, gamearea, state, server, ip,
    /// port, res, area_id, serverhost, playerstate, recommend), 值为字符串 (数字也可). 无法读取时返回 null
    /// </summary>
    public static List<ServerData> ParseServerList(byte[] bytes)
    {
        if (bytes == null || bytes.Length == 0)
        {
            return null;
        }
        // Surrounding whitespace and a leading byte order mark are stripped; a body that is just
        // the literal null counts as no list.
        string text = System.Text.Encoding.UTF8.GetString(bytes).Trim().TrimStart('\uFEFF');
        if (string.IsNullOrEmpty(text) || text == "null")
        {
            return null;
        }
        // Any parse failure is logged and returns null, the same as unreadable input.
        try
        {
            JsonData jsons = JsonMapper.ToObject(text);
            if (jsons == null || !jsons.IsArray)
            {
                return null;
            }
            List<ServerData> list = new List<ServerData>();
            for (int i = 0; i < jsons.Count; i++)
            {
                JsonData json = jsons[i];
                // Items that aren't objects are skipped and entries with an empty id are dropped,
                // so an array of only such items gives an empty list, not null.
                if (json == null || !json.IsObject)
                {
                    continue;
                }
                ServerData data = new ServerData();
                data.id = Field(json, "id");
                data.name = Field(json, "name");
                data.gamearea = Field(json, "gamearea");
                data.state = Field(json, "state");
                data.server = Field(json, "server");
                data.ip = Field(json, "ip");
                data.port = Field(json, "port");
                data.res = Field(json, "res");
                data.area_id = Field(json, "area_id");
                data.serverhost = Field(json, "serverhost");
                data.playerstate = Field(json, "playerstate");
                data.recommend = Field(json, "recommend");
                if (!string.IsNullOrEmpty(data.id))
                {
                    list.Add(data);
                }
            }
            return list;
        }
        catch (Exception e)
        {
            Debug.Log("!!! ParseServerList: " + e.Message);
            return null;
        }
    }

    static string Field(JsonData json, string key)
    {
        // A missing or null key reads as an empty string; other values go through ToString, so a
        // numeric port arrives as its digits.
        if (!LoginController.JsonDataContainsKey(json, key) || json[key] == null)
        {
            return string.Empty;
        }
        return json[key].ToString();
    }

    /// <summary>
    /// 登录界面自己取到的服务器列表: 选上次进的服务器, 没有就选推荐的, 再没有就选第一个
    /// </summary>
    private bool DealServerListResponse(bool response, byte[] bytes)
    {
        // Returning false makes FindServerInfo report -1.
        if (!response)
        {
            return false;
        }
        List<ServerData> list = ParseServerList(bytes);
        if (list == null)
        {
            return false;
        }
        // An empty list counts as handled: no -1 is reported and the labels stay blank.
        if (list.Count == 0)
        {
            return true;
        }
        // Choice order: last entered server id, then the first server whose recommend is neither
        // empty nor "0", then the first listed. With ids 1, 2, 3, recommend "0", "1", "" and no
        // saved id, server 2 is chosen.
        string lastId = PlayerPrefs.GetString("server_id");
        ServerData chosen = list.Find(s => s.id == lastId);
        if (chosen == null)
        {
            chosen = list.Find(s => !string.IsNullOrEmpty(s.recommend) && s.recommend != "0");
        }
        if (chosen == null)
        {
            chosen = list[0];
        }
        // The chosen server has an id, so Init sets the display and globals and does not request
        // the list again.
        Init(chosen);
        return true;
    }

    /// <summary>
    /// 进入游戏: 连接当前服务器 (连接成功后 LoginController.Connect 做验证)
    /// </summary>
    void EnterGame_Click()
    {
        Global.OpenCloseSound();
        // Without a current server or IP, the click opens server selection instead.
        if (string.IsNullOrEmpty(DisplayMap.mServerId) || string.IsNullOrEmpty(Global.serverIP))
        {
            SelectServer_Click();
            return;
        }
        // Saved so the next list response preselects this server.
        PlayerPrefs.SetString("server_id", DisplayMap.mServerId);
        PlayerPrefs.SetString("area_id", mAreaID);
        // The effect shows and the button stays disabled until CloseTeXiao enables it again.
        mTeXiao.SetActive(true);
        mEnterCollider.enabled = false;
        _uiMsgRec._LoginController.EnterGame();
    }

    /// <summary>
    /// 打开选服界面
    /// </summary>
    void SelectServer_Click()
    {
        Global.OpenCloseSound();
        GarteRel.Msgparam info = new GarteRel.Msgparam();
        // Its value is UIMessage.SELECTSERVERPANEL_OPEN, handled by the uiToui of the UI receiver.
        info.msgType = (int)GarteRel.MsgTYPE.MsgTYPE_NET_LIST_ARE_S;
        Global.mUIReceive.SendMessage("uiToui", info);
    }

    /// <summary>
    /// 切换账号 (SDK 重新登录)
    /// </summary>
    void SwitchAccount_Click()
    {
        Global.OpenCloseSound();
        GameObject.Find("AF_Recieve").GetComponent<Recieve>().SwitchAccount();
    }

    /// <summary>
    /// 关闭进入游戏的特效, 可以再点进入
    /// </summary>
    public void CloseTeXiao()
    {
        mTeXiao.SetActive(false);
        mEnterCollider.enabled = true;
    }

    //服务器状态转义 (与 ServerName 相同)
    private string StateHander(string desp)
    {
        if (!string.IsNullOrEmpty(desp))
        {
            // HTML font tags become NGUI colour markup: <font color='#ff0000'>Busy</font> becomes
            // [ff0000]Busy[-]. Null or empty text is returned unchanged.
            desp = desp.Replace("<font color='#", "[");
            desp = desp.Replace("<font color=\"#", "[");
            desp = desp.Replace("'>", "]");
            desp = desp.Replace("\">", "]");
            desp = desp.Replace("</font>", "[-]");
        }
        return desp;
    }
}
