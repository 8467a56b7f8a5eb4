/*
 * Builds and runs one activity panel of four kinds, chosen by ActivityType. Init resets state,
 * loads the icon atlas and registers the pre-placed ActivityItem children by ActivityID. It fills
 * mActivityList with the window ids this panel shows and their fixed positions, then pulls the
 * server's enabled windows, the pending notice ids, the countdown for id 112 and the mail count.
 * Enabled ids that the panel lists become visible buttons named by position, and the grid is laid
 * out again. Queued notice ids become badge counts in ShowMovies on the next Update after
 * isShowDownMovie is set. Most of the remaining methods are click handlers, reached by name from
 * ActivityItem.OnClick, that send a message to the global UI receiver.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using InterMsg;

public class ActivityController : MonoBehaviour
{
    #region
    public enum ActivityType
    {
        HuoDong,
        TeHui,
        RiChang,
        FuLi,
    }
    #endregion

    #region ExternActivity
    public UIMsgReceive _UiMsgReceive;
    public UISprite mTitle;
    public ActivityType mActivityType;

    public List<GameObject> activityIcon;      //所有活动图片
    /// <summary>
    /// Set by RecieveActivity and AddNewFlag, and cleared by Update before it calls ShowMovies, so
    /// queued flags are processed at most once per frame.
    /// </summary>
    private bool isShowDownMovie;          //检测震动标记
    public bool isOtherPeople;               //检查
    public bool isCloseMap;                  //检查
    public CountDown countdown;
    public UILabel EmailNum;
    #endregion

    #region privteActivity
    /// <summary>
    /// Window id mapped to the position this panel type shows it at. AddActivityIcon turns the
    /// position into the button's GameObject name, and only ids present here get an icon.
    /// </summary>
    private Dictionary<int, int> mActivityList = new Dictionary<int, int>();
    /// <summary>
    /// Ids that have been given an icon, in the order AddActivityIcon decides; ShowMovies matches
    /// queued flags against this list.
    /// </summary>
    private List<int> windowid = new List<int>();              //所有活动Id
    private List<int> windowFlag = new List<int>();            //活动展示标记
    private List<int> exitWinFlag = new List<int>();           //检测展示完的活动

    private int currentId;
    /// <summary>
    /// Built in Init together with ActivityItemArr, from the same non-zero ActivityIDs, so the two
    /// dictionaries always share their keys.
    /// </summary>
    private Dictionary<int, GameObject> ItemButton = new Dictionary<int, GameObject>();
    public UIGrid Items;

    //--私有活动按钮
    private bool isShowMore = false;
    private int addId;            //插入第一个的活动ID
    private int addPos;         //插入的位置 
    /// <summary>
    /// While true, AddActivityIcon postpones itself instead of changing windowid; RefreshIcon sets
    /// it back to false.
    /// </summary>
    private bool isRemove = false;    //重新刷新中

    private UIAtlas mIconAtlas;
    public List<ActivityItem> ActivityItemList = new List<ActivityItem>();
    private Dictionary<int, ActivityItem> ActivityItemArr = new Dictionary<int, ActivityItem>();
    #endregion

    #region ActivityAPI
    public void Init(ActivityType type)
    {
        //--public活动初始化
        activityIcon = new List<GameObject>();
        // Init uses Dictionary.Add on ActivityItemArr, ItemButton and mActivityList, so calling it
        // again without first clearing them, as RefreshItem does, throws on duplicate keys.
        isShowDownMovie = false;
        isOtherPeople = false;
        isCloseMap = false;
        //--活动插入初始化
        isShowMore = false;
        isRemove = false;
        currentId = 0;

        mActivityType = type;
        mIconAtlas = Resources.Load("ActivityIcon/ActivityIcon Atlas", typeof(UIAtlas)) as UIAtlas;

        for (int i = 0; i < ActivityItemList.Count; i++)
        {
            ActivityItemList[i].Init(mIconAtlas);
            ActivityItemList[i].gameObject.SetActive(false);
            // Items with ActivityID 0 are hidden but never registered, so AddActivityIcon can
            // never show them; Init leaves them for the panel cases below to show directly.
            if (ActivityItemList[i].ActivityID != 0)
            {
                ActivityItemArr.Add(ActivityItemList[i].ActivityID, ActivityItemList[i]);
                ItemButton.Add(ActivityItemList[i].ActivityID, ActivityItemList[i].gameObject);
            }
        }

        // Each case sets which window ids the panel accepts and their positions; for example,
        // HuoDong shows 146 first, 151 second and 140 third.
        switch (mActivityType)
        {
            case ActivityType.HuoDong:
                mActivityList.Add(146, 1);
                mActivityList.Add(151, 2);
                mActivityList.Add(140, 3);
                mTitle.spriteName = "huodong";
                break;
            case ActivityType.TeHui:
                //--活动
                mActivityList.Add(207, 1);
                mActivityList.Add(126, 2);
                mActivityList.Add(120, 3);
                mActivityList.Add(119, 4);
                mActivityList.Add(136, 5);
                mActivityList.Add(121, 6);
                mActivityList.Add(123, 7);

                // SiHuoTime_S is not in mActivityList; it is shown directly and named "8", the
                // position after the seven listed ids, and CheckSiHuoTime hides it once the time
                // runs out.
                if (_UiMsgReceive.littleMap.mSiHuoTime > 0)
                {
                    SiHuoTime_S.gameObject.name = "8";
                    SiHuoTime_S.ActiveStat(true);
                    SiHuoTime_S.gameObject.SetActive(true);
                    StartCoroutine(CheckSiHuoTime());
                }

                mTitle.spriteName = "tehui";
                mTitle.transform.eulerAngles = Vector3.zero;

                break;
            case ActivityType.RiChang:
                mActivityList.Add(148, 1);      //每日副本

                // FuBen_S is shown directly as position "2", between 148 at 1 and 147 at 3.
                FuBen_S.gameObject.SetActive(true);
                FuBen_S.gameObject.name = "2";

                mActivityList.Add(147, 3);
                mTitle.spriteName = "richang";
                mTitle.transform.eulerAngles = Vector3.zero;

                break;
            case ActivityType.FuLi:
                mActivityList.Add(143, 1);
                mActivityList.Add(141, 2);
                mActivityList.Add(112, 3);
                mActivityList.Add(144, 4);

                // JHMDH_S is shown directly as position "5", between 144 at 4 and 138 at 6.
                JHMDH_S.gameObject.SetActive(true);
                JHMDH_S.gameObject.name = "5";

                mActivityList.Add(138, 6);

                // OffDeadTime_S takes position "7" only while LittleMap.OffDeadTime is positive;
                // CheckOffTime hides it when that reaches zero.
                if (LittleMap.OffDeadTime > 0)
                {
                    OffDeadTime_S.ActiveStat(true);
                    OffDeadTime_S.gameObject.name = "7";
                    OffDeadTime_S.gameObject.SetActive(true);
                    StartCoroutine(CheckOffTime());
                }

                mTitle.spriteName = "fuli";
                break;
        }
        mTitle.MakePixelPerfect();
        // Icons must exist before flags are processed. CountDown may queue 112, and ShowMovies in
        // the next Update handles every flag queued here.
        RecieveActivity();
        RecieveActivityFlag();
        CountDown();
        CheckEmailNum();
    }

    void Update()
    {
        // With no network, Clear runs every frame and empties the id bookkeeping, so buttons stay
        // as they are but later RecieveActivity calls can add the same ids again.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            Clear();                //删除活动检查的显示
        }
        if (isShowDownMovie)
        {
            isShowDownMovie = false;
            ShowMovies();
        }
    }
    #endregion

    #region ActivityMovies
    private void ShowMovies()
    {
        int counter;
        // Each queued flag that matches an iconed id and was not shown before is marked shown and
        // gets its badge. With windowFlag [120, 500] and windowid [120, 119], only 120 gets a
        // badge, using mActivityNum[120], and 500 is simply dropped.
        for (int i = 0; i < windowFlag.Count; i++)
        {
            for (int j = 0; j < windowid.Count; j++)
            {
                if (windowid[j] == windowFlag[i] && (!(IsWinIdExit(windowFlag[i], exitWinFlag))))
                {
                    exitWinFlag.Add(windowid[j]);
                    switch (windowid[j])
                    {
                        case 119:
                        case 120:
                        case 121:
                        case 123:
                        case 126:
                        case 130:
                        case 135:
                        case 136:
                        case 137:
                        case 138:
                        case 139:
                        case 140:
                        case 141:
                        case 142:
                        case 143:
                        case 144:
                        case 146:
                        case 147:
                        case 148:
                        case 151:
                        case 200:
                        case 201:
                        case 207:
                        case 301:
                            // A badge is set only when the item is registered and the server
                            // supplied a count for the id.
                            if (ActivityItemArr.ContainsKey(windowid[j]) && _UiMsgReceive.mActivityNum.ContainsKey(windowid[j]))
                            {
                                counter = _UiMsgReceive.mActivityNum[windowid[j]];
                                ActivityItemArr[windowid[j]].ActiveStat(true, counter);
                            }
                            break;
                        // Id 112 gets no badge here; its count is stored and ZXJLMovies runs every
                        // second, which shows the badge only after the countdown finishes.
                        case 112:
                            if (_UiMsgReceive.mActivityNum.ContainsKey(windowid[j]))
                            {
                                zxjlNum = _UiMsgReceive.mActivityNum[windowid[j]];
                                InvokeRepeating("ZXJLMovies", 0f, 1.0f);
                            }
                            break;
                    }
                }
            }
        }
        // Flags with no matching icon are discarded along with the processed ones.
        windowFlag.Clear();
    }
    IEnumerator CheckOffTime()
    {
        // Polls once a second; when the time reaches zero, the entry is hidden and the grid is
        // laid out again without it.
        while (LittleMap.OffDeadTime > 0)
        {
            yield return new WaitForSeconds(1.0f);
        }
        OffDeadTime_S.gameObject.SetActive(false);
        RefreshIcon();
    }
    IEnumerator CheckSiHuoTime()
    {
        while (_UiMsgReceive.littleMap.mSiHuoTime > 0)
        {
            yield return new WaitForSeconds(1.0f);
        }
        SiHuoTime_S.gameObject.SetActive(false);
        RefreshIcon();
    }
    //--delete movies
    public void deleteMovies()
    {
        // Taking 112 out of exitWinFlag lets a later flag for 112 show again in ShowMovies; the
        // receiver is told about 112, and the item's badge is hidden.
        for (int i = 0; i < exitWinFlag.Count; i++)
        {
            if (exitWinFlag[i] == 112)
            {
                exitWinFlag.RemoveAt(i);
                _UiMsgReceive.ActivityNumHangder(112);
            }
        }
        if (ActivityItemArr.ContainsKey(112))
            ActivityItemArr[112].ActiveStat(false);
    }
    int zxjlNum = 0;
    private void ZXJLMovies()
    {
        // Runs every second after ShowMovies starts it; nothing is shown until the countdown has
        // finished and the stored count is positive.
        if (countdown.isFinishCountDown)
        {
            if (zxjlNum > 0)
            {
                if (ActivityItemArr.ContainsKey(112))
                    ActivityItemArr[112].ActiveStat(true, zxjlNum);
            }
        }
    }

    private void CheckEmailNum()
    {
        // The mail count appears both on the EmailNum label and as the badge of item 138; zero or
        // less hides both.
        if (_UiMsgReceive.mEmailNum > 0)
        {
            EmailNum.text = _UiMsgReceive.mEmailNum.ToString();
            EmailNum.gameObject.SetActive(true);
            if (ActivityItemArr.ContainsKey(138))
            {
                ActivityItemArr[138].ActiveStat(true, _UiMsgReceive.mEmailNum);
            }
        }
        else
        {
            EmailNum.text = string.Empty;
            EmailNum.gameObject.SetActive(false);
            if (ActivityItemArr.ContainsKey(138))
            {
                ActivityItemArr[138].ActiveStat(false);
            }
        }
    }
    #endregion

    #region private
    public void AddNewFlag(int id)
    {
        windowFlag.Add(id);
        isShowDownMovie = true;
    }

    public void CountDown()
    {
        // Whole seconds on the DateTime tick scale, since a tick is 100 ns, so 10,000,000 ticks
        // make one second; it must be on the same scale as the stored NowTime.
        long ltime = System.DateTime.Now.ToUniversalTime().Ticks / 10000000;
        // Locking the shared countdown table keeps other code that locks the same object from
        // changing it during the loop.
        lock (Global.mInterClient.mCountDownTime)
        {
            foreach (object hashobj_i in Global.mInterClient.mCountDownTime.Values)
            {
                Dictionary<object, object> hash_de_i = hashobj_i as Dictionary<object, object>;
                if (hash_de_i != null)
                {
                    if ((int)hash_de_i["id"] == 112)
                    {
                        // Time until 112 is due, as now minus (NowTime + delay); with NowTime
                        // 1000, delay 300 and now 1100, interval is -200, so the countdown runs
                        // for 200 s; zero or more queues 112 at once.
                        long interval = ltime - ((long)hash_de_i["NowTime"] + (int)hash_de_i["delay"]);
                        if (interval < 0)
                        {
                            countdown.GetTime((int)(-interval), (int)hash_de_i["id"], this);
                        }
                        else
                        {
                            AddNewFlag(112);
                        }
                    }
                }
            }
        }
    }

    public void RecieveActivityFlag()
    {
        if (_UiMsgReceive.mDisposeFlag != null)
        {
            // Only queues ids; when called from Init, the isShowDownMovie flag set by
            // RecieveActivity makes the next Update process them.
            foreach (int WinId in _UiMsgReceive.mDisposeFlag.Keys)
            {
                windowFlag.Add(WinId);
            }
        }
    }
    //activity
    public void RecieveActivity()
    {
        // Returns without setting isShowDownMovie when the table is missing or has no "num" entry;
        // the "windownid" entry must hold a List<int>, or the cast throws.
        Dictionary<string, object> hashv = Global.mInterClient.mEnable_Window;
        if (hashv == null)
        {
            return;
        }
        if (!hashv.ContainsKey("num"))
        {
            return;
        }
        int ActNum = (int)hashv["num"];
        List<int> Actwindownid = (List<int>)hashv["windownid"];
        for (int i = 0; i < Actwindownid.Count; i++)
        {
            int winId = Actwindownid[i];
            if (winId == 110)
            {
                continue;
            }
            if (winId == 111)
            {
                continue;
            }
            switch (winId)
            {
                case 112:
                case 119:
                case 120:
                case 121:
                case 123:
                case 126:
                case 130:
                case 135:
                case 136:
                case 137:
                case 138:
                case 139:
                case 140:
                case 141:
                case 142:
                case 143:
                case 144:
                case 146:
                case 147:
                case 148:
                case 151:
                case 200:
                case 201:
                case 207:
                case 301:

                    // An id gets an icon once only, and only when this panel type lists it in
                    // mActivityList.
                    if (!IsWinIdExit(winId, windowid) && mActivityList.ContainsKey(winId))
                    {
                       
                        AddActivityIcon(winId);
                    }
                    break;
            }
        }

        isShowDownMovie = true;
    }

    private bool IsWinIdExit(int winId, List<int> winIdList)
    {
        // Linear search; an empty list gives false.
        if (winIdList.Count > 0)
        {
            for (int i = 0; i < winIdList.Count; i++)
            {
                if (winIdList[i] == winId)
                {
                    return true;
                }
            }
        }
        return false;
    }
    //Level up ,remove activity icon
    private void RemoveActivity(int winId)
    {
        // Set first so that any AddActivityIcon call made during the removal is postponed until
        // RefreshIcon clears the flag.
        isRemove = true;
        for (int i = 0; i < windowid.Count; i++)
        {
            if (windowid[i] == winId)
            {
                activityIcon[i].SetActive(false);
                activityIcon.RemoveAt(i);
                windowid.RemoveAt(i);
                RefreshIcon();
            }
        }
    }
    private void InvokeAddIcon()
    {
        // Retries the add with the id saved in addId by the postponed call.
        AddActivityIcon(addId);
    }
    private void AddActivityIcon(int w)
    {
        // Saved so a postponed add can be retried through InvokeAddIcon.
        addId = w;
        if (isRemove)
        {
            Invoke("AddActivityIcon", 0.1f);
            return;
        }
        int realIndex = 0;
        if (windowid.Count > 0)
        {
            // Orders windowid: 120 goes first, 119 goes after 120 if present, 127 goes after those
            // two, and all other ids are appended. Starting from [146], adding 120 gives [120,
            // 146], and adding 119 then gives [120, 119, 146].
            switch (w)
            {
                case 120:
                    windowid.Insert(0, w);
                    realIndex = 0;
                    break;
                case 119:
                    if (windowid[0] == 120)
                    {
                        windowid.Insert(1, w);
                        realIndex = 1;
                    }
                    else
                    {
                        windowid.Insert(0, w);
                        realIndex = 0;
                    }
                    break;
                case 127:
                    if (windowid.Count >= 2)
                    {
                        if ((windowid[0] == 120) && (windowid[1] == 119))
                        {
                            windowid.Insert(2, w);
                            realIndex = 2;
                        }
                        else if ((windowid[0] == 120) || (windowid[0] == 119))
                        {
                            windowid.Insert(1, w);
                            realIndex = 1;
                        }
                        else
                        {
                            windowid.Insert(0, w);
                            realIndex = 0;
                        }
                    }
                    else
                    {
                        if ((windowid[0] == 120) || (windowid[0] == 119))
                        {
                            windowid.Insert(1, w);
                            realIndex = 1;
                        }
                        else
                        {
                            windowid.Insert(0, w);
                            realIndex = 0;
                        }
                    }
                    break;
                case 112:
                case 121:
                case 123:
                case 126:
                case 130:
                case 135:
                case 136:
                case 137:
                case 138:
                case 139:
                case 140:
                case 141:
                case 142:
                case 143:
                case 144:
                case 146:
                case 147:
                case 148:
                case 151:
                case 200:
                case 201:
                case 207:
                case 301:
                    windowid.Add(w);
                    realIndex = windowid.Count - 1;
                    break;
            }
        }
        else
        {
            windowid.Add(w);
            realIndex = 0;
        }
        //创建之后再添加list,要不然会报错
        if (ItemButton.ContainsKey(w))
        {
            ItemButton[w].SetActive(true);     //显示按钮
            ActivityItem tmpActItem = ActivityItemArr[w];
            // The button name comes from the panel's fixed position, not from the index computed
            // above; in HuoDong, id 151 is named "2" wherever it sits in windowid.
            realIndex = mActivityList[w];
            tmpActItem.SetName(realIndex.ToString());
            activityIcon.Add(ItemButton[w]);    //添加到list控制震动
        }
        RefreshIcon();
    }
    public void RefreshItem()
    {
        if (mActivityType == ActivityType.HuoDong)
        {
            // Every dictionary Init fills with Add is cleared first, and the directly placed items
            // are hidden, so Init can rebuild the panel from scratch; other panel types are left
            // unchanged.
            ActivityItemArr.Clear();
            ItemButton.Clear();
            windowid.Clear();              //所有活动Id
            windowFlag.Clear();            //活动展示标记
            exitWinFlag.Clear();           //检测展示完的活动
            mActivityList.Clear();
            WYBQ_S.gameObject.SetActive(false);
            JHMDH_S.gameObject.SetActive(false);
            HCZB_S.gameObject.SetActive(false);
            BOSS_S.gameObject.SetActive(false);
            OffDeadTime_S.gameObject.SetActive(false);
            SiHuoTime_S.gameObject.SetActive(false);
            FuBen_S.gameObject.SetActive(false);

            Init(mActivityType);
        }
    }
    public ActivityItem WYBQ_S;
    public ActivityItem JHMDH_S;
    public ActivityItem HCZB_S;
    public ActivityItem BOSS_S;
    public ActivityItem OffDeadTime_S;         //闲人挂机
    public ActivityItem SiHuoTime_S;           //私活币
    public ActivityItem FuBen_S;
    #endregion
    private void RefreshIcon()
    {
        // Ending a removal pass clears isRemove, which lets postponed adds go ahead, before the
        // grid children are laid out again.
        if (isRemove)
        {
            isRemove = false;
            RefreshIcon();
        }
        Items.Reposition();
    }
    private void DisbelMovies()
    {
    }
    //--清空释放内存
    private void Clear()
    {
        // Only the id bookkeeping is emptied; the buttons keep their active state and badges.
        activityIcon.Clear();
        windowid.Clear();
        windowFlag.Clear();
        exitWinFlag.Clear();
    }
    #region activityOpenEvent
    private void ClickSound()
    {
        Global.OpenCloseSound();
    }
    void Close()
    {
        _UiMsgReceive.PanelOut(true);
    }
    #region
    //在线奖励
    void zaixianjiangli(int id)
    {
        // Each handler in this group packs a Msgparam with a message type, an optional param and a
        // direction, and sends it to the global UI receiver's uiToui. Handlers taking an int get
        // the ActivityID from ActivityItem.OnClick; the parameterless ones are reached by items
        // with ActivityID 0.
        GarteRel.Msgparam param = new GarteRel.Msgparam();
        param.msgType = UIMsgType.SHOW_FULI_PANEL;
        param.param = 2;
        param.msgDirection = 0;
        Global.mUIReceive.SendMessage("uiToui", param);
    }
    //黄金武器
    void huangjinwuqi(int id)
    {
        // Records which activity was clicked before the panel message is sent.
        currentId = id;
        DisbelMovies();
        GarteRel.Msgparam msgparam = new GarteRel.Msgparam();
        msgparam.msgType = UIMsgType.SHOW_SHENQI_PANEL;
        msgparam.msgDirection = 3;
        msgparam.param = 100;
        Global.mUIReceive.SendMessage("uiToui", msgparam);
    }
    //zhognjijineng
    void zhongjijineng(int id)
    {
        currentId = id;
        DisbelMovies();
        GarteRel.Msgparam msgparam = new GarteRel.Msgparam();
        msgparam.msgDirection = 1;
        msgparam.msgType = 0x1012;
        Global.mUIReceive.SendMessage("uiToui", msgparam);
    }
    //千万福缘
    void qianwanfuweng(int id)
    {
        currentId = id;
        DisbelMovies();
        GarteRel.Msgparam msgparam = new GarteRel.Msgparam();
        msgparam.msgType = 0x1010;
        msgparam.msgDirection = 0;
        Global.mUIReceive.SendMessage("uiToui", msgparam);
    }
    //助阵宝旗
    void zhuguangbaoqi(int id)
    {
        currentId = id;
        DisbelMovies();
        GarteRel.Msgparam msgparam = new GarteRel.Msgparam();
        msgparam.msgType = 0x1018;
        msgparam.msgDirection = 0;
        Global.mUIReceive.SendMessage("uiToui", msgparam);

    }
    //尊贵VIP会员
    void zhizunhuiyuan(int id)
    {
        currentId = id;
        DisbelMovies();
        GarteRel.Msgparam msgparam = new GarteRel.Msgparam();
        msgparam.msgType = UIMsgType.OPEN_VIP_PANEL;
        msgparam.msgDirection = 1;
        Global.mUIReceive.SendMessage("uiToui", msgparam);
    }
    //首充大礼包
    void shouchonglibao(int id)
    {
        currentId = id;
        DisbelMovies();
        GarteRel.Msgparam msgparam = new GarteRel.Msgparam();
        msgparam.msgType = 0x3513;
        msgparam.msgDirection = 0;
        Global.mUIReceive.SendMessage("uiToui", msgparam);
    }
    #endregion
    //七天签到
    void Show7DayPane(int id)
    {
        currentId = id;
        DisbelMovies();
        GarteRel.Msgparam msgparam = new GarteRel.Msgparam();
        msgparam.msgType = 0x3502;
        msgparam.msgDirection = 0;
        Global.mUIReceive.SendMessage("uiToui", msgparam);
    }
    //每日签到
    void ShowEveryDayPanel(int id)
    {
        currentId = id;
        DisbelMovies();
        GarteRel.Msgparam msgparam = new GarteRel.Msgparam();
        msgparam.msgType = 0x3504;
        msgparam.msgDirection = 0;
        Global.mUIReceive.SendMessage("uiToui", msgparam);
    }
    //九星连珠
    void ShowBonusPanel(int id)
    {
        currentId = id;
        DisbelMovies();
        GarteRel.Msgparam param = new GarteRel.Msgparam();
        param.msgType = UIMsgType.OPENBONUS;
        Global.mUIReceive.SendMessage("uiToui", param);
    }
    void qixinglianzhu()
    {
        // Only shows an alert; no panel is opened.
        Global.Alert("九星连珠即将开启，敬请期待！！！");
    }
    //国庆活动
    void kaifuhuodong(int id)
    {
        currentId = id;
        DisbelMovies();
        GarteRel.Msgparam msgparam = new GarteRel.Msgparam();
        msgparam.msgType = 0x3800; //14336
        Global.mUIReceive.SendMessage("uiToui", msgparam);
    }
    //封测礼包
    void fulidating(int id)
    {
        currentId = id;
        DisbelMovies();
        GarteRel.Msgparam msgparam = new GarteRel.Msgparam();
        msgparam.msgType = UIMsgType.SHOW_FULI_PANEL;
        msgparam.msgDirection = 0;
        Global.mUIReceive.SendMessage("uiToui", msgparam);
    }
    //每日活动
    void meirihuodong()
    {
        GarteRel.Msgparam msgparam = new GarteRel.Msgparam();
        msgparam.msgType = UIMsgType.SHOWTESEWANFAPANEL;
        msgparam.param = 0;
        msgparam.msgDirection = 0;
        Global.mUIReceive.SendMessage("uiToui", msgparam);
    }
    //我要变强
    void woyaobianqiang()
    {
        GarteRel.Msgparam msgparam = new GarteRel.Msgparam();
        msgparam.msgType = UIMsgType.SHOWTESEWANFAPANEL;
        msgparam.param = 0;
        msgparam.msgDirection = 1;
        Global.mUIReceive.SendMessage("uiToui", msgparam);
    }
    //激活蚂蜂抽奖的
    void jihuomaduihuan()
    {
        GarteRel.Msgparam msgparam = new GarteRel.Msgparam();
        msgparam.msgType = UIMsgType.SHOW_FULI_PANEL;
        msgparam.param = 1;
        msgparam.msgDirection = 0;
        Global.mUIReceive.SendMessage("uiToui", msgparam);
    }
    //等级礼包
    void dengjilibao()
    {
        GarteRel.Msgparam msgparam = new GarteRel.Msgparam();
        msgparam.msgType = UIMsgType.SHOW_FULI_PANEL;
        msgparam.param = 0;
        msgparam.msgDirection = 0;
        Global.mUIReceive.SendMessage("uiToui", msgparam);
    }
    //超值礼包
    void chaozhilibao(int id)
    {
        currentId = id;
        DisbelMovies();
        GarteRel.Msgparam msgparam = new GarteRel.Msgparam();
        msgparam.msgType = UIMsgType.SHOW_CHAO_ZHI_PANEL;
        msgparam.msgDirection = 0;
        Global.mUIReceive.SendMessage("uiToui", msgparam);
    }
    //基金
    void jijin(int id)
    {
        currentId = id;
        DisbelMovies();
        GarteRel.Msgparam msgparam = new GarteRel.Msgparam();
        msgparam.msgType = UIMsgType.SHOW_JIJIN_PANEL;
        msgparam.msgDirection = 0;
        Global.mUIReceive.SendMessage("uiToui", msgparam);
    }

    // 邮件
    void EMail()
    {
        GarteRel.Msgparam msgparam = new GarteRel.Msgparam();
        msgparam.msgType = 0x3900;  //14592
        msgparam.msgDirection = 0;
        Global.mUIReceive.SendMessage("uiToui", msgparam);
    }
    //挚爱勾玉
    void jiuyouhuiyuan()
    {
        GarteRel.Msgparam msgparam = new GarteRel.Msgparam();
        msgparam.msgType = 0x3521;  //13601
        Global.mUIReceive.SendMessage("uiToui", msgparam);
    }

    //成长活动
    void czhd(int id)
    {
        currentId = id;
        DisbelMovies();
        GarteRel.Msgparam msgparam = new GarteRel.Msgparam();
        msgparam.msgType = 0x3A00; // 14848  
        Global.mUIReceive.SendMessage("uiToui", msgparam);
    }
    //活跃度
    void Liveness()
    {
        GarteRel.Msgparam param = new GarteRel.Msgparam();
        param.msgType = UIMsgType.SHOW_LIVENESS_PANEL;
        param.msgDirection = 0;
        Global.mUIReceive.SendMessage("uiToui", param);
    }

    //期日充值
    void qirichongzhidali(int id)
    {
        currentId = id;
        DisbelMovies();
        GarteRel.Msgparam msgparam = new GarteRel.Msgparam();
        msgparam.msgType = 0x3D00; // 15616
        msgparam.msgDirection = 0;
        msgparam.param = 0;
        Global.mUIReceive.SendMessage("uiToui", msgparam);

    }
    //举报奖励
    void jubaobagua(int id)
    {
        currentId = id;
        DisbelMovies();
        GarteRel.Msgparam param = new GarteRel.Msgparam();
        param.msgType = UIMsgType.SHOW_EIGHTDIAGRAMS_PANEL;
        param.msgDirection = 0;
        Global.mUIReceive.SendMessage("uiToui", param);
    }

    //诸侯争霸
    void huangchengzhengba()
    {
        GarteRel.Msgparam msgparam = new GarteRel.Msgparam();
        msgparam.msgType = UIMsgType.SHOW_IMPERIALHEGEMONY_PANEL;
        msgparam.msgDirection = 1;
        Global.mUIReceive.SendMessage("uiToui", msgparam);
    }
    //wb
    void boss()
    {
        GarteRel.Msgparam param = new GarteRel.Msgparam();
        param.msgType = UIMsgType.SHOWBOSSPANEL;
        param.param = 1;
        Global.mUIReceive.SendMessage("uiToui", param);
    }
    //闲人挂机
    void openOffTime()
    {
        _UiMsgReceive.OffLineBackState = 0;  //设置类型为开始挂机
        // Starts the idle session through a server call instead of a UI message.
        Global.mInterClient.IconTalk("lxgj", string.Empty, "100");
    }
    //私货币
    void openSiHuo()
    {
        //--立马显示
        GarteRel.Msgparam param = new GarteRel.Msgparam();
        param.msgType = UIMsgType.SHOWSIHUOPANEL;
        // Sends straight to the receiver component rather than through SendMessage, passing the
        // remaining mSiHuoTime as param.
        param.param = _UiMsgReceive.littleMap.mSiHuoTime;
        _UiMsgReceive.uiToui(param);
    }
    //单笔冲值 
    void danbichongzhi()
    {
        GarteRel.Msgparam param = new GarteRel.Msgparam();
        param.msgType = 0x3D00; // 15616
        param.msgDirection = 1;
        param.param = 1;
        Global.mUIReceive.SendMessage("uiToui", param);
    }

    //QQ会员
    void qianghualibao()
    {
        GarteRel.Msgparam msgparam = new GarteRel.Msgparam();
        msgparam.msgType = UIMsgType.SHOWQHLBPANEL;
        msgparam.msgDirection = 0;
        Global.mUIReceive.SendMessage("uiToui", msgparam);
    }
    //福利
    void openfuli()
    {
        GarteRel.Msgparam msgparam = new GarteRel.Msgparam();
        msgparam.msgType = UIMsgType.OPENACTIVITYPANEL;
        // The enum's value is its declaration index, so FuLi sends 3, after HuoDong 0, TeHui 1 and
        // RiChang 2.
        msgparam.param = (int)ActivityType.FuLi;

        Global.mUIReceive.SendMessage("uiToui", msgparam);
    }

    void OpenFuBen()
    {
        GarteRel.Msgparam msgparam = new GarteRel.Msgparam();
        msgparam.msgType = UIMsgType.SHOWTESEWANFAPANEL;
        msgparam.param = 0;
        msgparam.msgDirection = 2;
        Global.mUIReceive.SendMessage("uiToui", msgparam);
    }
    //open tehui 
    void opentehui()
    {
        GarteRel.Msgparam _MsgParam = new GarteRel.Msgparam();
        _MsgParam.msgType = UIMsgType.SHOWKFYLPANEL;
        _MsgParam.msgDirection = 0;
        _UiMsgReceive.uiToui(_MsgParam);
    }
    #endregion
}
