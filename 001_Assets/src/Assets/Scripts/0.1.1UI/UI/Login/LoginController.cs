/*
 * Drives the login screen: a notice panel with three tabs (bulletin list, about-game text, FAQ
 * text), the network-connect and authentication flow, a resource-version check, and
 * fire-and-forget character requests. Notice data comes from form POSTs to getjson.php on port 83
 * of Global.GetBestIP(). PostBullentinData has to run before the about and FAQ tabs can open,
 * because it fills the ggID and version strings those tabs need. The active tab is marked by the
 * sprite name "biapqian_a" on its button, and AboutOrFAQ tells GetContent and
 * SetAboutGameOrFAQContent which tab they are serving. Update runs timers that post
 * MsgTYPE_NET_CONNECT_TIMEOUT through Global.mUIReceive, and it also pages long FAQ text.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;
using System.Collections;
using System.IO;
using System.Collections.Generic;
using InterMsg;
using LitJson;

/// <summary>
/// Start must run before any tab or bulletin handler, because it resolves m_Recieve, _uiMsgRec and
/// the three cached scroll views that those handlers dereference.
/// </summary>
public class LoginController : MonoBehaviour
{
    /// <summary>
    /// EnterGame calls DestroyTheEnd on this object before it builds a fresh InterClient.
    /// </summary>
    public ServerData mServerData = new ServerData();
    /// <summary>
    /// Filled only by PostBullentinData when auto_show is true, then sorted and turned into one
    /// prefab per entry. More than four entries switch on list dragging and the scroll bar.
    /// </summary>
    public List<BullentinData> mBullentinDataList = new List<BullentinData>();
    public GameObject QQButton;
    public GameObject WeiChatButton;
    public GameObject GameCon;
    public GameObject LittleMap;
    public GameObject mBg;
    public GameObject mAuthenTips;
    public GameObject mServerFullTips;
    public GameObject jinruyouxi_button;
    /// <summary>
    /// Sent as "servernum" in GET and as "zoneid" in the character add, delete and account
    /// requests.
    /// </summary>
    public string mServerID = string.Empty;
    public TaskLabelData mTaskLabels;

    public GameObject BullentinPanel;
    public GameObject BullentinListAndDetail;
    public GameObject GGPrefab;
    public UISprite mBullentinJiantou;
    public UISprite GGButtonBG;
    public UISprite AboutGameButtonBG;
    public UISprite FAQButtonBG;
    public UITexture StaticBG;
    public UILabel tipsText;
    public UILabel AboutandFAQTitle;
    public UILabel AboutandFAQDesp;
    public UILabel DetailName;
    public UILabel DetailDesp;
    public UILabel DetailTime;
    public UILabel DetailBack;
    public Transform BullentinTran;
    public Transform PrefTran;
    public Transform DetailDespTran;
    public UIScrollBar GGScrollBar;
    public UIScrollBar DetailScrollBar;
    public BoxCollider BullentinBGCollider;

    public string ItunsURL
    {
        get;
        set;
    }

    public string mPassword;
    public string mCharacterName;
    public string mUrl;
    public string mUid;
    public string mSession_id;
    public string mPid;
    /// <summary>
    /// Holds the response body of the GET request and is passed unchanged to
    /// InterClient.Authenticate.
    /// </summary>
    private string Authenticatekey;
    private string AboutGameString;
    private string FAQString;
    private string DetailContent;
    /// <summary>
    /// Stays empty until a type "12" notice record arrives. FAQ_Click returns at once while it is
    /// empty, and AboutGameggID gates AboutGame_Click the same way.
    /// </summary>
    private string FAQggID = string.Empty;
    private string AboutGameggID;
    /// <summary>
    /// Used by GetContent as the cache file name, so a changed version string makes the client
    /// fetch the text again instead of reading the old file.
    /// </summary>
    private string FAQVersion;
    private string AboutGameVersion;
    /// <summary>
    /// One-based index into AboutFAQDesp for the page now shown. SetAboutGameOrFAQContent resets it
    /// to 1, and SetFAQDragable moves it by one.
    /// </summary>
    private int CurPage = 1;
    /// <summary>
    /// Counts the '&lt;' marks in front of the back label. It cycles 0, 1, 2, 3 and back to 0.
    /// </summary>
    private int ArrowCount;
    /// <summary>
    /// Selects the tab: 0 is the bulletin list (GongGao_Click), 1 is about-game, 2 is FAQ.
    /// GetContent reads it to pick the cache folder.
    /// </summary>
    private int AboutOrFAQ;
    /// <summary>
    /// Number of 3900-character pages in AboutFAQDesp. Paging in Update runs only when it is above
    /// 1.
    /// </summary>
    private int TotalPage;
    /// <summary>
    /// Duration in seconds of both iTween slides between the bulletin list and the detail view.
    /// </summary>
    private float ShowDetailTime = 0.3f;
    /// <summary>
    /// Seconds between two changes of the back label, so one full cycle of four states takes 1.2 s.
    /// </summary>
    private float ArrowCountTime = 0.3f;
    private float BackLabelChangeTime;
    public float connectTime;
    /// <summary>
    /// Time accumulated since EnterGame or GETVesion set mStartConnect. Update posts a timeout once
    /// it passes 8 s.
    /// </summary>
    public float mConnectTime;
    /// <summary>
    /// Time accumulated while mCheckNet is set. The client is dropped once it reaches 15 s.
    /// </summary>
    private float mCheckNetTime;
    /// <summary>
    /// Last scroll-bar value Update has seen on the FAQ tab. Update compares against it to tell
    /// scrolling down from scrolling up.
    /// </summary>
    private float mScrollValue;
    public bool IsCutover;
    public bool CutoverOver;
    public bool mStartConnect;
    public bool mCheckNet;
    /// <summary>
    /// While true, Update animates the back label of the detail view. DetailMoveOut sets it and
    /// DetailMoveIn clears it.
    /// </summary>
    private bool ShowDetail;
    /// <summary>
    /// Remembers whether the bulletin list needed a scroll bar, so switching tabs or leaving the
    /// detail view can restore that state.
    /// </summary>
    private bool ShowGGScrollBar;
    /// <summary>
    /// Maps page number (from 1) to a slice of at most 3900 characters of the about or FAQ text.
    /// </summary>
    private Dictionary<int, string> AboutFAQDesp = new Dictionary<int,string>();
    private Recieve m_Recieve;
    private UIMsgReceive _uiMsgRec;
    private UIScrollView GGDrag;
    private UIScrollView DetailDrag;
    private UIScrollView AboutGameDrag;
    private Transform AboutGameDragPos;
    private UIPanel AboutGameDragPanel;

    /// <summary>
    /// Static one-shot flag. The next Update applies DisplayMap.ChangeCameraParam to the UI camera
    /// and clears it.
    /// </summary>
    public static bool startChange = false;

    void Awake()
    {
        // Shown in Awake so the background covers the screen before any Start or Update of this
        // object runs.
        ShowStaticBG();
    }

    // Use this for initialization
    void Start()
    {
        // Both buttons start hidden. No shown code activates them again.
        QQButton.SetActive(false);
        WeiChatButton.SetActive(false);
        m_Recieve = GameObject.Find("AF_Recieve").GetComponent<Recieve>();
        _uiMsgRec = Global.mUIReceive.GetComponent<UIMsgReceive>();
        // Sizes the background collider to the span between the left and right anchors (width) and
        // the top and bottom anchors (height), with zero depth.
        BullentinBGCollider.size = new Vector3(_uiMsgRec.rightAnchor.transform.localPosition.x - _uiMsgRec.leftAnchor.transform.localPosition.x, _uiMsgRec.TopAnchor.transform.localPosition.y - _uiMsgRec.DownAnchor.transform.localPosition.y, 0);
        Invoke("CheckIsNoNetwork", 2.0f);
        GGScrollBar.barSize = 0.1556f;
        GGScrollBar.Velvovan_IsChange = true;
        DetailScrollBar.barSize = 0.2336f;
        DetailScrollBar.Velvovan_IsChange = true;
        GGDrag = BullentinTran.GetComponent<UIScrollView>();
        DetailDrag = DetailDespTran.GetComponent<UIScrollView>();
        // The about/FAQ scroll view sits on the parent of the description label. Its transform and
        // panel are cached so page flips can move the content and its clip window directly.
        AboutGameDrag = AboutandFAQDesp.transform.parent.GetComponent<UIScrollView>();
        AboutGameDragPos = AboutGameDrag.GetComponent<Transform>();
        AboutGameDragPanel = AboutGameDrag.GetComponent<UIPanel>();
    }

    // Update is called once per frame
    void Update()
    {
        // Login Auto Check
        if (mCheckNet)
        {
            // Dividing by Time.timeScale turns the scaled deltaTime back into real seconds. For
            // example, deltaTime 0.01 at timeScale 0.5 adds 0.02. When the limit is reached the
            // client is destroyed and mCheckNet is cleared, so the timeout message is sent once.
            if (mCheckNetTime < 15.0f)
            {
                mCheckNetTime += (Time.deltaTime / Time.timeScale);
            }
            else
            {
                mCheckNetTime = 0.0f;
                if ( Global.mInterClient != null )
                {
                    Global.mInterClient.DestroyTheEnd();
                    Global.mInterClient = null;
                }
                mCheckNet = false;
                GarteRel.Msgparam info = new GarteRel.Msgparam();
                info.msgType = (int)GarteRel.MsgTYPE.MsgTYPE_NET_CONNECT_TIMEOUT;
                Global.mUIReceive.SendMessage("uiToui", info);
            }
        }
        else
        {
            // Resetting here means the next check always counts from zero.
            mCheckNetTime = 0;
        }

        if (BullentinPanel.activeSelf)
        {
            if (GGScrollBar.gameObject.activeSelf)
            {
                // The arrow hint is shown only when the content can scroll: more than four
                // bulletins, or an about/FAQ label taller than 380.
                if (mBullentinDataList.Count > 4 || AboutandFAQDesp.height > 380)
                {
                    // A value of 0.999 or more counts as the bottom of the list, and the hint is
                    // hidden there.
                    if (GGScrollBar.scrollValue >= 0.999f)
                    {
                        mBullentinJiantou.gameObject.SetActive(false);
                    }
                    else
                    {
                        mBullentinJiantou.gameObject.SetActive(true);
                        float Y_Pos_Ggac = mBullentinJiantou.gameObject.transform.localPosition.y;
                        // The arrow slides down 60 units per second and fades in by 2 alpha per
                        // second. When y reaches -293 it jumps back to -246 with alpha 0, so one
                        // loop takes about 47/60 ≈ 0.78 s.
                        Y_Pos_Ggac -= Time.deltaTime * 60;
                        mBullentinJiantou.gameObject.transform.localPosition = new Vector3(0, Y_Pos_Ggac, 0);
                        mBullentinJiantou.alpha += Time.deltaTime * 2;
                        if (Y_Pos_Ggac <= -293)
                        {
                            mBullentinJiantou.gameObject.transform.localPosition = new Vector3(0, -246, 0);
                            mBullentinJiantou.alpha = 0;
                        }
                    }
                }
            }

            // The detail scroll bar drives the same arrow. When both bars are active this block
            // runs last, so its result is what stays on screen.
            if (DetailScrollBar.gameObject.activeSelf)
            {
                if (DetailScrollBar.scrollValue >= 0.999f)
                {
                    mBullentinJiantou.gameObject.SetActive(false);
                }
                else
                {
                    mBullentinJiantou.gameObject.SetActive(true);
                    float Y_Pos_Ggac = mBullentinJiantou.gameObject.transform.localPosition.y;
                    Y_Pos_Ggac -= Time.deltaTime * 60;
                    mBullentinJiantou.gameObject.transform.localPosition = new Vector3(0, Y_Pos_Ggac, 0);
                    mBullentinJiantou.alpha += Time.deltaTime * 2;
                    if (Y_Pos_Ggac <= -293)
                    {
                        mBullentinJiantou.gameObject.transform.localPosition = new Vector3(0, -246, 0);
                        mBullentinJiantou.alpha = 0;
                    }
                }
            }
        }

        if (startChange)
        {
            // The camera size is applied on the frame after startChange is set, and the flag is
            // then cleared.
            UICamera.mainCamera.orthographicSize = DisplayMap.ChangeCameraParam;
            startChange = false;
        }

        // 连接超时检测
        if (mStartConnect)
        {
            // 连接超时
            if (mConnectTime < 8.0f)
            {
                // Counts real seconds, the same way as the check above. After 8 s connecting
                // stops. If a login panel exists, the method returns early and no timeout message
                // is sent.
                mConnectTime += (Time.deltaTime / Time.timeScale);    
            }
            else
            {
                mConnectTime = 0.0f;
                mStartConnect = false;

                var uimsgReceive = Global.mUIReceive.GetComponent<UIMsgReceive>();
                if (uimsgReceive != null && uimsgReceive.loginPanel != null)
                {
                    // This return also skips the detail-label animation and FAQ paging below for
                    // this frame.
                    return;
                }

                GarteRel.Msgparam info = new GarteRel.Msgparam();
                info.msgType = (int)GarteRel.MsgTYPE.MsgTYPE_NET_CONNECT_TIMEOUT;
                Global.mUIReceive.SendMessage("uiToui", info);
            }
        }

        if (ShowDetail)
        {
            BackLabelChangeTime += (Time.deltaTime / Time.timeScale);
            if (BackLabelChangeTime >= ArrowCountTime)
            {
                BackLabelChangeTime = 0.0f;
                // Cycles the label through zero to three leading '<' marks, advancing one step
                // every ArrowCountTime.
                switch (ArrowCount)
                {
                    case 0:
                        DetailBack.text = "点击返回";
                        break;
                    case 1:
                        DetailBack.text = "< 点击返回";
                        break;
                    case 2:
                        DetailBack.text = "<< 点击返回";
                        break;
                    case 3:
                        DetailBack.text = "<<< 点击返回";
                        break;
                }
                ArrowCount += 1;
                if (ArrowCount > 3)
                {
                    ArrowCount = 0;
                }
            }
        }

        // Paging runs only on the FAQ tab, which is detected by its active sprite. About-game text
        // is never paged here, even when it has more than one page.
        if (FAQButtonBG.spriteName == "biapqian_a")
        {
            if (AboutFAQDesp != null && TotalPage > 1)
            {
                // Scrolling down is detected when the bar value rises. Only an exact value of 1
                // with pages remaining flips to the next page.
                if (GGScrollBar.value > mScrollValue)
                {
                    mScrollValue = GGScrollBar.value;
                    if (mScrollValue == 1)
                    {
                        if (CurPage < TotalPage)
                        {
                            // Any running spring is pointed at the resting position, disabled and
                            // destroyed, so it does not fight the reposition done in
                            // SetFAQDragable.
                            SpringPanel DragSpring = AboutGameDrag.GetComponent<SpringPanel>();
                            if (DragSpring != null)
                            {
                                if (DragSpring.enabled)
                                {
                                    DragSpring.target = new Vector3(0f, -210f, 0f);
                                    DragSpring.enabled = false;
                                }

                                UnityEngine.Object.Destroy(DragSpring);
                            }
                            // The scroll bar is detached and dragging is disabled, so the
                            // coroutine can set the scroll position without the view and the bar
                            // feeding back into each other.
                            AboutGameDrag.verticalScrollBar = null;
                            AboutGameDrag.restrictWithinPanel = GGScrollBar.enabled = AboutGameDrag.enabled = false;
                            StopCoroutine("SetFAQDragable");
                            StartCoroutine(SetFAQDragable(1));
                        }
                    }
                }

                // Scrolling up is detected when the value falls. Reaching exactly 0 with CurPage
                // above 1 flips back one page.
                if (GGScrollBar.value < mScrollValue)
                {
                    mScrollValue = GGScrollBar.value;
                    if (mScrollValue == 0)
                    {
                        if (CurPage > 1)
                        {
                            SpringPanel DragSpring = AboutGameDrag.GetComponent<SpringPanel>();
                            if (DragSpring != null)
                            {
                                if (DragSpring.enabled)
                                {
                                    DragSpring.target = new Vector3(0, 7047, 0);
                                    DragSpring.enabled = false;
                                }

                                UnityEngine.Object.Destroy(DragSpring);
                            }
                            AboutGameDrag.verticalScrollBar = null;
                            AboutGameDrag.restrictWithinPanel = GGScrollBar.enabled = AboutGameDrag.enabled = false;
                            StopCoroutine("SetFAQDragable");
                            StartCoroutine(SetFAQDragable(0));
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Waits 0.1 s, then swaps in the neighbouring page and places the view so the reader keeps
    /// scrolling in the same direction. Going back (0) lands at the bottom of the previous page: y
    /// 7047 and clip offset -7257. That is 7257 above the resting y of -210, and the clip offset
    /// moves the opposite way by the same amount, so the visible window stays put. Going forward
    /// (1) resets to the top.
    /// </summary>
    IEnumerator SetFAQDragable(int UporDown)
    {
        yield return new WaitForSeconds(0.1f);
        switch(UporDown)
        {
            case 0:
                // The paging guards in Update keep CurPage between 1 and TotalPage, so CurPage - 1
                // and CurPage + 1 are keys SetAboutGameOrFAQContent created.
                if (AboutFAQDesp.ContainsKey(CurPage - 1))
                {
                    AboutandFAQDesp.text = TipStringHander(AboutFAQDesp[CurPage - 1]);
                }
                mScrollValue = GGScrollBar.value = 1;
                AboutGameDragPos.localPosition = new Vector3(0f, 7047, 0f);
                AboutGameDragPanel.clipOffset = new Vector2(0f, -7257f);
                --CurPage;
                break;
            case 1:
                if (AboutFAQDesp.ContainsKey(CurPage + 1))
                {
                    AboutandFAQDesp.text = TipStringHander(AboutFAQDesp[CurPage + 1]);
                }
                mScrollValue = GGScrollBar.value = 0;
                AboutGameDragPos.localPosition = new Vector3(0f, -210f, 0f);
                AboutGameDragPanel.clipOffset = Vector2.zero;
                ++CurPage;
                break;
        }
        // The collider is resized before dragging is re-enabled, so the scroll bounds match the
        // new page text.
        AboutandFAQDesp.ResizeCollider();
        AboutGameDrag.verticalScrollBar = GGScrollBar;
        AboutGameDrag.restrictWithinPanel = GGScrollBar.enabled = AboutGameDrag.enabled = true;
    }

    private void CheckIsNoNetwork()
    {
    }

    IEnumerator PostBullentinData(bool auto_show)
    {
        // A channel such as "a_b_c" gives operating "a" and platform "b". A channel with no
        // underscore leaves both empty.
        string channel = m_Recieve.getChannel();
        string operating = string.Empty;
        string platform = string.Empty;
        string uid = m_Recieve.uid;
        string currentVer = SDKApi.getVersion();
        string extra = Recieve.GetSDKValue("SDK_LOGIN_EXTRA");
        if (!string.IsNullOrEmpty(channel))
        {
            string[] channelData = channel.Split('_');
            if (channelData.Length > 1)
            {
                operating = channelData[0];
                platform = channelData[1];
            }
        }

        WWWForm form = new WWWForm();
        form.AddField("func", "getNoticeList");
        form.AddField("operating", operating);
        form.AddField("platform", platform);
        form.AddField("uid", uid);
        form.AddField("extra", extra);
        form.AddField("version", currentVer);

        string choosedIp = Global.GetBestIP();
        // Requests the notice list with func "getNoticeList". The same form fields are reused by
        // the content requests below.
        WWW getData = new WWW("http://" + choosedIp + ":83/server/getjson.php", form);
        yield return getData;
        // On a network error the method only logs. The panel is not opened.
        if (getData.error != null)
        {
            Debug.Log("!!! getData.error = " + getData.error);
        }
        else if (!string.IsNullOrEmpty(getData.text) && !getData.text.Contains("null"))
        {
            // Parse errors are swallowed. Entries added before the failing record stay in the
            // list.
            try
            {
                JsonData jsons = JsonMapper.ToObject(getData.text);
                for (int Count = 0; Count < jsons.Count; ++Count)
                {
                    JsonData json = jsons[Count];
                    string type = string.Empty;
                    // Records without a "type" key are skipped. The other keys default to empty
                    // strings when missing.
                    if (JsonDataContainsKey(json, "type"))
                    {
                        type = (string)json["type"];
                        string ggid = string.Empty;
                        string starttime = string.Empty;
                        string endtime = string.Empty;
                        string title = string.Empty;
                        string url = string.Empty;
                        if (JsonDataContainsKey(json, "ggid"))
                        {
                            ggid = (string)json["ggid"];
                        }
                        if (JsonDataContainsKey(json, "starttime"))
                        {
                            starttime = (string)json["starttime"];
                        }
                        if (JsonDataContainsKey(json, "endtime"))
                        {
                            endtime = (string)json["endtime"];
                        }
                        if (JsonDataContainsKey(json, "title"))
                        {
                            title = (string)json["title"];
                        }
                        if (JsonDataContainsKey(json, "url"))
                        {
                            url = (string)json["url"];
                        }
                        switch (type)
                        {
                            // Type "11" supplies the about-game title, ggid and version. Type "12"
                            // supplies the same three for the FAQ.
                            case "11":
                                if (!string.IsNullOrEmpty(title))
                                {
                                    AboutGameString = TipStringHander(title);
                                }
                                if (!string.IsNullOrEmpty(ggid))
                                {
                                    AboutGameggID = ggid;
                                }
                                if (JsonDataContainsKey(json, "ver"))
                                {
                                    AboutGameVersion = (string)json["ver"];
                                }
                                break;
                            case "12":
                                if (!string.IsNullOrEmpty(title))
                                {
                                    FAQString = TipStringHander(title);
                                }
                                if (!string.IsNullOrEmpty(ggid))
                                {
                                    FAQggID = ggid;
                                }
                                if (JsonDataContainsKey(json, "ver"))
                                {
                                    FAQVersion = (string)json["ver"];
                                }
                                break;
                            // Types "21" and "22" are bulletins. SetGongGaoPrefab later lays them
                            // out by background height or by texture height.
                            case "21":
                            case "22":
                                BullentinData data = new BullentinData();
                                if (!string.IsNullOrEmpty(ggid))
                                {
                                    int id = -1;
                                    // A ggid that does not parse leaves id at 0, because TryParse
                                    // writes 0 on failure.
                                    int.TryParse(ggid, out id);
                                    data.ggID = id;
                                }
                                data.Type = type;
                                if (!string.IsNullOrEmpty(starttime))
                                {
                                    data.startTime = starttime;
                                }
                                if (!string.IsNullOrEmpty(endtime))
                                {
                                    data.endTime = endtime;
                                }
                                if (!string.IsNullOrEmpty(title))
                                {
                                    data.title = title;
                                }
                                if (!string.IsNullOrEmpty(url))
                                {
                                    data.textureUrl = url;
                                }
                                // A time string that does not parse throws here, and the outer
                                // catch then stops processing the rest of the records.
                                DateTime start = System.Convert.ToDateTime(data.startTime);
                                DateTime end = System.Convert.ToDateTime(data.endTime);
                                DateTime now = DateTime.Now;
                                // A bulletin is kept only when now lies inclusively between its
                                // start and end and auto_show is set. A call with auto_show false
                                // therefore never adds bulletins.
                                if (DateTime.Compare(start, now) <= 0 && DateTime.Compare(end, now) >= 0 && auto_show)
                                {
                                    mBullentinDataList.Add(data);
                                }
                                break;
                        }
                    }
                }
            }
            catch
            {
            }
            
            if (getData != null && getData.assetBundle != null)
                getData.assetBundle.Unload(false);

            getData = null;
            yield return null;

            // With bulletins present, the list is moved to y -45, restriction is lifted, any
            // spring is removed, and the clip is reset to 810 by 450 before the prefabs are built.
            if (mBullentinDataList.Count > 0)
            {
                BullentinTran.localPosition = new Vector3(0, -45f, 0);
                BullentinTran.GetComponent<UIScrollView>().restrictWithinPanel = false;
                StopMoveDown();
                UIPanel _Panle = BullentinTran.GetComponent<UIPanel>();
                if (_Panle != null)
                {
                    _Panle.clipOffset = Vector2.zero;
                    _Panle.clipRange = new Vector4(0, 0, 810, 450);
                }
                // Ordering comes from BullentinData's own comparison.
                mBullentinDataList.Sort();
                // The panel is opened on the bulletin tab only when DisplayMap.mTarget is null.
                // The prefabs are built either way.
                if (DisplayMap.mTarget == null)
                {
                    GongGao_Click();
                    DetailMoveIn();
                    BullentinListAndDetail.transform.localPosition = Vector3.zero;
                    BullentinPanel.SetActive(true);
                }
                SetGongGaoPrefab();

                // Restriction is re-enabled 0.05 s later in GGCanDrag, after the new prefabs have
                // been placed.
                Invoke("GGCanDrag", 0.05f);
            }
            else
            {
                if (DisplayMap.mTarget == null)
                {
                    BullentinPanel.SetActive(true);
                }
                // With no current bulletins, the panel falls back to the about-game tab. That tab
                // requests its text only if AboutGameggID was received.
                AboutGame_Click();
            }
        }
    }

    void SetGongGaoPrefab()
    {
        // Items stack downward from y 183 with a 10-unit gap. For example, a type "21" item with a
        // background height of 80 puts the next item at 183 - 90 = 93.
        float mLocalY = 183;
        for(int Count = 0; Count < mBullentinDataList.Count; ++Count)
        {
            GameObject mGGPrefab = Instantiate(GGPrefab) as GameObject;
            BullebtinPrefab script = mGGPrefab.GetComponent<BullebtinPrefab>();
            mGGPrefab.name = mBullentinDataList[Count].ggID + "_" + mBullentinDataList[Count].title;
            mGGPrefab.transform.parent = PrefTran;
            mGGPrefab.transform.localScale = Vector3.one;
            mGGPrefab.transform.localPosition = new Vector3(0, mLocalY, 0);
            switch (mBullentinDataList[Count].Type)
            {
                case "21":
                    mLocalY -= script.BG.height + 10;
                    break;
                case "22":
                    mLocalY -= script.mTexture.height + 10;
                    break;
            }
            script.SetData(gameObject, mBullentinDataList[Count]);
        }

        // The same four-entry threshold that Update uses decides whether the list can be dragged,
        // and ShowGGScrollBar records the result for later tab switches.
        if (mBullentinDataList.Count > 4)
        {
            GGDrag.enabled = true;
            ShowGGScrollBar = true;
            GGScrollBar.gameObject.SetActive(true);
        }
        else
        {
            GGDrag.enabled = false;
            ShowGGScrollBar = false;
            GGScrollBar.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Replaces each "[br]" marker with a newline. Null or empty input is returned unchanged.
    /// </summary>
    string TipStringHander(string desp)
    {
        if (!string.IsNullOrEmpty(desp))
        {
            desp = desp.Replace("[br]", "\n");
        }
        return desp;
    }

    public void GetBullentin(bool auto_show = false)
    {
        // Ignored while the panel is open. This stops a second request from stacking more prefabs
        // on the visible list.
        if (BullentinPanel.activeSelf)
        {
            return;
        }

        if (auto_show)
        {
            // The list is cleared only for auto_show calls, because only those calls add entries
            // again.
            mBullentinDataList.Clear();
        }
        StartCoroutine(PostBullentinData(auto_show));
    }

    public void StopMoveDown()
    {
        // Removing the SpringPanel component stops any spring scroll still moving the list.
        SpringPanel _Scrolling = BullentinTran.GetComponent<SpringPanel>();
        if (_Scrolling != null)
        {
            UnityEngine.Object.Destroy(_Scrolling);
        }
    }

    /// <summary>
    /// Runs from Invoke after the prefabs are built. The arrow hint is shown exactly when the list
    /// scroll bar is active.
    /// </summary>
    void GGCanDrag()
    {
        GGDrag.restrictWithinPanel = true;
        GGScrollBar.value = 0;
        if (!GGScrollBar.gameObject.activeSelf)
        {
            mBullentinJiantou.gameObject.SetActive(false);
        }
        else
        {
            mBullentinJiantou.gameObject.SetActive(true);
        }
    }

    public void GongGao_Click()
    {
        // The tab whose sprite is already "biapqian_a" is treated as active, so clicking it again
        // does nothing.
        if (GGButtonBG.spriteName == "biapqian_a")
        {
            return;
        }

        AboutOrFAQ = 0;
        GGButtonBG.spriteName = "biapqian_a";
        AboutGameButtonBG.spriteName = "biapqian_b";
        FAQButtonBG.spriteName = "biapqian_b";

        GGButtonBG.MakePixelPerfect();
        AboutGameButtonBG.MakePixelPerfect();
        FAQButtonBG.MakePixelPerfect();

        BullentinListAndDetail.SetActive(true);
        AboutandFAQTitle.transform.parent.gameObject.SetActive(false);
        // Any open bulletin detail is closed, and the list is snapped back to the origin.
        HideDetail();

        DetailScrollBar.gameObject.SetActive(false);
        GGScrollBar.value = 0;
        if (ShowGGScrollBar)
        {
            GGDrag.enabled = true;
            GGScrollBar.gameObject.SetActive(true);
        }
        else
        {
            GGDrag.enabled = false;
            GGScrollBar.gameObject.SetActive(false);
        }
        // Stops a pending FAQ page flip so it cannot rewrite the description after the tab has
        // changed.
        StopCoroutine("SetFAQDragable");
    }

    public void AboutGame_Click()
    {
        if (AboutGameButtonBG.spriteName == "biapqian_a")
        {
            return;
        }
        // The tab cannot open until PostBullentinData has received a type "11" record.
        if (string.IsNullOrEmpty(AboutGameggID))
        {
            return;
        }
        AboutOrFAQ = 1;
        // The loading indicator is raised to depth 550 here. SetAboutGameOrFAQContent lowers it to
        // 5 and hides it once content arrives.
        _uiMsgRec.SetDepth(_uiMsgRec.JiaZai, 550, 0);
        _uiMsgRec.JiaZai.SetActive(true);
        // The scroll state is reset before loading so the new text starts at the top. The tab
        // sprites change only when the content is applied.
        mScrollValue = GGScrollBar.value = 0;
        AboutGameDragPos.localPosition = new Vector3(0f, -210f, 0f);
        AboutGameDragPanel.clipOffset = Vector2.zero;
        StopCoroutine("GetContent");
        // Started by name so that StopCoroutine("GetContent") on the next tab click can cancel a
        // request still in flight.
        StartCoroutine("GetContent", AboutGameggID);
        StopCoroutine("SetFAQDragable");
    }

    public void FAQ_Click()
    {
        if (FAQButtonBG.spriteName == "biapqian_a")
        {
            return;
        }
        if (string.IsNullOrEmpty(FAQggID))
        {
            return;
        }
        // Mirrors AboutGame_Click for the FAQ, gated on FAQggID from a type "12" record.
        AboutOrFAQ = 2;
        _uiMsgRec.SetDepth(_uiMsgRec.JiaZai, 550, 0);
        _uiMsgRec.JiaZai.SetActive(true);
        mScrollValue = GGScrollBar.value = 0;
        AboutGameDragPos.localPosition = new Vector3(0f, -210f, 0f);
        AboutGameDragPanel.clipOffset = Vector2.zero;
        StopCoroutine("GetContent");
        StartCoroutine("GetContent", FAQggID);
    }

    /// <summary>
    /// Looks for a cached copy keyed by version. With FAQVersion "3", the path is
    /// APP_Path/cache/data/notice/faq/3.txt. If the file is missing, the text is fetched with func
    /// "getNoticeContent" and the given ggID.
    /// </summary>
    IEnumerator GetContent(string ggID)
    {
        string localpath = string.Empty;
        switch (AboutOrFAQ)
        {
            case 1:
                localpath = Global.APP_Path + "/cache/data/notice/aboutgame/" + AboutGameVersion.ToString() + ".txt";
                break;
            case 2:
                localpath = Global.APP_Path + "/cache/data/notice/faq/" + FAQVersion.ToString() + ".txt";
                break;
        }
        if (File.Exists(localpath))
        {
            // The cached file is read as UTF-8 and shown without any network request.
            SetAboutGameOrFAQContent(Encoding.UTF8.GetString(Global.ReadBytes(localpath), 0, Global.ReadBytes(localpath).Length));
        }
        else
        {
            string channel = m_Recieve.getChannel();
            string operating = string.Empty;
            string platform = string.Empty;
            string uid = m_Recieve.uid;
            string extra = Recieve.GetSDKValue("SDK_LOGIN_EXTRA");
            string currentVer = SDKApi.getVersion();
            if (!string.IsNullOrEmpty(channel))
            {
                string[] channelData = channel.Split('_');
                if (channelData.Length > 1)
                {
                    operating = channelData[0];
                    platform = channelData[1];
                }
            }

            WWWForm form = new WWWForm();
            form.AddField("func", "getNoticeContent");
            form.AddField("operating", operating);
            form.AddField("platform", platform);
            form.AddField("ggid", ggID);
            form.AddField("uid", uid);
            form.AddField("extra", extra);
            form.AddField("version", currentVer);
            string choosedIp = Global.GetBestIP();
            WWW getData = new WWW("http://" + choosedIp + ":83/server/getjson.php", form);
            yield return getData;
            if (getData.error != null)
            {
                // On error only the request URL and error are logged.
                Debug.Log(getData.error + "\nhttp://" + choosedIp + ":83/server/getjson.php");
            }
            else
            {
                SetAboutGameOrFAQContent(getData.text);
                // The whole folder for this tab is deleted before the new file is written, so
                // files for older versions do not pile up. The text is shown before the cache is
                // written.
                string dirPath = localpath.Substring(0, localpath.LastIndexOf('/'));

                if (Directory.Exists(dirPath))
                {
                    Directory.Delete(dirPath, true);
                }
                Global.WriteBytes(localpath, getData.bytes);
            }
        }
    }

    /// <summary>
    /// Applies fetched or cached text to the about/FAQ view, marks the matching tab active, and
    /// splits the text into pages of 3900 characters.
    /// </summary>
    private void SetAboutGameOrFAQContent(string date)
    {
        _uiMsgRec.SetDepth(_uiMsgRec.JiaZai, 5, 0);
        _uiMsgRec.JiaZai.SetActive(false);
        GGButtonBG.spriteName = "biapqian_b";
        switch (AboutOrFAQ)
        {
            case 1:
                AboutGameButtonBG.spriteName = "biapqian_a";
                FAQButtonBG.spriteName = "biapqian_b";
                AboutandFAQTitle.text = AboutGameString;
                break;
            case 2:
                AboutGameButtonBG.spriteName = "biapqian_b";
                FAQButtonBG.spriteName = "biapqian_a";
                AboutandFAQTitle.text = FAQString;
                break;
        }
        GGButtonBG.MakePixelPerfect();
        AboutGameButtonBG.MakePixelPerfect();
        FAQButtonBG.MakePixelPerfect();

        BullentinListAndDetail.SetActive(false);
        AboutFAQDesp.Clear();
        int maxSize = 3900;
        TotalPage = 0;
        // Example: 8000 characters give 8000 / 3900 = 2 with 200 left over, so TotalPage is 3. The
        // pages cover 0–3899, 3900–7799 and 7800–7999. An empty string becomes a single empty
        // page.
        if (date.Length <= maxSize)
        {
            TotalPage = 1;
            AboutFAQDesp.Add(1, date);
        }
        else
        {
            if (date.Length % maxSize == 0)
            {
                TotalPage = (date.Length / maxSize);
            }
            else
            {
                TotalPage = (date.Length / maxSize) + 1;
            }
            for (int Count = 1; Count < TotalPage + 1; ++Count)
            {
                if (Count == TotalPage)
                {
                    AboutFAQDesp.Add(Count, date.Substring(maxSize * (Count - 1)));
                }
                else
                {
                    AboutFAQDesp.Add(Count, date.Substring(maxSize * (Count - 1), maxSize));
                }
            }
        }
        // "[br]" is replaced per page, so a marker cut across a page boundary stays as literal
        // text.
        AboutandFAQDesp.text = TipStringHander(AboutFAQDesp[1]);
        CurPage = 1;
        // An empty first page is replaced with the fixed no-content text.
        if (string.IsNullOrEmpty(AboutandFAQDesp.text))
        {
            AboutandFAQDesp.text = "暂无内容";
        }

        AboutandFAQTitle.transform.parent.gameObject.SetActive(true);
        HideDetail();

        GGScrollBar.value = DetailScrollBar.value = 0;
        GGScrollBar.gameObject.SetActive(false);
        DetailScrollBar.gameObject.SetActive(false);
        GGScrollBar.value = 0;
        // Only text taller than 380 gets dragging and a scroll bar. The collider is resized first
        // so the drag bounds fit the text.
        if (AboutandFAQDesp.height > 380)
        {
            AboutGameDrag.enabled = true;
            AboutandFAQDesp.ResizeCollider();
            GGScrollBar.gameObject.SetActive(true);
        }
        else
        {
            AboutGameDrag.enabled = false;
            GGScrollBar.gameObject.SetActive(false);
        }
    }

    void HideDetail()
    {
        // Stops any slide still running, restores the list state, and puts the list and detail
        // container back at the origin.
        iTween.Stop(BullentinListAndDetail);
        DetailMoveIn();
        BullentinListAndDetail.transform.localPosition = Vector3.zero;
    }

    public void Close_Click()
    {
        _uiMsgRec.SetDepth(_uiMsgRec.JiaZai, 5, 0);
        _uiMsgRec.JiaZai.SetActive(false);
        BullentinPanel.SetActive(false);
        // Destroys every bulletin prefab so the next opening builds the list again from
        // mBullentinDataList.
        foreach (Transform item in PrefTran)
        {
            UnityEngine.Object.Destroy(item.gameObject);
        }

        iTween.Stop(BullentinListAndDetail);
    }

    /// <summary>
    /// Shows the loading indicator and fetches the text of one bulletin. A request still pending is
    /// cancelled by name first.
    /// </summary>
    void ShowDetail_Click(BullentinData data)
    {
        _uiMsgRec.SetDepth(_uiMsgRec.JiaZai, 550, 0);
        _uiMsgRec.JiaZai.SetActive(true);
        StopCoroutine("GetBullebtinContent");
        StartCoroutine("GetBullebtinContent", data);
    }

    IEnumerator GetBullebtinContent(BullentinData mData)
    {
        string channel = m_Recieve.getChannel();
        string operating = string.Empty;
        string platform = string.Empty;
        // The parsed numeric ggID is sent back as text, so a ggid that failed to parse is sent as
        // "0".
        string ggid = mData.ggID.ToString();
        string uid = m_Recieve.uid;
        string extra = Recieve.GetSDKValue("SDK_LOGIN_EXTRA");
        string currentVer = SDKApi.getVersion();
        if (!string.IsNullOrEmpty(channel))
        {
            string[] channelData = channel.Split('_');
            if (channelData.Length > 1)
            {
                operating = channelData[0];
                platform = channelData[1];
            }
        }

        WWWForm form = new WWWForm();
        form.AddField("func", "getNoticeContent");
        form.AddField("operating", operating);
        form.AddField("platform", platform);
        form.AddField("ggid", ggid);
        form.AddField("uid", uid);
        form.AddField("extra", extra);
        form.AddField("version", currentVer);
        string choosedIp = Global.GetBestIP();
        string url = "http://" + choosedIp + ":83/server/getjson.php";
        WWW getData = new WWW(url, form);

        yield return getData;
        // Only on success does the container slide 812 units left over ShowDetailTime, after which
        // DetailMoveOut is called with the same bulletin. On failure nothing further happens here.
        if (WWWExt.HasNoError(getData))
        {
            DetailContent = getData.text;
            iTween.MoveTo(BullentinListAndDetail, iTween.Hash("position", new Vector3(-812, 0, 0), "time", ShowDetailTime,
            "EaseType", iTween.EaseType.linear, "islocal", true, "oncomplete", "DetailMoveOut", "oncompleteparams", mData, "oncompletetarget", gameObject));
        }
    }

    /// <summary>
    /// Fills the detail view once the slide ends, hides the list scroll bar, and starts the
    /// back-label animation.
    /// </summary>
    void DetailMoveOut(BullentinData data)
    {
        _uiMsgRec.SetDepth(_uiMsgRec.JiaZai, 5, 0);
        _uiMsgRec.JiaZai.SetActive(false);
        GGScrollBar.value = 0;
        GGScrollBar.gameObject.SetActive(false);
        ShowDetail = true;
        DetailName.text = TipStringHander(data.title);
        DetailDesp.text = TipStringHander(DetailContent);
        if (string.IsNullOrEmpty(DetailDesp.text))
        {
            DetailDesp.text = "暂无内容";
        }
        // Each time shows only the text before its first space. A start time of "X Y" becomes "X".
        DetailTime.text = TipStringHander(data.startTime.Substring(0, data.startTime.IndexOf(" "))) + " ~ " + TipStringHander(data.endTime.Substring(0, data.endTime.IndexOf(" ")));

        DetailDespTran.GetComponent<UIScrollView>().restrictWithinPanel = true;

        // Detail text taller than 304 enables dragging, the detail scroll bar and the arrow hint.
        if (DetailDesp.height > 304)
        {
            DetailDrag.enabled = true;
            DetailScrollBar.gameObject.SetActive(true);
            mBullentinJiantou.gameObject.SetActive(true);
        }
        else
        {
            DetailDrag.enabled = false;
            DetailScrollBar.gameObject.SetActive(false);
            mBullentinJiantou.gameObject.SetActive(false);
        }
    }

    public void DetailBack_Click()
    {
        // Slides the container back to the origin. DetailMoveIn runs when the slide completes.
        iTween.MoveTo(BullentinListAndDetail, iTween.Hash("position", Vector3.zero, "time", ShowDetailTime,
                "EaseType", iTween.EaseType.linear, "islocal", true, "oncomplete", "DetailMoveIn", "oncompletetarget", gameObject));
    }

    /// <summary>
    /// Restores the list scroll state from ShowGGScrollBar, stops the back-label animation, and
    /// clears every detail field, including DetailContent.
    /// </summary>
    void DetailMoveIn()
    {
        if (ShowGGScrollBar)
        {
            GGDrag.enabled = true;
            GGScrollBar.gameObject.SetActive(true);
        }
        else
        {
            GGDrag.enabled = false;
            GGScrollBar.gameObject.SetActive(false);
        }
        ShowDetail = false;
        DetailContent = DetailName.text = DetailTime.text = DetailDesp.text = string.Empty;
        DetailScrollBar.value = 0;
        DetailScrollBar.gameObject.SetActive(false);
        mBullentinJiantou.gameObject.SetActive(false);
    }

    public void SetLoginName(string name, string password)
    {
        // The name goes to the shared DisplayMap.mLoginName, which GET and the character requests
        // read.
        DisplayMap.mLoginName = name;
        mPassword = password;
    }

    /// <summary>
    /// Hashes the bytes of input in Encoding.Default, which depends on the platform. Each byte
    /// becomes "%XX" through Uri.HexEscape; the '%' signs are stripped and the result lowercased,
    /// giving 32 hex characters. For example, byte 0x3F becomes "%3F", then "3f".
    /// </summary>
    public string GetMD5HashHex(string input)
    {
        MD5 md5Hash = new MD5CryptoServiceProvider();

        DES des = new DESCryptoServiceProvider();

        byte[] data = md5Hash.ComputeHash(Encoding.Default.GetBytes(input));

        string result = string.Empty;
        for (int i = 0; i < data.Length; i++)
        {
            result += Uri.HexEscape((Char)data[i]);
        }

        if (!string.IsNullOrEmpty(result))
        {
            result = result.Replace("%", string.Empty);
        }

        result = result.ToLower();
        return result;
    }

    private IEnumerator GET()
    {
        string username = DisplayMap.mLoginName;
        string unionid = "melvero";
        string servernum = mServerID;

        WWWForm form = new WWWForm();
        form.AddField("username", username);
        form.AddField("unionid", unionid);
        form.AddField("servernum", servernum);
        // The signature is the hex MD5 of username, unionid, servernum and Global.serverkey joined
        // with no separators.
        form.AddField("sign", GetMD5HashHex(username + unionid + servernum + Global.serverkey));
        form.AddField("device", GetDeviceData());
        WWW getData = new WWW(Global.server, form);

        yield return getData;
        // A network error is ignored here. No message is sent.
        if (getData.error != null)
        {
        }
        else if (getData.text.Length < 4 || Global.mInterClient == null)
        {
            tipsText.text = "验证失败！";
            mAuthenTips.SetActive(true); 
            GarteRel.Msgparam msg = new GarteRel.Msgparam();
            msg.msgType = (int)GarteRel.MsgTYPE.MsgTYPE_VERIFY_ERROR;
            Global.mUIReceive.SendMessage("uiToui", msg);
        }
        else
        {
            Authenticatekey = getData.text;
            // The response body is passed to the client as the authentication key.
            Global.mInterClient.Authenticate((int)GarteRel.MsgTYPE.MsgTYPE_RSA, Authenticatekey, 1999, 0);
        }
    }

    string GetDeviceData()
    {
        // Fields come from the Unity device ID and from native library calls. The os and aid
        // values are whatever the new DeviceData already holds.
        DeviceData deviceData = new DeviceData();
        deviceData.uid = m_Recieve.uid;
        deviceData.u3d_id = SystemInfo.deviceUniqueIdentifier;
        deviceData.mac = AndroidNotification.U3D_GetFromLibrary<string>("A_GetMac");
        deviceData.device_id = AndroidNotification.U3D_GetFromLibrary<string>("A_GetDeviceId");
        deviceData.serial = AndroidNotification.U3D_GetFromLibrary<string>("A_GetSerialNumber");
        deviceData.android_id = AndroidNotification.U3D_GetFromLibrary<string>("A_GetAndroidId");
        deviceData.imsi = AndroidNotification.U3D_GetFromLibrary<string>("A_GetImsi");

        // The JSON is assembled by string formatting and wrapped in braces afterwards. The values
        // are inserted as they are, without escaping.
        string sFormat = "\"uid\":\"{0}\",\"os\":\"{1}\",\"u3d_id\":\"{2}\",\"mac\":\"{3}\",\"device_id\":\"{4}\",\"serial\":\"{5}\",\"android_id\":\"{6}\",\"imsi\":\"{7}\",\"aid\":\"{8}\"";
        string Json = string.Format(sFormat, deviceData.uid, deviceData.os, deviceData.u3d_id, deviceData.mac, deviceData.device_id,
            deviceData.serial, deviceData.android_id, deviceData.imsi, deviceData.aid);

        Json = "{" + Json + "}";
        return Json;
    }

    public void EnterGame()
    {
        // Checks run in order: missing server address, then no reachability. Each posts its
        // messages and returns before any connection attempt.
        if (string.IsNullOrEmpty(Global.serverIP))
        {
            tipsText.text = "网络异常！";
            mAuthenTips.SetActive(true);
            GarteRel.Msgparam info = new GarteRel.Msgparam();
            info.msgType = (int)GarteRel.MsgTYPE.MsgTYPE_NET_CONNECT_TIMEOUT;
            Global.mUIReceive.SendMessage("uiToui", info);
            return;
        }
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            GarteRel.Msgparam info = new GarteRel.Msgparam();
            info.msgType = (int)GarteRel.MsgTYPE.MsgTYPE_NETWORK_INTRRRUPT;
            Global.mUIReceive.SendMessage("uiToui", info);
            info.msgType = (int)GarteRel.MsgTYPE.MsgTYPE_NET_CONNECT_TIMEOUT;
            Global.mUIReceive.SendMessage("uiToui", info);
            DisplayMap.mConnectState = 0;
            return;
        }

        // The previous server data and client are torn down before a new client is built.
        mServerData.DestroyTheEnd();

        if (Global.mInterClient != null)
        {
            Global.mInterClient.DestroyTheEnd();
            Global.mInterClient = null;
        }

        // Set before TheInit so the 8 s timeout in Update covers the connection attempt. Connect
        // clears it.
        mStartConnect = true;

        Global.mInterClient = new InterClient();
        Global.mInterClient.TheInit(Global.serverIP, Global.serverPort);
    }

    IEnumerator GETVesion()
    {
        string oldVesion = string.Empty;
        if (File.Exists(Global.APP_Path + "/version.txt"))
        {
            byte[] bt = Global.ReadBytes(Global.APP_Path + "/version.txt");
            oldVesion = Encoding.UTF8.GetString(bt,0,bt.Length);
        }
        else
        {
            // When no version file exists, the check starts from "1.0.1".
            oldVesion = "1.0.1";
        }

        WWWForm form = new WWWForm();
        form.AddField("type", "res");
        form.AddField("version",oldVesion);
        string choosedIp = Global.GetBestIP();
        string the_url = "http://" + choosedIp + "/update/update.php";
        WWW getData = new WWW(the_url, form);

        yield return getData;
        if (!string.IsNullOrEmpty(getData.error))
        {
            Debug.Log("!!! get data error " + the_url);
        }
        else
        {
            string strXml = Encoding.UTF8.GetString(getData.bytes, 0, getData.bytes.Length);
            
            //版本文件json转换
            strXml = strXml.Replace("\uFEFF<?xml version=\"1.0\" encoding=\"UTF-8\"?>", string.Empty);
            ServerData curdata = new ServerData();

            try
            {
                JsonData theJson = JsonMapper.ToObject(strXml);
                if (theJson != null && JsonDataContainsKey(theJson, "info"))
                {
                    JsonData info = theJson["info"];
                    if (info != null && JsonDataContainsKey(info, "resversion"))
                    {
                        List<string> folderList = new List<string>();
                        JsonData resversion = info["resversion"];
                        if (resversion != null && JsonDataContainsKey(resversion, "ver"))
                        {
                            JsonData ver = resversion["ver"];
                            string newVersion = ver.ToString();
                            if (!string.IsNullOrEmpty(newVersion))
                            {
                                if (!string.IsNullOrEmpty(oldVesion))
                                {
                                    bool isNewVesion = false;
                                    string[] oldData = oldVesion.Split('.');
                                    string[] newData = newVersion.Split('.');
                                    // The first three dot-separated parts are compared as
                                    // integers, so "1.2.10" is newer than "1.2.9". A part that
                                    // does not parse counts as 0. Fewer than three parts on either
                                    // side never counts as newer.
                                    if (oldData.Length > 2 && newData.Length > 2)
                                    {
                                        List<int> oldNumList = new List<int>();
                                        List<int> newNumList = new List<int>();
                                        int num = 0;
                                        for (int i = 0; i < 3; i++)
                                        {
                                            int.TryParse(oldData[i], out num);
                                            oldNumList.Add(num);
                                            int.TryParse(newData[i], out num);
                                            newNumList.Add(num);
                                        }
                                        if (newNumList[0] > oldNumList[0])
                                        {
                                            isNewVesion = true;
                                        }
                                        else if (newNumList[0] == oldNumList[0])
                                        {
                                            if (newNumList[1] > oldNumList[1])
                                            {
                                                isNewVesion = true;
                                            }
                                            else if (newNumList[1] == oldNumList[1])
                                            {
                                                if (newNumList[2] > oldNumList[2])
                                                {
                                                    isNewVesion = true;
                                                }
                                            }
                                        }
                                    }

                                    if (isNewVesion)
                                    {
                                        // When the version is newer, distinct "folder" names are
                                        // collected from the ver array entries. These folders
                                        // under APP_Path are deleted below.
                                        for (int i = 0; ver.IsArray && i < ver.Count; i++)
                                        {
                                            JsonData json = ver[i];
                                            if (JsonDataContainsKey(json, "folder"))
                                            {
                                                string folder = (string)json["folder"];
                                                if (!string.IsNullOrEmpty(folder) && !folderList.Contains(folder))
                                                {
                                                    folderList.Add(folder);
                                                }
                                            }
                                        }
                                    }
                                }

                                //写入新版本号
                                Global.WriteBytes(Global.APP_Path + "/version.txt", Encoding.UTF8.GetBytes(newVersion));
                            }
                        }
                        if (folderList.Count > 0)
                        {
                            string url = string.Empty;
                            foreach (string dir in folderList)
                            {
                                url = Global.APP_Path + "/" + dir;
                                DeleteFolder(url);
                            }
                        }
                    }
                }
            }
            catch
            {
            }

            if (getData != null && getData.assetBundle != null)
                getData.assetBundle.Unload(false);

            // After the check the client is always rebuilt and the connect timeout is started. A
            // network error skips all of this.
            if (Global.mInterClient != null)
            {
                Global.mInterClient.DestroyTheEnd();
                Global.mInterClient = null;
            }

            mStartConnect = true;

            Global.mInterClient = new InterClient();
            Global.mInterClient.TheInit(Global.serverIP, Global.serverPort);
        }
    }

    /// <summary>
    /// Deletes a file or a directory tree, clearing the ReadOnly attribute on each file first.
    /// Backslashes are turned into forward slashes before recursing.
    /// </summary>
    void DeleteFolder(string dir)
    {
        if (File.Exists(dir))
        {
            FileInfo info = new FileInfo(dir);
            if (info.Attributes.ToString().IndexOf("ReadOnly") != -1)
            {
                info.Attributes = FileAttributes.Normal;
            }

            File.Delete(dir);
        }
        else if (Directory.Exists(dir))
        {
            string doByte = string.Empty;
            foreach (string doDirectory in Directory.GetFileSystemEntries(dir))
            {
                doByte = doDirectory.Replace("\\", "/");
                if (File.Exists(doByte))
                {
                    FileInfo info = new FileInfo(doByte);
                    if (info.Attributes.ToString().IndexOf("ReadOnly") != -1)
                    {
                        info.Attributes = FileAttributes.Normal;
                    }

                    File.Delete(doByte);
                }
                else
                {
                    DeleteFolder(doByte);
                }
            }

            // The final recursive delete removes the directory once its entries have been handled.
            Directory.Delete(dir, true);
        }
    }

    public void Connect()
    {
        // Reaching the server stops the 8 s timeout before authentication starts.
        mStartConnect = false;
        mConnectTime = 0;
        StartCoroutine(GET());
    }

    public void ListCharacter()
    {
        int ga = 0;
        // A game area that does not parse is sent as 0.
        int.TryParse(DisplayMap.mGameArea, out ga);
        Global.mInterClient.ListCharacter(ga);
    }

    public void SetCharacterName(string character_name)
    {
        mCharacterName = character_name;
    }

    public void StartGame()
    {
        // Hands the chosen character name to the game receiver and then resets the task-label
        // effect positions.
        GarteRel.Msgparam @param = new GarteRel.Msgparam();
        @param.msgType = (int)GarteRel.MsgTYPE.MsgTYPE_COMBAT;
        @param.param = mCharacterName;
        Global.mGameReceive.SendMessage("uiTogame", @param);
        mTaskLabels.ResetEffectPos();
    }

    private void EightDiagramNotification()
    {
        
    }

    public void InGame()
    {
        GameCon.SetActive(true);
        // The buff widget is moved under the parent of the left panel and placed at 122, 69 before
        // the in-game widgets are shown.
        _uiMsgRec._gameMsgReceive.Buff.transform.parent = _uiMsgRec.LeftPanel.transform.parent;
        _uiMsgRec._gameMsgReceive.Buff.transform.localPosition = new Vector3(122, 69, 0);
        LittleMap.SetActive(true);
        _uiMsgRec._ChatMessage.gameObject.SetActive(true);
        _uiMsgRec.DieExp.SetActive(true);
    }

    public bool IsNetworkConnect()
    {
        // Reports only the platform reachability flag. No request is made.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            return false;
        }
        return true;
    }

    public void SetSDKData(string url, string uid, string session_id, string pid)
    {
        mUrl = url;
        // The SDK uid also becomes the shared login name used by the signed requests.
        DisplayMap.mLoginName = mUid = uid;
        mSession_id = session_id;
        mPid = pid;
    }

    public void AddCharacter()
    {
        StartCoroutine(PostAddCharacter());
    }

    /// <summary>
    /// 添加角色
    /// </summary>
    /// <returns>The add character.</returns>
    IEnumerator PostAddCharacter()
    {
        // The time is in Unix seconds: .NET ticks minus the tick count of 1970-01-01 UTC, divided
        // by ten million ticks per second. The signature hashes a fixed prefix followed by that
        // time.
        string ipAddr = Global.GetBestIP();
		//add character
		long time = (System.DateTime.Now.ToUniversalTime().Ticks - 621355968000000000) / 10000000;
        WWWForm wwwForm = new WWWForm();

        wwwForm.AddField("a","add");
        wwwForm.AddField("account",DisplayMap.mLoginName);
        wwwForm.AddField("zoneid",mServerID);
        wwwForm.AddField("time",time.ToString());
        wwwForm.AddField("sign",  GetMD5HashHex("SIGN_SALT_PLACEHOLDER"+time.ToString()));

        WWW getData = new WWW("http://" + ipAddr + "/role/role.php", wwwForm);

        yield return getData;
        // The response and any error are not acted on.
        if (getData.error != null)
        {
        }
    }
	/// <summary>
	/// Account Character
	/// </summary>
	/// <returns>The char.</returns>
    IEnumerator AccountChar()
    {
            // Waits 120 s before posting the account, character name and zone.
            yield return new WaitForSeconds(120f);
            string ipAddr = Global.GetBestIP();
            long time = (System.DateTime.Now.ToUniversalTime().Ticks - 621355968000000000) / 10000000;

            WWWForm wwwForm2 = new WWWForm();
            wwwForm2.AddField("account",DisplayMap.mLoginName);
            wwwForm2.AddField("chrname",mCharacterName);
            wwwForm2.AddField("zoneid",mServerID);
            wwwForm2.AddField("time",time.ToString());
            wwwForm2.AddField("sign",  GetMD5HashHex("SIGN_SALT_PLACEHOLDER"+time.ToString()));
            WWW getData = new WWW("http://" + ipAddr + "/player/player.php", wwwForm2);

            yield return getData;
            if (getData.error != null)
            {
            }
    }

    public void StopAccountChar()
    {
        // Stopping by name only cancels an AccountChar run started with the same string name.
        StopCoroutine("AccountChar");
    }


    /// <summary>
    /// 创建角色重名删除
    /// </summary>
    public void DelectChar()
    {
        StartCoroutine(PostDelectChar());
    }

    /// <summary>
    /// 删除角色
    /// </summary>
    /// <returns>The delect char.</returns>
    IEnumerator PostDelectChar()
    {
        // Same signing scheme as PostAddCharacter, with action "del". The response is ignored.
        string ipAddr = Global.GetBestIP();
		long time = (System.DateTime.Now.ToUniversalTime().Ticks - 621355968000000000) / 10000000;
        
		WWWForm wwwForm = new WWWForm();
		wwwForm.AddField("a",		"del" );
        wwwForm.AddField("account", DisplayMap.mLoginName );
        wwwForm.AddField("zoneid",	mServerID );
        wwwForm.AddField("time",	time.ToString() );
		wwwForm.AddField("sign",	GetMD5HashHex("SIGN_SALT_PLACEHOLDER"+time.ToString()) );
        
		WWW getData = new WWW("http://" + ipAddr + "/role/role.php", wwwForm );

       yield return getData;
        if (getData.error != null)
        {
        }
    }

    public void CloseTips()
    {
        // Closing the authentication tip also switches account. The server-full tip closes without
        // side effects.
        if (mAuthenTips.activeSelf)
        {
            m_Recieve.SwitchAccount();
        }
        mAuthenTips.SetActive(false);
        mServerFullTips.SetActive(false);
    }

    public void ShowSelectServer()
    {
        mServerFullTips.SetActive(false);

        GarteRel.Msgparam info = new GarteRel.Msgparam();
        // Hides the server-full tip and asks the UI receiver for the server list with no
        // parameter.
        info.msgType = (int)GarteRel.MsgTYPE.MsgTYPE_NET_LIST_ARE_S;
        info.param = null;
        Global.mUIReceive.SendMessage("uiToui", info);
    }

    public void PlaySound()
    {
        Global.OpenCloseSound();
    }

    public void ShowStaticBG()
    {
        // When DisplayMap.ChangeCameraSize is set, the camera is reset to size 1 and any pending
        // change from Update is dropped.
        if (DisplayMap.ChangeCameraSize)
        {
            startChange = false;
            UICamera.mainCamera.orthographicSize = 1;
        }

        // The background texture is loaded only when none is assigned, so calling this again does
        // not reload it.
        if (StaticBG.mainTexture == null)
        {
            StaticBG.mainTexture = Global.TextAssetToTexture("login/LoginLoading");
        }
        mBg.SetActive(true);
    }

    public void HideStaticBG()
    {
        mBg.SetActive(false);
        // The texture reference is cleared before UnloadUnusedAssets so the texture can actually
        // be released.
        StaticBG.mainTexture = null;
        Resources.UnloadUnusedAssets();
        System.GC.Collect(); 
    }
    /// <summary>
    /// Returns true only for a non-null JSON object that has the key. Arrays, primitives and null
    /// give false. The check goes through LitJson JsonData's IDictionary view.
    /// </summary>
    public static bool JsonDataContainsKey(JsonData data, string key)
    {
        bool hasKey = false;
        if (data == null)
        {
            return hasKey;
        }

        if (!data.IsObject)
        {
            return hasKey;
        }

        IDictionary dictionary = (IDictionary)data;
        if (dictionary == null)
        {
            return hasKey;
        }

        if (dictionary.Contains(key))
        {
            hasKey = true;
        }

        return hasKey;
    }
}
