/*
 * Shows another player's profile window: a character panel with equipped items, a soul panel with
 * a second equipment set, a mount panel and a row of status badges. ShowRolePanel and
 * ShowSoulPanel set IsRolePanel and then call SetDate. SetDate copies the target's entry from
 * Global.mInterClient.mMap.mMiniGhosts, keyed by TargetID, into interGhost and resets every slot
 * button. It then fills the slots for the current panel, rebuilds the badges through loadStat and
 * the enhancement labels through Intensify, and passes mount data to SetectMount. Images that are
 * not ready when SetDate runs are applied later by Update_PropertyIcon, which matches a url
 * against the items recorded in ItemItArr and ItemArr. Each frame, Update steps the wing and mount
 * animations from time accumulators, spins the mount loading icon and closes the badge tip on a
 * second mouse release.
 */
using UnityEngine;
using System.Collections.Generic;
using InterMsg;
using GarteRel;

/// <summary>
/// MonoBehaviour behind the other-player profile window; its scene references are wired in the
/// inspector, and its data is reloaded from the client's shared tables each time a panel tab is
/// shown.
/// </summary>
public class OtherPlayerProperty : MonoBehaviour {

    public string TargetName = string.Empty;

    /// <summary>
    /// Handed to every slot button in SetDate's reset loop, so each button reports through the same
    /// message window.
    /// </summary>
    public UIMsgReceive _UiMsgReceive;//消息窗口
    /// <summary>
    /// ShowPanel fills this with the chosen item and the target's ID cast to int.
    /// </summary>
    public ItemTipPanel itemTipPanel;

    //玩家ID,为了读取信息
    public uint TargetID = 0;
    //玩家等级
    public UILabel Label_Name;
    public UILabel Label_Level;
    public UILabel Label_Rebornlevel;
    public UILabel Label_Power;
    public GameObject Power_Title;
    public UILabel Label_GuildName;
    public UILabel Label_YuanShenLevel;
    public UISprite Sprite_YuanShenLevel;
    public UILabel Label_RoleYuanShen;
    public UISprite Sprite_YuanShen;
    public UISprite mJob;
    /// <summary>
    /// ShowPanel moves this marker under the selected slot's parent and passes it to itemTipPanel
    /// as mTargetTip.
    /// </summary>
    public Transform mItemTip;

    //装备
    public AttributeButton LeftEarring;
    /// <summary>
    /// The slot buttons are matched to item positions by SetDate; the same button serves a role
    /// position (for example -24 for LeftGem) and a soul position (-46) depending on IsRolePanel.
    /// </summary>
    public AttributeButton LeftGem;
    public AttributeButton LeftGloves;
    public AttributeButton RightEarring;
    public AttributeButton RightGem;
    public AttributeButton RightGloves;
    public AttributeButton Medal;
    public AttributeButton Necklace;
    public AttributeButton Shoes;
    public AttributeButton Waistband;
    /// <summary>
    /// Clothing, Weapon and Hat are the large textures on the figure, while ClothingIcon,
    /// WeaponIcon and HatIcon are the small slot buttons. For those positions SetDate loads the
    /// "data/in" image into the large one and the "data/i" icon into the small one.
    /// </summary>
    public AttributeButton Clothing;
    public AttributeButton ClothingIcon;
    public AttributeButton Weapon;
    public AttributeButton WeaponIcon;
    public AttributeButton Hat;
    public AttributeButton HatIcon;
    /// <summary>
    /// Only ever receives buttonPos from SetDate; WingIcon is the button kept in EquipItem.
    /// </summary>
    public AttributeButton WingButton;
    public AttributeButton WingIcon;
    /// <summary>
    /// Animated by drawWing with frames named "1" to "4"; Start adds a BoxCollider to it.
    /// </summary>
    public tk2dSprite Wing;
    /// <summary>
    /// The 14 slot buttons that SetDate resets before each load; Clothing, Weapon, Hat and
    /// WingButton are not in it and are handled separately.
    /// </summary>
    private List<AttributeButton> EquipItem = new List<AttributeButton>();
    /// <summary>
    /// Start points every non-null sprite in this list at Global.ItemAtlas.
    /// </summary>
    public List<UISprite> mItemSprite = new List<UISprite>();
    //装备等级
    public UILabel Label_LeftEarring;
    /// <summary>
    /// Intensify writes "+level" into these labels for the role panel, and ShowSoulPanel and the
    /// soul branch of SetDate empty them.
    /// </summary>
    public UILabel Label_RightGem;
    public UILabel Label_LeftGloves;
    public UILabel Label_RightEarring;
    public UILabel Label_RightGloves;
    public UILabel Label_Medal;
    public UILabel Label_Necklace;
    public UILabel Label_Shoes;
    public UILabel Label_Waistband;
    public UILabel Label_Clothing;
    public UILabel Label_Weapon;
    public UILabel Label_Hat;
    public UILabel Label_Wing;
    //个人装备显示
    public GameObject obj_LeftEarring;
    /// <summary>
    /// ShowRolePanel puts these containers back at local zero, and ShowSoulPanel shifts them to the
    /// soul layout offsets.
    /// </summary>
    public GameObject obj_RightEarring;
    public GameObject obj_LeftGloves;
    public GameObject obj_RightGloves;
    public GameObject obj_Shoes;
    public GameObject obj_Necklace;
    public GameObject obj_Waistband;

    /// <summary>
    /// Chooses the position table used by SetDate: role positions (-4, -6, -8, -10 to -24, -62)
    /// when true, soul positions (-30 to -48) when false. It must be set before SetDate runs.
    /// </summary>
    public bool IsRolePanel = true;
    /// <summary>
    /// Fallback body textures that SetDate uses when no clothing is worn, chosen by gender code 201
    /// or 200.
    /// </summary>
    public Texture2D Clothing_Man;
    public Texture2D Clothing_Woman;
    public GameObject YuanShenBG;

    /// <summary>
    /// Tab sprites; the active tab gets the "_a" sprite and height 50, and the others get "_b" and
    /// height 39.
    /// </summary>
    public UISprite RoleButton;
    public UISprite SoulButton;
    public UISprite MountButton;

    public GameObject RoleItemBg;
    public GameObject SoulItemBg;

    public GameObject mMountButton;

    /// <summary>
    /// Parent of the badge objects that CreateStat instantiates and loadStat lays out.
    /// </summary>
    public GameObject StatPanel;
    /// <summary>
    /// Tip panel for a badge; Stat_Click opens it and Update closes it.
    /// </summary>
    public GameObject StatExPanel;
    public ExplanationBG StatExBG;
    public UILabel StatLabel;
    //状态按钮
    private List<AttributeStatItem> statArr = new List<AttributeStatItem>();

    //buff
    private Dictionary<int, UITexture> ItemArr = new Dictionary<int, UITexture>();
    /// <summary>
    /// ItemItArr lists the items SetDate placed, in load order, and ItemArr (above) maps each item
    /// position to the texture that shows it. Both are cleared and rebuilt together in SetDate and
    /// read by Update_PropertyIcon and ShowPanel.
    /// </summary>
    private List<InterItem> ItemItArr = new List<InterItem>();

    //基础物品图
    public Shader Item_Shader;
    /// <summary>
    /// Replaced in Start by DisplayMap.mAnimLoader; drawWing and drawMount load their animations
    /// through it.
    /// </summary>
    public NetLoaderAnimation mLoader;

    //强化
    private Dictionary<int, int> IntensifyData = new Dictionary<int, int>();

    /// <summary>
    /// Arms the click-outside close in Update: the first mouse release while the tip is open sets
    /// it, and the next release closes the tip.
    /// </summary>
    private bool ShowPanelOver2 = false;	//打开状态面板时不主动关闭

    private Transform myTransform;
    #region 翅膀
    /// <summary>
    /// Wing animation returned by mLoader.LoadAnim; its sprite collection may still be null while
    /// it loads, and drawWing waits for it.
    /// </summary>
    DisplayAnim WingAnim;
    /// <summary>
    /// Current wing frame, cycling 1, 2, 3, 4 and back to 1.
    /// </summary>
    private int WingmFrame = 1;
    /// <summary>
    /// Seconds per wing frame; 0.11 s gives about nine frames a second.
    /// </summary>
    private float mGap = 0.11f;
    private bool LoadWing = false;  //打开角色面板的时候加载
    private bool ReLoadWing = false; //只有第一次打开角色面板或者角色切换时候才会加载
    /// <summary>
    /// Icon ID of the wing last loaded. SetDate sets ReLoadWing only when the equipped wing's icon
    /// differs, so reopening the same wing does not reload its animation.
    /// </summary>
    private int WingIconID = 0; //翅膀的Icon 判断是否播放新的翅膀动画
    /// <summary>
    /// Sp_time accumulates elapsed time and mTick is the time of the next frame step; drawWing
    /// steps while mTick &lt; Sp_time.
    /// </summary>
    private float Sp_time;
    private float mTick;//额外的时间
    /// <summary>
    /// Extension appended to icon urls built as "data/i/&lt;icon&gt;" + ImageFormat.
    /// </summary>
    private string ImageFormat = ".png";
    #endregion

    /// <summary>
    /// Reused snapshot of the target, created on first use in SetDate and refilled from mMiniGhosts
    /// on every call.
    /// </summary>
    private InterGhost interGhost;
    /// <summary>
    /// Target's enhancement records keyed by equipment window position, rebuilt on each Intensify
    /// call.
    /// </summary>
    private Dictionary<int, InterEquipWindow> interEquipWindow;

    /// <summary>
    /// Upgrade count that loadStat stores when it creates badge 10; Stat_Click reads it for that
    /// badge's text.
    /// </summary>
    private int mUpgradeCount = 0;

    private bool AddButton = false; //装备按钮是否已经加载

    private bool isClickPanel;

    /// <summary>
    /// Fills EquipItem, takes the shared animation loader and the default sprite collection, and
    /// arms a mount reload for the first drawMount.
    /// </summary>
    void Start()
    {
        myTransform = this.transform;

        AddEquipButton();
        mLoader = DisplayMap.mAnimLoader;
        // Gives the wing sprite a 2.2 by 1 box at its center; the zero depth makes it a flat box.
        BoxCollider mbox = this.Wing.gameObject.AddComponent<BoxCollider>();
        mbox.center = Vector3.zero;
        mbox.size = new Vector3(2.2f, 1f, 0);
        // Forces drawMount to load the mount animation once SetectMount sets mLoadMount.
        mReLoadMount = true;
        foreach (UISprite BuiTexture in mItemSprite)
        {
            if (BuiTexture != null)
            {
                // Sprites left null in the inspector are skipped.
                BuiTexture.atlas = Global.ItemAtlas;
            }
        }
        // drawMount does nothing until this is set, because the placeholder sprite shown during
        // loading comes from this collection.
        tk2dSpriteDefault = DisplayMap.GameItem;
    }

    /// <summary>
    /// Runs the tip close check, the wing and mount animation steps, and the loading-spinner timer,
    /// in that order, once per frame.
    /// </summary>
    void Update()
    {
        //检测状态面板外点击tip关闭
        if (StatExPanel.activeSelf)
        {
            // If the tip is open and armed, a release closes it. If it is not armed, this frame's
            // release only arms it, so the release that opened the tip after Stat_Click cleared
            // the flag is absorbed and the next one closes it.
            if (Input.GetMouseButtonUp(0) && ShowPanelOver2)
            {
                StatExPanel.SetActive(false);
                ShowPanelOver2 = false;
            }
            else if (!ShowPanelOver2)
                ShowPanelOver2 = Input.GetMouseButtonUp(0) ? true : false;
        }

        //角色翅膀动态
        drawWing();

        //宠物动态
        drawMount();

        //开始计时,过了一定时间后显示旋转
        if (mMountLoading)
        {
            // Dividing by timeScale removes the game's time scaling, so the spinner speed follows
            // real time.
            mLoadingTime += Time.deltaTime / Time.timeScale;
            if (mLoadingTime >= 0.01f)
            {
                if (!mTargetMountLoading.gameObject.activeSelf)
                {
                    mTargetMountLoading.gameObject.SetActive(true);
                }
                mLoadingTime = 0;
                // Each step turns the spinner 8 degrees clockwise about z; at most one step
                // happens per frame.
                mTargetMountLoading.Rotate(new Vector3(0, 0, -8));
            }
        }
        else if (mTargetMountLoading.gameObject.activeSelf)
        {
            // Once drawMount clears mMountLoading because the animation is ready, the spinner is
            // hidden.
            mTargetMountLoading.gameObject.SetActive(false);
        }
    }

    #region 坐骑
    /// <summary>
    /// Mount stat labels filled by SetectMount with base plus instance values.
    /// </summary>
    public UILabel mNowLife;
    public UILabel mNowDC;
    public UILabel mNowAC;
    public UILabel mNowMC;
    public UILabel mNowPower;
    public UISprite mMountTitle;
    public UISprite mMountPhase;
    /// <summary>
    /// Star sprites tinted by SelectStarLevel: white for earned grades, dark grey for the rest.
    /// </summary>
    public List<UISprite> mMountStar = new List<UISprite>();

    public tk2dSprite mMountTK2DSprite;
    public GameObject mMountPanel;
    public GameObject mRolePanel;


    /// <summary>
    /// Current mount frame; drawMount advances it 1, 2, 3 and then wraps to 0.
    /// </summary>
    int mMountFrame = 1;//列表动作帧数
    /// <summary>
    /// Seconds per mount frame.
    /// </summary>
    float mMountGap = 0.12f;//动作帧数速度

    bool mLoadMount = false;  //打开角色面板的时候加载
    bool mReLoadMount = false; //只有第一次打开角色面板或者角色切换时候才会加载

    /// <summary>
    /// Accumulator pair for the mount, used like Sp_time and mTick.
    /// </summary>
    float mMountSp_time;
    float mMountTick;//额外的时间

    /// <summary>
    /// Spinner shown while the mount animation loads; Update rotates it.
    /// </summary>
    public Transform mTargetMountLoading;
    float mLoadingTime;
    /// <summary>
    /// Set by drawMount when it starts a load and cleared when the animation's sprite collection is
    /// available.
    /// </summary>
    bool mMountLoading = false;
    /// <summary>
    /// Resource ID from the mount definition; it names the animation folder and picks the sprite
    /// scale.
    /// </summary>
    int mMountID;
    DisplayAnim mMountAnim;
    /// <summary>
    /// Sprite collection whose "default" sprite stands in for the mount while its animation loads.
    /// </summary>
    tk2dSpriteCollectionData tk2dSpriteDefault;
    #endregion 坐骑

    /// <summary>
    /// Adds the 14 slot buttons to EquipItem in a fixed order; the order matters only for the reset
    /// loop in SetDate.
    /// </summary>
    private void AddEquipButton()
    {
        if (AddButton) return;
        EquipItem.Add(LeftEarring);
        EquipItem.Add(LeftGem);
        EquipItem.Add(LeftGloves);
        EquipItem.Add(RightEarring);
        EquipItem.Add(RightGem);
        EquipItem.Add(RightGloves);
        EquipItem.Add(Medal);
        EquipItem.Add(Necklace);
        EquipItem.Add(Shoes);
        EquipItem.Add(Waistband);
        EquipItem.Add(ClothingIcon);
        EquipItem.Add(WeaponIcon);
        EquipItem.Add(HatIcon);
        EquipItem.Add(WingIcon);
    }

    /// <summary>
    /// Steps the wing animation in fixed mGap increments. It runs only while a wing has been loaded
    /// or the mount panel is shown, and it draws only while the role panel is active.
    /// </summary>
    private void drawWing()
    {
        if (!LoadWing && !mMountPanel.activeSelf)
        {
            return;
        }
        Sp_time += Time.deltaTime;
        // Catch-up loop that advances one frame per elapsed mGap. For example, with Sp_time 0.25
        // and mTick 0 it steps at mTick 0, 0.11 and 0.22, leaves mTick at 0.33, and so advances
        // three frames in one call.
        while (mTick < Sp_time)
        {

            if (mRolePanel.activeSelf)
            {
                // A reload happens once per wing change: it builds the folder "in/in/<icon id>",
                // requests the animation, and sets a sprite scale per icon ID.
                if (ReLoadWing)
                {
                    string mFloder = "in/in/" + WingIconID;
                    ReLoadWing = false;
                    WingAnim = mLoader.LoadAnim(mFloder, false);
                    switch (WingIconID)
                    {
                        case 310001:
                        case 310002:
                            Wing.transform.localScale = new Vector3(140, 140, 1);
                            break;

                        case 310003:
                        case 310004:
                        case 310005:
                        case 310006:
                            Wing.transform.localScale = new Vector3(130, 130, 1);
                            break;

                        default:
                            Wing.transform.localScale = new Vector3(120, 120, 1);
                            break;
                    }
                }
                // LoadAnim may return an object whose collection is not ready yet; until
                // GetGameObject returns a collection, only the time loop advances.
                if (WingAnim != null)
                {
                    tk2dSpriteCollectionData mGameObject = WingAnim.GetGameObject();
                    if (mGameObject != null)
                    {
                        // The sorting layer is set whenever the sprite's current collection
                        // differs from the animation's, so the wing draws on "Layer 1".
                        if (Wing.Collection != (mGameObject))
                        {
                            Wing.GetComponent<Renderer>().sortingLayerName = "Layer 1";
                        }
                        // Frames are named by number, so WingmFrame.ToString() selects sprites "1"
                        // to "4".
                        Wing.SetSprite(mGameObject, WingmFrame.ToString());
                        WingmFrame++;
                        if (WingmFrame > 4)
                        {
                            WingmFrame = 1;
                        }
                    }
                }
            }
            mTick += mGap;
        }
    }

    /// <summary>
    /// Applies an image that has become available for url to the slot whose item uses that url. For
    /// weapon, clothing and hat items (positions -4, -6, -8 and soul -30, -32, -36) the compared
    /// url is the "data/in/&lt;inner id&gt;.png" figure image, not the icon url. Entries whose url
    /// does not match are left untouched.
    /// </summary>
    public void Update_PropertyIcon(string url)
    {
        Texture2D _temp_t2d = new Texture2D(4, 4, Global.TextureFormatMode, false);
        byte[] qtb;
        string _icon = string.Empty;
        string url2 = string.Empty;
        bool mOverrideItemIcon = false;

        for (int i = 0; i < ItemItArr.Count; i++)
        {
            mOverrideItemIcon = false;
            // Looks up the item's description by type ID and turns its icon ID into the file name
            // through ToolsID2String.tran.
            _icon = ToolsID2String.tran(Global.mInterClient.mItemDesp2[ItemItArr[i].mTypeID].mIconID);

            url2 = "data/i/" + _icon + ImageFormat;

            // Positions for items shown on the figure switch their url to the inner image below;
            // the role positions among them also reload their small slot icon here.
            if (ItemItArr[i].mPosition == -4 || ItemItArr[i].mPosition == -6 || ItemItArr[i].mPosition == -8 || ItemItArr[i].mPosition == -30 || ItemItArr[i].mPosition == -32 || ItemItArr[i].mPosition == -36)
            {
                if (ItemItArr[i].mPosition == -4 || ItemItArr[i].mPosition == -6 || ItemItArr[i].mPosition == -8)
                {
                    UITexture item_BuiTexture = new UITexture();
                    switch (ItemItArr[i].mPosition)
                    {
                        case -4:
                            item_BuiTexture = WeaponIcon.gameObject.GetComponent<UITexture>();
                            break;
                        case -6:
                            item_BuiTexture = ClothingIcon.gameObject.GetComponent<UITexture>();
                            break;
                        case -8:
                            item_BuiTexture = HatIcon.gameObject.GetComponent<UITexture>();
                            break;
                    }

                    // LoadData returns null when the data is not available; then the icon keeps
                    // its current texture.
                    qtb = Global.netload.LoadData(url2, 770);
                    if (qtb != null)
                    {
                        _temp_t2d = Global.byte2texture(qtb);
                        if (_temp_t2d != null)
                        {
                            Material m = new Material(Item_Shader);
                            m.mainTexture = _temp_t2d;
                            item_BuiTexture.material = m;
                            item_BuiTexture.gameObject.transform.localScale = Vector3.one;
                            _temp_t2d = null;
                        }
                    }
                }

                // From here on url2 is the figure image, and mOverrideItemIcon marks that the
                // target texture must be resized to the image.
                url2 = "data/in/" + Global.mInterClient.mItemDesp2[ItemItArr[i].mTypeID].mInnerID + ".png";
                mOverrideItemIcon = true;
            }

            // Only an item whose url matches and whose position has a display texture is updated,
            // so an unrelated download changes nothing.
            if (url2 == url && ItemArr.ContainsKey(ItemItArr[i].mPosition))
            {
                qtb = Global.netload.LoadData(url2, 3842);
                if (qtb != null)
                {
                    _temp_t2d = Global.byte2texture(qtb);
                    if (_temp_t2d != null)
                    {
                        // Figure images replace the main texture: the UITexture takes the image's
                        // pixel size, and RoleCWHPos puts the hat, weapon and clothing back at
                        // their fixed spots after the resize.
                        if (mOverrideItemIcon)
                        {
                            ItemArr[ItemItArr[i].mPosition].transform.localScale = Vector3.one;
                            ItemArr[ItemItArr[i].mPosition].width = _temp_t2d.width;
                            ItemArr[ItemItArr[i].mPosition].height = _temp_t2d.height;
                            RoleCWHPos();
                            ItemArr[ItemItArr[i].mPosition].mainTexture = null;
                        }
                        Material m = new Material(Item_Shader);
                        m.mainTexture = _temp_t2d;
                        ItemArr[ItemItArr[i].mPosition].material = m;
                        _temp_t2d = null;
                    }
                }
            }
        }
    }

    #region 属性按钮调用函数

    //得到各个装备的Interitem  然后  draw函数每帧加载url的资料.

    public void SetDate()
    {
        // Without a map or ghost table there is no data to show, and the panel keeps its previous
        // contents.
        if (Global.mInterClient.mMap == null || Global.mInterClient.mMap.mMiniGhosts == null)
            return;

        // Makes sure EquipItem has the slot buttons even if SetDate runs before Start.
        AddEquipButton();

        //判断列表内有无此人
        lock (Global.mInterClient.mMap.mMiniGhosts)
        {
            // A target that is not in the ghost table gets a bare male figure; in the role panel
            // the weapon, hat and clothing objects stay visible, and the rest of the panel is not
            // touched.
            if (!Global.mInterClient.mMap.mMiniGhosts.ContainsKey(TargetID))
            {
                Clothing.BuiTexture.mainTexture = this.Clothing_Man;
                Clothing.transform.localScale = Vector3.one;

                //设置全部未装备

                if (IsRolePanel)
                {
                    Clothing.gameObject.SetActive(true);
                    Weapon.gameObject.SetActive(true);
                    Hat.gameObject.SetActive(true);
                }

                return;
            }

            if (interGhost == null)
                interGhost = new InterGhost();
            //添加属性
            interGhost.mLevel = Global.mInterClient.mMap.mMiniGhosts[TargetID].mLevel;
            // The fields are copied while the lock is held, so later code reads interGhost without
            // locking the shared table.
            interGhost.mRebornLevel = Global.mInterClient.mMap.mMiniGhosts[TargetID].mRebornLevel;
            interGhost.mName = Global.mInterClient.mMap.mMiniGhosts[TargetID].mName;
            interGhost.yuanshenlevel = Global.mInterClient.mMap.mMiniGhosts[TargetID].yuanshenlevel;
            interGhost.mAllce = Global.mInterClient.mMap.mMiniGhosts[TargetID].mAllce;
            interGhost.mGhostJob = Global.mInterClient.mMap.mMiniGhosts[TargetID].mGhostJob;
            interGhost.mInfoMounts = Global.mInterClient.mMap.mMiniGhosts[TargetID].mInfoMounts;
            interGhost.mGhostGender = Global.mInterClient.mMap.mMiniGhosts[TargetID].mGhostGender;
            interGhost.mGemStone = Global.mInterClient.mMap.mMiniGhosts[TargetID].mGemStone;
            interGhost.mUpgradeCount = Global.mInterClient.mMap.mMiniGhosts[TargetID].mUpgradeCount;
            //添加道具
            interGhost.mInfoItems.Clear();
            // Items are re-keyed by their own mPosition, so two items at the same position leave
            // only the last one enumerated.
            foreach (InterItem it in Global.mInterClient.mMap.mMiniGhosts[TargetID].mInfoItems.Values)
            {
                interGhost.mInfoItems[it.mPosition] = it;
            }
        }

        Texture2D _temp_t2d;
        byte[] qtb;
        string _icon = string.Empty;
        string url2 = string.Empty;
        bool mOverrideItemIcon = false;   //武器 盔甲  帽子
        bool mEquipment = false;          //除了武器,盔甲 帽子 是否是武器 盔甲  帽子    true为是
        bool mClothing = false;           //衣服是否装备
        // item_BuiTexture is the texture that will show the current item and mItem the button that
        // carries its effect, upgrade count and item data; each switch case sets both.
        UITexture item_BuiTexture = null;
        bool mHasClothing = false;
        AttributeButton mItem = new AttributeButton();

        //加载列表
        ItemArr.Clear();
        // ItemArr and ItemItArr are cleared together so that Update_PropertyIcon and ShowPanel
        // never see items from the previous target.
        ItemItArr.Clear();
        // Every slot is hidden and emptied first; a slot appears again only if the target has an
        // item for its position.
        for (int i = 0; i < EquipItem.Count; i++)
        {
            EquipItem[i]._UiMsgReceive = _UiMsgReceive;
            EquipItem[i].OpenEffect = false;
            EquipItem[i].ItemEffect.gameObject.SetActive(false);
            EquipItem[i].gameObject.SetActive(false);
            EquipItem[i].buttonPos = 0;
            EquipItem[i].BuiTexture.mainTexture = null;
            EquipItem[i].Clear();
            EquipItem[i].StartLoading = false;
            EquipItem[i].Loading.SetActive(false);
            EquipItem[i].Init();
            EquipItem[i].SetUpgradeCount(0);
            EquipItem[i].SetInterItem(null);
        }

        //复位翅膀
        Wing.gameObject.SetActive(false);
        // The figure parts start hidden; SetDate activates each one again when its item loads.
        Weapon.gameObject.SetActive(false);
        Hat.gameObject.SetActive(false);
        Clothing.transform.localScale = Vector3.one;

        // Level and reborn labels are written only for positive values.
        if (interGhost.mLevel > 0)
            Label_Level.text = interGhost.mLevel.ToString();

        if (interGhost.mRebornLevel > 0)
        {
            Label_Rebornlevel.text = "[" + interGhost.mRebornLevel + "转]";
        }

        // The guild name is always emptied.
        Label_Name.text = interGhost.mName;
        Label_Power.text = interGhost.mAllce.ToString();
        Label_GuildName.text = string.Empty;

        // With no soul level, the soul level sprite falls back to "default" and the label shows
        // "0".
        if (interGhost.yuanshenlevel > 0)
        {
            Label_RoleYuanShen.text = interGhost.yuanshenlevel.ToString();
        }
        else
        {
            Sprite_YuanShenLevel.spriteName = "default";
            Label_RoleYuanShen.text = "0";
        }

        // Job codes 100, 101 and 102 pick the class sprite; any other code leaves the previous
        // sprite.
        switch (interGhost.mGhostJob)
        {
            case 100:
                mJob.spriteName = "zhanshi";
                break;
            case 101:
                mJob.spriteName = "fashi";
                break;
            case 102:
                mJob.spriteName = "daoshi";
                break;
        }

        //加载属性
        loadStat();

        //加载装备
        foreach (InterItem it in interGhost.mInfoItems.Values)
        {
            // Both flags are reset per item, so a position outside the current table skips all
            // loading below.
            mEquipment = false;
            mOverrideItemIcon = false;
            // The role and soul panels read the same item table with different position codes;
            // only the matching set is placed.
            if (IsRolePanel)
            {
                switch (it.mPosition)
                {
                    // The wing enables the wing animation and is recorded in ItemItArr and ItemArr
                    // here, in addition to the common recording after loading.
                    case -62:
                        mEquipment = true;
                        item_BuiTexture = WingIcon.BuiTexture;
                        WingIcon.buttonPos = it.mPosition;
                        LoadWing = true;
                        // A reload is requested only when the icon ID changes; the same wing on a
                        // new target reuses the loaded animation.
                        if (WingIconID != Global.mInterClient.mItemDesp2[it.mTypeID].mIconID)
                        {
                            ReLoadWing = true;
                            WingIconID = Global.mInterClient.mItemDesp2[it.mTypeID].mIconID;
                        }
                        Wing.gameObject.SetActive(true);
                        WingIcon.gameObject.SetActive(true);
                        ItemItArr.Add(it);
                        ItemArr[it.mPosition] = item_BuiTexture;
                        WingButton.buttonPos = it.mPosition;
                        mItem = WingIcon;
                        break;

                    // Weapon, clothing and hat set mOverrideItemIcon so that their figure image
                    // and their slot icon are loaded separately.
                    case -4:
                        mOverrideItemIcon = true;
                        mEquipment = true;
                        item_BuiTexture = Weapon.gameObject.GetComponent<UITexture>();
                        Weapon.buttonPos = it.mPosition;
                        WeaponIcon.buttonPos = it.mPosition;
                        mItem = WeaponIcon;
                        break;

                    // mClothing records that clothing is worn, which stops the gender fallback
                    // texture after the loop.
                    case -6:
                        mClothing = true;
                        mOverrideItemIcon = true;
                        mEquipment = true;
                        item_BuiTexture = Clothing.gameObject.GetComponent<UITexture>();
                        Clothing.buttonPos = it.mPosition;
                        ClothingIcon.buttonPos = it.mPosition;
                        mItem = ClothingIcon;
                        break;

                    case -8:
                        mOverrideItemIcon = true;
                        mEquipment = true;
                        item_BuiTexture = Hat.gameObject.GetComponent<UITexture>();
                        Hat.buttonPos = it.mPosition;
                        HatIcon.buttonPos = it.mPosition;
                        mItem = HatIcon;
                        break;
                    case -10:
                        mEquipment = true;
                        item_BuiTexture = LeftEarring.BuiTexture;
                        LeftEarring.buttonPos = it.mPosition;
                        mItem = LeftEarring;
                        break;

                    case -11:
                        mEquipment = true;
                        item_BuiTexture = RightEarring.BuiTexture;
                        RightEarring.buttonPos = it.mPosition;
                        mItem = RightEarring;
                        break;

                    case -12:
                        mEquipment = true;
                        item_BuiTexture = LeftGloves.BuiTexture;
                        LeftGloves.buttonPos = it.mPosition;
                        mItem = LeftGloves;
                        break;

                    case -13:
                        mEquipment = true;
                        item_BuiTexture = RightGloves.BuiTexture;
                        RightGloves.buttonPos = it.mPosition;
                        mItem = RightGloves;
                        break;

                    case -14:
                        mEquipment = true;
                        item_BuiTexture = Necklace.BuiTexture;
                        Necklace.buttonPos = it.mPosition;
                        mItem = Necklace;
                        break;

                    case -16:
                        mEquipment = true;
                        item_BuiTexture = Medal.BuiTexture;
                        Medal.buttonPos = it.mPosition;
                        mItem = Medal;
                        break;

                    case -18:
                        mEquipment = true;
                        item_BuiTexture = Waistband.BuiTexture;
                        Waistband.buttonPos = it.mPosition;
                        mItem = Waistband;
                        break;

                    case -20:
                        mEquipment = true;
                        item_BuiTexture = Shoes.BuiTexture;
                        Shoes.buttonPos = it.mPosition;
                        mItem = Shoes;
                        break;

                    case -24:
                        mEquipment = true;
                        item_BuiTexture = LeftGem.BuiTexture;
                        LeftGem.buttonPos = it.mPosition;
                        mItem = LeftGem;
                        break;

                    case -22:
                        mEquipment = true;
                        item_BuiTexture = RightGem.BuiTexture;
                        RightGem.buttonPos = it.mPosition;
                        mItem = RightGem;
                        break;
                }
            }
            else
            {
                // In the soul panel all enhancement labels are emptied, once for every item.
                Label_Wing.text = string.Empty;
                Label_Weapon.text = string.Empty;
                Label_Clothing.text = string.Empty;
                Label_Hat.text = string.Empty;
                Label_LeftEarring.text = string.Empty;
                Label_RightEarring.text = string.Empty;
                Label_LeftGloves.text = string.Empty;
                Label_RightGloves.text = string.Empty;
                Label_Necklace.text = string.Empty;
                Label_Medal.text = string.Empty;
                Label_Waistband.text = string.Empty;
                Label_Shoes.text = string.Empty;
                Label_RightGem.text = string.Empty;

                // Soul positions map onto the same buttons and figure textures as the role
                // positions; there are no wing or medal cases here.
                switch (it.mPosition)
                {
                    case -30:
                        mEquipment = true;
                        item_BuiTexture = Weapon.gameObject.GetComponent<UITexture>();
                        Weapon.buttonPos = it.mPosition;
                        WeaponIcon.buttonPos = it.mPosition;
                        mItem = WeaponIcon;
                        break;

                    case -32:
                        mEquipment = true;
                        item_BuiTexture = Clothing.gameObject.GetComponent<UITexture>();
                        Clothing.buttonPos = it.mPosition;
                        ClothingIcon.buttonPos = it.mPosition;
                        mItem = ClothingIcon;
                        break;

                    case -36:
                        mEquipment = true;
                        item_BuiTexture = Hat.gameObject.GetComponent<UITexture>();
                        Hat.buttonPos = it.mPosition;
                        HatIcon.buttonPos = it.mPosition;
                        mItem = HatIcon;
                        break;

                    case -40:
                        mEquipment = true;
                        item_BuiTexture = LeftEarring.BuiTexture;
                        LeftEarring.buttonPos = it.mPosition;
                        mItem = LeftEarring;
                        break;

                    case -41:
                        mEquipment = true;
                        item_BuiTexture = RightEarring.BuiTexture;
                        RightEarring.buttonPos = it.mPosition;
                        mItem = RightEarring;
                        break;

                    case -38:
                        mEquipment = true;
                        item_BuiTexture = LeftGloves.BuiTexture;
                        LeftGloves.buttonPos = it.mPosition;
                        mItem = LeftGloves;
                        break;

                    case -39:
                        mEquipment = true;
                        item_BuiTexture = RightGloves.BuiTexture;
                        RightGloves.buttonPos = it.mPosition;
                        mItem = RightGloves;
                        break;

                    case -48:
                        mEquipment = true;
                        item_BuiTexture = Necklace.BuiTexture;
                        Necklace.buttonPos = it.mPosition;
                        mItem = Necklace;
                        break;

                    case -42:
                        mEquipment = true;
                        item_BuiTexture = Waistband.BuiTexture;
                        Waistband.buttonPos = it.mPosition;
                        mItem = Waistband;
                        break;

                    case -44:
                        mEquipment = true;
                        item_BuiTexture = Shoes.BuiTexture;
                        Shoes.buttonPos = it.mPosition;
                        mItem = Shoes;
                        break;

                    case -46:
                        mEquipment = true;
                        item_BuiTexture = LeftGem.BuiTexture;
                        LeftGem.buttonPos = it.mPosition;
                        mItem = LeftGem;
                        break;
                }
            }

            // Common path for any item placed by a switch case above: effect, upgrade count, item
            // data, images, then recording in ItemItArr and ItemArr.
            if (mEquipment)
            {
                //图片
                lock (Global.mInterClient.mItemDesp2)
                {
                    // Icon url built as "data/i/<converted icon id>.png", while the description
                    // table is locked.
                    _icon = ToolsID2String.tran(Global.mInterClient.mItemDesp2[it.mTypeID].mIconID);

                    url2 = "data/i/" + _icon + ImageFormat;

                    //装备光效
                    mItem.OpenEffect = true;
                    mItem.StartLoading = true;
                    // UnityEngine.Random.Range with int bounds excludes the maximum, so the effect
                    // ID is 0 to 3.
                    mItem.mEffectID = Random.Range(0, 4);
                    // Qualities 1 to 5 pick an effect color only when the matching DisplayMap flag
                    // is on, otherwise an empty color. Any other quality turns the effect off.
                    switch (Global.mInterClient.mItemDesp2[it.mTypeID].mQuality)
                    {
                        case 1:
                            if (DisplayMap.mBlueEffectFlag)
                            {
                                mItem.EffectColor = "Blue";
                            }
                            else
                            {
                                mItem.EffectColor = string.Empty;
                            }
                            break;
                        case 2:
                            if (DisplayMap.mPurpleEffectFlag)
                            {
                                mItem.EffectColor = "Purple";
                            }
                            else
                            {
                                mItem.EffectColor = string.Empty;
                            }
                            break;
                        case 3:
                            if (DisplayMap.mGoldenEffectFlag)
                            {
                                mItem.EffectColor = "Yellow";
                            }
                            else
                            {
                                mItem.EffectColor = string.Empty;
                            }
                            break;
                        case 4:
                            if (DisplayMap.mOrangeEffectFlag)
                            {
                                mItem.EffectColor = "Orange";
                            }
                            else
                            {
                                mItem.EffectColor = string.Empty;
                            }
                            break;
                        case 5:
                            if (DisplayMap.mRedEffectFlag)
                            {
                                mItem.EffectColor = "Red";
                            }
                            else
                            {
                                mItem.EffectColor = string.Empty;
                            }
                            break;
                        default:
                            mItem.OpenEffect = false;
                            break;
                    }
                }
                // Upgrade count and item data are set before the images, so the button holds the
                // item even if no image is loaded yet.
                mItem.SetUpgradeCount(it.mUpgradeCount);//设置强化等级
                mItem.SetInterItem(it);//设置物品信息

                //重新设置不同类型的文字
                if (mOverrideItemIcon)
                {
                    // Picks the small slot icon for weapon, clothing or hat, which gets the
                    // "data/i" icon image before url2 switches to the figure image.
                    UITexture IconBtn = new UITexture();
                    switch (it.mPosition)
                    {
                        case -4:
                            IconBtn = WeaponIcon.BuiTexture;
                            break;
                        case -6:
                            IconBtn = ClothingIcon.BuiTexture;
                            break;
                        case -8:
                            IconBtn = HatIcon.BuiTexture;
                            break;
                    }

                    // If the icon is not available yet, the icon still becomes active and url2
                    // still switches.
                    qtb = Global.netload.LoadData(url2, 770);
                    if (qtb != null)
                    {
                        _temp_t2d = Global.byte2texture(qtb);
                        if (_temp_t2d != null)
                        {
                            Material m = new Material(Item_Shader);
                            m.mainTexture = _temp_t2d;
                            IconBtn.material = m;
                            IconBtn.gameObject.transform.localScale = Vector3.one;
                            _temp_t2d = null;
                        }
                    }
                    IconBtn.gameObject.SetActive(true);
                    // The figure image path; Update_PropertyIcon compares incoming urls against
                    // this same path.
                    url2 = "data/in/" + Global.mInterClient.mItemDesp2[it.mTypeID].mInnerID + ".png";
                }
                // When LoadData returns null, nothing is drawn now; the item is still recorded
                // below, so Update_PropertyIcon can draw it once a call arrives with this url.
                qtb = Global.netload.LoadData(url2, 3842);
                if (qtb != null)
                {
                    _temp_t2d = Global.byte2texture(qtb);
                    if (_temp_t2d != null)
                    {
                        // Figure textures take the image's own pixel size and drop their previous
                        // main texture; slot icons keep their size and only reset their scale.
                        if (mOverrideItemIcon)
                        {
                            item_BuiTexture.mainTexture = null;
                            item_BuiTexture.transform.localScale = Vector3.one;
                            item_BuiTexture.width = _temp_t2d.width;
                            item_BuiTexture.height = _temp_t2d.height;
                        }
                        else
                        {
                            item_BuiTexture.transform.localScale = Vector3.one;
                        }
                        Material m = new Material(Item_Shader);
                        m.mainTexture = _temp_t2d;
                        item_BuiTexture.material = m;
                        _temp_t2d = null;
                    }

                }

                // The slot object is shown even without an image, so an empty frame appears until
                // Update_PropertyIcon fills it.
                item_BuiTexture.gameObject.SetActive(true);
                ItemItArr.Add(it);
                // Indexer assignment, so a repeated position overwrites the earlier texture
                // instead of throwing.
                ItemArr[it.mPosition] = item_BuiTexture;
            }
        }

        // With no clothing worn, gender 201 gets the female body and 200 the male body; other
        // codes keep the current texture. mClothing is set only by role position -6, so the soul
        // panel always takes this path.
        if (!mClothing)
        {
            if (interGhost.mGhostGender == 201)
            {
                Clothing.BuiTexture.mainTexture = this.Clothing_Woman;
            }
            else if (interGhost.mGhostGender == 200)
            {
                Clothing.BuiTexture.mainTexture = this.Clothing_Man;
            }
        }
        #region 调整角色位置
        //结束后,调整角色位置
        RoleCWHPos();

        //加载装备强化等级
        if (IsRolePanel)
            Intensify();

        #endregion

        // The mount tab is offered only from level 42 and only when mount info is present;
        // otherwise the button is hidden and mount data is not reloaded.
        if (interGhost.mLevel >= 42 && interGhost.mInfoMounts != null)
        {
            mMountButton.SetActive(true);
            SetectMount();
        }
        else
        {
            mMountButton.SetActive(false);

        }
    }
    #endregion

    #region 宠物信息
    /// <summary>
    /// 加载宠物
    /// </summary>
    private void SetectMount()
    {
        // Combines the mount's definition with the instance values and fills the mount labels,
        // phase, stars and title. It also requests a new animation load through mLoadMount and
        // mReLoadMount.
        InterMount interMount = interGhost.mInfoMounts;
        InterMountDef interMountDef;
        lock (Global.mInterClient.mMountDesp)
        {
            // A mount type without a definition ends here, and the labels and animation from the
            // earlier target stay.
            if (Global.mInterClient.mMountDesp.ContainsKey(interMount.mTypeId))
            {
                interMountDef = Global.mInterClient.mMountDesp[interMount.mTypeId];
            }
            else
            {
                return;
            }
        }
        // Setting both flags makes drawMount reload the animation for mMountID on its next step.
        mLoadMount = true;
        mReLoadMount = true;

        mMountID = interMountDef.mResource_id;
        // Each shown value is definition plus instance; for example a base hp of 100 with an
        // instance bonus of 20 shows "120".
        mNowLife.text = (interMountDef.mAdd_hp + interMount.mAdd_hp).ToString();
        // mNowDC shows the mAdd_ac to mAdd_acmax range.
        mNowDC.text = (interMountDef.mAdd_ac + interMount.mAdd_ac) + " - " + (interMountDef.mAdd_acmax + interMount.mAdd_acmax);

        // mNowAC shows the job's own range: dc for job 100, mc for 101, sc for 102; other job
        // codes leave the label as it was.
        switch (interGhost.mGhostJob)
        {
            case 100:
                mNowAC.text = (interMountDef.mAdd_dc + interMount.mAdd_dc) + " - " + (interMountDef.mAdd_dcmax + interMount.mAdd_dcmax);
                break;
            case 101:
                mNowAC.text = (interMountDef.mAdd_mc + interMount.mAdd_mc) + " - " + (interMountDef.mAdd_mcmax + interMount.mAdd_mcmax);
                break;
            case 102:
                mNowAC.text = (interMountDef.mAdd_sc + interMount.mAdd_sc) + " - " + (interMountDef.mAdd_sc_max + interMount.mAdd_sc_max);
                break;
        }

        // mNowMC shows the mAdd_mac to mAdd_macmax range, and mNowPower the summed combat value.
        mNowMC.text = (interMountDef.mAdd_mac + interMount.mAdd_mac) + " - " + (interMountDef.mAdd_macmax + interMount.mAdd_macmax);
        mNowPower.text = (interMountDef.mAdd_comat_effectiveness + interMount.mAdd_comat_effectiveness).ToString();

        //设置宠物阶段
        SelectMountPhase(interMountDef);
        //设置宠物星级
        SelectStarLevel(interMountDef);
        //设置宠物名字
        SelectMountTitle(interMountDef);
    }

    /// <summary>
    /// 设置宠物阶段
    /// </summary>
    /// <param name="interMountDef"></param>
    void SelectMountPhase(InterMountDef interMountDef)
    {
        // Resource IDs 0 to 6 each pick a phase sprite; other IDs keep the previous sprite.
        switch (interMountDef.mResource_id)
        {
            case 0:
                mMountPhase.spriteName = "yi";
                break;

            case 1:
                mMountPhase.spriteName = "er";
                break;

            case 2:
                mMountPhase.spriteName = "san";
                break;

            case 3:
                mMountPhase.spriteName = "si";
                break;

            case 4:
                mMountPhase.spriteName = "wu";
                break;

            case 5:
                mMountPhase.spriteName = "liu";
                break;

            case 6:
                mMountPhase.spriteName = "qi";
                break;
        }
        // Resizes the sprite to its source pixel size after the sprite change.
        mMountPhase.MakePixelPerfect();
    }

    /// <summary>
    /// 设置星级
    /// </summary>
    /// <param name="interMountDef"></param>
    void SelectStarLevel(InterMountDef interMountDef)
    {
        // Counts down one grade per star. With grade 3 and five stars, stars 0 to 2 are white and
        // 3 to 4 grey; a grade of 0 or less greys all of them.
        int mGrade = interMountDef.mGrade;
        for (int i = 0; i < mMountStar.Count; i++)
        {
            if (mGrade > 0)
            {
                mMountStar[i].color = Color.white;
            }
            else
            {
                mMountStar[i].color = new Color(45 / 255f, 45 / 255f, 45 / 255f, 1);
            }
            mGrade--;
        }
    }
    /// <summary>
    /// 设置宠物名字
    /// </summary>
    /// <param name="interMountDef"></param>
    void SelectMountTitle(InterMountDef interMountDef)
    {
        // Same resource ID mapping as SelectMountPhase, choosing a title sprite.
        switch (interMountDef.mResource_id)
        {
            case 0:
                mMountTitle.spriteName = "yingju";

                break;

            case 1:
                mMountTitle.spriteName = "xuebao";

                break;

            case 2:
                mMountTitle.spriteName = "zhanxiang";

                break;

            case 3:
                mMountTitle.spriteName = "leihu";

                break;

            case 4:
                mMountTitle.spriteName = "shixi";

                break;

            case 5:
                mMountTitle.spriteName = "qiling";

                break;

            case 6:
                mMountTitle.spriteName = "shuanglong";

                break;
        }
        // The pixel-perfect size is then scaled up by 1.1 in x and y.
        mMountTitle.MakePixelPerfect();
        mMountTitle.transform.localScale = new Vector3(1.1f, 1.1f, 1f);
    }

    /// <summary>
    /// 宠物动态
    /// </summary>
    private void drawMount()
    {
        // Mount drawing needs both a requested mount and the placeholder collection from Start; it
        // does not check which panel is showing.
        if (!mLoadMount || tk2dSpriteDefault == null)
        {
            return;
        }
        // Same catch-up timing as drawWing, with mMountGap of 0.12 s per step.
        mMountSp_time += Time.deltaTime;
        while (mMountTick < mMountSp_time)
        {
            // On reload, the placeholder sprite is shown and mMountLoading starts the spinner in
            // Update. Then the animation is requested from "mount/mount/<id>" and a scale is set
            // per resource ID, with 100 for unlisted IDs.
            if (mReLoadMount)
            {
                mMountTK2DSprite.SetSprite(tk2dSpriteDefault, "default");
                mMountLoading = true;
                mMountAnim = null;
                string mFloder = "mount/mount/" + mMountID.ToString();
                mReLoadMount = false;
                mMountAnim = mLoader.LoadAnim(mFloder, false);
                switch (mMountID)
                {
                    case 0:
                    case 1:
                    case 3:
                    case 6:
                        mMountTK2DSprite.transform.localScale = new Vector3(100, 100, 1);
                        break;

                    case 2:
                        mMountTK2DSprite.transform.localScale = new Vector3(80, 80, 1);
                        break;

                    case 4:
                        mMountTK2DSprite.transform.localScale = new Vector3(90, 90, 1);
                        break;
                    case 5:
                        mMountTK2DSprite.transform.localScale = new Vector3(95, 95, 1);
                        break;

                    default:
                        mMountTK2DSprite.transform.localScale = new Vector3(100, 100, 1);
                        break;
                }
            }

            // Until the loader supplies the collection, the placeholder stays and the spinner
            // keeps turning.
            if (mMountAnim != null)
            {
                tk2dSpriteCollectionData mGameObject = mMountAnim.GetGameObject();
                if (mGameObject != null)
                {
                    // The first available frame ends the loading state, which makes Update hide
                    // the spinner.
                    mMountLoading = false;
                    mMountTK2DSprite.SetSprite(mGameObject, mMountFrame.ToString());

                    // Per-frame offsets come from the animation's mVDD data for the current frame.
                    int px = mMountAnim.mVDD.getPX(mMountFrame);
                    int py = mMountAnim.mVDD.getPy(mMountFrame);

                    // 24 - (24 - px) equals px, so the sprite sits at (100 + px, -130 + py); for
                    // example px 5 and py -3 give (105, -133).
                    int tx = 24 - (24 - px);
                    int ty = 16 - (16 - py);
                    mMountTK2DSprite.gameObject.transform.localPosition = new Vector3(100 + tx, -130 + ty, -2f / 1000);
                    // Frames run 1, 2, 3, then wrap to 0, so after the first pass the cycle is 0
                    // to 3.
                    mMountFrame++;
                    if (mMountFrame > 3)
                    {
                        mMountFrame = 0;
                    }
                }
            }

            mMountTick += mMountGap;
        }
    }

    #endregion

    #region 装备强化
    /// <summary>
    /// 加载装备强化
    /// </summary>
    public void Intensify()
    {
        // Reads the target's enhancement records from mTargetEquipWindow, keyed by the target ID
        // cast to int; a target with no record leaves the labels unchanged.
        lock (Global.mInterClient.mTargetEquipWindow)
        {
            if (!Global.mInterClient.mTargetEquipWindow.ContainsKey((int)TargetID))
            {
                return;
            }

            // The window map is rebuilt fresh on every call, keyed by each record's mPosition;
            // Dictionary.Add expects each position to appear once.
            interEquipWindow = null;
            if (interEquipWindow == null)
            {
                interEquipWindow = new Dictionary<int, InterEquipWindow>();
                foreach (var values in Global.mInterClient.mTargetEquipWindow[(int)TargetID].Values)
                {
                    InterEquipWindow mequipWindow = (InterEquipWindow)values;
                    interEquipWindow.Add(mequipWindow.mPosition, mequipWindow);
                }
            }

            // IntensifyData is replaced with an empty map and refilled with item slot position to
            // enhancement level.
            IntensifyData.Clear();
            IntensifyData = null;
            IntensifyData = new Dictionary<int, int>();

            foreach (InterEquipWindow it in interEquipWindow.Values)
            {
                // Window positions 1xx, 2xx and 3xx sharing the last two digits map to one item
                // slot; for example 100, 200 and 300 all map to weapon slot -4. Add expects only
                // one of each trio, and codes not listed are skipped.
                switch (it.mPosition)
                {
                    case 100:
                    case 200:
                    case 300:
                        IntensifyData.Add(-4, it.mLevel);
                        // A label is written only when its slot button is active, so slots without
                        // an item show no level.
                        if (WeaponIcon.gameObject.activeSelf)
                        {
                            Label_Weapon.text = "+" + it.mLevel;
                        }
                        break;

                    case 101:
                    case 201:
                    case 301:
                        IntensifyData.Add(-14, it.mLevel);
                        if (Necklace.gameObject.activeSelf)
                        {
                            Label_Necklace.text = "+" + it.mLevel;
                        }
                        break;

                    case 102:
                    case 202:
                    case 302:
                        IntensifyData.Add(-6, it.mLevel);
                        if (ClothingIcon.gameObject.activeSelf)
                        {
                            Label_Clothing.text = "+" + it.mLevel;
                        }
                        break;

                    case 103:
                    case 203:
                    case 303:
                        IntensifyData.Add(-10, it.mLevel);
                        if (LeftEarring.gameObject.activeSelf)
                        {
                            Label_LeftEarring.text = "+" + it.mLevel;
                        }
                        break;

                    case 104:
                    case 204:
                    case 304:
                        IntensifyData.Add(-11, it.mLevel);
                        if (RightEarring.gameObject.activeSelf)
                        {
                            Label_RightEarring.text = "+" + it.mLevel;
                        }
                        break;

                    case 105:
                    case 205:
                    case 305:
                        IntensifyData.Add(-12, it.mLevel);
                        if (LeftGloves.gameObject.activeSelf)
                        {
                            Label_LeftGloves.text = "+" + it.mLevel;
                        }
                        break;

                    case 106:
                    case 206:
                    case 306:
                        IntensifyData.Add(-13, it.mLevel);
                        if (RightGloves.gameObject.activeSelf)
                        {
                            Label_RightGloves.text = "+" + it.mLevel;
                        }
                        break;

                    case 107:
                    case 207:
                    case 307:
                        IntensifyData.Add(-16, it.mLevel);
                        if (Medal.gameObject.activeSelf)
                        {
                            Label_Medal.text = "+" + it.mLevel;
                        }
                        break;

                    case 108:
                    case 208:
                    case 308:
                        IntensifyData.Add(-18, it.mLevel);
                        if (Waistband.gameObject.activeSelf)
                        {
                            Label_Waistband.text = "+" + it.mLevel;
                        }
                        break;

                    case 109:
                    case 209:
                    case 309:
                        IntensifyData.Add(-20, it.mLevel);
                        if (Shoes.gameObject.activeSelf)
                        {
                            Label_Shoes.text = "+" + it.mLevel;
                        }
                        break;

                    case 110:
                    case 210:
                    case 310:
                        IntensifyData.Add(-22, it.mLevel);
                        if (RightGem.gameObject.activeSelf)
                        {
                            Label_RightGem.text = "+" + it.mLevel;
                        }
                        break;

                    case 112:
                    case 212:
                    case 312:
                        IntensifyData.Add(-8, it.mLevel);
                        if (HatIcon.gameObject.activeSelf)
                        {
                            Label_Hat.text = "+" + it.mLevel;
                        }
                        break;
                }
            }
        }
    }
    #endregion

    #region 查看装备信息
    /// <summary>
    /// Opens the item tip for the first recorded item at position key; if no item is there, nothing
    /// happens.
    /// </summary>
    private void ShowPanel(int key)
    {
        for (int i = 0; i < ItemItArr.Count; i++)
        {
            if (ItemItArr[i].mPosition == key)
            {
                // The item is passed with the target's ID, so the tip shows it as the target's
                // item.
                itemTipPanel.Init(ItemItArr[i], 0, string.Empty, true, true, (int)TargetID);
                // The tip panel takes the world x and y of the slot's texture and a fixed z of
                // -0.6.
                itemTipPanel.transform.position = new Vector3(ItemArr[ItemItArr[i].mPosition].gameObject.transform.position.x, ItemArr[ItemItArr[i].mPosition].gameObject.transform.position.y, -0.6f);
                mItemTip.parent = ItemArr[ItemItArr[i].mPosition].gameObject.transform.parent;
                // Weapon, clothing and hat items are drawn on the figure, so the marker goes to
                // their small slot icon instead; other items use their own texture's position.
                switch (ItemItArr[i].mPosition)
                {
                    case -4:
                        mItemTip.localPosition = WeaponIcon.BuiTexture.gameObject.transform.localPosition;
                        break;

                    case -6:
                        mItemTip.localPosition = ClothingIcon.BuiTexture.gameObject.transform.localPosition;
                        break;

                    case -8:
                        mItemTip.localPosition = HatIcon.BuiTexture.gameObject.transform.localPosition;
                        break;

                    default:

                        mItemTip.localPosition = ItemArr[ItemItArr[i].mPosition].gameObject.transform.localPosition;
                        break;
                }
                itemTipPanel.mTargetTip = mItemTip.gameObject;
                mItemTip.gameObject.SetActive(true);
                return;
            }
        }
    }
    #endregion

    #region 属性帮派状态
    /// <summary>
    /// 加载属性
    /// </summary>
    private void loadStat()
    {
        // A target that has left the ghost table keeps its old badges; the table is locked again
        // below to read the entry.
        lock (Global.mInterClient.mMap.mMiniGhosts)
        {
            if (!Global.mInterClient.mMap.mMiniGhosts.ContainsKey(TargetID))
            {
                return;
            }
        }
        //清除状态按钮
        for (int i = statArr.Count - 1; i >= 0; i--)
        {
            // Old badges are destroyed in reverse before the list is cleared, so each reload
            // starts from an empty row.
            Destroy(statArr[i].gameObject);
        }
        statArr.Clear();

        InterGhost minighost;
        lock (Global.mInterClient.mMap.mMiniGhosts)
        {
            minighost = Global.mInterClient.mMap.mMiniGhosts[TargetID];
        }
        // Badge IDs passed to CreateStat are the cases Stat_Click switches on to choose the tip
        // text.
        if (minighost.yuanshenlevel > 0)
        {
            CreateStat("yuanshenb", 1);
        }
        if (minighost.mVip > 0)
        {
            CreateStat("huangguan", 2);
        }
        if (minighost.mGuildTitle == 1000)
        {
            CreateStat("maozi", 3);
        }
        // Money tiers do not overlap: 100000 to 999999 gives badge 4, 1000000 to 9999999 gives 5,
        // and 10000000 or more gives 6.
        if (minighost.mGameMoney >= 100000 && minighost.mGameMoney < 1000000)
        {
            CreateStat("yuanbao3", 4);
        }
        else if (minighost.mGameMoney >= 1000000 && minighost.mGameMoney < 10000000)
        {
            CreateStat("yuanbao2", 5);
        }
        else if (minighost.mGameMoney >= 10000000)
        {
            CreateStat("yuanbao1", 6);
        }
        // Gem stone values 5 to 9 give badges 7, 8, 9, 18 and 19; any other value gives none.
        switch (minighost.mGemStone)
        {
            case 5:
                CreateStat("5", 7);
                break;
            case 6:
                CreateStat("6", 8);//六合凤翼
                break;
            case 7:
                CreateStat("7", 9); //七曜龙焰
                break;
            case 8:
                CreateStat("bamianweifeng", 18); //八面威风
                break;
            case 9:
                CreateStat("jiutianlanyue", 19); //九天揽月
                break; 
        }

        // A ring at position -10 whose type ID is listed gets a badge whose ID is the type ID
        // itself, so Stat_Click can match it directly.
        InterItem mRingLeft = null;
        if (minighost.mInfoItems.ContainsKey(-10))
        {
            mRingLeft = minighost.mInfoItems[-10];
            switch(mRingLeft.mTypeID)
            {
                case 50103://麻痹神戒
                case 50104:
                case 50105: //复活神戒
                case 50107:
                case 50108:
                case 50109:
                case 50110:
                case 50111: //暴击神戒
                    CreateStat(mRingLeft.mTypeID.ToString(), mRingLeft.mTypeID);
                    break;
            }
        }
        if (minighost.mInfoItems.ContainsKey(-11))
        {
            // The ring at -11 is checked only when its type differs from the one at -10, so two
            // identical rings give one badge.
            if (mRingLeft == null || mRingLeft.mTypeID != minighost.mInfoItems[-11].mTypeID)
            {
                mRingLeft = minighost.mInfoItems[-11];
                switch (mRingLeft.mTypeID)
                {
                    case 50103://麻痹神戒
                    case 50104:
                    case 50105: //复活神戒
                    case 50107:
                    case 50108:
                    case 50109:
                    case 50110:
                    case 50111: //暴击神戒
                        CreateStat(mRingLeft.mTypeID.ToString(), mRingLeft.mTypeID);
                        break;
                }
            }
        }
        // The count is kept in mUpgradeCount so that Stat_Click can show it for badge 10.
        if (minighost.mUpgradeCount >= 5)
        {
            mUpgradeCount = minighost.mUpgradeCount;
            CreateStat("8", 10);
        }
        // The first seven badges form a row at y -182.5, spaced 70.75 apart from x -218.86; for
        // example index 3 lands at x -6.61 and index 6 at 205.64.
        float TargetX = -218.86f;
        float TargetY = 70.75f;

        for (int i = 0; i < statArr.Count; i++)
        {
            statArr[i].transform.localPosition = new Vector3(TargetX + i * TargetY, -182.5f, -2);
            if (i == 6)
                break;
        }
        // Badges 7 and 8 go to a second row at the left and right; any further badges keep the
        // prefab's local position.
        if (statArr.Count > 7)
        {
            statArr[7].transform.localPosition = new Vector3(-219f, -116f, 0f);
            if (statArr.Count > 8)
            {
                statArr[8].transform.localPosition = new Vector3(205f, -116f, 0f);
            }
        }
    }

    /// <summary>
    /// Returns the local main character's gem stone value, not the target's, or 0 when no main
    /// character is set.
    /// </summary>
    public int CheckStarLevel()
    {
        if (Global.mInterClient.mMainCharacter == null)
        {
            return 0;
        }

        return Global.mInterClient.mMainCharacter.mGemStone;

    }
    /// <summary>
    /// Derives a star value from an item's four stone IDs. All four must be 130000 or more, and the
    /// lowest last digit then sets the value: 4 gives 5, 5 gives 6, 6 or more gives 7. For example
    /// stones ending in 5, 6, 7 and 5 give 6 with isStarLevel true; anything else gives 0 and
    /// false.
    /// </summary>
    public int CheckGemInEquip(InterItem it, out bool isStarLevel)
    {
        int gem1 = it.mStone1;
        int gem2 = it.mStone2;
        int gem3 = it.mStone3;
        int gem4 = it.mStone4;

        int value = 0;  //需要显示的属性台词数值
        isStarLevel = false;

        if (gem1 >= 130000 && gem2 >= 130000 && gem3 >= 130000 && gem4 >= 130000)
        {
            if (GetLastInt(gem1) >= 4 && GetLastInt(gem2) >= 4 && GetLastInt(gem3) >= 4 && GetLastInt(gem4) >= 4) //如果等于五
            {
                value = 5;
                isStarLevel = true;
                if (GetLastInt(gem1) >= 5 && GetLastInt(gem2) >= 5 && GetLastInt(gem3) >= 5 && GetLastInt(gem4) >= 5) //如果等于六
                {
                    value = 6;
                    if (GetLastInt(gem1) >= 6 && GetLastInt(gem2) >= 6 && GetLastInt(gem3) >= 6 && GetLastInt(gem4) >= 6) //如果等于七
                    {
                        value = 7;
                    }
                }
            }
        }

        return value;
    }

    /// <summary>
    /// Returns the last decimal digit of num; for a negative number the minus sign is not on the
    /// last character, so -37 gives 7.
    /// </summary>
    public int GetLastInt(int num)
    {
        string str = num.ToString();
        str = str.Substring(str.Length - 1);
        int x_data = 0;
        // The last character is always a digit, so TryParse always succeeds here.
        int.TryParse(str, out x_data);
        return x_data;
    }

    /// <summary>
    /// Creates one badge from the Resources prefab under StatPanel. The badge is given this object
    /// as its target, the sprite name and the ID, and it is appended to statArr, whose order
    /// decides its place in loadStat's layout.
    /// </summary>
    private void CreateStat(string str, int id)
    {
        // Resources.Load reads the prefab from the Resources path, and Instantiate creates a
        // separate copy of it.
        GameObject obj = (GameObject)(Instantiate(Resources.Load("OtherPlayerStatus/Prefab/PropertyStatItem")));
        obj.transform.parent = StatPanel.transform;
        obj.transform.localScale = new Vector3(43.2f, 43.2f, 1);
        AttributeStatItem mitem = obj.GetComponent<AttributeStatItem>();
        mitem._Target = this.gameObject;
        mitem.ItemBg.spriteName = str;
        mitem.ButtonId = id;
        statArr.Add(mitem);
    }

    /// <summary>
    /// Writes the tip text for a badge ID, moves the tip beside that badge and opens it. An ID with
    /// no case keeps the previous text but still opens the tip.
    /// </summary>
    public void Stat_Click(int id)
    {
        switch (id)
        {
            case 1:
                // The soul level is read live from the ghost table; if the target is gone, the
                // text stays as it was.
                lock (Global.mInterClient.mMap.mMiniGhosts)
                {
                    if (Global.mInterClient.mMap.mMiniGhosts.ContainsKey(TargetID))
                    {
                        InterGhost minighost = Global.mInterClient.mMap.mMiniGhosts[TargetID];
                        StatLabel.text = "[f29e0c]元神" + minighost.yuanshenlevel + "级[-]";
                    }
                }
                break;

            case 2:
                StatLabel.text = "[f29e0c]月卡会员[-]";
                break;
            case 3:
                StatLabel.text = "[f29e0c]行会老大[-]";
                break;
            case 4:
                StatLabel.text = "[f29e0c]大富翁[-]";
                break;
            case 5:
                StatLabel.text = "[f29e0c]大财神[-]";
                break;
            case 6:
                StatLabel.text = "[f29e0c]富甲天下[-]";
                break;
            case 7:
                StatLabel.text = "[f29e0c]五芒星耀[-]";
                break;
            case 8:
                StatLabel.text = "[f29e0c]六合凤翼[-]";
                break;
            case 9:
                StatLabel.text = "[f29e0c]七曜龙焰[-]";
                break;     
            case 18:
                StatLabel.text = "[f29e0c]八面威风[-]";
                break;
            case 19:
                StatLabel.text = "[f29e0c]九天揽月[-]";
                break; 
            case 10:
                StatLabel.text = "[f29e0e]全身强化" + mUpgradeCount + "级[-]";
                break;
            case 50103:
                StatLabel.text = "[f29e0c]麻痹神戒[-]";
                break;
            case 50104:
                StatLabel.text = "[f29e0c]护身神戒[-]";
                break;
            case 50105:
                StatLabel.text = "[f29e0c]复活神戒[-]";
                break;
            case 50107:
                StatLabel.text = "[f29e0c]反击神戒[-]";
                break;
            case 50108:
                StatLabel.text = "[f29e0c]隐身神戒[-]";
                break;
            case 50109:
                StatLabel.text = "[f29e0c]嗜血神戒[-]";
                break;
            case 50110:
                StatLabel.text = "[f29e0c]幸运神戒[-]";
                break;
            case 50111:
                StatLabel.text = "[f29e0c]暴击神戒[-]";
                break;
        }
        // The tip goes 90 units right of the badge with this ID, at y -200; if IDs repeat, the
        // last match wins.
        for (int i = 0; i < statArr.Count; i++)
        {
            if (statArr[i].ButtonId == id)
            {
                StatExPanel.transform.localPosition = new Vector3(statArr[i].transform.localPosition.x + 90, -200, -1);
            }
        }
        // Disarming first means Update ignores the release that opened the tip and closes it on
        // the next release.
        ShowPanelOver2 = false;
        StatExPanel.SetActive(true);
        StatExBG.Init();

    }
    #endregion

    #region 三大按钮面板
    /// <summary>
    /// Switches to the character tab: IsRolePanel must become true before SetDate so the role
    /// position table is used, and the slot containers return to their role layout.
    /// </summary>
    public void ShowRolePanel()
    {
        RoleButton.spriteName = "biapqian_a";
        SoulButton.spriteName = "biapqian_b";
        MountButton.spriteName = "biapqian_b";
        RoleButton.height = 50;
        SoulButton.height = MountButton.height = 39;
        IsRolePanel = true;
        //三大按钮

        Sprite_YuanShenLevel.gameObject.SetActive(false);
        Label_Power.gameObject.SetActive(true);
        Label_RoleYuanShen.gameObject.SetActive(true);
        Sprite_YuanShen.gameObject.SetActive(true);
        Clothing.gameObject.SetActive(true);
        YuanShenBG.SetActive(false);
        Power_Title.SetActive(true);


        SoulItemBg.SetActive(false);
        RoleItemBg.SetActive(true);
        obj_LeftEarring.transform.localPosition = Vector3.zero;
        obj_RightEarring.transform.localPosition = Vector3.zero;
        obj_LeftGloves.transform.localPosition = Vector3.zero;
        obj_RightGloves.transform.localPosition = Vector3.zero;
        obj_Shoes.transform.localPosition = Vector3.zero;
        obj_Necklace.transform.localPosition = Vector3.zero;
        obj_Waistband.transform.localPosition = Vector3.zero;
        // SetDate rebuilds every slot, badge and label for the current target.
        SetDate();
        //主人面板
        mRolePanel.SetActive(true);
        //宠物面板
        mMountPanel.SetActive(false);

        // Both clocks and their next-step times go back to zero together. If only an accumulator
        // were reset, its tick could stay far ahead: with mTick at 50 and Sp_time at 0, the wing
        // would not move for 50 seconds.
        Sp_time = 0;
        mTick = 0;
        mMountSp_time = 0;
        mMountTick = 0;
    }

    /// <summary>
    /// Switches to the soul tab and reloads the slots with the soul positions.
    /// </summary>
    public void ShowSoulPanel()
    {
        SoulButton.spriteName = "biapqian_a";
        RoleButton.spriteName = "biapqian_b";
        MountButton.spriteName = "biapqian_b";
        SoulButton.height = 50;
        RoleButton.height = MountButton.height = 39;
        // Must be false before SetDate so the soul position table is used.
        IsRolePanel = false;

        SetDate();

        Sprite_YuanShenLevel.gameObject.SetActive(true);
        Label_Power.gameObject.SetActive(true);
        Power_Title.SetActive(true);
        Label_RoleYuanShen.gameObject.SetActive(true);
        Sprite_YuanShen.gameObject.SetActive(true);
        // These hides come after SetDate, which activates the figure textures for soul items -30,
        // -32 and -36; done earlier, SetDate would show them again.
        Clothing.gameObject.SetActive(false);
        Weapon.gameObject.SetActive(false);
        Hat.gameObject.SetActive(false);
        Wing.gameObject.SetActive(false);
        WingIcon.gameObject.SetActive(false);
        RoleItemBg.SetActive(false);
        SoulItemBg.SetActive(true);
        YuanShenBG.SetActive(true);
        // Shifts the slot containers into the soul layout; ShowRolePanel moves them back to zero.
        obj_LeftEarring.transform.localPosition = new Vector3(0, 43, 0);
        obj_RightEarring.transform.localPosition = new Vector3(0, 43, 0);
        obj_LeftGloves.transform.localPosition = new Vector3(0, 94, 0);
        obj_RightGloves.transform.localPosition = new Vector3(0, 94, 0);
        obj_Shoes.transform.localPosition = new Vector3(-84.7f, 0, 0);
        obj_Necklace.transform.localPosition = new Vector3(0, -430, 0);
        obj_Waistband.transform.localPosition = new Vector3(-42.2f, 0, 0);
        //清除等级
        Label_Weapon.text = string.Empty;
        Label_Necklace.text = string.Empty;
        Label_Clothing.text = string.Empty;
        Label_LeftEarring.text = string.Empty;
        Label_RightEarring.text = string.Empty;
        Label_LeftGloves.text = string.Empty;
        Label_RightGloves.text = string.Empty;
        Label_Medal.text = string.Empty;
        Label_Waistband.text = string.Empty;
        Label_Shoes.text = string.Empty;
        Label_RightGem.text = string.Empty;
        Label_Hat.text = string.Empty;
        //主人面板
        mRolePanel.SetActive(true);
        //宠物面板
        mMountPanel.SetActive(false);

        // Same clock reset as in ShowRolePanel.
        Sp_time = 0;
        mTick = 0;
        mMountSp_time = 0;
        mMountTick = 0;
    }

    /// <summary>
    /// Only swaps the tab sprites and panels; the mount data shown is what the last SetDate passed
    /// to SetectMount.
    /// </summary>
    public void ShowMountPanel()
    {
        MountButton.spriteName = "biapqian_a";
        RoleButton.spriteName = "biapqian_b";
        SoulButton.spriteName = "biapqian_b";
        MountButton.height = 50;
        RoleButton.height = SoulButton.height = 39;


        //宠物面板
        mMountPanel.SetActive(true);
        //主人面板
        mRolePanel.SetActive(false);

        // Resetting the clocks restarts drawMount's catch-up loop from zero.
        Sp_time = 0;
        mTick = 0;
        mMountSp_time = 0;
        mMountTick = 0;
    }
    #endregion

    #region 角色适应
    /// <summary>
    /// Puts the figure parts at fixed spots: clothing is the same for all, while hat and weapon use
    /// one set for gender 201 and another for every other code.
    /// </summary>
    private void RoleCWHPos()
    {
        Clothing.transform.localPosition = new Vector3(-9f, -36f, -2f);
        if (interGhost.mGhostGender == 201)
        {
            Hat.transform.localPosition = new Vector3(-7, 37f, -3f);
            Weapon.transform.localPosition = new Vector3(-89f, 16f, -4f);
        }
        else
        {
            Hat.transform.localPosition = new Vector3(-9f, 41f, -3f);
            Weapon.transform.localPosition = new Vector3(-92f, 18.6f, -4f);
        }
    }

    /// <summary>
    /// Plays the shared open and close sound through Global.OpenCloseSound.
    /// </summary>
    public void ClickSound()
    {
        Global.OpenCloseSound();
    }

    #endregion
}
