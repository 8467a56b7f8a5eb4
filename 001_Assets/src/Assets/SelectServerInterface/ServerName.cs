/*
 * Shows one server entry in the selection list: name, state text turned into NGUI colour markup, a
 * player marker and a recommend label. SelectServer.ChangeServer reads the ServerData this item
 * keeps when the item is clicked. Releasing a press on the item calls SelectServer.CheckItemPage,
 * so a drag that starts on an item still settles on a page. While the entry is recommended, Update
 * recolours its label every 0.35 seconds.
 */
using UnityEngine;

public class ServerName : MonoBehaviour {

    public UILabel mName;

    public UILabel mState;

    public UILabel mRecommend;

    public GameObject mPlayerState;

    public ServerData mServerData;

    public SelectServer mSelectServer;

    /// <summary>
    /// 是否为推荐服务器
    /// </summary>
    private bool IsRecommend = false;

    /// <summary>
    /// 推荐服务器颜色改变时间
    /// </summary>
    private float mTime = 0;

    /// <summary>
    /// 随机颜色值
    /// </summary>
    private int ColorRandom;

    /// <summary>
    /// 当前颜色
    /// </summary>
    private int CurColor;

	// Update is called once per frame
	void Update () {

        if (IsRecommend && mRecommend != null)
        {
            //获取过去时间
            mTime += Time.deltaTime / Time.timeScale;
            if (mTime > 0.35f)
            {
                //改变颜色
                mTime = 0;
                ChangeColor();
            }
        }
	}

    /// <summary>
    /// Keeps a reference to the given ServerData instead of building a new one. playerstate and
    /// recommend count as off when null, empty or "0".
    /// </summary>
    public void SetData(ServerData server, SelectServer selectserver )
    {
        if (mServerData != null)
        {
            //这里用来记录数据，方便换服务器发到主界面。
            mServerData = null;
        }

        mName.text = server.name;
        // The label goes through StringHander2, so <font color='#ff0000'>Full</font> shows as
        // [ff0000]Full[-].
        mState.text = StringHander2(server.state);

        mServerData = server;
        mSelectServer = selectserver;

        if (string.IsNullOrEmpty(server.playerstate) || server.playerstate == "0")
        {
            mPlayerState.SetActive(false);
        }
        else
        {
            mPlayerState.SetActive(true);
        }

        if (string.IsNullOrEmpty(server.recommend) || server.recommend == "0")
        {
            IsRecommend = false;
            if (mRecommend != null)
            {
                mRecommend.gameObject.SetActive(false);
            }
        }
        else
        {
            if (mRecommend != null)
            {
                mRecommend.gameObject.SetActive(true);
            }
            IsRecommend = true;
        }
    }

    //设置服务器信息
    public void SetData(string id,
                        string name,
                        string gamearea,
                        string state,
                        string server,
                        string ip,
                        string port,
                        string res,
                        string area_id,
                        string host,
                        string player_state,
                        string recommend,
                        SelectServer selectServer)
    {
        // Builds a fresh ServerData from the separate fields. The stored state uses StringHander's
        // conversion for double-quoted tags and <br>, while the label uses StringHander2.
        if (mServerData != null)
        {
            mServerData = null;
        }

        mName.text = name;
        mState.text = StringHander2(state);

        mServerData = new ServerData();
        mServerData.id = id;
        mServerData.name = name;
        mServerData.state = StringHander(state);
        mServerData.server = server;
        mServerData.ip = ip;
        mServerData.port = port;
        mServerData.res = res;
        mServerData.area_id = area_id;
        mServerData.gamearea = gamearea;
        mServerData.serverhost = host;
        mServerData.recommend = recommend;

        mSelectServer = selectServer;

        if (string.IsNullOrEmpty(player_state) || player_state == "0")
        {
            mPlayerState.SetActive(false);
        }
        else
        {
            mPlayerState.SetActive(true);
        }

        if (string.IsNullOrEmpty(recommend) || recommend == "0")
        {
            IsRecommend = false;
            if (mRecommend != null)
            {
                mRecommend.gameObject.SetActive(false);
            }

        }
        else
        {
            if (mRecommend != null)
            {
                mRecommend.gameObject.SetActive(true);
            }
            IsRecommend = true;

        }
    }

    /// <summary>
    /// 字符串处理---------服务器状态
    /// </summary>
    /// <param name="desp"></param>
    /// <returns></returns>
    private string StringHander2(string desp)
    {
        // Rewrites single-quoted font tags into NGUI colour markup, so <font
        // color='#00ff00'>New</font> becomes [00ff00]New[-]. Null or empty input is returned
        // unchanged.
        if (!string.IsNullOrEmpty(desp))
        {
            desp = desp.Replace("<font color='#", "[");
            desp = desp.Replace("'>", "]");
            desp = desp.Replace("</font>", "[-]");
        }

        return desp;
    }

    /// <summary>
    /// 对服务器状态转义
    /// </summary>
    /// <param name="desp"></param>
    /// <returns></returns>
    private string StringHander(string desp)
    {
        // Does the same rewrite for double-quoted font tags and turns each <br> into a newline.
        // Null or empty input is returned unchanged.
        if (!string.IsNullOrEmpty(desp))
        {
            desp = desp.Replace("<br>", "\n");
            desp = desp.Replace("<font color=\"#", "[");
            desp = desp.Replace("\">", "]");
            desp = desp.Replace("</font>", "[-]");
        }

        return desp;
    }

    /// <summary>
    /// 抬起时
    /// </summary>
    /// <param name="isDown"></param>
    private void OnPress(bool isDown)
    {
        // NGUI sends OnPress to the item's collider. Only the release (isDown false) triggers the
        // page check, and only after SetData has linked a SelectServer.
        if (!isDown && mSelectServer!=null)
        {
             mSelectServer.CheckItemPage();
        }
    }

    /// <summary>
    /// 改变颜色
    /// </summary>
    private void ChangeColor()
    {
        // Random.Range with int bounds excludes the maximum, so the draw is 0 to 7. A draw equal
        // to CurColor recurses until it differs, and each try succeeds with probability 7/8.
        ColorRandom = UnityEngine.Random.Range(0, 8);
        if (CurColor == ColorRandom)
        {
            ChangeColor();
        }
        else
        {
            CurColor = ColorRandom;
            switch (CurColor)
            {
                case 0:
                    mRecommend.color = Color.white;
                    break;
                case 1:
                    mRecommend.color = Color.white;
                    break;
                case 2:
                    mRecommend.color = Color.white;
                    break;
                case 3:
                    mRecommend.color = Color.white;
                    break;
                case 4:
                    mRecommend.color = Color.white;
                    break;
                case 5:
                    mRecommend.color = Color.white;
                    break;
                case 6:
                    mRecommend.color = Color.white;
                    break;
                case 7:
                    mRecommend.color = Color.white;
                    break;
                default:
                    break;
            }
        }
    }
}
