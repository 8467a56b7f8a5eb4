using UnityEngine;
using System.Collections.Generic;

// The minimap corner at the top right: map name, leave-copy button with its confirm tips, the activity
// buttons (RightTopIcon) with their counts, and the count-downs of the private goods and the offline time.
public class LittleMap : MonoBehaviour
{
    public RightTopIcon _RightTopIcon;
    public UILabel Label_MapName;
    public GameObject PickUpButton;             // folds/unfolds the corner
    public GameObject mMapPanel;                // the part that folds away
    public GameObject mLeaveButton;             // shown in copies
    public GameObject mLeaveTips;               // "leave the copy?" confirm
    public GameObject OffTimeButton;            // offline-time button (LeftTopController places it)

    public bool ShowRightTop = true;            // the corner is unfolded
    public int mGetSiHuo = 0;                   // offline reward: 0 not taken, 1 taken (2/3 set by the server)
    public int mSiHuoTime = 0;                  // seconds left of the private-goods sale
    public static int OffDeadTime = 0;          // seconds left to take the offline experience

    // activity window ids of each group (as ActivityController lists them) and the count-down id of the sale
    static readonly int[] HUODONG = { 146, 151, 140 };
    static readonly int[] TEHUI = { 207, 126, 120, 119, 136, 121, 123 };
    static readonly int[] RICHANG = { 148, 147 };
    static readonly int[] FULI = { 143, 141, 112, 144, 138 };
    const int SIHUO_COUNTDOWN_ID = 152;

    void Start()
    {
        InvokeRepeating("CountDown", 1f, 1f);
    }

    void CountDown()
    {
        if (mSiHuoTime > 0) mSiHuoTime--;
        if (OffDeadTime > 0) OffDeadTime--;
    }

    public void PickUpMapPanel()
    {
        ShowRightTop = !ShowRightTop;
        if (mMapPanel != null)
            mMapPanel.SetActive(ShowRightTop);
        if (_RightTopIcon != null)
        {
            _RightTopIcon.gameObject.SetActive(ShowRightTop);
            if (PickUpButton != null)
                PickUpButton.transform.localPosition = ShowRightTop ? _RightTopIcon.SetPickButtonPos() : new Vector3(20, -60, 0);
        }
    }

    public void CancelTips()
    {
        if (mLeaveTips != null)
            mLeaveTips.SetActive(false);
    }

    public void SureLeaveFB()
    {
        CancelTips();
        if (Global.mInterClient != null && Global.mInterClient.mMap != null)
            Global.mInterClient.IconTalk("LeaveFB", Global.mInterClient.mMap.mMap_ID, "100");
    }

    // counts of running activities on the top-right buttons
    public void SetActivityParam()
    {
        if (_RightTopIcon == null || Global.mUIReceive == null)
            return;
        UIMsgReceive ui = Global.mUIReceive.GetComponent<UIMsgReceive>();
        Dictionary<int, int> running = ui.mDisposeFlag;
        int huodong = Count(running, HUODONG);
        int tehui = Count(running, TEHUI) + (mSiHuoTime > 0 ? 1 : 0);
        int richang = Count(running, RICHANG);
        int fuli = Count(running, FULI) + (OffDeadTime > 0 ? 1 : 0);
        int other = 0;
        if (running != null)
            other = running.Count - huodong - Count(running, TEHUI) - richang - Count(running, FULI);
        _RightTopIcon.InitNum(huodong, other, tehui, richang, fuli, 0);
        _RightTopIcon.SetSpecialButton();
    }

    static int Count(Dictionary<int, int> running, int[] ids)
    {
        int n = 0;
        if (running == null)
            return 0;
        foreach (int id in ids)
        {
            if (running.ContainsKey(id))
                n++;
        }
        return n;
    }

    // activities with a count-down: the private-goods sale
    public void OtherActivity()
    {
        if (Global.mInterClient == null || Global.mInterClient.mCountDownTime == null)
            return;
        long now = System.DateTime.Now.ToUniversalTime().Ticks / 10000000;
        lock (Global.mInterClient.mCountDownTime)
        {
            foreach (object value in Global.mInterClient.mCountDownTime.Values)
            {
                Dictionary<object, object> entry = value as Dictionary<object, object>;
                if (entry == null || (int)entry["id"] != SIHUO_COUNTDOWN_ID)
                    continue;
                long left = (long)entry["NowTime"] + (int)entry["delay"] - now;
                mSiHuoTime = left > 0 ? (int)left : 0;
            }
        }
        SetActivityParam();
    }

    // the activity panel, on the page the player came from
    public void Activity_TeHui()
    {
        OpenActivity(ActivityController.ActivityType.TeHui);
    }

    public void Activity_HuoDong()
    {
        OpenActivity(ActivityController.ActivityType.HuoDong);
    }

    public void Activity_FuLi()
    {
        OpenActivity(ActivityController.ActivityType.FuLi);
    }

    public void Activity_RiChang()
    {
        OpenActivity(ActivityController.ActivityType.RiChang);
    }

    // the server-opening event's button (开服): its panel, as the activity panel's kaifuhuodong opens it
    public void Activity_KaiFu()
    {
        Global.mUIReceive.SendMessage("uiToui", new GarteRel.Msgparam((int)UIMessage.KAIFUPANEL_OPEN));
    }

    void OpenActivity(ActivityController.ActivityType type)
    {
        GarteRel.Msgparam param = new GarteRel.Msgparam((int)UIMessage.ACTIVITYPANEL);
        param.param = (int)type;
        Global.mUIReceive.SendMessage("uiToui", param);
    }
}
