/*
 * Drives the status panel shown when another player, monster or pet is clicked: name, level, HP/MP
 * bars and portrait, plus buttons for equipment view, trade, team, friend and private chat.
 * loadMsg fills the panel from a ghost record and its matching display object, then calls
 * OpenOtherPlayer, which starts a fade. Update advances that fade, refreshes HP/MP every frame
 * while saveId is non-zero, and closes the panel when the clicked ghost or the local target goes
 * away. Every read of the shared Global.mInterClient.mMap.mGhosts dictionary is wrapped in a lock
 * on that dictionary. Incoming trade requests pass through SaveTransactionLis, then
 * ShowConfirmPanel, then EnterRequest or CancelRequest.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// 点击其他玩家时的人物状态页面脚本
/// </summary>
public class OtherPlayerStatus : MonoBehaviour
{

    /// <summary>
    /// 界面显示状态
    /// </summary>
    public enum OtherPlayerStatEnum
    {
        In  ,   //开启界面状态
        Out ,      //关闭界面状态
    }
    //记录界面的状态
    public static OtherPlayerStatEnum OtherPlayerStat = OtherPlayerStatEnum.Out;

    public Shader Item_Shader;                  //按钮等直接指定的材质球
    public UIMsgReceive uiMsgRec;               //挂载的UIMsgReceive对象，用于给其他UI传递消息
    public GameObject CancelButton;             //状态页面的取消按钮对象
    public GameObject OtherButtonPanel;         //功能按钮区域对象
    public GameObject OtherButtonBt;            //查看装备按钮对象
    public UIPanel PortraitPanel;               //整个人物状态页面对象
    public GameObject ConfirmPanel;             //交易请求提示对象
    public GameObject TransactionPanel;         //交易界面对象
    private Transaction TransactionSc;          //挂载交易页面脚本的变量
    private uint TransactionID;                 //交易对象的ID
    private GameObject PropertyPanel;           //查看装备页面对象
    public OtherPlayerProperty PropertyPanelSc; //挂载的装备属性脚本
    public Transform LeftAnchor;                //左侧锚点，用于配合装备属性页面做动画
    public UILabel Label_name;                  //角色名字显示
    public UILabel Label_level;                 //角色等级显示
    public UILabel Label_life;                  //角色血量显示
    public UILabel Label_Mp;                    //角色魔法值显示
    public UISlider Slider_Hp;                  //角色血量条
    public UISlider Slider_Mp;                  //角色魔法值条
    public UISprite Sprite_Portrait;            //角色头像
    public UITexture Texture_Portrait;          //怪的头像

    //记录头像是否被点击的变量，将决定多条消息中交易请求的处理方式
    public static bool ClickPortrait = false;
    //交易物品或银币的显示栏
    private Dictionary<int,GameObject> ItemArr = new Dictionary<int,GameObject>();
    private Dictionary<int,GameObject> DesItemArr = new Dictionary<int,GameObject>();
    //交易物品的类型
    private Dictionary<int,int> ItemArrType = new Dictionary<int,int>();
    private Dictionary<int,int> DesItemArrType = new Dictionary<int,int>();
    //记录按钮面板的状态
    private bool OtherButtonStatus = false;
    //记录按钮面板的触发状态
    private bool ModePanelOver = false;
    //点击人物状态时，用于存储其ID
    public uint saveId = 0;
    //点击玩家时用于存储该玩家名称的临时变量
    private string saveName = string.Empty;
    //记录人物类型（召唤兽）
    private int saveType = 0;
    //记录是否需要开启显示
    private bool ShowPlayer = false;
    //判断是显示了人物还是关闭人物面板
    private bool ShowPlayerIn = false;
    //记录点击时间，用于实现渐变
    private float ShowPlayerTime = 0.0f;
    //界面背景触发器
    public Collider BgCollider;
    //记录交易请求的信息
    private string mWaitingTransaction = string.Empty;
    
    /// <summary>
    /// Runs once per frame in four stages: close the button panel on mouse release, auto-close on a
    /// lost target, refresh HP/MP, then advance the fade. The early returns in the HP/MP stage also
    /// skip the fade stage for that frame.
    /// </summary>
    void Update()
    {
        //记录鼠标是否点击过按钮面板，只有当按钮面板打开时才有效
        if (Input.GetMouseButtonUp(0))
        {
            //当按钮面板开启且鼠标点击过
            if (OtherButtonPanel.activeSelf == true && ModePanelOver)
            {
                //关闭按钮面板
                ChangeButtonPanel(false);
                //将按钮面板状态记录归位
                ModePanelOver = false;
            }
            else if (ModePanelOver == false)
            {
                // This line is inside the mouse-up check, so the expression always yields true.
                // The first release after OtherButton only arms the flag, and the next release
                // with the panel still open closes it.
                ModePanelOver = ((Input.GetMouseButtonUp(0)) ? true : false);
            }
            // Cleared on every left-button release, after the button-panel logic above has used
            // it.
            ClickPortrait = false;
        }
        if (PortraitPanel.gameObject.activeSelf)
        {
            // Only checked while the panel object is active and showing (ShowPlayerIn). The panel
            // closes when the saved ghost has left the map, the local target has no attack target,
            // or that target is not a player, monster or pet. Closing sets ShowPlayerIn to false,
            // so the close call is not repeated on later frames.
            if (ShowPlayerIn && DisplayMap.mTarget != null)
            {
                lock (Global.mInterClient.mMap.mGhosts)
                {
                    if (!Global.mInterClient.mMap.mGhosts.ContainsKey(saveId.ToString()))
                    {
                        OpenOtherPlayer(false, true);
                    }
                    else if (DisplayMap.mTarget.AttackTarget == null)
                    {
                        OpenOtherPlayer(false, true);
                    }
                    else
                    {
                        switch (DisplayMap.mTarget.AttackTarget.mObjectType)
                        {
                            case GarteRel.ObjectType.player:
                            case GarteRel.ObjectType.monster:
                            case GarteRel.ObjectType.pet:
                                break;
                            default:
                                OpenOtherPlayer(false, true);
                                break;
                        }
                    }
                }
            }
        }
        // Keeps the bars live for the clicked object. While saveId points to an object that is
        // missing from the mid layer or from the ghost map, the method returns here, so no fade
        // step runs on that frame.
        if (saveId != 0)
        {
            DisplayObjectPlayer display = (DisplayObjectPlayer)DisplayMap.mLayerMid.find_object(saveId);
            if (display == null)
            {
                return;
            }
            lock (Global.mInterClient.mMap.mGhosts)
            {
                if (!Global.mInterClient.mMap.mGhosts.ContainsKey(saveId.ToString()))
                {
                    return;
                }
                SetHPMP(display);
            }
        }
        if (ShowPlayer == true)
        {
            //记录变化量，保证打开或关闭页面的渐变效果
            ShowPlayerTime += Time.deltaTime;
            // The fade moves at most one 0.12 alpha step per frame, once at least 0.01 s has
            // accumulated. At 60 fps (about 0.0167 s per frame) every frame qualifies. Starting
            // from 0, the alpha reaches 1.08 after 9 steps and is clamped to 1, so the fade takes
            // roughly 0.15 s.
            if (ShowPlayerTime >= 0.01f)
            {
                if (ShowPlayerIn == true)
                {
                    PortraitPanel.alpha += 0.12f;
                    if (PortraitPanel.alpha >= 1)
                    {
                        PortraitPanel.alpha = 1.0f;
                        ShowPlayer = false;
                    }
                }
                else
                {
                    PortraitPanel.alpha -= 0.12f;
                    if (PortraitPanel.alpha <= 0)
                    {
                        PortraitPanel.alpha = 0.0f;
                        // The object is deactivated only after the fade-out finishes. ShowPlayerIn
                        // is reset to true afterwards; the check above ignores it because it also
                        // requires the panel object to be active.
                        PortraitPanel.gameObject.SetActive(false);
                        ShowPlayer = false;
                        ShowPlayerIn = true;
                    }
                }
                ShowPlayerTime = 0.0f;
            }
        }
    }

    /// <summary>
    /// 读取并载入头像
    /// </summary>
    /// <param name="ig">人物的属性</param>
    public void loadMsg(InterMsg.InterGhost ig)
    {
        // A null ghost, or a ghost with no display object or no map entry, leaves the panel
        // untouched and unopened.
        if (ig == null)
        {
            return;
        }
        DisplayObjectPlayer player = (DisplayObjectPlayer)DisplayMap.mLayerMid.find_object(ig.mID);
        if (player == null)
        {
            lock (Global.mInterClient.mMap.mGhosts)
            {
                return;
            }
        }
        lock (Global.mInterClient.mMap.mGhosts)
        {
            if (!Global.mInterClient.mMap.mGhosts.ContainsKey(ig.mID.ToString()))
            {
                return;
            }
        }
        Label_level.text = ig.mLevel.ToString();
        //载入人物或怪机械物的血量和魔法值
        SetHPMP(player);
        // The object type decides the branch below. Players get a job and gender sprite plus the
        // equipment and cancel buttons; all other types get a texture portrait and neither button.
        saveType = player.mObjectType;
        if (player.mObjectType == GarteRel.ObjectType.player)
        {
            //显示玩家的名字
            Label_name.text = player.mName;
            //载入头像
            SetPortrait(ig.mGhostJob, ig.mGhostGender);
            OtherButtonBt.SetActive(true);
            CancelButton.SetActive(true);
        }
        else
        {
            // Digits are stripped from non-player names before display, so "Wolf12" is shown as
            // "Wolf". The unmodified name stays on the display object.
            string str_name = player.mName;
            str_name = str_name.Replace("0", string.Empty);
            str_name = str_name.Replace("1", string.Empty);
            str_name = str_name.Replace("2", string.Empty);
            str_name = str_name.Replace("3", string.Empty);
            str_name = str_name.Replace("4", string.Empty);
            str_name = str_name.Replace("5", string.Empty);
            str_name = str_name.Replace("6", string.Empty);
            str_name = str_name.Replace("7", string.Empty);
            str_name = str_name.Replace("8", string.Empty);
            str_name = str_name.Replace("9", string.Empty);
            Label_name.text = str_name;
            //载入头像
            SetPortrait(0, 0, ig);
            OtherButtonBt.SetActive(false);
            CancelButton.SetActive(false);
        }
        // saveId is set only after every label is filled, so the per-frame refresh in Update
        // switches to the new object at the same moment the panel opens.
        saveId = ig.mID;
        //开启人物状态页面
        ClickPortrait = true;
        OpenOtherPlayer(true, true);
    }

    //载入人物或怪机械物的血量和魔法值
    private void SetHPMP(DisplayObjectPlayer player)
    {
        if (player.mMaxHp > 0)
        {
            if (player.mCurHp > 0)
            {
                Slider_Hp.sliderValue = (float)player.mCurHp / player.mMaxHp;
                Label_life.text = player.mCurHp + "/" + player.mMaxHp;
            }
            else
            {
                Slider_Hp.sliderValue = 0;
                Label_life.text = "0/" + player.mMaxHp;
            }
        }
        else
        {
            Slider_Hp.sliderValue = 1;
            Label_life.text = "100/100";
        }
        if (player.mMaxMp > 0)
        {
            if (player.mCurMp > 0)
            {
                Slider_Mp.sliderValue = (float)player.mCurMp / player.mMaxMp;
                Label_Mp.text = player.mCurMp + "/" + player.mMaxMp;
            }
            else
            {
                Slider_Mp.sliderValue = 0;
                Label_Mp.text = "0/" + player.mMaxMp;
            }
        }
        else
        {
            Slider_Mp.sliderValue = 1;
            Label_Mp.text = "100/100";
        }
    }

    /// <summary>
    /// 打开或关闭人物状态页面
    /// </summary>
    /// <param name="status">True为打开，false为关闭</param>
    public void OpenOtherPlayer(bool status,bool removeData = true)
    {
        if (status)
        {
            //关闭当前的任务页面
            GarteRel.Msgparam mp = new GarteRel.Msgparam();
            mp.msgType = GarteRel.MsgType.close_taskpanelTouplayer_Object;
            Global.mUIReceive.SendMessage("uiToui", mp);
            PortraitPanel.gameObject.SetActive(true);
            //如果小地图信息打开了则将其关闭
            if (uiMsgRec.littleMap.ShowRightTop == true)
            {
                uiMsgRec.littleMap.PickUpMapPanel();
            }
            ShowPlayer = true;
            ShowPlayerTime = 0.0f;
            ShowPlayerIn = true;
            BgCollider.enabled = true;
            OtherPlayerStat = OtherPlayerStatEnum.In;
        }
        else
        {
            //关闭人物任务栏的消息发送
            GarteRel.Msgparam mp = new GarteRel.Msgparam();
            mp.msgType = GarteRel.MsgType.task_panelToupStatus_Object;
            Global.mUIReceive.SendMessage("uiToui", mp);
            //关闭按钮面板
            ChangeButtonPanel(false);
            //进行关闭显示
            ShowPlayer = true;
            //将计时器置零
            ShowPlayerTime = 0.0f;
            //将打开人物页面状态触发器设置为false
            ShowPlayerIn = false;
            //将ID置为0
            if (removeData)
            {
                saveId = 0;
            }
            BgCollider.enabled = false;
            OtherPlayerStat = OtherPlayerStatEnum.Out;
        }
    }

    /// <summary>
    /// 开关按钮面板
    /// </summary>
    /// <param name="status">True为打开，false为关闭</param>
    private void ChangeButtonPanel(bool status)
    {
        if (status)
        {
            OtherButtonPanel.SetActive(true);
            OtherButtonStatus = true;
            // The y value cancels the combined local y of this object and the portrait panel. For
            // example, 100 and 20 give -120.
            OtherButtonPanel.transform.localPosition = new Vector3(0.0f, -(this.transform.localPosition.y + PortraitPanel.transform.localPosition.y), 0.0f);
        }
        else
        {
            OtherButtonPanel.SetActive(false);
            OtherButtonStatus = false;
        }
    }

    /// <summary>
    /// 载入人物头像
    /// </summary>
    /// <param name="job">人物职业</param>
    /// <param name="Gender">人物性别</param>
    private void SetPortrait(int job,int Gender,InterMsg.InterGhost Monster = null)
    {
        // Non-null Monster selects the texture path; otherwise a player sprite is chosen from job
        // and gender.
        if (Monster != null)
        {
            Sprite_Portrait.gameObject.SetActive(false);
            Texture_Portrait.gameObject.SetActive(true);
            // Clears the previous texture so an old portrait is not shown while a download is
            // pending.
            Texture_Portrait.mainTexture = null;
            int id = 0;
            
            // mTeXiao 4 gives a red name and a portrait id taken from mCloth. Special monsters use
            // the same job and gender sprites as players and return before any texture loading.
            // Every other monster uses portrait id 99999.
            switch (Monster.mTeXiao)
            {
                case 4:
                    Label_name.color = Color.red;
                    id = Monster.mCloth;
                    break;
                default:
                    if (Monster.mSpecialMonster)
                    {
                        Label_name.color = new Color(239f / 255, 227f / 255, 176f / 255, 1f);
                        if (Monster.mGhostGender == 200)
                        {
                            switch (Monster.mGhostJob)
                            {
                                case 100:
                                    Sprite_Portrait.spriteName = "MalePriests";
                                    break;
                                case 101:
                                    Sprite_Portrait.spriteName = "MaleMaster";
                                    break;
                                case 102:
                                    Sprite_Portrait.spriteName = "MaleSoldiers";
                                    break;
                            }
                        }
                        else if (Monster.mGhostGender == 201)
                        {
                            switch (Monster.mGhostJob)
                            {
                                case 100:
                                    Sprite_Portrait.spriteName = "FemalePriests";
                                    break;
                                case 101:
                                    Sprite_Portrait.spriteName = "FemaleMaster";
                                    break;
                                case 102:
                                    Sprite_Portrait.spriteName = "FemaleSoldiers";
                                    break;
                            }
                        }
                        Texture_Portrait.gameObject.SetActive(false);
                        Sprite_Portrait.gameObject.SetActive(true);
                        return;
                    }
                    else
                    {
                        Label_name.color = new Color(239f / 255, 227f / 255, 176f / 255, 1f);
                        id = 99999;
                    }
                    break;
            }
            // The local cache is tried first. On a miss, the coroutine downloads the image and
            // writes it to this same path, so later loads of the same id come from disk.
            string path = GarteRel.StaticData.SavePath + "/cache/data/boss/" + id.ToString() + ".png";
            if (File.Exists(path))
            {
                Texture_Portrait.mainTexture = (Texture)Global.byte2texture(Global.ReadBytes(path));
                Texture_Portrait.MakePixelPerfect();
            }
            else
            {
                StartCoroutine(GetMonsterPortrait(id));
            }
        }
        else
        {
            Label_name.color = new Color(239f / 255, 227f / 255, 176f / 255, 1f);
            // Gender 200 and 201 each map jobs 100 to 102 to a sprite. Any other combination
            // leaves the sprite name set by the previous target.
            if (Gender == 200)
            {
                switch (job)
                {
                    case 100: Sprite_Portrait.spriteName = "MalePriests"; break;
                    case 101: Sprite_Portrait.spriteName = "MaleMaster"; break;
                    case 102: Sprite_Portrait.spriteName = "MaleSoldiers"; break;
                }
            }
            else if (Gender == 201)
            {
                switch (job)
                {
                    case 100: Sprite_Portrait.spriteName = "FemalePriests"; break;
                    case 101: Sprite_Portrait.spriteName = "FemaleMaster"; break;
                    case 102: Sprite_Portrait.spriteName = "FemaleSoldiers"; break;
                }
            }

            Texture_Portrait.gameObject.SetActive(false);
            Sprite_Portrait.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Downloads the portrait from MAINURL. An error is only logged, so the texture stays cleared.
    /// On success the texture is shown and the bytes are saved to the cache path that SetPortrait
    /// checks.
    /// </summary>
    private IEnumerator GetMonsterPortrait(int id)
    {
        string url = GarteRel.StaticData.MAINURL + "data/boss/" + id.ToString() + ".png";
        WWW www = new WWW(url);
        yield return www;
        if (www.error != null)
        {
            Debug.Log(www.error + "\n" + url);
        }
        else
        {
            Texture_Portrait.mainTexture = (Texture)Global.byte2texture(www.bytes);
            Texture_Portrait.MakePixelPerfect();
            string savepath = GarteRel.StaticData.SavePath + "/cache/data/boss/" + id.ToString() + ".png";
            Global.WriteBytes(savepath, www.bytes);
        }
    }

    /// <summary>
    /// 向查看装备脚本发送信息
    /// </summary>
    public void Update_PropertyIcon(string url)
    {
        // The call is forwarded only while an equipment panel script exists; otherwise the icon
        // update is dropped.
        if (PropertyPanelSc != null)
        {
            PropertyPanelSc.Update_PropertyIcon(url);
        }
    }

    /// <summary>
    /// 更新查看装备脚本的数据
    /// </summary>
    public void Update_PropertyDate(uint id, string name)
    {
        // Only replies whose name matches the panel's TargetName are applied. The id is stored
        // before SetDate so the panel reloads its data for that player.
        if (PropertyPanel != null && name == PropertyPanelSc.TargetName)
        {
            PropertyPanelSc.TargetID = id;
            PropertyPanelSc.SetDate();
        }
    }

    /// <summary>
    /// 关闭查看装备脚本
    /// </summary>
    public void CloseProperty()
    {
        // Slides the panel back to LeftAnchor.x - 200, the x position ShowEquip spawns it at, over
        // 0.3 s. iTween then calls PropertyPanelOver on this object to destroy it.
        iTween.MoveTo(PropertyPanel, iTween.Hash("position", new Vector3(LeftAnchor.localPosition.x - 200, PropertyPanel.transform.localPosition.y, 0.0f),
                                                "time", 0.3f,
                                                "easeType", iTween.EaseType.linear,
                                                "islocal", true,
                                                "oncomplete", "PropertyPanelOver",
                                                "oncompletetarget", this.gameObject));
    }

    /// <summary>
    /// 查看装备脚本关闭结束的触发函数
    /// </summary>
    private void PropertyPanelOver()
    {
        Destroy(PropertyPanel);
        // Clearing the script reference makes Update_PropertyIcon ignore later icon updates.
        PropertyPanelSc = null;
    }

    /// <summary>
    /// 储存交易请求时的对象名字
    /// </summary>
    /// <param name="str_name">对象名字</param>
    public void SaveTransactionLis(string str_name)
    {
        // Only one pending request is kept, so a later request overwrites an earlier one that has
        // not been shown yet.
        mWaitingTransaction = str_name;
    }

    /// <summary>
    /// 打开交易请求对话框的函数
    /// </summary>
    public void ShowConfirmPanel()
    {
        // An empty pending name means no request is waiting, so the call does nothing.
        if (mWaitingTransaction == string.Empty)
        {
            return;
        }
        if (ConfirmPanel == null)
        {
            // The dialog is created once from the Resources prefab and reused while it exists. Its
            // y offset cancels this object's own local y.
            ConfirmPanel = (GameObject)Instantiate(Resources.Load("OtherPlayerStatus/Prefab/ConfirmPanel"));
            ConfirmPanel.transform.parent = gameObject.transform;
            ConfirmPanel.transform.localPosition = new Vector3(0.0f, -transform.localPosition.y, 0.0f);
            ConfirmPanel.transform.localScale = Vector3.one;
        }
        //获取页面脚本
        TransactionRequest tr = ConfirmPanel.GetComponent<TransactionRequest>();
        //传递源对象
        tr.Target = this;
        //初始化页面
        tr.Init(mWaitingTransaction);
        //记录请求名字
        saveName = mWaitingTransaction;
        // Finds the requester's id by name with a linear scan. If several ghosts share the name,
        // the last one wins; if none match, TransactionID keeps its old value.
        lock (Global.mInterClient.mMap.mGhosts)
        {
            //获取交易玩家的ID
            foreach (InterMsg.InterGhost ghost in Global.mInterClient.mMap.mGhosts.Values)
            {
                if (ghost.mName == mWaitingTransaction)
                    TransactionID = ghost.mID;
            }
        }
        //清空交易请求记录
        mWaitingTransaction = string.Empty;
    }

    /// <summary>
    /// 同意交易请求的函数
    /// </summary>
    public void EnterRequest()
    {
        if (ConfirmPanel != null)
        {
            Destroy(ConfirmPanel);
        }

        // Uses saveName, because mWaitingTransaction was already cleared when the dialog was
        // shown.
        Global.mInterClient.AgreeTradeInvite(saveName);
    }

    /// <summary>
    /// 取消交易请求的函数
    /// </summary>
    public void CancelRequest()
    {
        // Resets the id and the requester name so a later accept cannot act on this declined
        // request.
        TransactionID = 0;
        if (ConfirmPanel != null)
        {
            Destroy(ConfirmPanel);
        }
        saveName = string.Empty;
    }

    //显示等待对方确认的请求
    public void ShowWaitBgSprite()
    {
        Global.Alert("交易请求已发送，等待对方回复。");
    }

    /// <summary>
    /// 交易按钮函数
    /// </summary>
    public void OtherButton()
    {
        ClickPortrait = true;
        // Resetting ModePanelOver means the next mouse release only arms it, so the panel is not
        // closed by the same click that opened it.
        ModePanelOver = false;
        ChangeButtonPanel(true);
    }

    /// <summary>
    /// 关闭按钮函数
    /// </summary>
    public void CloseButton()
    {
        // Besides fading out, this clears the local target. It hides the target's name and HP
        // display and refreshes its HP, then resets the last-target and auto-fight state.
        OpenOtherPlayer(false, true);
        if (DisplayMap.mTarget != null)
        {
            DisplayObjectPlayer player = (DisplayObjectPlayer)DisplayMap.mTarget.AttackTarget;
            if ((bool)player)
            {
                player.ShowName_Hp = false;
                player.SetHP(player.mCurHp, player.mMaxHp);
            }
            DisplayMap.mTarget.AttackTarget = null;
        }
        DisplayMap.mLastTarget = string.Empty;
        DisplayMap.mStartAutoFight = false;
        DisplayMap.mAutoFightState = 0;
    }

    /// <summary>
    /// 检测装备函数
    /// </summary>
    public void CheckEquip()
    {
        ClickPortrait = true;
        GarteRel.Msgparam mp = new GarteRel.Msgparam();
        mp.msgType = GarteRel.MsgType.check_OtherEquipToui_Object;
        mp.msgDirection = GarteRel.MsgDirection.straight;
        // The clicked object's id travels straight to the UI receiver, which decides how the
        // equipment check is shown.
        mp.param = saveId;
        uiMsgRec.uiToui(mp);
    }

    /// <summary>
    /// 邀请为好友函数
    /// </summary>
    public void InFriend()
    {
        ClickPortrait = true;
        // The name is read from the live display object. If that object is gone, no friend message
        // is sent.
        DisplayObjectPlayer player = (DisplayObjectPlayer)DisplayMap.mLayerMid.find_object(saveId);
        if (player == null)
        {
            return;
        }
        GarteRel.Msgparam mp = new GarteRel.Msgparam();
        mp.msgType = GarteRel.MsgType.idtoui_friends_lableStr_Object;
        mp.param = player.mName;
        uiMsgRec.uiToui(mp);
    }

    /// <summary>
    /// 组队请求函数
    /// </summary>
    public void InTeam()
    {
        ClickPortrait = true;
        // Nothing happens if the "group" preference was never saved. A value of 1 allows joining;
        // any other stored value shows the disabled-team alert.
        if (PlayerPrefs.HasKey("group"))
        {
            int GroupON = PlayerPrefs.GetInt("group");
            if (GroupON == 1)
            {
                // Joining is refused while the local character already has a group id. Otherwise
                // the target's group id is looked up under the ghost lock, and 0 means the target
                // is not in a team.
                if (((InterMsg.InterGhost)Global.mInterClient.mMainCharacter).mGroupID != 0)
                {
                    Global.Alert("您已有队伍");
                    return;
                }
                else
                {
                    lock (Global.mInterClient.mMap.mGhosts)
                    {
                        if (Global.mInterClient.mMap.mGhosts.ContainsKey(saveId.ToString()))
                        {
                            InterMsg.InterGhost ghost = Global.mInterClient.mMap.mGhosts[saveId.ToString()];
                            if (ghost.mGroupID == 0)
                            {
                                Global.Alert("该玩家不在队伍中");
                            }
                            else
                            {
                                Global.mInterClient.JoinGroup(ghost.mGroupID);
                            }
                        }
                    }                    
                }
            }
            else
            {
                Global.Alert("已关闭组队,请前往队伍界面勾选允许组队");
            }
        }
    }

    /// <summary>
    /// 发送私聊的消息函数
    /// </summary>
    public void PrivateTask()
    {
        ClickPortrait = true;
        DisplayObjectPlayer player = (DisplayObjectPlayer)DisplayMap.mLayerMid.find_object(saveId);
        if (player != null)
        {
            GarteRel.Msgparam mp = new GarteRel.Msgparam();
            mp.msgType = GarteRel.MsgType.task_PrivatetuoStr_Object;
            mp.param = player.mName;
            uiMsgRec.uiToui(mp);
        }
    }

    /// <summary>
    /// 发起交易请求的函数
    /// </summary>
    public void TransactionClick()
    {
        ClickPortrait = true;
        // The displayed name is the trade target. For players this is mName unchanged, because
        // digits are stripped only from non-player names.
        Global.mInterClient.TradeInvite(Label_name.text);
        ShowWaitBgSprite();
    }

    /// <summary>
    /// 这个请求组队的函数
    /// </summary>
    public void Team()
    {
        ClickPortrait = true;
        // Unlike InTeam, a missing "group" preference does not block the request; only a stored 0
        // does.
        if (PlayerPrefs.HasKey("group"))
        {
            int GroupON = PlayerPrefs.GetInt("group");
            if (GroupON == 0)
            {
                Global.Alert("已关闭组队,请前往队伍界面勾选允许组队");
                return;
            }
        }
        Global.mInterClient.FastTeam(Label_name.text);
    }

    /// <summary>
    /// 关闭所有的下属面板
    /// </summary>
    public void CloseAllPanel()
    {
        // Destroys each sub-panel that still exists. The fields themselves are not cleared here.
        if (ConfirmPanel != null)
        {
            Destroy(ConfirmPanel);
        }
        if (TransactionPanel != null)
        {
            Destroy(TransactionPanel);
        }
        if (PropertyPanel != null)
        {
            Destroy(PropertyPanel);
        }
    }

    /// <summary>
    /// 查看装备函数
    /// </summary>
    /// <param name="name">玩家名称</param>
    public void ShowEquip(string name)
    {
        // Only one equipment panel can exist at a time. The server is asked for the player's info
        // before the panel exists, and replies reach it through Update_PropertyDate. The panel
        // spawns at LeftAnchor.x - 200 with y -384, the same x that CloseProperty slides it back
        // to.
        if (PropertyPanel == null)
        {
            Global.mInterClient.InfoPlayer(name);
            PropertyPanel = (GameObject)Instantiate(Resources.Load("OtherPlayerStatus/Prefab/PropertyPanel"));
            PropertyPanel.transform.parent = transform;
            PropertyPanel.transform.localScale = Vector3.one;
            PropertyPanel.transform.localPosition = new Vector3(LeftAnchor.localPosition.x - 200, -384, 0.0f);
            PropertyPanelSc = PropertyPanel.GetComponent<OtherPlayerProperty>();
            PropertyPanelSc.TargetName = name;
            PropertyPanelSc.Label_Name.text = name;
        }
    }

    /// <summary>
    /// 操作音效
    /// </summary>
    public void ClickSound()
    {
        Global.OpenCloseSound();
    }

    //把单击的玩家的数据传给操作界面(显示分配点)
    public void OtherClick()
    {
        GarteRel.Msgparam mp = new GarteRel.Msgparam();
        mp.msgType = GarteRel.MsgType.OtherStatusTouiOperation_Object;
        // The operation UI receives the trade panel while one exists, and this panel's object
        // otherwise.
        if (TransactionPanel != null)
        {
            mp.param = TransactionPanel;
        }
        else
        {
            mp.param = gameObject;
        }
        Global.mUIReceive.SendMessage("uiToui", mp);
    }

}
