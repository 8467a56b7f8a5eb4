using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GarteRel;
using InterMsg;

// On "Game": the task list and the NPC dialogs the server sends, and the links of their texts
// ("event:talk_..." answers the NPC, "event:local_goto_..." walks to a place, "event:fly_..." flies there,
// "event:local_name_/local_tipitm_" are chat names and items). Also the left panel's task/team tabs,
// the fly button and the liveness bar.
public class XmlDataParse : MonoBehaviour
{
    public static XmlDataParse mInstance;
    public static bool mIsFirstOpenTask = true;
    public static bool mIsGetTask = false;          // a task was just taken: do it when it arrives
    public static bool JoystickDown = false;        // the joystick is held: the main player walks by it
    public static bool BeginPickUp = false;         // auto-fight found no monster: pick up items
    public static bool PointerStatus = false;

    const int GROUND_ITEM = 503;                    // InterGhost.mType of an item lying on the map
    const int PICKUP_RANGE = 12;
    const float LIVENESS_MAX = 220f;

    public UIMsgReceive _UIMsgReceive;
    public ItemTipPanel _ItemTipsPanel;
    public TaskLabelData taskLabelData;             // the left panel's task labels
    public UILabel mLeftTaskLabel;                  // the chosen one
    public UISprite TaskButtonBG;                   // left panel tabs: "an1" chosen, "an2" not
    public UISprite TeamButtonBG;
    public GameObject mFlyButton;
    public GameObject Res_FlyEffect;
    public UIPanel mLivenessPanel;                  // the liveness bar (clipped)
    public UILabel mLivenessAddLabel;               // "+n" over it
    public GameObject mNpcTalkSound;                // carries NpcTalkSound

    // the dialog in hand
    public string mTalkNPCName = string.Empty;
    public uint mCurNpcID = 0;                      // the NPC (or the item of an item dialog)
    public string mDialogHtml = string.Empty;
    public string mDialogButtonText = string.Empty; // "acpt" / "done"
    public string mTaskID = string.Empty;
    public string mState = string.Empty;
    public string mTaskLinktext = string.Empty;
    public string mFinishText = string.Empty;
    public List<string> mRewardImgUrlList = new List<string>();
    public bool mIsSell = false;                    // the NPC shop opens as the sell panel

    // tasks by id
    public Dictionary<int, TaskData> mTaskMap = new Dictionary<int, TaskData>();

    // fly button
    public string mFlyButtonData = string.Empty;    // its "event:fly_..." link
    public int mFlyButtonState = 0;

    // chat links: the chat panels read and clear these
    public bool isShowItem = false;
    public string ItemAttr = string.Empty;          // "name[,type id]"
    public bool isShowName = false;
    public string NameStr = string.Empty;

    void Awake()
    {
        mInstance = this;
        if (_UIMsgReceive == null)
            _UIMsgReceive = GetComponent<UIMsgReceive>();
    }

    void Start()
    {
        if (_ItemTipsPanel == null && _UIMsgReceive != null)
            _ItemTipsPanel = _UIMsgReceive.itemTipPanel;
        if (mFlyButton != null)
            UIEventListener.Get(mFlyButton).onClick = FlyButtonClicked;
        if (TaskButtonBG != null)
            UIEventListener.Get(TaskButtonBG.gameObject).onClick = delegate (GameObject go) { TaskButtonClick(); };
        if (TeamButtonBG != null)
            UIEventListener.Get(TeamButtonBG.gameObject).onClick = delegate (GameObject go) { TeamButtonClick(); };
    }

    void Update()
    {
        // walking to an item to pick up: take it on arrival
        if (DisplayMap.mIsPickUpItem != 0 && DisplayMap.mTarget != null && Global.mInterClient != null)
        {
            InterGhost item = FindGhost(DisplayMap.mPickUpItemID);
            if (item == null)
            {
                DisplayMap.mIsPickUpItem = (int)PickUpItemType.None;
            }
            else if (item.mX == DisplayMap.mTarget.mLogicPositionX && item.mY == DisplayMap.mTarget.mLogicPositionY)
            {
                Global.mInterClient.PickUp(item.mID);
                DisplayMap.mIsPickUpItem = (int)PickUpItemType.None;
            }
        }
    }

    #region links
    // link: "event:..." (a "[url=...]" text's url); text: the clicked label's text; silent: no click sound;
    // seed: the item's seed for item dialogs
    public void ParseLinkText(string link, string text = "", bool silent = false, int seed = 0)
    {
        if (string.IsNullOrEmpty(link) || !link.StartsWith("event:"))
            return;
        if (!silent)
            Global.OpenCloseSound();
        string body = link.Substring("event:".Length);

        if (body.StartsWith("talk_"))
        {
            mIsSell = body == "talk_sell";      // the shop the npc answers opens as the sell panel (UIMsgReceive.OpenNpcShop)
            Global.mInterClient.NpcTalk((int)mCurNpcID, body.Substring("talk_".Length));
        }
        else if (body.StartsWith("itemtalk_"))
        {
            Global.mInterClient.ItemTalk((int)mCurNpcID, seed, body.Substring("itemtalk_".Length));
        }
        else if (body.StartsWith("clienttalk_"))
        {
            Global.mInterClient.ServerScript(body.Substring("clienttalk_".Length));
        }
        else if (body.StartsWith("fly_"))
        {
            // fly_map_x_y[_npc]
            string[] p = body.Split('_');
            int x, y;
            if (p.Length >= 4 && int.TryParse(p[2], out x) && int.TryParse(p[3], out y))
            {
                string npc = p.Length > 4 ? p[4] : string.Empty;
                DisplayMap.mLastFindTargetName = npc;
                Global.mInterClient.Fly(p[1], x, y, 1, npc);
            }
        }
        else if (body.StartsWith("local_goto_"))
        {
            // event:local_goto_map_x_y[_fight]_name
            DisplayMap.DoGotoCommand(link.Split('_'));
        }
        else if (body.StartsWith("local_GPS_"))
        {
            // local_GPS_map_x_y: a place a player shared
            string[] p = body.Split('_');
            int x, y;
            if (p.Length >= 5 && int.TryParse(p[3], out x) && int.TryParse(p[4], out y))
                DisplayMap.CrossAutoFindRoad(p[2], x, y, string.Empty, 0);
        }
        else if (body.StartsWith("local_name_") || body.StartsWith("local_tipitm_"))
        {
            GotoTheTarget(link);
        }
        else
        {
            Debug.Log("XmlDataParse: link not handled: " + link);
        }
    }

    // a link of a chat line or of the dialog's task button: names and items for the chat panels, else the link
    public void GotoTheTarget(string link)
    {
        if (string.IsNullOrEmpty(link))
            return;
        const string NAME = "event:local_name_";
        const string ITEM = "event:local_tipitm_";
        if (link.StartsWith(NAME))
        {
            NameStr = link.Substring(NAME.Length);
            isShowName = true;
        }
        else if (link.StartsWith(ITEM))
        {
            ItemAttr = link.Substring(ITEM.Length);
            isShowItem = true;
        }
        else
        {
            DisplayMap.mIsDoingTask = true;
            ParseLinkText(link, string.Empty, true, 0);
        }
    }

    // the tip of an item known by its name
    public void ShowItemTips(string name)
    {
        if (string.IsNullOrEmpty(name))
            return;
        int typeId = FindItemType(name);
        if (typeId != 0)
        {
            _ItemTipsPanel.Init(null, typeId, name, true, true, -1);
            return;
        }
        Global.mInterClient.GetItemDesp(0, name);
        StartCoroutine(ShowItemTipsWhenKnown(name));
    }

    IEnumerator ShowItemTipsWhenKnown(string name)
    {
        for (int i = 0; i < 50; i++)
        {
            yield return null;
            int typeId = FindItemType(name);
            if (typeId != 0)
            {
                _ItemTipsPanel.Init(null, typeId, name, true, true, -1);
                yield break;
            }
        }
    }

    static int FindItemType(string name)
    {
        lock (Global.mInterClient.mItemDesp2)
        {
            foreach (InterItemDef def in Global.mInterClient.mItemDesp2.Values)
            {
                if (def.mName == name)
                    return def.mTypeID;
            }
        }
        return 0;
    }

    // the VIP panel; from: where it was opened (VIP.mFromID: 1 goes back to the 特惠 activities)
    public void ShowBuyVIPPanel(int from)
    {
        Msgparam param = new Msgparam((int)UIMessage.VIP);
        param.msgDirection = from;
        Global.mUIReceive.SendMessage("uiToui", param);
    }
    #endregion

    #region dialog
    // an NPC (or item) dialog from the server: remember it and open the dialog panel
    public void GetTalkData(string title, string msg, uint npcID)
    {
        mTalkNPCName = title;
        mCurNpcID = npcID;
        mDialogHtml = msg;
        mDialogButtonText = string.Empty;
        mTaskID = string.Empty;
        mState = string.Empty;
        mRewardImgUrlList = new List<string>();

        Msgparam param = new Msgparam((int)UIMessage.GUILDTIPS_OPEN);
        param.param = msg;
        Global.mUIReceive.SendMessage("uiToui", param);
    }

    // the dialog's task button: take or hand in the task in hand
    public void GetTaskButton()
    {
        if (string.IsNullOrEmpty(mTaskID))
            return;
        ParseLinkText("event:talk_" + mState + "_" + mTaskID, string.Empty, true, 0);
    }

    public void PlayNpcSound(string npcName, Vector3 position)
    {
        if (mNpcTalkSound == null || string.IsNullOrEmpty(npcName))
            return;
        string sound = NpcSound(npcName);
        if (sound == null)
            return;
        mNpcTalkSound.transform.position = position;
        mNpcTalkSound.GetComponent<NpcTalkSound>().PlaySound(sound);
    }

    static string NpcSound(string npcName)
    {
        if (npcName.Contains("传送")) return "chuansongyuan";
        if (npcName.Contains("仓库")) return "cangku";
        if (npcName.Contains("药店")) return "yaodianshangren";
        if (npcName.Contains("新手")) return "xinshouzhidaoyuan";
        if (npcName.Contains("经验")) return "jingyanfuben";
        if (npcName.Contains("武林")) return "wulinzhengba";
        if (npcName.Contains("城主")) return "biqichengzhu";
        if (npcName.Contains("降妖")) return "xiangyaofumo";
        if (npcName.Contains("三足")) return "sanzudingli";
        if (npcName.Contains("BOSS") || npcName.Contains("boss")) return "bosstiaozhan";
        if (npcName.Contains("屠魔")) return "tumozhanchang";
        return null;
    }
    #endregion

    #region tasks
    // a task from the server (an empty description removes it)
    public void GetTaskData(string desp, string name, int taskID, int state, int param1, int param2, int param3, int param4)
    {
        if (string.IsNullOrEmpty(desp))
        {
            mTaskMap.Remove(taskID);
        }
        else
        {
            TaskData task;
            if (!mTaskMap.TryGetValue(taskID, out task))
            {
                task = new TaskData();
                mTaskMap[taskID] = task;
            }
            task.SetTaskData(desp, name, taskID, state, param1, param2, param3, param4);
        }
        Global.mUIReceive.SendMessage("uiToui", new Msgparam((int)UIMessage.UPDATETASKDATA));
        if (mIsGetTask && mTaskMap.ContainsKey(taskID))
        {
            mIsGetTask = false;
            StartToGetTask();
        }
    }

    // the task labels show the tasks (when the task tab is chosen)
    public void UpdateTaskData()
    {
        if (taskLabelData == null || (TaskButtonBG != null && TaskButtonBG.spriteName != "an1"))
            return;
        if (mLeftTaskLabel == null)
            mLeftTaskLabel = taskLabelData.startLabel;
        taskLabelData.Init(mTaskMap);
    }

    // do the chosen task: follow the first link of its text
    public void StartToGetTask()
    {
        if (mLeftTaskLabel == null || string.IsNullOrEmpty(mLeftTaskLabel.text))
            return;
        string link = FirstLink(mLeftTaskLabel.text);
        if (link == null)
            return;
        DisplayMap.mIsDoingTask = true;
        mIsFirstOpenTask = false;
        ParseLinkText(link, mLeftTaskLabel.text, true, 0);
    }

    static string FirstLink(string text)
    {
        int start = text.IndexOf(LabelClick.URL_TITLE);
        if (start < 0)
            return null;
        start += LabelClick.URL_TITLE.Length;
        int end = text.IndexOf(LabelClick.URL_TAIL, start);
        return end < 0 ? null : text.Substring(start, end - start);
    }

    public void TaskButtonClick()
    {
        if (TaskButtonBG != null) TaskButtonBG.spriteName = "an1";
        if (TeamButtonBG != null) TeamButtonBG.spriteName = "an2";
        if (taskLabelData != null)
            taskLabelData.ClearLabels();
        UpdateTaskData();
    }

    void TeamButtonClick()
    {
        if (TaskButtonBG != null) TaskButtonBG.spriteName = "an2";
        if (TeamButtonBG != null) TeamButtonBG.spriteName = "an1";
        GetTeamInfo();
    }

    // the team tab: one label per member
    public void GetTeamInfo()
    {
        ShowTeam(false);
    }

    // the members' states have changed
    public void GetTeamData()
    {
        ShowTeam(true);
    }

    void ShowTeam(bool withState)
    {
        if (taskLabelData == null)
            return;
        taskLabelData.ClearLabels();
        List<Dictionary<object, object>> members = Global.mInterClient.mMainCharacter.mGroupMembers;
        int i = 0;
        foreach (Dictionary<object, object> member in members)
        {
            if (i >= taskLabelData.tasklabels.Count)
                break;
            string line = member["name"] + "  Lv" + member["levels"];
            if (withState && member.ContainsKey("state"))
                line += (int)member["state"] == 100 ? "  离线" : "  在线";
            taskLabelData.tasklabels[i++].text = line;
        }
    }

    // leaving the game: the tasks and the dialog go
    public void CleanData()
    {
        mTaskMap.Clear();
        mTalkNPCName = string.Empty;
        mCurNpcID = 0;
        mDialogHtml = string.Empty;
        mDialogButtonText = string.Empty;
        mTaskID = string.Empty;
        mState = string.Empty;
        mTaskLinktext = string.Empty;
        mFinishText = string.Empty;
        mRewardImgUrlList = new List<string>();
        mIsSell = false;
        isShowItem = false;
        isShowName = false;
        mIsGetTask = false;
        HideFlyButton();
        if (taskLabelData != null)
            taskLabelData.ClearLabels();
    }
    #endregion

    #region fly button
    public void ShowFlyButton(float seconds, int state)
    {
        if (mFlyButton == null)
            return;
        mFlyButtonState = state;
        mFlyButton.SetActive(true);
        CancelInvoke("HideFlyButton");
        Invoke("HideFlyButton", seconds);
    }

    public void HideFlyButton()
    {
        CancelInvoke("HideFlyButton");
        mFlyButtonState = 0;
        if (mFlyButton != null)
            mFlyButton.SetActive(false);
    }

    void FlyButtonClicked(GameObject go)
    {
        string link = mFlyButtonData;
        HideFlyButton();
        PlayFlyEffect();
        ParseLinkText(link, string.Empty, false, 0);
    }

    // the flash on the main player when he flies away
    public void PlayFlyEffect()
    {
        if (Res_FlyEffect == null || DisplayMap.mTarget == null)
            return;
        GameObject go = Instantiate(Res_FlyEffect) as GameObject;
        go.transform.parent = DisplayMap.mTarget.transform;
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;
        Destroy(go, 1f);
    }
    #endregion

    // the liveness bar shows DisplayMap.mAllActivityLevelPoint; add: points just won, shown over it
    public void doAddLivenessAnim(int add = 0)
    {
        if (mLivenessPanel != null)
        {
            Vector4 clip = mLivenessPanel.clipRange;
            float y = -80 + Mathf.Min(DisplayMap.mAllActivityLevelPoint, LIVENESS_MAX) / LIVENESS_MAX * 80;
            mLivenessPanel.clipRange = new Vector4(clip.x, y, clip.z, clip.w);
        }
        if (add > 0 && mLivenessAddLabel != null)
        {
            mLivenessAddLabel.text = "+" + add;
            mLivenessAddLabel.gameObject.SetActive(true);
            CancelInvoke("HideLivenessAdd");
            Invoke("HideLivenessAdd", 1.5f);
        }
    }

    void HideLivenessAdd()
    {
        mLivenessAddLabel.gameObject.SetActive(false);
    }

    // an item lies near the main player: walk to it (Update picks it up); false when there is none
    public bool CanPickUpItem(bool checkOnly)
    {
        if (DisplayMap.mTarget == null || Global.mInterClient == null || Global.mInterClient.mMap == null)
            return false;
        InterGhost nearest = null;
        int best = int.MaxValue;
        int mx = DisplayMap.mTarget.mLogicPositionX, my = DisplayMap.mTarget.mLogicPositionY;
        lock (Global.mInterClient.mMap.mGhosts)
        {
            foreach (InterGhost g in Global.mInterClient.mMap.mGhosts.Values)
            {
                if (g.mType != GROUND_ITEM)
                    continue;
                int d = Mathf.Max(Mathf.Abs(g.mX - mx), Mathf.Abs(g.mY - my));
                if (d <= PICKUP_RANGE && d < best)
                {
                    best = d;
                    nearest = g;
                }
            }
        }
        if (nearest == null)
            return false;
        if (!checkOnly)
        {
            DisplayMap.mPickUpItemID = nearest.mID;
            DisplayMap.mIsPickUpItem = 1;
            if (best > 0)
                DisplayMap.mTarget.Goto(nearest.mX, nearest.mY, 0);
        }
        return true;
    }

    static InterGhost FindGhost(uint id)
    {
        InterGhost g;
        lock (Global.mInterClient.mMap.mGhosts)
        {
            Global.mInterClient.mMap.mGhosts.TryGetValue(id.ToString(), out g);
        }
        return g;
    }
}
