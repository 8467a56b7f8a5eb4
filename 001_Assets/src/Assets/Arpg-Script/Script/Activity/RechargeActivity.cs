/*
 * Builds a recharge-activity panel from text replies: the first reply creates one tab button per
 * activity, and each tab's reply fills a scrolling list of reward rows, each holding item icons.
 * Clicking a tab recycles the current rows and items into pools, then either reuses the cached
 * reply for that tab or asks the server for it and waits for Init with talkid 1. Item icons come
 * from a local cache; items whose description or icon is not ready yet are queued and filled in
 * later by a polling coroutine or by Update_rechargeIcon. While mContent is hidden, Update spins a
 * loading indicator, and LoadingBuffer shows the content again after a short delay.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RechargeActivity : MonoBehaviour
{
    public UIMsgReceive _UiMsgReceive;
    /// <summary> 标签按键预制件 </summary>
    public GameObject Res_ButtonItem;
    /// <summary> 标签预制件 </summary>
    public GameObject Res_Tag;
    /// <summary> 物品预制件 </summary>
    public GameObject Res_Item;
    /// <summary> 标题物件 </summary>
    public UILabel Label_Title;
    /// <summary> 说明物件 </summary>
    public UILabel Label_Explanation;
    /// <summary> 说明碰撞盒 </summary>
    public BoxCollider Box_Explanation;
    /// <summary> 遮罩 </summary>
    public UIPanel UIPanel_Explanation;
    /// <summary> 说明拖拽 </summary>
    public UIScrollView UIDraggable_Explanation;
    /// <summary> 物品材质 </summary>
    public Shader Item_Shader;
    /// <summary> 提示面板 </summary>
    public ItemTipPanel mItemTipPanel;
    /// <summary> 提示 </summary>
    public Transform mItemTip;
    /// <summary> 按键列表 </summary>
    public UIGrid ButtonItemsGrid;
    /// <summary> 标签列表 </summary>
    public UIGrid TagsItemGrid;
    /// <summary> 拉条 </summary>
    public GameObject mButtonListSlider;
    /// <summary> 按钮定位 </summary>
    public Transform SetButton;
    // 遮罩
    private UIPanel TagsItemPanel;
    /// <summary> 直属父级 </summary>
    public GameObject mContent;
    /// <summary> 加载 </summary>
    public Transform mLoading;
    /// <summary>
    /// Time gathered since the loading indicator last turned; reset to zero after each turn.
    /// </summary>
    private float LoadingTime;
    /// <summary> 当前标签 </summary>
    private int NowTag;
    /// <summary>
    /// Set once the tab buttons are built, so a later type 0 reply does not create a second set.
    /// </summary>
    private bool InitData;
    /// <summary> 需要执行数据返回的次数 </summary>
    private int WaitDataNum;
    public List<UISprite> mItemSprite = new List<UISprite>();
    /// <summary>
    /// Raw reply text per tab ID, so switching back to a tab rebuilds it without a new request.
    /// </summary>
    private Dictionary<int, string> TagData = new Dictionary<int, string>();
    /// <summary> 标签池子 </summary>
    private List<GameObject> TagItemsPoor = new List<GameObject>();
    /// <summary> 物品池子 </summary>
    private List<GameObject> ItemsPoor = new List<GameObject>();
    /// <summary>
    /// Tab buttons in creation order; the first one is selected when the list is built.
    /// </summary>
    private List<RechargeActivityButton> ButtonItemArr = new List<RechargeActivityButton>();
    /// <summary>
    /// Reward rows now on screen; Click_TagButton moves them into TagItemsPoor.
    /// </summary>
    private List<RechargeActivityTagItems> TagItemsArr = new List<RechargeActivityTagItems>();
    /// <summary>
    /// Item cells now on screen, whether new or taken from the pool; Click_TagButton resets them
    /// and moves them into ItemsPoor.
    /// </summary>
    private List<RechargeActivityItem> ItemsArr = new List<RechargeActivityItem>();
    /// <summary> 需要更新图标的物品 </summary>
    private List<RechargeActivityItem> UpdataIconArr = new List<RechargeActivityItem>();
    /// <summary>
    /// Items whose description had not yet reached mItemDesp2 when they were built; the
    /// UpdataItemDef coroutine polls until every one is resolved.
    /// </summary>
    private List<RechargeActivityItem> UpdataItemDefArr = new List<RechargeActivityItem>();

    /// <summary>
    /// Sets the shared item atlas on each assigned sprite and skips empty list entries.
    /// </summary>
    void Start()
    {
        foreach (var v in mItemSprite)
        {
            if (v != null)
            {
                v.atlas = Global.ItemAtlas;
            }
        }
    }

    void Update()
    {
        // Shows and turns the indicator only while the content is hidden; once mContent is active
        // again it is hidden.
        if (mLoading != null) 
        {
            if (!mContent.activeSelf)
            {
                // Dividing by timeScale counts real time rather than scaled time; at a timeScale
                // of 0.5, one real second adds 2 × 0.5 = 1 second.
                LoadingTime += Time.deltaTime / Time.timeScale;
                // At normal frame rates each frame passes this check, so the indicator turns 8
                // degrees clockwise about once per frame.
                if (LoadingTime >= 0.01f)
                {
                    if (!mLoading.gameObject.activeSelf)
                    {
                        mLoading.gameObject.SetActive(true);
                    }
                    LoadingTime = 0f;
                    mLoading.Rotate(new Vector3(0, 0, -8));
                }
            }
            else if (mLoading.gameObject.activeSelf)
            {
                mLoading.gameObject.SetActive(false);
            }
        }
    }
    /// <summary>
    /// Callback for an icon that has finished loading: every queued item whose icon path equals url
    /// gets its texture, and that item is removed from the queue.
    /// </summary>
    public void Update_rechargeIcon(string url)
    {
        string name = string.Empty;
        // Walks the list backwards so that RemoveAt(i) does not shift entries that have not been
        // checked yet.
        for (int i = UpdataIconArr.Count - 1; i >= 0; i--)
        {
            name = "data/i/" + ToolsID2String.tran(UpdataIconArr[i].mIconID) + ".png";
            if (name == url)
            {
                // If the bytes are still missing or do not become a texture, the item stays queued
                // for a later call.
                byte[] des_bytes = Global.netload.LoadData(name, 14850);
                if (des_bytes != null)
                {
                    Texture des = Global.byte2texture(des_bytes);
                    if (des != null)
                    {
                        Material mat = new Material(Item_Shader);
                        mat.mainTexture = des;
                        UpdataIconArr[i].mItem_Texture.material = mat;
                        des = null;
                        UpdataIconArr.RemoveAt(i);
                    }
                }
            }
        }
    }
    /// <summary>
    /// talkid 0 carries the activity list and builds the tab buttons; talkid 1 carries the content
    /// of one tab.
    /// </summary>
    public void Init(int talkid, string msg)
    {
        switch (talkid)
        {
            case 0:
                if (InitData)
                {
                    // 打开面板不会马上请求标签按键信息，只有点击领取时才会马上请求
                    // 点领取后会让打开面板界面显示信息，所以关闭打开面板后需要标记，防止需要再创建一次按键信息
                    return;
                }
                InitData = true;
                int num = 0;
                // Expected layout: title$name|id#name|id#...?..., and only the part before the
                // first '?' is read.
                string[] str = msg.Split(new char[] { '?' }, System.StringSplitOptions.RemoveEmptyEntries);
                string[] str2 = str[0].Split(new char[] { '$' }, System.StringSplitOptions.RemoveEmptyEntries);
                Label_Title.text = str2[0];
                str2 = str2[1].Split(new char[] { '#' }, System.StringSplitOptions.RemoveEmptyEntries);
                for (int i = 0; i < str2.Length; i++)
                {
                    if (str2[i] == string.Empty)
                    {
                        continue;
                    }
                    string[] str1 = str2[i].Split(new char[] { '|' }, System.StringSplitOptions.RemoveEmptyEntries);
                    GameObject mBtemItem = UnityEngine.Object.Instantiate(Res_ButtonItem) as GameObject;
                    // Names grow by ten after the first ten buttons: num 3 gives "3_ButtonItem",
                    // while num 10 gives "90_ButtonItem" and num 11 gives "91_ButtonItem".
                    if (num < 10)
                    {
                        mBtemItem.name = num.ToString() + "_ButtonItem";
                    }
                    else 
                    {
                        mBtemItem.name = (80 + num).ToString() + "_ButtonItem";
                    }
                    mBtemItem.transform.parent = ButtonItemsGrid.transform;
                    mBtemItem.transform.localScale = Vector3.one;
                    mBtemItem.transform.localPosition = Vector3.zero;
                    RechargeActivityButton mBtemItems = mBtemItem.GetComponent<RechargeActivityButton>();
                    mBtemItems._RechargeActivity = this;
                    mBtemItems.ButtonName.text = str1[0];
                    // If the ID fails to parse, TryParse sets ButtonID to 0.
                    int.TryParse(str1[1], out mBtemItems.ButtonID);
                    ButtonItemArr.Add(mBtemItems);
                    num = num + 1;
                }
                ButtonItemsGrid.Reposition();
                // 按钮位置修改
                if (num > 6)
                {
                    mButtonListSlider.SetActive(true);
                    ButtonItemsGrid.gameObject.GetComponent<UIScrollView>().enabled = true;
                }
                else 
                {
                    mButtonListSlider.SetActive(false);
                    ButtonItemsGrid.gameObject.GetComponent<UIScrollView>().enabled = false;
                }
                // 标签数据
                if (ButtonItemArr.Count > 0)
                {
                    NowTag = ButtonItemArr[0].ButtonID;
                    Click_TagButton(ButtonItemArr[0].ButtonID);
                }
                break;
            case 1:
                // While more requests are still pending (several fast tab clicks), earlier replies
                // are dropped so that only the newest tab's data is shown.
                WaitDataNum = WaitDataNum - 1;
                if (WaitDataNum > 0)
                {
                    return;
                }
                // The reply is stored under NowTag, the tab that was clicked last, so a late reply
                // is filed under the tab that is currently selected.
                if (TagData.ContainsKey(NowTag))
                {
                    TagData[NowTag] = msg;
                }
                else 
                {
                    TagData.Add(NowTag, msg);
                }
                InitTagData(msg);
                break;
        }
    }
    /// <summary>
    /// Expected layout: text$title*id&amp;count|id&amp;count#title*...?, which gives an explanation
    /// label followed by reward rows of items.
    /// </summary>
    private void InitTagData(string msg) 
    {
        string[] str = msg.Split(new char[] { '?' }, System.StringSplitOptions.RemoveEmptyEntries);
        string[] str2 = str[0].Split(new char[] { '$' }, System.StringSplitOptions.RemoveEmptyEntries);
        // 说明
        Label_Explanation.text = str2[0];
        // Removing the SpringPanel stops any spring scroll still running, and the clip and
        // position are then reset so the explanation starts at the top.
        SpringPanel spring_panel=this.UIPanel_Explanation.gameObject.GetComponent<SpringPanel>();
        Destroy(spring_panel);
        UIPanel_Explanation.clipRange = new Vector4(113, 159, 808, 185);
        UIPanel_Explanation.clipOffset = Vector2.zero;
        UIPanel_Explanation.transform.localPosition = Vector3.zero;
        // An explanation shorter than 190 units gets no collider, so it cannot be dragged.
        if (Label_Explanation.height < 190)
        {
            Box_Explanation.enabled = false;
        }
        else
        {
            Box_Explanation.enabled = true;
        }
        if (str2.Length > 1) 
        {
            UIDraggable_Explanation.enabled = true;
        }
        else
        {
            UIDraggable_Explanation.enabled = false;
        }
        // 具体数据
        int mGoodsId = 0;
        // Without a part after '$', there are no reward rows and the loop is skipped.
        str2 = str2.Length > 1 ? str2[1].Split(new char[] { '#' }, System.StringSplitOptions.RemoveEmptyEntries) : new string[0];
        for (int i = 0; i < str2.Length; i++)
        {
            if (str2[i] == string.Empty)
            {
                continue;
            }
            string[] str3 = str2[i].Split(new char[] { '*' }, System.StringSplitOptions.RemoveEmptyEntries);
            GameObject RechargeItem;
            // Takes a row from the pool when one is free; otherwise it makes a new one from the
            // prefab.
            if (TagItemsPoor.Count == 0)
            {
                RechargeItem = UnityEngine.Object.Instantiate(Res_Tag) as GameObject;
            }
            else 
            {
                RechargeItem = TagItemsPoor[0];
                TagItemsPoor.RemoveAt(0);
            }
            RechargeItem.name = i.ToString() + "_Tag";
            RechargeItem.transform.parent = TagsItemGrid.transform;
            RechargeItem.transform.localScale = Vector3.one;
            RechargeItem.transform.localPosition = Vector3.zero;
            RechargeItem.SetActive(true);
            RechargeActivityTagItems mTags = RechargeItem.GetComponent<RechargeActivityTagItems>();
            TagItemsArr.Add(mTags);
            mTags.mTitle.text = str3[0];
            str3 = str3[1].Split(new char[] { '|' }, System.StringSplitOptions.RemoveEmptyEntries);
            for (int j = 0; j < str3.Length; j++)
            {
                string[] str4 = str3[j].Split(new char[] { '&' }, System.StringSplitOptions.RemoveEmptyEntries);
                GameObject RechargeItems;
                RechargeActivityItem mItems;
                // Item cells come from the pool the same way, and each is added to ItemsArr so the
                // next tab switch can recycle it.
                if (ItemsPoor.Count == 0)
                {
                    RechargeItems = UnityEngine.Object.Instantiate(Res_Item) as GameObject;
                    mItems = RechargeItems.GetComponent<RechargeActivityItem>();
                    ItemsArr.Add(mItems);
                }
                else 
                {
                    RechargeItems = ItemsPoor[0];
                    ItemsPoor.RemoveAt(0);
                    mItems = RechargeItems.GetComponent<RechargeActivityItem>();
                    ItemsArr.Add(mItems);
                }
                // Rows with more than seven items get a narrower cell width, 92 in place of 100.
                if (str3.Length > 7)
                {
                    RechargeItems.transform.localScale = new Vector3(0.9f, 0.9f, 1f);
                    mTags.mItemsTransform.cellWidth = 92;
                }
                else 
                {
                    RechargeItems.transform.localScale = Vector3.one;
                    mTags.mItemsTransform.cellWidth = 100;
                }
                RechargeItems.name = j.ToString() + "_Item";
                RechargeItems.transform.parent = mTags.mItemsTransform.transform;
                RechargeItems.transform.localScale = Vector3.one;
                RechargeItems.transform.localPosition = new Vector3(0, 0, -2);
                RechargeItems.SetActive(true);
                mItems._UiMsgReceive = _UiMsgReceive;
                mItems._RechargeActivity = this;
                mItems.Init_ItemNum(str4[1]);
                // If the goods ID fails to parse, mGoodsId becomes 0.
                int.TryParse(str4[0], out mGoodsId);
                mItems.mItemID = mGoodsId;
                // If the item description is already known, the icon is set now; otherwise the
                // description is requested and the item is queued.
                if (Global.mInterClient.mItemDesp2.ContainsKey(mGoodsId))
                {
                    SetItemEffect(mItems);
                    string IconUrl;
                    // The lock is taken on mItemDesp2 while reading the icon ID.
                    lock (Global.mInterClient.mItemDesp2)
                    {
                        mItems.mIconID = Global.mInterClient.mItemDesp2[mGoodsId].mIconID;
                        IconUrl = "data/i/" + ToolsID2String.tran(mItems.mIconID) + ".png";
                    }
                    byte[] des_bytes = Global.netload.LoadData(IconUrl, 14850);
                    if (des_bytes != null)
                    {
                        Texture des = Global.byte2texture(des_bytes);
                        if (des != null)
                        {
                            Material mat = new Material(Item_Shader);
                            mat.mainTexture = des;
                            mItems.mItem_Texture.material = mat;
                            des = null;
                        }
                    }
                    else
                    {
                        // The icon is not loaded yet, so the item waits for Update_rechargeIcon
                        // with the matching path.
                        UpdataIconArr.Add(mItems);
                    }
                }
                else
                {
                    Global.mInterClient.GetItemDesp(mItems.mItemID, string.Empty);
                    UpdataItemDefArr.Add(mItems);
                    // Starts the coroutine only when the queue goes from empty to one entry; while
                    // it is running, later items are simply added to the list it is polling.
                    if (UpdataItemDefArr.Count == 1)
                    {
                        StartCoroutine("UpdataItemDef");
                    }
                }
            }
        }
        // Stopping first means repeated tab clicks restart the 0.2 s delay and do not run two
        // coroutines at once.
        StopCoroutine("LoadingBuffer");
        StartCoroutine("LoadingBuffer");
    }
    /// <summary>
    /// The 0.2 s delay keeps the loading indicator up while the new rows settle. After it, the
    /// coroutine shows the content, repositions every row's item grid, and resets the row list's
    /// scroll position and clip region.
    /// </summary>
    IEnumerator LoadingBuffer() 
    {
        yield return new WaitForSeconds(0.2f);
        mContent.SetActive(true);
        Label_Explanation.ResizeCollider();
        for (int i = 0; i < TagItemsArr.Count; i++)
        {
            TagItemsArr[i].mItemsTransform.Reposition();
        }
        // Removes any spring motion left over from earlier scrolling before the position is reset.
        SpringPanel spring_panel = this.TagsItemGrid.gameObject.GetComponent<SpringPanel>();
        if (spring_panel != null)
        {
            Destroy(spring_panel);
        }
        TagsItemGrid.transform.localPosition = new Vector3(30, -88, 0);
        TagsItemPanel = TagsItemGrid.gameObject.GetComponent<UIPanel>();
        TagsItemPanel.clipRange = new Vector4(90, -30, 772.8f, 239.7f);
        TagsItemPanel.clipOffset = Vector2.zero;
        TagsItemGrid.Reposition();
    }
    /// <summary>
    /// Gives the item an effect whose colour depends on its quality. Qualities 1 to 5 map to blue,
    /// purple, gold ("Yellow"), orange and red, and each colour is used only if its DisplayMap flag
    /// is set. Any other quality turns the effect off.
    /// </summary>
    private void SetItemEffect(RechargeActivityItem activityItem)
    {
        activityItem.OpenEffect = true;
        // The integer overload of Range excludes the upper bound, so the ID is 0, 1, 2 or 3.
        activityItem.mEffectID = UnityEngine.Random.Range(0, 4);
        switch (Global.mInterClient.mItemDesp2[activityItem.mItemID].mQuality)
        {
            case 1:
                if (DisplayMap.mBlueEffectFlag)
                {
                    activityItem.EffectColor = "Blue";
                }
                else
                {
                    activityItem.EffectColor = string.Empty;
                }
                break;
            case 2:
                if (DisplayMap.mPurpleEffectFlag)
                {
                    activityItem.EffectColor = "Purple";// 紫
                }
                else
                {
                    activityItem.EffectColor = string.Empty;
                }
                break;
            case 3:
                if (DisplayMap.mGoldenEffectFlag)
                {
                    activityItem.EffectColor = "Yellow";// 金
                }
                else
                {
                    activityItem.EffectColor = string.Empty;
                }
                break;
            case 4:
                if (DisplayMap.mOrangeEffectFlag)
                {
                    activityItem.EffectColor = "Orange";// 橙
                }
                else
                {
                    activityItem.EffectColor = string.Empty;
                }
                break;
            case 5:
                if (DisplayMap.mRedEffectFlag)
                {
                    activityItem.EffectColor = "Red";// 红
                }
                else
                {
                    activityItem.EffectColor = string.Empty;
                }
                break;
            default:
                activityItem.OpenEffect = false;
                break;
        }
    }
    /// <summary>
    /// Checks the pending list once a second. Each item whose description has arrived gets its
    /// effect and its icon, or it moves to UpdataIconArr if the icon bytes are not loaded yet.
    /// Items whose icon bytes do not become a texture stay in the list and are tried again. The
    /// coroutine ends once the list is empty.
    /// </summary>
    IEnumerator UpdataItemDef() 
    {
        bool _check = true;
        while (_check)
        {
            // A backward loop, because entries are removed while the list is walked.
            for (int i = UpdataItemDefArr.Count - 1; i >= 0; i--)
            {
                if (!Global.mInterClient.mItemDesp2.ContainsKey(UpdataItemDefArr[i].mItemID))
                {
                    continue;
                }
                SetItemEffect(UpdataItemDefArr[i]);
                string IconUrl;
                lock (Global.mInterClient.mItemDesp2)
                {
                    UpdataItemDefArr[i].mIconID = Global.mInterClient.mItemDesp2[UpdataItemDefArr[i].mItemID].mIconID;
                    IconUrl = "data/i/" + ToolsID2String.tran(UpdataItemDefArr[i].mIconID) + ".png";
                }
                byte[] Icon_byte = Global.netload.LoadData(IconUrl, 14850);
                if (Icon_byte != null)
                {
                    Texture des = Global.byte2texture(Icon_byte);
                    if (des != null)
                    {
                        Material mat = new Material(Item_Shader);
                        mat.mainTexture = des;
                        UpdataItemDefArr[i].mItem_Texture.material = mat;
                        UpdataItemDefArr.RemoveAt(i);
                        des = null;
                    }
                }
                else
                {
                    UpdataIconArr.Add(UpdataItemDefArr[i]);
                    UpdataItemDefArr.RemoveAt(i);
                }
            }
            if (UpdataItemDefArr.Count <= 0)
            {
                _check = false;
                yield return false;
            }
            else
            {
                yield return new WaitForSeconds(1);
            }
        }
    }
    /// <summary>
    /// 按键点击
    /// </summary>
    /// <param name="id"></param>
    public void Click_TagButton(int id)
    {
        // The tip is moved back under this panel before the items are hidden and pooled, so it is
        // not left attached to a recycled item.
        mItemTip.gameObject.SetActive(false);
        mItemTip.parent = gameObject.transform;

        // Hiding the content makes Update show the loading indicator until LoadingBuffer shows the
        // content again.
        mContent.SetActive(false);
        for (int i = 0; i < TagItemsArr.Count; i++)
        {
            TagItemsArr[i].gameObject.SetActive(false);
            TagItemsPoor.Add(TagItemsArr[i].gameObject);
        }
        TagItemsArr.Clear();
        // Pooled items are cleared of ID, count, texture and effect so that nothing from the old
        // tab appears when they are reused.
        for (int i = 0; i < ItemsArr.Count; i++)
        {
            ItemsArr[i].mItemID = 0;
            ItemsArr[i].mIconID = 0;
            ItemsArr[i].Init_ItemNum("0");
            ItemsArr[i].mItem_Texture.material = null;
            ItemsArr[i].OpenEffect = false;
            ItemsArr[i].EffectColor = string.Empty;
            ItemsArr[i].mEffectID = 0;
            ItemsArr[i].gameObject.SetActive(false);
            ItemsPoor.Add(ItemsArr[i].gameObject);
        }
        ItemsArr.Clear();
        NowTag = id;
        TagButtonBgChange(NowTag);
        // An uncached tab sends a request and raises the pending count; the reply comes back
        // through Init with talkid 1.
        if (!TagData.ContainsKey(NowTag))
        {
            WaitDataNum += 1;
            Global.mInterClient.IconTalk("czhd", "", id.ToString());
        }
        else
        {
            InitTagData(TagData[NowTag]);
        }
    }
    /// <summary>
    /// 物品点击
    /// </summary>
    /// <param name="TypeID"></param>
    /// <param name="transform"></param>
    public void Click_Item(int TypeID, Transform transform)
    {
        mItemTipPanel.Init(null, TypeID, string.Empty, true, true, -1);
        mItemTip.parent = transform;
        mItemTip.localPosition = Vector3.zero;
        mItemTipPanel.mTargetTip = mItemTip.gameObject;
        mItemTip.gameObject.SetActive(true);
    }
    /// <summary>
    /// 按键的效果和位置切换
    /// </summary>
    /// <param name="ButtonID"></param>
    private void TagButtonBgChange(int ButtonID) 
    {
        for (int i = 0; i < ButtonItemArr.Count; i++)
        {
            if (ButtonItemArr[i].ButtonID == ButtonID)
            {
                SetButton.parent = ButtonItemArr[i].transform;
                SetButton.localPosition = new Vector3(7f, 0.3f, 0f);
                SetButton.localScale = new Vector3(0.95f, 0.95f, 1f);
                SetButton.gameObject.SetActive(true);
                ButtonItemArr[i].ButtonBg.spriteName = "kaianniu_a";
            }
            else {
                ButtonItemArr[i].ButtonBg.spriteName = "kaianniu_b";
            }
        }
    }
    /// <summary>
    /// Sends a UI-to-UI message with a fixed message type through the global UI receiver.
    /// </summary>
    public void Click_Recharge()
    {
        //切换界面
        GarteRel.Msgparam intmsg = new GarteRel.Msgparam();
        intmsg.msgType = 5890;
        Global.mUIReceive.SendMessage("uiToui", intmsg);
    }
    /// <summary>
    /// Requests the shop list from the client with both arguments set to zero.
    /// </summary>
    public void Click_Mall() 
    {
        Global.mInterClient.VcoinShopList(0, 0);
    }
    public void ClickSound() 
    {
        Global.OpenCloseSound();
    }
}
