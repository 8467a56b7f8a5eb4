/*
 * Runs the server-selection screen: slides the top and bottom bars in, requests the server list
 * through the Login component, splits the reply into pages of 12 and shows them in a horizontally
 * paged list. Paging reuses a pool of 36 ServerName items laid out as three pages (previous,
 * current, next). currentLoc holds the current page's offset in steps of -900, and the page index,
 * item positions, clip region, arrows and page tip are all derived from it. A drag released on an
 * item calls CheckItemPage, which snaps or animates to a neighbouring page and refills the three
 * pages. Clicking an item copies its server into Global and PlayerPrefs, then slides the bars out
 * before messaging the login panel.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System;
using System.Runtime.CompilerServices;


public class SelectServer : MonoBehaviour {

    public GameObject Top;

    public GameObject Down;

    public GameObject LeftArrow;

    public GameObject RightArrow;

    public GameObject mServerList;

    public GameObject mServerName;

    //显示页数点 Pref
    public GameObject DownPointPref;

    public UISprite fh;

    /// <summary>
    /// Page count written by InstantiateServers and read by SetPageAnchor; the paging code
    /// otherwise counts pages with pageList.Count.
    /// </summary>
    public int page;

    public UIPanel DragPanel;

    public BoxCollider BGBoxCollider;

    public Transform mDragPanelTransform;

    public Transform DownPoint;

    public Transform RightTopAnchor;

    public Transform mServerButtonList;

    public ServerName mLastGoServer;

    public ServerButton mServerButton;

    public int zoneID;


    private Recieve m_Recieve;

    /// <summary>
    /// Area buttons that ClickButton walks to unselect the previous choice before selecting the
    /// clicked one.
    /// </summary>
    private List<ServerButton> serverButtonList = new List<ServerButton>();

    private GameObject mTarget;

    private UIMsgReceive _uiMsgRec;

    private bool Dragging;

    /// <summary>
    /// Horizontal offset of the current page: 0 for the first page and -900 for each page after it.
    /// It starts at 0 and only changes by exactly ±900, so it is always a multiple of -900.
    /// </summary>
    private int currentLoc;

    //服务器列表 key->服务器类型名字
    private Dictionary<string, List<ServerData>> mServerDataDic = new Dictionary<string, List<ServerData>>();

    // 最左边的页锚点
    private List<int> mPageAnchor = new List<int>();

    public string mName = string.Empty;

    public string mVersionStr = string.Empty;

    private string mCurAreaID = string.Empty;

    private string mCurAreaId = string.Empty;

    private bool firstgetdate = true;

    /// <summary>
    /// Pool filled once by Initialize. Slots 0–11 show the previous page, 12–23 the current page
    /// and 24–35 the next page.
    /// </summary>
    private List<GameObject> serverObjs = new List<GameObject>(36);

    /// <summary>
    /// Server list split by SetSeverList into arrays of 12 entries; only the last array can be
    /// shorter.
    /// </summary>
    private List<ServerData[]> pageList = new List<ServerData[]>();

    public AfScrollView scrollView;

    public UILabel pageNum;

    /// <summary>
    /// ggfh图集
    /// </summary>
    private UIAtlas ggfh;

    /// <summary>
    /// Places Top 39 units above the top anchor and Down 125 below the bottom anchor, so both bars
    /// start out of view. Start tweens them in, and ShowLogin tweens them back to these same
    /// positions.
    /// </summary>
    void Awake()
    {
        ggfh = Resources.Load("GGFHAtlas/ggfhAtlas", typeof(UIAtlas)) as UIAtlas;
        fh.atlas = ggfh;

        _uiMsgRec = Global.mUIReceive.GetComponent<UIMsgReceive>();
        // Both lookups go by GameObject name, so an object named AF_Recieve must exist when Awake
        // runs, or the GetComponent call throws.
        m_Recieve = GameObject.Find("AF_Recieve").GetComponent<Recieve>();
        mTarget = GameObject.Find("Login");
        mVersionStr = SDKApi.getVersion();

        Top.transform.localPosition = new Vector3(0,_uiMsgRec.TopAnchor.transform.localPosition.y + 39,0);
        Down.transform.localPosition = new Vector3(0,_uiMsgRec.DownAnchor.transform.localPosition.y - 125,0);
    }

	void Start () {
        // The pool must exist before the list arrives, because GenerateServers writes into
        // serverObjs.
        Initialize();
        iTween.MoveTo(Top, iTween.Hash("position", new Vector3(0, 270, 0), "islocal", true, "time", 0.5f, "EaseType", iTween.EaseType.easeOutBack));
        // iTween calls GetServerData by name on this object when Down's 0.3 s slide ends, so the
        // server list is requested only after the bottom bar is in place.
        iTween.MoveTo(Down, iTween.Hash("position", new Vector3(0, 0, 0), "islocal", true, "time", 0.3f, "EaseType", iTween.EaseType.linear, "oncomplete", "GetServerData", "oncompletetarget", gameObject));
        // Puts fh's parent 70 units left of the right-top anchor and half of fh's height below it.
        fh.transform.parent.localPosition = new Vector3(RightTopAnchor.localPosition.x - 70, RightTopAnchor.localPosition.y - fh.height / 2, 0);
        // Sizes the background collider to twice the anchor's offset from the centre on each axis.
        BGBoxCollider.size = new Vector3(RightTopAnchor.localPosition.x * 2, RightTopAnchor.localPosition.y * 2, 1);
        SetupShinePicState();
    }

    private void SetupShinePicState()
    {
        if(fh != null)
        {
            fh.spriteName = "fh0";
        }
    }

    private void TurnLeft()
    {
        // Moves exactly one page (900) only when a previous page exists. SetItemPos then sees the
        // ±900 difference and regenerates the pages.
        int page = GetCurPageIndex();
        if (page > 0)
        {
            SetItemPos(currentLoc + 900);
        }
    }

    private void TurnRight()
    {
        int page = GetCurPageIndex();
        if (page < pageList.Count - 1)
        {
            SetItemPos(currentLoc - 900);
        }
    }

    /// <summary>
    /// 根据当前位置检查左右翻页
    /// </summary>
    private void CheckPage()
    {
        // Shows each arrow only when there is a page on that side, so with a single page both
        // arrows are hidden.
        int curPage = GetCurPageIndex();
        if (curPage == 0)
        {
            LeftArrow.SetActive(false);
        }
        else
        {
            LeftArrow.SetActive(true);
        }
        if (curPage >= pageList.Count - 1)
        {
            RightArrow.SetActive(false);
        }
        else
        {
            RightArrow.SetActive(true);
        }
        //检查页数点
        foreach (Transform item in DownPoint)
        {
            ServerDownPoint mServerDownPoint = item.gameObject.GetComponent<ServerDownPoint>();
            int mPage = GetCurPageIndex();
            // Lights the Front marker only on the child named "Page" followed by the 0-based value
            // from GetCurPageIndex, and turns it off on every other child.
            if (item.name == "Page" + (mPage).ToString())
            {
                mServerDownPoint.Front.SetActive(true);
            }
            else
            {
                mServerDownPoint.Front.SetActive(false);
            }
        }
    }


    /// <summary>
    /// 对特殊的服务器列表进行特殊处理，用于整页
    /// </summary>
    /// <param name="list"></param>
    /// <returns></returns>
    private List<ServerData> SpecialServerList(List<ServerData> list)
    {
        // Returns 36 entries that all reference list[0]. An empty list throws
        // ArgumentOutOfRangeException on the indexer.
        List<ServerData> mList = new List<ServerData>();
        for (int i = 0; i < 36; i++)
        {
            mList.Add(list[0]);
        }
        return mList;
    }

    /// <summary>
    /// Builds a fresh ServerName object for every entry in mServerDataDic and sets UIButtonMessage
    /// targets to this object. It then rebuilds the page dots, the clip region and the page
    /// anchors, and shows the list.
    /// </summary>
    private void InstantiateServers()
    {
        ClearServer();
        int index = 0;


        foreach (string key in mServerDataDic.Keys)
        {
            List<ServerData> mList = SpecialServerList(mServerDataDic[key]);
            foreach (ServerData data in mList)
            {
                index++;
                GameObject obj = Instantiate(mServerName) as GameObject;
                obj.transform.parent = mServerList.transform;
                int x = 0;
                int y = 0;
                // Since index is incremented first, indices 1, 2 and 3 take y 125, 45 and -35 at x
                // = -300, and index 4 (remainder 0) takes y -115, also at x = -300. Each run of
                // four therefore forms one 300-wide column.
                switch (index % 4)
                {
                    case 0:
                        x = (index / 4 - 2) * 300;
                        y = -115;
                        break;
                    case 1:
                        x = (index / 4 - 1) * 300;
                        y =125;
                        break;
                    case 2:
                        x = (index / 4 - 1) * 300;
                        y = 45;
                        break;
                    case 3:
                        x = (index / 4 - 1) * 300;
                        y = -35;
                        break;
                    default:
                        break;
                }
                obj.transform.localPosition = new Vector3(x, y, -1);
                obj.transform.localScale = new Vector3(1, 1, 1);
                obj.name = data.id;
                ServerName serverName = obj.GetComponent<ServerName>();
                serverName.SetData(data.id, data.name, data.gamearea, data.state, data.server, data.ip, data.port, data.res, data.area_id, data.serverhost, data.playerstate, data.recommend, this);
                UIButtonMessage mUIButtonMessage = obj.GetComponent<UIButtonMessage>();
                mUIButtonMessage.target = this.gameObject;
            }
        }
        //计算总页数
        page = index / 12 + 1;

        //分割线位置
        int Downx = 0;
        // Centres the dot row: with 3 pages Downx starts at -32, and the dots sit at -32, 0 and
        // 32.
        Downx -= 16 * (page - 1);

        foreach (Transform item in DownPoint)
            {
                // Destroy is deferred to the end of the frame, so the children are still there
                // while the foreach walks the transform.
                Destroy(item.gameObject);
            }

        //显示所有页数分割线
        for (int i = 0; i < page; i++)
        {
            GameObject obj = Instantiate(DownPointPref) as GameObject;
            obj.transform.parent = DownPoint;
            obj.transform.localPosition = new Vector3(Downx + i * 32, 0, 0);
            obj.transform.localScale = new Vector3(1, 1, 1);
            obj.name = "Page" + (i + 1).ToString();
        }

        CheckPage();

        mServerList.transform.localPosition = new Vector3(0, -35, -1);
        // The clip window is 900 × 360, which is one page: three 300-wide columns.
        DragPanel.baseClipRegion = new Vector4(0, 0, 900, 360);
        
        SetPageAnchor();

        ShowServers();
    }

    private ServerData FindServer(string serverid)
    {
        // Linear scan over all pages; returns null when no entry has the given id.
        for (int i = 0; i < pageList.Count; i++)
        {
            for (int j = 0; j < pageList[i].Length; j++)
            {
                if (pageList[i][j].id == serverid)
                {
                    return pageList[i][j];
                }
            }
        }

        return null;
    }

    private void Initialize()
    {
        // 36 items are three pages of 12. Each item forwards drags to scrollView and sends clicks
        // to ChangeServer.
        for (int i = 0; i < 36; i++)
        {
            GameObject obj = Instantiate(mServerName) as GameObject;
            serverObjs.Add(obj);
            obj.name = i.ToString();
            obj.transform.parent = mServerList.transform;
            obj.transform.localScale = Vector3.one;
            AfDragScrollView drag = obj.GetComponent<AfDragScrollView>();
            drag.scrollView = scrollView;
            UIEventListener.Get(obj).onClick = ChangeServer;
        }
    }

    private void SetPageTip()
    {
        int curPage = GetCurPageIndex() + 1;
        // Shows a 1-based page over the page count, for example "2/5" on the second of five pages.
        string strPage = ((curPage).ToString() + "/" + pageList.Count);
        pageNum.text = strPage;
    }

    //生成全部服务器页
    private void GenerateServers()
    {
        // Restores the last chosen server into mLastGoServer when the id saved by ChangeServer is
        // found in pageList; an unknown id is skipped.
        if (PlayerPrefs.HasKey("server_id"))
        {
            string server_id = PlayerPrefs.GetString("server_id");
            ServerData serverData = FindServer(server_id);
            if (serverData != null)
            {
                mLastGoServer.SetData(serverData, null);
            }
        }



        // Positions depend only on currentLoc and are set first, then data fills the three pages.
        // ShowServers then hides the loading panel.
        UpdateServerItemLoc();
        SetServerListData();
        SetPageTip();

        ShowServers();
    }

    // 只排列服务器列表显示
    // 始终保持一个服务器处于前置位置，其他服务器按位置排列
    private void UpdateServerItemLoc()
    {
        float xPos = 0, yPos = 0;
        float start = -1200;
        // Item i goes to column i / 4 and row i % 4, with x = -1200 + column × 300 - currentLoc.
        // At currentLoc 0, slots 12–23 fill columns 3–5 at x -300, 0 and 300. At currentLoc -900
        // everything shifts +900, which cancels the panel's -900 position, so the current page
        // stays centred.
        for (int i = 0; i < serverObjs.Count; i++)
        {
            switch (i % 4)
            {
                case 0:
                    yPos = 125;
                    break;
                case 1:
                    yPos = 45;
                    break;
                case 2:
                    yPos = -35;
                    break;
                case 3:
                    yPos = -115;
                    break;
                default:
                    break;
            }

            xPos = start + (i / 4) * 300 - currentLoc;
            serverObjs[i].transform.localPosition = new Vector3(xPos, yPos, -1);
        }
    }

    public void SetSeverList(List<ServerData> list)
    {
        // A null or empty list returns early and leaves the previous pageList in place.
        if (list == null)
        {
            return;
        }

        if (list.Count < 1)
        {
            return;
        }

        // Rounds up to whole pages. For example, 30 servers give 3 pages, with 6 entries on the
        // last page.
        int pageNum = list.Count % 12 == 0 ? list.Count / 12 : list.Count / 12 + 1;
        int lastPageCount = list.Count % 12 == 0 ? 12 : list.Count % 12;
        pageList.Clear();
        for (int i_page = 0; i_page < pageNum; i_page++)
        {
            ServerData[] arr = null;
            if (i_page == pageNum - 1)
            {
                arr = new ServerData[lastPageCount];
            }
            else 
            {
                arr = new ServerData[12];
            }

            pageList.Add(arr);
        }

        for (int i_page = 0; i_page < pageList.Count; i_page++)
        {
            for (int i_p = 0; i_p < pageList[i_page].Length; i_p++)
            {
                // Entry i_p of page i_page comes from list index i_page × 12 + i_p.
                pageList[i_page][i_p] = list[i_page * 12 + i_p];
            }
        }
    }

    private int GetCurPageIndex()
    {
        // Integer division of the negated offset: 0 gives page 0, -900 gives 1 and -1800 gives 2.
        return -1 * currentLoc / 900;
    }

    //服务器数据按顺序分配
    private void SetServerListData()
    {
        // Fills the current page into slots 12–23, the previous page into 0–11 and the next page
        // into 24–35. At either end, the missing neighbour's slots are hidden.
        int pageIndex = GetCurPageIndex();
        // 取中间的一页为当前页
        SetPageData(pageIndex, 12);

        //设置左侧前置页
        if (pageIndex > 0)
        {
            SetPageData(pageIndex - 1, 0);
        }
        else
        {
            for (int i = 0; i < 12; i++)
            {
                serverObjs[i].SetActive(false);
            }
        }

        //设置右侧后置页
        if (pageIndex < pageList.Count - 1)
        {
            SetPageData(pageIndex + 1, 24);
        }
        else
        {
            for (int i = 24; i < 36; i++)
            {
                serverObjs[i].SetActive(false);
            }
        }

        CheckPage();
    }

    /// <summary>
    /// 设置指定页的数据
    /// </summary>
    /// <param name="page"></param>
    private void SetPageData(int page, int offset)
    {
        // An out-of-range page returns without touching any slot. A short last page hides the
        // slots past its length.
        if (page >= pageList.Count || page < 0)
            return;
        ServerData[] arr = pageList[page];
        for (int i = 0; i < 12; i++)
        {
            if (i < arr.Length)
            {
                ServerName mServerName = serverObjs[i + offset].GetComponent<ServerName>();
                mServerName.SetData(arr[i], this);
                serverObjs[i + offset].SetActive(true);
            }
            else
            {
                serverObjs[i + offset].SetActive(false);
            }
        }
    }
    /// <summary>
    /// 设置翻页锚点
    /// </summary>
    private void SetPageAnchor()
    {
        mPageAnchor.Clear();
        for (int i = 0; i < page; i++)
        {
            // Anchors are 0, -900, -1800 and so on, one for each page.
            mPageAnchor.Add(i * -900);
        }
    }

    /// <summary>
    /// 判断滚动条滚动结果，自动翻页停靠
    /// </summary>
    public void CheckItemPage()
    {
        int curPage = GetCurPageIndex();
        // Compares the panel's x with the current page offset. Under 50 it snaps straight back.
        // Over +100 it animates to the previous page, and under -100 to the next page, if that
        // page exists. Anything else animates back. For example, currentLoc -900 with the panel at
        // -1020 gives -120, so it moves to -1800 when a third page exists.
        if (Mathf.Abs(mDragPanelTransform.localPosition.x - currentLoc) < 50)
        {
            //回到原位
            SetItemPos(currentLoc);
            return;
        }

        if (mDragPanelTransform.localPosition.x - currentLoc > 100)
        {
            if (curPage > 0)
            {
                StartCoroutine("MoveItemPos", currentLoc + 900);
            }
            else
            {
                StartCoroutine("MoveItemPos", currentLoc);
            }
        }
        else if (mDragPanelTransform.localPosition.x - currentLoc < -100)
        {
            if (curPage < pageList.Count - 1)
            {
                StartCoroutine("MoveItemPos", -900 + currentLoc);
            }
            else
            {
                StartCoroutine("MoveItemPos", currentLoc);
            }
        }
        else
        {
            StartCoroutine("MoveItemPos", currentLoc);
        }
    }

    public void CheckItemPage1()
    {
    }

    /// <summary>
    /// 设置当前页到指定锚点
    /// </summary>
    /// <param name="anchor"></param>
    private void SetItemPos(int anchor)
    {
        // Moves the panel at once and recentres baseClipRegion at -x, so the visible window stays
        // fixed on screen while the content moves under it.
        DragPanel.clipOffset = new Vector2(0f, 0f);
        mDragPanelTransform.localPosition = new Vector3(anchor, mDragPanelTransform.localPosition.y, mDragPanelTransform.localPosition.z);

        // Only a move of exactly one page updates currentLoc and refills the pool; snapping back
        // to currentLoc just repositions the panel.
        if (anchor - currentLoc == 900)
        {
            currentLoc = anchor;
            GenerateServers();
        }
        else if (anchor - currentLoc == -900)
        {
            currentLoc = anchor;
            GenerateServers();
        }
        DragPanel.baseClipRegion = new Vector4(-mDragPanelTransform.localPosition.x, 0, 900, 360);
    }

    /// <summary>
    /// 移动动画
    /// </summary>
    /// <param name="anchor"></param>
    /// <returns></returns>
    private IEnumerator MoveItemPos(int anchor)
    {
        // Steps the panel 50 units toward the anchor once per frame and snaps to it once within
        // 50. From -1020 to -1800 that takes 15 steps, then a snap. At the end, a ±900 move
        // updates currentLoc and regenerates the pages, the same way SetItemPos does.
        int offset = 50;
        bool Moveing = true;
        DragPanel.clipOffset = new Vector2(0f, 0f);
        while (Moveing)
        {
            if (mDragPanelTransform.localPosition.x > anchor)
            {
                mDragPanelTransform.localPosition = new Vector3(mDragPanelTransform.localPosition.x - offset, mDragPanelTransform.localPosition.y, mDragPanelTransform.localPosition.z);
            }
            else
            {
                mDragPanelTransform.localPosition = new Vector3(mDragPanelTransform.localPosition.x + offset, mDragPanelTransform.localPosition.y, mDragPanelTransform.localPosition.z);
            }

            if (Mathf.Abs(mDragPanelTransform.localPosition.x - anchor) < offset)
            {
                mDragPanelTransform.localPosition = new Vector3(anchor, mDragPanelTransform.localPosition.y, mDragPanelTransform.localPosition.z);


                if (anchor - currentLoc == 900)
                {
                    currentLoc = anchor;
                    GenerateServers();
                }
                else if (anchor - currentLoc == -900)
                {
                    currentLoc = anchor;
                    GenerateServers();
                }
                Moveing = false;
            }
            DragPanel.baseClipRegion = new Vector4(-mDragPanelTransform.localPosition.x, 0, 900, 360);
            yield return false;
        }
        yield return false;
    }
    public void GetServerData()
    {
        // Raises the loading panel to depth 550 so it covers the list while the list is hidden.
        // ShowServers puts it back to 5.
        _uiMsgRec.JiaZai.GetComponent<UIPanel>().depth = 550;
        _uiMsgRec.JiaZai.SetActive(true);
        mServerList.SetActive(false);
        DownPoint.gameObject.SetActive(false);
        LeftArrow.transform.parent.gameObject.SetActive(false);
        FindServerList();
    }

    private void FindServerList()
    {
        if (_uiMsgRec != null)
        {
            if (_uiMsgRec.loginPanel != null)
            {
                Login mlogin = _uiMsgRec.loginPanel.GetComponent<Login>();
                if (mlogin != null)
                {
                    // Runs the request as a coroutine on this object. DealServerListResponse
                    // handles the reply and ServerListErrorProcess handles error codes.
                    StartCoroutine(mlogin.FindServerInfo("getServerList", null, DealServerListResponse, ServerListErrorProcess));
                }
            }
        }
    }

    /// <summary>
    /// 服务器列表返回后的处理
    /// </summary>
    /// <param name="response"></param>
    /// <param name="bytes"></param>
    /// <returns></returns>
    private bool DealServerListResponse(bool response, byte[] bytes)
    {
        // Returns true only when the response succeeded and parsed into a list. The pages are then
        // built and shown.
        if (response == true)
        {
            // 设置服务器列表
            List<ServerData> serverList = Login.ParseServerList(bytes);
            if (serverList != null)
            {
                SetSeverList(serverList);
                GenerateServers();
                return true;
            }

            return false;
        }

        return false;
    }

    private void ServerListErrorProcess(int retCode)
    {
        // Code 0 does nothing. Code -1 shows a read-failure tip on the login controller. Code -2
        // leaves the panel through SendConnectFailed. Any other code is ignored.
        if (retCode == 0)
        {

        }
        else if (retCode == -1)   //读取数据失败
        {
            UIMsgReceive _UIReceive = Global.mUIReceive.GetComponent<UIMsgReceive>();

            //提示信息
            _UIReceive._LoginController.tipsText.text = "读取服务器失败，请检查网络!";

            _UIReceive._LoginController.mAuthenTips.SetActive(true);

            return;
        }
        else if (retCode == -2)
        {
            SendConnectFailed();
        }
    }

    //显示服务器列表
    private void ShowServers()
    {
        _uiMsgRec.JiaZai.SetActive(false);
        mServerList.SetActive(true);
        DownPoint.gameObject.SetActive(true);
        LeftArrow.transform.parent.gameObject.SetActive(true);
        _uiMsgRec.JiaZai.GetComponent<UIPanel>().depth = 5;

    }

    //清除正在显示的服务器
    private void ClearServer()
    {
        // Destroys every child of mServerList, including any pooled items Initialize parented
        // there.
        foreach (Transform item in mServerList.transform)
        {
            Destroy(item.gameObject);
        }
    }

    public void DestroyTheEnd()
    {
        // Nulls the dictionary after clearing it; the null check makes a second call do nothing.
        if (mServerDataDic != null)
        {
            mServerDataDic.Clear();
            mServerDataDic = null;
            Debug.Log("DestroyTheEnd");
        }
    }

    public void ChangeServer(GameObject sender)
    {
        PlaySound();
        if (sender != null)
        {
            ServerName mServerName = sender.GetComponent<ServerName>();
            if (mServerName != null && mServerName.mServerData != null)
            {
                // Copies the chosen server into Global before leaving the panel.
                Global.server = mServerName.mServerData.server;
                Global.serverIP = mServerName.mServerData.ip;
                // If the port text does not parse, TryParse writes 0 into Global.serverPort.
                int.TryParse(mServerName.mServerData.port, out Global.serverPort);
                // The chained assignment writes the res value to both Global.serverRes and
                // StaticData.MAINURL.
                GarteRel.StaticData.MAINURL = Global.serverRes = mServerName.mServerData.res;
                // GenerateServers reads this saved id later to restore mLastGoServer.
                PlayerPrefs.SetString("server_id", mServerName.mServerData.id);
                PlayerPrefs.SetString("area_id", mServerName.mServerData.area_id);
                if (_uiMsgRec != null)
                {
                   _uiMsgRec._LoginController.mServerData = mServerName.mServerData;
                }

                //更新全局数据
                SetGlobalParam(mServerName.mServerData);

                ShowLogin();
            }
        }
    }

    private void SetGlobalParam(ServerData serverData)
    {
        // Writes the same ServerData into the login controller that ChangeServer has already set,
        // without the null check on _uiMsgRec.
        _uiMsgRec._LoginController.mServerData = serverData;
    }


    private void ClickButton(GameObject sender)
    {
        if (sender != null)
        {
            ServerButton mServerButton = sender.GetComponent<ServerButton>();
            if (mServerButton != null)
            {
                // Stops at the first selected button it finds, then selects the clicked one.
                foreach (var item in serverButtonList)
                {
                    if (item.mSelected == true)
                    {
                        item.UnSelect();
                        break;
                    }
                }

                mServerButton.Select();

                if (!mServerDataDic.ContainsKey(mServerButton.mAreaId))
                {
                }
            }
        }
    }  

    private void PlaySound()
    {
        Global.OpenCloseSound();
    }

    //Back to login! oh~~yeah!
    private void ShowLogin()
    {
        if (_uiMsgRec.JiaZai.activeSelf)
            _uiMsgRec.JiaZai.SetActive(false);
        // Slides both bars back to the off-screen positions set in Awake. BackToLogin runs when
        // Down's tween ends.
        iTween.MoveTo(Top, iTween.Hash("position", new Vector3(0, _uiMsgRec.TopAnchor.transform.localPosition.y + 39, 0), "islocal", true, "time", 0.5f, "EaseType", iTween.EaseType.easeOutBack));
        iTween.MoveTo(Down, iTween.Hash("position", new Vector3(0, _uiMsgRec.DownAnchor.transform.localPosition.y - 125, 0), "islocal", true, "time", 0.3f, "EaseType", iTween.EaseType.linear, "oncomplete", "BackToLogin", "oncompletetarget", gameObject));

        
    }

    private void BackToLogin()
    {
        // One Msgparam is reused for two messages. SendMessage delivers synchronously, so the quit
        // message is handled before param and msgType are changed for the login message.
        GarteRel.Msgparam mParam = new GarteRel.Msgparam();
        mParam.msgType = UIMsgType.QUITSELECTSERVERPANEL;
        Global.mUIReceive.SendMessage("uiToui", mParam);
        mParam.param = _uiMsgRec._LoginController.mServerData;
        mParam.msgType = UIMsgType.LOGINPANEL;
        Global.mUIReceive.SendMessage("uiToui", mParam);
        
    }

    private void SendConnectFailed()
    {
        // Sets DisplayMap.mConnectState to 2, then sends the quit-panel and no-network-tip
        // messages in that order.
        DisplayMap.mConnectState = 2;
        GarteRel.Msgparam mParam = new GarteRel.Msgparam();
        mParam.msgType = UIMsgType.QUITSELECTSERVERPANEL;
        Global.mUIReceive.SendMessage("uiToui", mParam);

        mParam.msgType = UIMsgType.SHOWNONETWORKTIPS;
        Global.mUIReceive.SendMessage("uiToui", mParam);
    }
}
