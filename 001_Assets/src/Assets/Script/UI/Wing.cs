/*
 * Drives a wing upgrade panel. It builds a scrollable list of wing tiers whose type IDs count up
 * from 310002, shows the chosen tier's stats, upgrade materials and an animated preview, and sends
 * upgrade requests through Global.mInterClient.IconTalk. Server replies arrive through
 * RefreshData, which fills the per-tier cost list and reselects a target through SelectWingTarget.
 * That method runs WingTargetParam, loads icons and then calls WingStatisticalCont to compare the
 * character's items and gold with the costs. Item definitions and icons that are not cached yet
 * are retried by coroutines every two seconds, or filled in later by Update_WingIcon. Update
 * animates the loading spinner, the scroll arrows and the selection frame, while drawWing steps
 * the preview animation at a fixed interval.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using InterMsg;
using GarteRel;


/// <summary>
/// Inspector fields hold the NGUI labels, sprites and textures the panel writes to. The non-public
/// fields carry the selection and cost state shared between SelectWingTarget, WingTargetParam,
/// WingStatisticalCont and LevelUp.
/// </summary>
public class Wing : MonoBehaviour {
    /// <summary>
    /// Supplies the selection atlas used in Start and the item-effect atlas used for row and
    /// material quality frames.
    /// </summary>
    public UIMsgReceive mUiMsgReceive;
    public ItemTipPanel itemTipPanel;

    #region  标记
    /// <summary>
    /// Appended to "data/i/" plus an icon ID to build every icon path; Update_WingIcon matches
    /// downloaded paths against strings built the same way, so both must stay in step.
    /// </summary>
    const string ImageFormat = ".png";
   
    public GameObject WingPanel;
    int PanelStat = 0;

    public UISprite WingSprite;//翅膀按钮

    /// <summary>
    /// Local y of the first wing row; InitWing places row i at 161 - 100 * i, so rows sit at 161,
    /// 61, -39 and so on down the panel.
    /// </summary>
    const int mMaxYPos = 161;

    public Shader Item_Shader;//Item材质球



    public GameObject Res_WingItem;
    public Transform WingItemPanel;
    UIPanel WingItemPanelobj;
    /// <summary>
    /// Number of wing rows and the tier bound used in many comparisons; Start replaces the default
    /// 6 with mFeatherMaxLevel - 1 when the client exists, and the highest row then has type ID
    /// 310001 + mEnableLevel.
    /// </summary>
    int mEnableLevel = 6;
    public UILabel Attacks;
    public UILabel Magic;
    public UILabel Taoism;
    public UILabel Life;
    public UILabel AttacksDefense;
    public UILabel MagicDefense;
    public UILabel TargetName;//培养目标翅膀名称
    public UILabel TargetLevel;//培养目标翅膀等阶
    public UILabel LevelName;//预览框名称
    public UILabel LevelLevel;//预览框等阶
    public UISprite WingActivatingStat;

    public tk2dSprite TargetWing;
    public tk2dSprite TargetWing1;
    public Transform TargetWingLoading;//目标翅膀加载菊花
    public Transform TargetWingLoading1;//目标翅膀加载菊花

    /// <summary>
    /// Row components in creation order, so index i holds the row for type ID 310002 + i.
    /// </summary>
    List<WingItem> WingItemArr = new List<WingItem>();
    /// <summary>
    /// Flat cost list filled by RefreshData case 0: for tier 310002 + k, entry 2k is the gold cost
    /// and entry 2k + 1 the feather spirit count, as WingTargetParam reads them.
    /// </summary>
    List<string> WingParamArr = new List<string>();

    /// <summary>
    /// Target name from the one-click quote in RefreshData case 3, used only in the shortage alert
    /// of YuanBaoLevelUp.
    /// </summary>
    string FastTagetName = string.Empty;

    /// <summary>
    /// True from the moment drawWing starts a preview load until the animation's sprite collection
    /// is ready; Update shows and spins both loading indicators while it is set and hides them
    /// otherwise.
    /// </summary>
    bool WingLoading = false;
    float LoadingTime = 0.0F;
    /// <summary>
    /// Type ID of the selected tier; set by SelectWingTarget and read by WingTargetParam,
    /// WingStatisticalCont, RefreshItemDesp and RefreshData case 1.
    /// </summary>
    int TargetWingTypeID = 0;

    public UITexture MaterialTexture1;
    public UITexture MaterialTexture2;
    public UITexture MaterialTexture3;

    public UILabel WingMateriallabel1;
    public UILabel WingMateriallabel2;
    public UILabel WingMateriallabel3;
    public UILabel WingMateriallabel4;
    public UILabel WingMaterialNumlabel1;
    public UILabel WingMaterialNumlabel2;
    public UILabel WingMaterialNumlabel3;
    public UILabel WingMaterialNumlabel4;

    public UISprite WingMaterialQuality1;
    public UISprite WingMaterialQuality2;
    public UISprite WingMaterialQuality3;

    /// <summary>
    /// Material slots whose icon bytes were not cached, mapped to the icon path they wait for;
    /// SelectWingTarget clears it on each selection and Update_WingIcon fills a slot's texture when
    /// that path is reported.
    /// </summary>
    Dictionary<UITexture, string> WaitIcon = new Dictionary<UITexture, string>();

    public UISprite SelectSprite;

    /// <summary>
    /// Marker moved onto the row of the next tier, showing the confirm texture when
    /// WingLevelUpConfirm passes and the unconfirm texture otherwise.
    /// </summary>
    public UITexture NextWingStat;
    public Texture NextWingStatConfirm;
    public Texture NextWingStatUnConfirm;

    public GameObject WingUpSprite;
    public GameObject WingDownSprite;


    public GameObject Res_WingLevelUpEffect;
    public Transform mWingEffectPanel;
    GameObject WingLevelUpEffect;

    public UISprite LevelUpButton;

    public GameObject FastLevel;
    public tk2dSprite FastLevelTexture;
    public UILabel FastLevelTarget;
    public UILabel FastLevelYuanBao;
    public UILabel FastLevelNeedYuanBao;
    /// <summary>
    /// Collection taken from FastLevelTexture in Start; drawWing and CloseFastLevel show its
    /// "default" sprite as a placeholder, and drawWing compares against it to tell whether the
    /// one-click preview has been given the wing collection yet.
    /// </summary>
    tk2dSpriteCollectionData tk2dSpriteDefault;
    /// <summary>
    /// Cost of the one-click upgrade parsed in RefreshData case 3; YuanBaoLevelUp compares it with
    /// the character's mVCoin.
    /// </summary>
    int needYuanBao;
    /// <summary>
    /// Request code sent by LevelUp; stays -1 until WingTargetParam handles a tier from 310002 to
    /// 310010, where it becomes 1102 for 310002 up to 1110 for 310010, e.g. 310004 gives 1104.
    /// RefreshData case 0 makes its initial selection only while it is -1.
    /// </summary>
    int LevelUpId = -1;
    /// <summary>
    /// Request code from the one-click quote; 0 means no pending quote, and YuanBaoLevelUp resets
    /// it to 0 after sending, so a second click sends nothing until a new quote arrives.
    /// </summary>
    int FastLevelKey = 0;
    bool AutoSelectTarget = true;
    /// <summary>
    /// Type IDs behind material slots 0 and 1, recorded by SelectWingTarget so WingTip can open the
    /// right item tip.
    /// </summary>
    int MaterialItem1TypeId;
    int MaterialItem2TypeId;

    /// <summary>
    /// Current preview frame, cycling 1 to 4; its text is used as the sprite name inside the loaded
    /// collection.
    /// </summary>
    private int WingmFrame = 1;

    private string Str_TargetLevel;
    private string Str_NeedFeatherLevel;
    /// <summary>
    /// Costs of the selected tier written by WingTargetParam and read by WingLevelUpConfirm and
    /// WingStatisticalCont: feather count, feather type ID, feather spirit count and gold.
    /// </summary>
    private int need_Feather = 0;
    private int need_FeatherID = 0;
    private int need_FeatherEx = 0;
    private int need_Coin = 0;
    /// <summary>
    /// Set true by WingStatisticalCont when the previous tier is at position -62 and cleared on any
    /// shortage; LevelUp plays the effect and sound only when it is set.
    /// </summary>
    private bool ConfirmLevelUp = false;

	public NetLoaderAnimation	mLoader;
    DisplayAnim WingAnim = null;
    /// <summary>
    /// LoadWing lets drawWing run at all; ReLoadWing asks it to start a fresh animation load on its
    /// next step. SelectWingTarget sets both.
    /// </summary>
    bool LoadWing = false;
    bool ReLoadWing = false;

    /// <summary>
    /// Icon ID of the selected tier parsed from its item definition; it names the preview animation
    /// and picks its scale in drawWing.
    /// </summary>
    int WingIconID = 0;
    /// <summary>
    /// Sp_time accumulates elapsed time and mTick is the time of the next preview step, advanced by
    /// mGap of 0.11 s per step, so the preview runs at about nine frames per second whatever the
    /// frame rate.
    /// </summary>
    float Sp_time;
    float mTick = 0.0f;
    /// <summary>
    /// Drive the selection frame in Update: one step every 0.2 s through the sprite names 0001 to
    /// 0004.
    /// </summary>
    float SelectSpriteTime = 0.0f;
    float SelectSpriteFrame = 0.0f;
    float mGap = 0.11f;
    #endregion
    /// <summary>
    /// Requests item definitions that are not cached yet before the list is built. InitWing and
    /// WingActivating must run before any selection, since selection reads the row list and the
    /// stored activation level; WingItemPanelobj is fetched after InitWing because RefreshData and
    /// MoveWingItems need it.
    /// </summary>
    void Start () {
        if (Global.mInterClient != null)
        {
            mEnableLevel = Global.mInterClient.mFeatherMaxLevel - 1;
        }
        int stamp = 0;
        string itemId = string.Empty;
        for (int i = 0; i < 12; i++)
        {
            // Pads single digits so i = 5 yields "05" and the parsed ID is 310005 rather than
            // 31005; the loop therefore covers 310000 to 310011.
            itemId = i < 10 ? "0" + i.ToString() : i.ToString();
            if (int.TryParse("3100" + itemId, out  stamp))
            {
                if(!Global.mInterClient.mItemDesp2.ContainsKey(stamp))
                {
                    Global.mInterClient.GetItemDesp(stamp, string.Empty);
                }
            }
            // The same index walks a second range, 10846 to 10857, which contains the feather IDs
            // 10847 to 10855 that WingTargetParam assigns; 19057, a fixed material slot, is
            // requested unconditionally below.
            if (!Global.mInterClient.mItemDesp2.ContainsKey(10846 + i))
            {
                Global.mInterClient.GetItemDesp(10846 + i, string.Empty);
            }
        }
        Global.mInterClient.GetItemDesp(19057, string.Empty);
        // The shared DisplayMap loader is used for every preview load in drawWing.
        mLoader = DisplayMap.mAnimLoader;
        SelectSprite.atlas = mUiMsgReceive.SelectedEffect;
        InitWing();
        WingActivating();
        WingItemPanelobj = WingItemPanel.GetComponent<UIPanel>();
        // Uses the same "chibang" channel as LevelUp and YuanBaoLevelUp, here with code 100.
        Global.mInterClient.IconTalk("chibang", string.Empty, "100");
        tk2dSpriteDefault = FastLevelTexture.Collection;
        // Places the main preview at local y -70 while keeping its x and z.
        TargetWing.transform.localPosition = new Vector3(TargetWing.transform.localPosition.x, -70.0f, TargetWing.transform.localPosition.z);
    }
    /// <summary>
    /// Runs every frame: advances the preview through drawWing, then updates the spinner, the
    /// scroll arrows and the selection frame animation.
    /// </summary>
    void Update()
    {
        drawWing();
        if (WingLoading)
        {
            LoadingTime += Time.deltaTime;
            // The spinner turns -8 degrees about z each time at least 0.01 s has accumulated, at
            // most once per frame; both indicators are switched on lazily here.
            if (LoadingTime >= 0.01F)
            {
                if (!TargetWingLoading.gameObject.activeSelf)
                {
                    TargetWingLoading.gameObject.SetActive(true);
                }
                if (!TargetWingLoading1.gameObject.activeSelf)
                {
                    TargetWingLoading1.gameObject.SetActive(true);
                }
                LoadingTime = 0.0F;
                TargetWingLoading.transform.Rotate(new Vector3(0f, 0f, -8.0f));
                TargetWingLoading1.transform.Rotate(new Vector3(0f, 0f, -8.0f));
            }
        }
        else
        {
            if (TargetWingLoading.gameObject.activeSelf)
            {
                TargetWingLoading.gameObject.SetActive(false);
            }
            if (TargetWingLoading1.gameObject.activeSelf)
            {
                TargetWingLoading1.gameObject.SetActive(false);
            }
        }
        // Scroll hints follow the list's local y: below -40 only the down arrow shows, above 400
        // only the up arrow, and in between both. SetActive is called only when the state actually
        // changes.
        if (WingItemPanel.localPosition.y < -40f)
        {
            if (WingUpSprite.activeSelf)
            {
                WingUpSprite.SetActive(false);
            }
            if (!WingDownSprite.activeSelf)
            {
                WingDownSprite.SetActive(true);
            }
        }
        else
            if (WingItemPanel.localPosition.y > 400f)
            {
                if (WingDownSprite.activeSelf)
                {
                    WingDownSprite.SetActive(false);
                }
                if (!WingUpSprite.activeSelf)
                {
                    WingUpSprite.SetActive(true);
                }
            }
            else
            {
                if (!WingDownSprite.activeSelf)
                {
                    WingDownSprite.SetActive(true);
                }
                if (!WingUpSprite.activeSelf)
                {
                    WingUpSprite.SetActive(true);
                }
            }
        SelectSpriteTime += Time.deltaTime;
        if (SelectSpriteTime >= 0.2f)
        {
            SelectSpriteTime = 0;
            SelectSpriteFrame++;
            // The frame wraps after 4, so names run 0001, 0002, 0003, 0004, 0001; the float frame
            // value prints without decimals, e.g. 3 becomes "0003".
            if (SelectSpriteFrame > 4)
            {
                SelectSpriteFrame = 1;
            }
            SelectSprite.spriteName = "000" + SelectSpriteFrame;
        }
    }
    //物品icon下载成功后，刷新物品icon
    public void Update_WingIcon(string url)
    {
        // Called with the path of a finished icon download. Every row whose icon path matches gets
        // a new material built from the cached bytes, then every waiting material slot in WaitIcon
        // is checked the same way, so one path can fill several widgets.
        string iconUrl = string.Empty;
        for (int i = 0; i < WingItemArr.Count; i++)
        {
            iconUrl = "data/i/" + WingItemArr[i].ItemIconID + ImageFormat;
            if (iconUrl == url)
            {
                // When the cache returns no bytes or they do not decode to a texture, the row
                // keeps its old material.
                byte[] iconCache = Global.netload.LoadData(iconUrl, 8451);
                if (iconCache != null)
                {
                    Texture icoptr = Global.byte2texture(iconCache);

                    if (icoptr != null)
                    {
                        // Each match builds its own Material with Item_Shader rather than sharing
                        // one, and the scale is reset before MakePixelPerfect so the widget is
                        // sized from the new texture.
                        Material imat = new Material(Item_Shader);
                        imat.mainTexture = icoptr;
                        WingItemArr[i].ItemTexture.material = imat;
                        WingItemArr[i].ItemTexture.transform.localScale = Vector3.one;
                        WingItemArr[i].ItemTexture.MakePixelPerfect();                       
                        icoptr = null;
                    }
                }
            }
        }
        // Filled slots stay in the dictionary until the next selection clears it, so a repeated
        // report of the same path rebuilds their material.
        foreach (var item in WaitIcon.Keys)
        {
            string ItemUrl = WaitIcon[item];
            if (url == ItemUrl)
            {
                byte[] iconCache = Global.netload.LoadData(url, 8451);
                if (iconCache != null)
                {
                    Texture icoptr = Global.byte2texture(iconCache);
                    if (icoptr != null)
                    {
                        Material imat = new Material(Item_Shader);
                        imat.mainTexture = icoptr;
                        item.material = imat;
                        item.transform.localScale = Vector3.one;
                        item.MakePixelPerfect();
                        icoptr = null;
                    }
                }
            }
        }
    }
    /// <summary>
    /// Waits two seconds, then fills the row's name and icon ID from the definition and applies the
    /// cached icon. If the definition or the icon bytes are still missing, it starts another copy
    /// of itself, so it retries every two seconds until both are present.
    /// </summary>
    IEnumerator UpdateItemDesp(WingItem wingItem, int typeid, int ItemType)
    {
        yield return new WaitForSeconds(2.0f);
        string IconID = string.Empty;
        // Takes the definition table's lock while reading, the same lock that InitWing,
        // SelectWingTarget and RefreshItemDesp take.
        lock (Global.mInterClient.mItemDesp2)
        {
            if (Global.mInterClient.mItemDesp2.ContainsKey(typeid))
            {
                IconID = ToolsID2String.tran(Global.mInterClient.mItemDesp2[typeid].mIconID);
                wingItem.ItemLabelName = Global.mInterClient.mItemDesp2[typeid].mName;
                wingItem.ItemIconID = IconID;
                
                byte[] Icon_byte = Global.netload.LoadData("data/i/" + IconID + ImageFormat, 8451);

                if (Icon_byte != null)
                {
                    Texture des = Global.byte2texture(Icon_byte);
                    if (des != null)
                    {
                        Material mat = new Material(Item_Shader);
                        mat.mainTexture = des;
                        wingItem.ItemTexture.material = mat;
                        if (ItemType == 0)
                        {
                            wingItem.ItemTexture.transform.localScale = new Vector3(1.0F, 1.0F, 1.0F);
                        }
                        else
                        {
                            wingItem.ItemTexture.transform.localScale = new Vector3(1.0F, 1.0F, 1.0F);
                        }
                        wingItem.ItemTexture.MakePixelPerfect();	
                        des = null;
                    }
                }
                else
                {
                    StartCoroutine(UpdateItemDesp(wingItem,typeid,ItemType));
                }

            }
            else
            {
                StartCoroutine(UpdateItemDesp(wingItem,typeid,ItemType));
            }
        }
    }
    /// <summary>
    /// Handles server replies by type: 0 carries per-tier costs, 1 follows an upgrade and 3 carries
    /// a one-click quote; any other type is ignored.
    /// </summary>
    public void RefreshData(int Type, string msg)
    {
        switch (Type)
        {
            // Only the text before the first '?' is used; it is split on ';' and each part on '#',
            // and every token is appended in order. For "100#2;200#3" the list gains 100, 2, 200,
            // 3, so tier 310002 costs 100 gold and 2 spirits and tier 310003 costs 200 and 3.
            case 0:
                #region  接收服务器参数  制作 培养 层级 一级装备翅膀 后台确认成功
               
                string[] array = msg.Split(new char[] { '?' }, StringSplitOptions.RemoveEmptyEntries)[0].Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
                foreach (string item in array)
                {
                    string[] param = item.Split(new char[] { '#' }, StringSplitOptions.RemoveEmptyEntries);
                    foreach (var param1 in param)
                    {
                        WingParamArr.Add(param1);
                    }
                }
                // Only when no tier has been selected yet does it choose an initial target from
                // the item at key -62: the next tier if one exists, else the same tier, or 310002
                // when that key is absent. nextWingID is the row that gets the next-tier marker.
                if (LevelUpId == -1)
                {
                    NextWingStat.gameObject.SetActive(false);
                    int nextWingID = 310002;
                    lock (Global.mInterClient.mMainCharacter.mItems)
                    {
                        if (Global.mInterClient.mMainCharacter.mItems.ContainsKey(-62))
                        {
                            InterItem targetitem = (InterItem)Global.mInterClient.mMainCharacter.mItems[-62];
                            if (targetitem != null)
                            {
                                int offsetY = 0;
                                // Below the top tier, 310001 + mEnableLevel, the target is one
                                // tier up. The list scrolls 50 units per tier above 310002, capped
                                // so its y never passes 424: with 310004 at -62 the target is
                                // 310005 and the offset 150, and with the panel at y 300 the
                                // offset is cut to 124.
                                if (targetitem.mTypeID < 310001 + mEnableLevel)
                                {
                                    SelectWingTarget((targetitem.mTypeID + 1).ToString());                                  
                                    offsetY = ((targetitem.mTypeID + 1 - 310002) * 50);
                                    if (WingItemPanel.transform.localPosition.y + offsetY > 424f)
                                    {
                                        offsetY = (int)(424f - WingItemPanel.transform.localPosition.y);
                                    }
                                    // The clip range moves by the opposite amount, so the visible
                                    // window stays in place while the contents shift.
                                    WingItemPanel.transform.localPosition += new Vector3(0.0f, offsetY, 0.0f);
                                    WingItemPanelobj.clipRange -= new Vector4(0f, offsetY, 0f, 0f);
                                    nextWingID = targetitem.mTypeID + 1;
                                }
                                else
                                {
                                    // At the top tier the current tier stays selected and the
                                    // scroll uses its own offset instead.
                                    SelectWingTarget((targetitem.mTypeID).ToString());
                                    offsetY = ((targetitem.mTypeID - 310002) * 50);
                                    if (WingItemPanel.transform.localPosition.y + offsetY > 424f)
                                    {
                                        offsetY = (int)(424f - WingItemPanel.transform.localPosition.y);
                                    }
                                    WingItemPanel.transform.localPosition += new Vector3(0.0f, offsetY, 0.0f);
                                    WingItemPanelobj.clipRange -= new Vector4(0f, offsetY, 0f, 0f);
                                    nextWingID = targetitem.mTypeID;
                                }
                            }
                        }
                        else
                        {
                            SelectWingTarget("310002");
                        }
                    }
                    // Runs after SelectWingTarget, so WingLevelUpConfirm checks against the costs
                    // just loaded for the selected tier; it also refreshes every row's quality
                    // frame from its definition.
                    for (int i = 0; i < WingItemArr.Count; i++)
                    {
                        if (Global.mInterClient.mItemDesp2.ContainsKey(WingItemArr[i].ItemTypeID))
                        {
                            WingItemArr[i].SetQuality(mUiMsgReceive.Res_ItemEffect, Global.mInterClient.mItemDesp2[WingItemArr[i].ItemTypeID].mQuality);
                        }
                        if (WingItemArr[i].ItemTypeID == nextWingID)
                        {
                            NextWingStat.transform.parent = WingItemArr[i].gameObject.transform;
                            // The marker is parented to the matching row at a fixed local offset,
                            // so it scrolls with the list; it stays hidden when no row matches
                            // nextWingID.
                            NextWingStat.transform.localPosition = new Vector3(16.30f, 17.0f, -3.0f);
                            if (WingLevelUpConfirm(nextWingID))
                            {
                                NextWingStat.mainTexture = NextWingStatConfirm;
                            }
                            else
                            {
                                NextWingStat.mainTexture = NextWingStatUnConfirm;
                            }
                            NextWingStat.gameObject.SetActive(true);
                        }
                    }
                }              
                break;
                #endregion
            // After an upgrade it first stores the new highest owned tier, then reselects the
            // target as case 0 does, but without the LevelUpId guard and without refreshing
            // quality frames. Without an item at -62 it reselects the current TargetWingTypeID, so
            // the material counts are recounted.
            case 1:
                #region 接收服务器参数 成功升级或者一键升级 
                WingActivating();
                int NextWingID = 310002;
                NextWingStat.gameObject.SetActive(false);
                lock (Global.mInterClient.mMainCharacter.mItems)
                {
                    if (Global.mInterClient.mMainCharacter.mItems.ContainsKey(-62))
                    {
                        InterItem targetitem = (InterItem)Global.mInterClient.mMainCharacter.mItems[-62];
                        if (targetitem != null)
                        {
                            if (targetitem.mTypeID < 310001 + mEnableLevel)
                            {
                                SelectWingTarget((targetitem.mTypeID + 1).ToString());                               
                                int offsetY = ((targetitem.mTypeID + 1 - 310002) * 50);
                                if (WingItemPanel.transform.localPosition.y + offsetY > 424f)
                                {
                                    offsetY = (int)(424f - WingItemPanel.transform.localPosition.y);
                                }
                                WingItemPanel.transform.localPosition += new Vector3(0.0f, offsetY, 0.0f);
                                WingItemPanelobj.clipRange -= new Vector4(0f, offsetY, 0f, 0f);
                                NextWingID = targetitem.mTypeID + 1;
                            }
                            else
                            {
                                SelectWingTarget((targetitem.mTypeID).ToString());                             
                                int offsetY = ((targetitem.mTypeID - 310002) * 50);
                                if (WingItemPanel.transform.localPosition.y + offsetY > 424f)
                                {
                                    offsetY = (int)(424f - WingItemPanel.transform.localPosition.y);
                                }
                                WingItemPanel.transform.localPosition += new Vector3(0.0f, offsetY, 0.0f);
                                WingItemPanelobj.clipRange -= new Vector4(0f, offsetY, 0f, 0f);
                                NextWingID = targetitem.mTypeID;
                            }
                        }
                    }
                    else
                    {
                        SelectWingTarget(TargetWingTypeID.ToString());
                    }
                }
                for (int i = 0; i < WingItemArr.Count; i++)
                {
                    if (WingItemArr[i].ItemTypeID == NextWingID)
                    {
                        NextWingStat.transform.parent = WingItemArr[i].gameObject.transform;
                        NextWingStat.transform.localPosition = new Vector3(16.30f, 17.0f, -3.0f);
                        if (WingLevelUpConfirm(NextWingID))
                        {
                            NextWingStat.mainTexture = NextWingStatConfirm;
                        }
                        else
                        {
                            NextWingStat.mainTexture = NextWingStatUnConfirm;
                        }
                        NextWingStat.gameObject.SetActive(true);
                    }
                }
                break;
                #endregion
            // Text before '?' is split on '#' into the cost compared with mVCoin, the target name
            // and the request key; "50#Name#7" sets needYuanBao 50 and FastLevelKey 7. A zero or
            // negative cost is shown as 0, and at least three tokens are required.
            case 3:
                #region 接收服务器参数 一键升级消耗元宝
                string[] FastLevelMsg = msg.Split(new char[] { '?' }, StringSplitOptions.RemoveEmptyEntries)[0].Split(new char[] { '#' }, StringSplitOptions.RemoveEmptyEntries);              
                int.TryParse(FastLevelMsg[0], out needYuanBao);
                if (needYuanBao <= 0)
                {
                    FastLevelNeedYuanBao.text = "[fbc501]0[-] 兑换翅膀材料一键升级";
                }
                else
                {
                    FastLevelNeedYuanBao.text = "[fbc501]" + needYuanBao + "[-] 兑换翅膀材料一键升级";
                }
                FastTagetName = FastLevelMsg[1];
                int.TryParse(FastLevelMsg[2], out FastLevelKey);
                break;
                #endregion
        }
    }
    /// <summary>
    /// Creates one row per enabled tier from Res_WingItem under WingItemPanel, 100 units apart
    /// going down from mMaxYPos, and wires each row to call SelectWingTarget with its type ID as
    /// text. Rows whose definition or icon bytes are not cached yet get an UpdateItemDesp coroutine
    /// instead of an icon.
    /// </summary>
    void InitWing()
    {
        #region 共用变量
        float YPos = -100.0f;
        string itemicon = string.Empty;
        #endregion
        lock (Global.mInterClient.mItemDesp2)
        {
            for (int i = 0; i < mEnableLevel; i++)
            {

                int ItemId = 310002 + i;
                GameObject Item = UnityEngine.Object.Instantiate(Res_WingItem) as GameObject;
                Item.transform.parent = WingItemPanel;
                
                Item.transform.localPosition = new Vector3(0.0F, mMaxYPos + YPos * i, -1F);
                Item.transform.localScale = Vector3.one;
                
                WingItem wingItem = Item.GetComponent<WingItem>();
                wingItem.target = this.gameObject;
                wingItem.functionName = "SelectWingTarget";
                wingItem.Msg = ItemId.ToString();
                wingItem.ItemTypeID = ItemId;
                WingItemArr.Add(wingItem);

                if (Global.mInterClient.mItemDesp2.ContainsKey(ItemId))
                {                   
                    itemicon = ToolsID2String.tran(Global.mInterClient.mItemDesp2[ItemId].mIconID);
                    wingItem.ItemLabelName = Global.mInterClient.mItemDesp2[ItemId].mName;
                    wingItem.ItemIconID = itemicon;
                }
                else
                {
                    // Without a definition the row's icon ID falls back to its type ID, and the
                    // rest of the loop body is skipped until UpdateItemDesp fills the row in.
                    itemicon = ItemId.ToString();
                    wingItem.ItemIconID = itemicon;
                    //等待消息更新
                    StartCoroutine(UpdateItemDesp(wingItem, ItemId,0));
                    continue;
                }
                byte[] iconCache = Global.netload.LoadData("data/i/" + itemicon + ImageFormat, 8451);

                if (iconCache != null)
                {
                    Texture icoptr = Global.byte2texture(iconCache);
                    if (icoptr != null)
                    {
                        Material imat = new Material(Item_Shader);
                        imat.mainTexture = icoptr;
                        wingItem.ItemTexture.material = imat;
                        wingItem.ItemTexture.transform.localScale = Vector3.one;
                        wingItem.ItemTexture.MakePixelPerfect();
                        icoptr = null;
                    }
                }
                else
                { 
                    //等待消息更新
                    StartCoroutine(UpdateItemDesp(wingItem, ItemId,0));
                }
            }
        }
    }
    /// <summary>
    /// Entry point for row clicks and for reselection after server replies, ignored while the
    /// one-click panel is open. It loads the tier's costs, moves the marker and selection frame,
    /// scrolls the list, shows the activation state, fills stats and material slots, then recounts
    /// owned materials; text that does not parse gives ID 0.
    /// </summary>
    public void SelectWingTarget(string strMsg)
    {
        if (FastLevel.activeSelf)
        {
            return;
        }
        int wingID = 0;   
        int.TryParse(strMsg, out wingID);
        string itemIcon = string.Empty;
        // Both flags make drawWing reload the preview on its next step.
        LoadWing = true;
        ReLoadWing = true;
        
        TargetWingTypeID = wingID;
      
        // Icons still pending for the previous selection are dropped, since the material slots are
        // reassigned below.
        WaitIcon.Clear();
        //根据TypeId来获得对应参数
        WingTargetParam();
        // Stops a definition retry left over from an earlier selection; it is started again below
        // if this tier's definition is also missing.
        StopCoroutine("RefreshItemDesp");
        for (int i = 0; i < WingItemArr.Count; i++)
        {
            if (WingItemArr[i].ItemTypeID == TargetWingTypeID)
            {
                if (WingLevelUpConfirm(TargetWingTypeID))
                {
                    NextWingStat.mainTexture = NextWingStatConfirm;
                }
                else
                {
                    NextWingStat.mainTexture = NextWingStatUnConfirm;
                }
                NextWingStat.gameObject.SetActive(true);
            }
        }

        // The selection frame attaches to the row whose message text equals the input exactly, so
        // "310005" matches row 310005 but a differently formatted string would match nothing.
        for (int i = 0; i < WingItemArr.Count; i++)
        {
            if (WingItemArr[i].Msg == strMsg)
            {
                SelectSprite.transform.parent = WingItemArr[i].gameObject.transform;
                SelectSprite.transform.localPosition = new Vector3(0f, 0f, -2f);
                SelectSprite.gameObject.SetActive(true);
                break;
            }
        }

        // Scrolls only for targets strictly between 310003 and 310000 + mEnableLevel, to 50 units
        // per tier above 310002: target 310005 gives 150.
        if (TargetWingTypeID > 310003 && TargetWingTypeID < 310000 + mEnableLevel)
        {
            float posY = (TargetWingTypeID - 310002) * 50;
            StartCoroutine(MoveWingItems(posY));
        }
        // The activation state compares the target with the highest tier stored per character name
        // by WingActivating; a target above it shows the "weijihuo" sprite.
        if (TargetWingTypeID > PlayerPrefs.GetInt("WingActivatingLevel_" + ((InterGhost)Global.mInterClient.mMainCharacter).mName))
        {
            WingActivatingStat.spriteName = "weijihuo";
        }
        else
        {
            WingActivatingStat.spriteName = "yijihuo";
        }
        lock (Global.mInterClient.mItemDesp2)
        {
            // Stats are the Max values of the target's definition. If that definition is missing
            // it is requested, and RefreshItemDesp reruns this whole selection every two seconds
            // until it appears.
            if (Global.mInterClient.mItemDesp2.ContainsKey(wingID))
            {
                InterItemDef _targetDesp = Global.mInterClient.mItemDesp2[wingID];
                if (_targetDesp != null)
                {
                    Attacks.text = _targetDesp.mDCMax.ToString();
                    Magic.text = _targetDesp.mMCMax.ToString();
                    Taoism.text = _targetDesp.mSCMax.ToString();
                    Life.text = _targetDesp.mMaxHp.ToString();
                    AttacksDefense.text = _targetDesp.mACMax.ToString();
                    MagicDefense.text = _targetDesp.mMACMax.ToString();
                    if (Global.mInterClient.mItemDesp2.ContainsKey(TargetWingTypeID))
                    {
                        itemIcon = ToolsID2String.tran(Global.mInterClient.mItemDesp2[TargetWingTypeID].mIconID);
                        int.TryParse(itemIcon, out WingIconID);
                        SetWingName(WingNameHander(Global.mInterClient.mItemDesp2[TargetWingTypeID].mName), Str_TargetLevel, Global.mInterClient.mItemDesp2[TargetWingTypeID].mQuality);
                    }
                    // Slot 1 shows the previous tier's wing, preset to red "0/1";
                    // WingStatisticalCont turns it white "1/1" when that wing sits at position
                    // -62.
                    if (Global.mInterClient.mItemDesp2.ContainsKey(TargetWingTypeID - 1))
                    {
                        itemIcon = ToolsID2String.tran(Global.mInterClient.mItemDesp2[TargetWingTypeID - 1].mIconID);
                        WingMateriallabel1.text = Global.mInterClient.mItemDesp2[TargetWingTypeID - 1].mName;
                        WingMateriallabel1.color = Color.red;
                        WingMaterialNumlabel1.color = Color.red;
                        WingMaterialNumlabel1.text = "0/1";
                    }
                    else
                    {
                        itemIcon = (TargetWingTypeID - 1).ToString();
                    }
                    // Three material slots keyed by type ID: the previous tier, the required
                    // feather and item 19057. The IDs serve as dictionary keys, so all three must
                    // differ.
                    Dictionary<int, UITexture> SelectedTexture = new Dictionary<int, UITexture>();
                    SelectedTexture.Add(TargetWingTypeID - 1, MaterialTexture1);
                    SelectedTexture.Add(need_FeatherID, MaterialTexture2);
                    SelectedTexture.Add(19057, MaterialTexture3);

                    Dictionary<int, UISprite> SelectedQuality = new Dictionary<int, UISprite>();
                    SelectedQuality.Add(TargetWingTypeID - 1, WingMaterialQuality1);
                    SelectedQuality.Add(need_FeatherID, WingMaterialQuality2);
                    SelectedQuality.Add(19057, WingMaterialQuality3);

                    MaterialItem1TypeId = TargetWingTypeID - 1;
                    MaterialItem2TypeId = need_FeatherID;

                    foreach (int key in SelectedTexture.Keys)
                    {
                        if (Global.mInterClient.mItemDesp2.ContainsKey(key))
                        {
                            itemIcon = ToolsID2String.tran(Global.mInterClient.mItemDesp2[key].mIconID);
                            if (key == TargetWingTypeID)
                            {
                                WingMateriallabel1.text = Global.mInterClient.mItemDesp2[TargetWingTypeID - 1].mName;
                            }
                        }
                        else
                        {
                            // A slot with no definition loses its material and is skipped.
                            SelectedTexture[key].material = null;
                            continue;
                        }
                        SetWingMaterialQuality(SelectedQuality[key], Global.mInterClient.mItemDesp2[key].mQuality);
                        byte[] iconCache = Global.netload.LoadData("data/i/" + itemIcon + ImageFormat, 8451);

                        if (iconCache != null)
                        { 
                            Texture icoptr = Global.byte2texture(iconCache);
                            if (icoptr != null)
                            {
                                Material imat = new Material(Item_Shader);
                                imat.mainTexture = icoptr;
                                SelectedTexture[key].material = imat;
                                SelectedTexture[key].transform.localScale = Vector3.one;
                                SelectedTexture[key].MakePixelPerfect();
                                icoptr = null;
                            }
                        }
                        else
                        {
                            // Slots with uncached icons are remembered, so Update_WingIcon can
                            // fill them when their path arrives.
                            WaitIcon[SelectedTexture[key]] = "data/i/" + itemIcon + ImageFormat;
                        }
                    }
                }
            }
            else
            {
                Global.mInterClient.GetItemDesp(wingID, string.Empty);
                StartCoroutine("RefreshItemDesp");
            }
        }
        // Runs last, after WingTargetParam has set the costs, to count and colour the material
        // labels.
        WingStatisticalCont();
    }
    /// <summary>
    /// Maps quality 1 to 5 onto frame sprites in the item-effect atlas, each only when its
    /// DisplayMap flag is on. With the flag off the sprite name is left as it was, and any other
    /// quality clears it.
    /// </summary>
    void SetWingMaterialQuality(UISprite wingMaterialQuality, int quality)
    {
        wingMaterialQuality.atlas = mUiMsgReceive.Res_ItemEffect;
        switch (quality)
        {
            case 1:
                if (DisplayMap.mBlueEffectFlag)
                    wingMaterialQuality.spriteName = "Blue";
                break;
            case 2:
                if (DisplayMap.mPurpleEffectFlag)
                    wingMaterialQuality.spriteName = "Purple";
                break;
            case 3:
                if (DisplayMap.mGoldenEffectFlag)
                    wingMaterialQuality.spriteName = "Yellow";
                break;
            case 4:
                if (DisplayMap.mOrangeEffectFlag)
                    wingMaterialQuality.spriteName = "Orange";
                break;
            case 5:
                if (DisplayMap.mRedEffectFlag)
                    wingMaterialQuality.spriteName = "Red";
                break;
            default:
                wingMaterialQuality.spriteName = "";
                break;
        }
    }
    /// <summary>
    /// Writes the name and level into both the target and preview labels, wrapped in an NGUI colour
    /// tag per quality, "[rrggbb]text[-]"; any other quality gets plain text.
    /// </summary>
    void SetWingName(string _name, string _level, int quality)
    {
        switch(quality)
        {
            case 1:
            TargetName.text = ("[00b1ff]" + _name + "[-]");
            LevelName.text = ("[00b1ff]" + _name + "[-]");
            TargetLevel.text = ("[00b1ff]" + _level + "[-]");
            LevelLevel.text = ("[00b1ff]" + _level + "[-]");
                break;
            case 2:
            TargetName.text = ("[f100ff]" + _name + "[-]");
            LevelName.text = ("[f100ff]" + _name + "[-]");
            TargetLevel.text = ("[f100ff]" + _level + "[-]");
            LevelLevel.text = ("[f100ff]" + _level + "[-]");
                break;
            case 3:
            TargetName.text = ("[fffa00]" + _name + "[-]");
            LevelName.text = ("[fffa00]" + _name + "[-]");
            TargetLevel.text = ("[fffa00]" + _level + "[-]");
            LevelLevel.text = ("[fffa00]" + _level + "[-]");
                break;
            case 4:
            TargetName.text = ("[ff8400]" + _name + "[-]");
            LevelName.text = ("[ff8400]" + _name + "[-]");
            TargetLevel.text = ("[ff8400]" + _level + "[-]");
            LevelLevel.text = ("[ff8400]" + _level + "[-]");
                break;
            case 5:
            TargetName.text = ("[ff0000]" + _name + "[-]");
            LevelName.text = ("[ff0000]" + _name + "[-]");
            TargetLevel.text = ("[ff0000]" + _level + "[-]");
            LevelLevel.text = ("[ff0000]" + _level + "[-]");
                break;
            default:
            TargetName.text = (_name);
            LevelName.text = (_name);
            TargetLevel.text = (_level);
            LevelLevel.text = (_level);
                break;
        }
    }
    /// <summary>
    /// Started by name so SelectWingTarget can stop it by name. Every two seconds it checks whether
    /// the target's definition has arrived: if so it reruns SelectWingTarget, else it schedules
    /// itself again.
    /// </summary>
    IEnumerator RefreshItemDesp()
    {
        yield return new WaitForSeconds(2.0f);
        lock (Global.mInterClient.mItemDesp2)
        {
            if (Global.mInterClient.mItemDesp2.ContainsKey(TargetWingTypeID))
            {
                SelectWingTarget(TargetWingTypeID.ToString());
            }
            else
            {
                StartCoroutine("RefreshItemDesp");
            }
        }
    }
    /// <summary>
    /// Loads costs and labels for TargetWingTypeID. For tier 310002 + k it reads gold from
    /// WingParamArr[2k] and spirits from [2k+1], needs one feather of type 10847 + k and sets
    /// LevelUpId 1102 + k; 310004 reads entries 4 and 5, feather 10849, code 1104. IDs outside
    /// 310002 to 310010 keep earlier values, and WingParamArr must already hold the tier's entries.
    /// </summary>
    void WingTargetParam()
    {
        switch (TargetWingTypeID)
        {
            case 310002:
                need_Feather = 1;
                int.TryParse(WingParamArr[1], out need_FeatherEx);
                int.TryParse(WingParamArr[0], out need_Coin);
                Str_TargetLevel = "【二级】";
                Str_NeedFeatherLevel = "二级";
                need_FeatherID = 10847;
                LevelUpId = 1102;
                break;
            case 310003:
                need_Feather = 1;
                int.TryParse(WingParamArr[3], out need_FeatherEx);
                int.TryParse(WingParamArr[2], out need_Coin);
                Str_TargetLevel = "【三级】";
                Str_NeedFeatherLevel = "三级";
                need_FeatherID = 10848;
                LevelUpId = 1103;
                break;
            case 310004:
                need_Feather = 1;
                int.TryParse(WingParamArr[5], out need_FeatherEx);
                int.TryParse(WingParamArr[4], out need_Coin);
                Str_TargetLevel = "【四级】";
                Str_NeedFeatherLevel = "四级";
                need_FeatherID = 10849;
                LevelUpId = 1104;
                break;
            case 310005:
                need_Feather = 1;
                int.TryParse(WingParamArr[7], out need_FeatherEx);
                int.TryParse(WingParamArr[6], out need_Coin);
                Str_TargetLevel = "【五级】";
                Str_NeedFeatherLevel = "五级";
                need_FeatherID = 10850;
                LevelUpId = 1105;
                break;
            case 310006:
                need_Feather = 1;
                int.TryParse(WingParamArr[9], out need_FeatherEx);
                int.TryParse(WingParamArr[8], out need_Coin);
                Str_TargetLevel = "【六级】";
                Str_NeedFeatherLevel = "六级";
                need_FeatherID = 10851;
                LevelUpId = 1106;
                break;
            case 310007:
                need_Feather = 1;
                int.TryParse(WingParamArr[11], out need_FeatherEx);
                int.TryParse(WingParamArr[10], out need_Coin);
                Str_TargetLevel = "【七级】";
                Str_NeedFeatherLevel = "七级";
                need_FeatherID = 10852;
                LevelUpId = 1107;
                break;
            case 310008:
                need_Feather = 1;
                int.TryParse(WingParamArr[13], out need_FeatherEx);
                int.TryParse(WingParamArr[12], out need_Coin);
                Str_TargetLevel = "【八级】";
                Str_NeedFeatherLevel = "八级";
                need_FeatherID = 10853;
                LevelUpId = 1108;
                break;
            case 310009:
                need_Feather = 1;
                int.TryParse(WingParamArr[15], out need_FeatherEx);
                int.TryParse(WingParamArr[14], out need_Coin);
                Str_TargetLevel = "【九级】";
                Str_NeedFeatherLevel = "九级";
                need_FeatherID = 10854;
                LevelUpId = 1109;
                break;
            case 310010:
                need_Feather = 1;
                int.TryParse(WingParamArr[17], out need_FeatherEx);
                int.TryParse(WingParamArr[16], out need_Coin);
                Str_TargetLevel = "【十级】";
                Str_NeedFeatherLevel = "十级";
                need_FeatherID = 10855;
                LevelUpId = 1110;
                break;
        }
    }
    /// <summary>
    /// Decides whether tier WingId can be reached now. The item at key -62 must exist and be tier
    /// WingId - 1, or the result is false at once. It then sums the stack counts of the required
    /// feather and of feather spirits and fails on any shortage of feathers, gold or spirits. The
    /// costs come from the last WingTargetParam call, which is why callers select the target first.
    /// </summary>
    bool WingLevelUpConfirm(int WingId)
    {
        bool confirm = false;
        int Num = 0;//needFeatherNum
        int NumEx = 0;//needFeatherExNum
        InterItem item;
        #region 双重检查 当背后装备加载完毕且适合装备翅膀的时候可装备
        lock (Global.mInterClient.mMainCharacter.mItems)
        {
            if (Global.mInterClient.mMainCharacter.mItems.ContainsKey(-62))
            {
                item = (InterItem)Global.mInterClient.mMainCharacter.mItems[-62];               
                if (item.mTypeID != WingId - 1)
                {                  
                    return confirm;
                }
            }
            else
            {
                return confirm;
            }
        }
        #endregion
        lock (Global.mInterClient.mMainCharacter.mItems)
        {
            foreach (object boxitem in Global.mInterClient.mMainCharacter.mItems.Values)
            {
                item = (InterItem)boxitem;
                if (item != null)
                {
                    // Only positions 0 to 99 and -62 count. A feather type other than
                    // need_FeatherID falls into the same case but adds nothing.
                    if ((item.mPosition >= 0 && item.mPosition < 100) || item.mPosition == -62)
                    {
                        switch (item.mTypeID)
                        {
                            case (int)ItemTypes.LV1FEATHERD:
                            case (int)ItemTypes.LV2FEATHERD:
                            case (int)ItemTypes.LV3FEATHERD:
                            case (int)ItemTypes.LV4FEATHERD:
                            case (int)ItemTypes.LV5FEATHERD:
                            case (int)ItemTypes.LV6FEATHERD:
                            case (int)ItemTypes.LV7FEATHERD:
                            case (int)ItemTypes.LV8FEATHERD:
                            case (int)ItemTypes.LV9FEATHERD:
                            case (int)ItemTypes.LV10FEATHERD:
                                if (item.mTypeID == need_FeatherID)
                                {
                                    Num += item.mZipNum;
                                }

                                break;
                            case (int)ItemTypes.FEATHERSPIRIT:
                                NumEx += item.mZipNum;
                                break;
                        }
                        if (item.mTypeID == WingId - 1 && item.mPosition == -62)
                        {
                            confirm = true;
                        }
                    }
                }
            }
        }
        // A shortage in any of the three costs overrides the true set in the loop.
        if (Num < need_Feather || ((InterGhost)Global.mInterClient.mMainCharacter).mGameMoney < need_Coin || NumEx < need_FeatherEx)
        {
            confirm = false;
        }
        return confirm;
    }   
    /// <summary>
    /// Recounts the same materials as WingLevelUpConfirm for the selected tier and writes counts
    /// and colours into the material labels: white when there is enough and red when short. When
    /// the previous tier is not at -62, slot 1 stays red and the shortfall counts show "?/?"
    /// instead of numbers.
    /// </summary>
    public void WingStatisticalCont()
    {
        int Num = 0;
        int NumEx = 0;
        lock (Global.mInterClient.mMainCharacter.mItems)
        {
            foreach (object boxitem in Global.mInterClient.mMainCharacter.mItems.Values)
            {
                InterItem item = (InterItem)boxitem;
                if (item != null)
                {
                    if ((item.mPosition >= 0 && item.mPosition < 100) || item.mPosition == -62)
                    {
                        switch (item.mTypeID)
                        {
                            case (int)ItemTypes.LV1FEATHERD:
                            case (int)ItemTypes.LV2FEATHERD:
                            case (int)ItemTypes.LV3FEATHERD:
                            case (int)ItemTypes.LV4FEATHERD:
                            case (int)ItemTypes.LV5FEATHERD:
                            case (int)ItemTypes.LV6FEATHERD:
                            case (int)ItemTypes.LV7FEATHERD:
                            case (int)ItemTypes.LV8FEATHERD:
                            case (int)ItemTypes.LV9FEATHERD:
                            case (int)ItemTypes.LV10FEATHERD:
                                if (item.mTypeID == need_FeatherID)
                                {
                                    Num += item.mZipNum;
                                }

                                break;
                            case (int)ItemTypes.FEATHERSPIRIT:
                                NumEx += item.mZipNum;
                                break;
                        }
                        if (item.mTypeID == TargetWingTypeID - 1 && item.mPosition == -62)
                        {
                            ConfirmLevelUp = true;
                            WingMateriallabel1.color = Color.white;
                            WingMaterialNumlabel1.color = Color.white;
                            WingMaterialNumlabel1.text = "1/1";
                        }
                    }
                }
            }
        }
        if (Num >= need_Feather)
        {
            WingMaterialNumlabel2.text = Num + "/" + need_Feather;
            WingMateriallabel2.text = Str_NeedFeatherLevel + "羽毛";
            WingMaterialNumlabel2.color = Color.white;
            WingMateriallabel2.color = Color.white;
        }
        else
        {
            // Numbers behind a shortage are shown only once slot 1 is white; otherwise "?/?"
            // stands in for them.
            if (WingMateriallabel1.color == Color.white)
            {
                WingMaterialNumlabel2.text = Num + "/" + need_Feather;
            }
            else
            {
                WingMaterialNumlabel2.text = "?/?";
            }
            WingMateriallabel2.text = Str_NeedFeatherLevel + "羽毛";
            WingMaterialNumlabel2.color = Color.red;
            WingMateriallabel2.color = Color.red;
            ConfirmLevelUp = false;
        }

        if (NumEx >= need_FeatherEx)
        {
            WingMaterialNumlabel3.text = NumEx + "/" + need_FeatherEx;
            WingMateriallabel3.text = "羽灵";
            WingMaterialNumlabel3.color = Color.white;
            WingMateriallabel3.color = Color.white;
        }
        else
        {
            if (WingMateriallabel1.color == Color.white)
            {
                WingMaterialNumlabel3.text = NumEx + "/" + need_FeatherEx;
            }
            else
            {
                WingMaterialNumlabel3.text = "?/?";
            }
            WingMateriallabel3.text = "羽灵";
            WingMaterialNumlabel3.color = Color.red;
            WingMateriallabel3.color = Color.red;
            ConfirmLevelUp = false;
        }

        // Gold above 10000 is shown divided by 10000 with a "w" suffix, and the integer division
        // drops the remainder: 25000 owned against 15000 needed reads "2w/1w", while 8000 against
        // 15000 reads "8000/1w". Exactly 10000 is printed as is.
        int tempW = 0;
        if (((InterGhost)Global.mInterClient.mMainCharacter).mGameMoney >= need_Coin)
        {
            if (((InterGhost)Global.mInterClient.mMainCharacter).mGameMoney > 10000)
            {
                if (need_Coin > 10000)
                {
                    WingMaterialNumlabel4.text = ((InterGhost)Global.mInterClient.mMainCharacter).mGameMoney / 10000 + "w" + "/" + need_Coin / 10000 + "w";
                }
                else
                {
                    WingMaterialNumlabel4.text = ((InterGhost)Global.mInterClient.mMainCharacter).mGameMoney / 10000 + "w" + "/" + need_Coin;
                }
            }
            else
            {
                if (need_Coin > 10000)
                {
                    WingMaterialNumlabel4.text = ((InterGhost)Global.mInterClient.mMainCharacter).mGameMoney + "/" + need_Coin / 10000 + "w";
                }
                else
                {
                    WingMaterialNumlabel4.text = ((InterGhost)Global.mInterClient.mMainCharacter).mGameMoney + "/" + need_Coin;
                }
            }
            WingMateriallabel4.text = "金币";
            WingMaterialNumlabel4.color = Color.white;
            WingMateriallabel4.color = Color.white;

        }
        else
        {
            if (WingMateriallabel1.color == Color.white)
            {
                if (((InterGhost)Global.mInterClient.mMainCharacter).mGameMoney > 10000)
                {
                    if (need_Coin > 10000)
                    {
                        WingMaterialNumlabel4.text = ((InterGhost)Global.mInterClient.mMainCharacter).mGameMoney / 10000 + "w" + "/" + need_Coin / 10000 + "w";
                    }
                    else
                    {
                        WingMaterialNumlabel4.text = ((InterGhost)Global.mInterClient.mMainCharacter).mGameMoney / 10000 + "w" + "/" + need_Coin;
                    }
                }
                else
                {
                    if (need_Coin > 10000)
                    {
                        WingMaterialNumlabel4.text = ((InterGhost)Global.mInterClient.mMainCharacter).mGameMoney + "/" + need_Coin / 10000 + "w";
                    }
                    else
                    {
                        WingMaterialNumlabel4.text = ((InterGhost)Global.mInterClient.mMainCharacter).mGameMoney + "/" + need_Coin;
                    }
                }
            }
            else
            {
                WingMaterialNumlabel4.text = "?/?";
            }
            WingMateriallabel4.text = "金币";
            WingMateriallabel4.color = Color.red;
            ConfirmLevelUp = false;
        }
        // The button sprite is reset to "up" whatever the outcome.
        LevelUpButton.spriteName = "up";
    }
    /// <summary>
    /// Catches up in fixed steps of mGap: with 0.3 s elapsed since the last step the loop runs
    /// about three times in one frame. A reload step shows the placeholder, switches the spinner
    /// on, starts loading "in/in/" plus WingIconID and sets the scale. Each step with a ready
    /// collection switches the spinner off, shows frame WingmFrame on both previews and advances
    /// the frame.
    /// </summary>
    void drawWing()
    {
        if (!LoadWing)
        {
            return;
        }

        Sp_time += Time.deltaTime;
        while (mTick < Sp_time)
        {
            if (ReLoadWing)
            {
                TargetWing.SetSprite(tk2dSpriteDefault, "default");
                TargetWing1.SetSprite(tk2dSpriteDefault, "default");
                WingLoading = true;
                WingAnim = null;
                string name = "in/in/" + WingIconID;
                ReLoadWing = false;
                WingAnim = mLoader.LoadAnim(name, false);
                // Scale per icon ID: 140 for 310002, 130 for 310003 to 310006, 120 for 310007 and
                // 70 for any other.
                switch (WingIconID)
                {
                    case 310002:
                        TargetWing.transform.localScale = new Vector3(140.0f, 140.0f, 1.0f);
                        TargetWing1.transform.localScale = new Vector3(140.0f, 140.0f, 1.0f);
                        break;
                    case 310003:
                        TargetWing.transform.localScale = new Vector3(130.0f, 130.0f, 1.0f);
                        TargetWing1.transform.localScale = new Vector3(130.0f, 130.0f, 1.0f);
                        break;
                    case 310004:
                        TargetWing.transform.localScale = new Vector3(130.0f, 130.0f, 1.0f);
                        TargetWing1.transform.localScale = new Vector3(130.0f, 130.0f, 1.0f);
                        break;
                    case 310005:
                        TargetWing.transform.localScale = new Vector3(130.0f, 130.0f, 1.0f);
                        TargetWing1.transform.localScale = new Vector3(130.0f, 130.0f, 1.0f);
                        break;
                    case 310006:
                        TargetWing.transform.localScale = new Vector3(130.0f, 130.0f, 1.0f);
                        TargetWing1.transform.localScale = new Vector3(130.0f, 130.0f, 1.0f);
                        break;
                    case 310007:
                        TargetWing.transform.localScale = new Vector3(120.0f, 120.0f, 1.0f);
                        TargetWing1.transform.localScale = new Vector3(120.0f, 120.0f, 1.0f);
                        break;
                    default:
                        TargetWing.transform.localScale = new Vector3(70.0f, 70.0f, 1.0f);
                        TargetWing1.transform.localScale = new Vector3(70.0f, 70.0f, 1.0f);
                        break;
                }
            }

            if (WingAnim != null)
            {
                tk2dSpriteCollectionData dd = WingAnim.GetGameObject();
                if (dd != null)
                {
                    WingLoading = false;
                    TargetWing.SetSprite(dd, WingmFrame.ToString());
                    TargetWing1.SetSprite(dd, WingmFrame.ToString());

                    // While the one-click preview is visible, it keeps its own collection once
                    // that differs from the default; otherwise it takes the wing collection and
                    // moves its renderer to sorting layer "Layer 1".
                    tk2dSpriteCollectionData d = FastLevelTexture.Collection;
                    if (FastLevelTexture.gameObject.activeSelf == true && FastLevelTexture.Collection != tk2dSpriteDefault)
                    {
                        FastLevelTexture.SetSprite(d, WingmFrame.ToString());
                    }
                    else if (FastLevelTexture.gameObject.activeSelf == true && FastLevelTexture.Collection == tk2dSpriteDefault)
                    {
                        FastLevelTexture.SetSprite(dd, WingmFrame.ToString());
                        FastLevelTexture.GetComponent<Renderer>().sortingLayerName = "Layer 1";
                    }

                    WingmFrame++;
                    if (WingmFrame > 4)
                    {
                        WingmFrame = 1;
                    }
                }
                dd = null;
            }
            mTick += mGap;
        }
    }
    /// <summary>
    /// Sends the upgrade request for LevelUpId. It is blocked while the one-click panel is open or
    /// before any tier is selected. When slot 1 is not white, meaning the previous tier is not at
    /// -62, it shows an alert and stops: code 1102 asks for the first wing, and code 1110
    /// separately reports when the top tier is already at -62.
    /// </summary>
    void LevelUp()
    {
        if (FastLevel.activeSelf)
        {
            return;
        }
        //发送培养指令
        if (LevelUpId == -1)
        {
            Global.Alert("请选择升级对象！！！");
            return;
        }
        if (WingMateriallabel1.color != Color.white)
        {
            switch (LevelUpId)
            {
                case 1102:
                    Global.Alert("需要装备一级翅膀！！！");
                    break;
                case 1110:
                    if (Global.mInterClient.mMainCharacter.mItems.ContainsKey(-62))
                    {
                        lock (Global.mInterClient.mMainCharacter.mItems)
                        {
                            InterItem item = (InterItem)Global.mInterClient.mMainCharacter.mItems[-62];
                            if (item.mTypeID == (310001 + mEnableLevel))
                            {
                                Global.Alert("你已装备最高级翅膀！！！");
                            }
                            else
                            {
                                Global.Alert("需要装备上一级翅膀！！！");
                            }
                        }
                    }
                    else
                    {
                        Global.Alert("需要装备上一级翅膀！！！");
                    }
                    break;
                default:
                    Global.Alert("需要装备上一级翅膀！！！");
                    break;
            }
            return;
        }

        // The effect and sound depend on ConfirmLevelUp, but the request below is sent whether it
        // is set or not. The previous effect object is destroyed first, so only one exists.
        if (ConfirmLevelUp)
        {
            if (WingLevelUpEffect != null)
            {
                UnityEngine.Object.Destroy(WingLevelUpEffect);
            }
            WingLevelUpEffect = UnityEngine.Object.Instantiate(Res_WingLevelUpEffect) as GameObject;
            WingLevelUpEffect.transform.parent = mWingEffectPanel;
            WingLevelUpEffect.transform.localPosition = new Vector3(-137.0f, -70.0f, -3.0f);
            WingLevelUpEffect.transform.localScale = new Vector3(40.7f, 40.7f, 40.7f);
            AudioSource m_audioBody = this.GetComponent<AudioSource>();
            if (m_audioBody.enabled == true)
            {
                if (Global.YinXiaoIsOn)
                {
                    m_audioBody.Play();
                }
            }
        }
        Global.mInterClient.IconTalk("chibang", "", LevelUpId.ToString());
    }
    /// <summary>
    /// Confirms a one-click upgrade. Without a quote (FastLevelKey 0) nothing happens. Otherwise
    /// the panel closes first; a short mVCoin balance then raises an alert naming the target and
    /// cost, and a sufficient one plays the effect and sends the quote's key.
    /// </summary>
    void YuanBaoLevelUp()
    {
        if(FastLevelKey == 0)
        {
            return;
        }
        CloseFastLevel();
        if (Global.mInterClient.mMainCharacter.mVCoin < needYuanBao)
        {
            Global.Alert("亲~一键升级成" + FastTagetName + "需要元宝" + needYuanBao + "，元宝不足啦，咱去充值吧！");
            return;
        }
        WingLevelUpEffect = UnityEngine.Object.Instantiate(Res_WingLevelUpEffect) as GameObject;
        WingLevelUpEffect.transform.parent = mWingEffectPanel;
        WingLevelUpEffect.transform.localPosition = new Vector3(-137.0f, -70.0f, -3.0f);
        WingLevelUpEffect.transform.localScale = new Vector3(40.7f, 40.7f, 40.7f);
        AudioSource m_audioBody = this.GetComponent<AudioSource>();
        if (m_audioBody.enabled == true)
        {
            if (Global.YinXiaoIsOn)
            {
                m_audioBody.Play();
            }
        }
        Global.mInterClient.IconTalk("chibang", "", FastLevelKey.ToString());
        FastLevelKey = 0;
    }
    /// <summary>
    /// Hides the one-click panel, resets its preview to the placeholder so drawWing hands it the
    /// wing collection next time, and blanks its labels.
    /// </summary>
    void CloseFastLevel()
    {
        FastLevel.SetActive(false);
        FastLevelTexture.SetSprite(tk2dSpriteDefault, "default");
        FastLevelTexture.gameObject.SetActive(false);
        FastLevelNeedYuanBao.text = string.Empty;
        FastLevelYuanBao.text = string.Empty;
        FastLevelTarget.text = string.Empty;
    }
    /// <summary>
    /// Asks the UI receiver, through Unity's SendMessage to "uiToui", to handle a WingKey message.
    /// </summary>
    void reloads()
    {
        GarteRel.Msgparam newparam = new GarteRel.Msgparam();
        newparam.msgType = (int)MsgType.WingKey;
        Global.mUIReceive.SendMessage("uiToui", newparam);
    }
    /// <summary>
    /// Strips the level suffixes "(1级)" to "(10级)" from a definition name, so "Name(3级)" becomes
    /// "Name"; the replacement for "(1级)" cannot touch "(10级)". Null or empty names are returned
    /// unchanged.
    /// </summary>
    string WingNameHander(string desp)
    {
        if (!string.IsNullOrEmpty(desp))
        {
            for (int i = 1; i < 11; i++)
            {
                desp = desp.Replace("(" + i + "级)", string.Empty);
            }
        }
        return desp;
    }
    /// <summary>
    /// Finds the highest type ID strictly between 310000 and 310020 among all the character's
    /// items, in any position, and stores it in PlayerPrefs under a key holding the character name,
    /// or 0 when there is none. SelectWingTarget reads it back to show the activation state.
    /// </summary>
    void WingActivating()
    {
        int WingLevel = 0;
        lock (Global.mInterClient.mMainCharacter.mItems)
        {
            foreach (object JitemNode in Global.mInterClient.mMainCharacter.mItems.Values)
            {
                InterItem JItem = (InterItem)JitemNode;
                if (JItem.mTypeID > 310000 && JItem.mTypeID < 310020)
                {
                    if (JItem.mTypeID > WingLevel)
                    {
                        WingLevel = JItem.mTypeID;
                    }
                }
            }
        }
        PlayerPrefs.SetInt("WingActivatingLevel_" + ((InterGhost)Global.mInterClient.mMainCharacter).mName, WingLevel);
    }
    /// <summary>
    /// Maps a slot index string to the item whose tip is shown: 0 the previous tier, 1 the feather,
    /// 2 item 19057, 3 item 19000. Any other or unparsable input shows nothing.
    /// </summary>
    public void WingTip(string _MaterialItemid)
    {
        int MaterialItemid = -1;
        int.TryParse(_MaterialItemid, out MaterialItemid);
        switch (MaterialItemid)
        {
            case 0:
                WingTips(MaterialItem1TypeId);
                break;
            case 1:
                WingTips(MaterialItem2TypeId);
                break;
            case 2:
                WingTips(19057);
                break;
            case 3:
                WingTips(19000);
                break;
        }
    }
    /// <summary>
    /// Opens the item tip for a type ID alone, with no item instance passed.
    /// </summary>
    void WingTips(int typeId)
    {
        itemTipPanel.Init(null, typeId, string.Empty,true,true,-1);
    }
    /// <summary>
    /// Scrolls the list toward target y by 15 units per frame, shifting the clip range the opposite
    /// way, and stops once within 20 units; a start within 10 units does not move at all. From y 0
    /// toward 150 it steps to 15, 30 and on to 135, and stops there.
    /// </summary>
    IEnumerator MoveWingItems(float target)
    {
        bool MoveOver = true;
        if ((WingItemPanel.transform.localPosition.y < target + 10 && WingItemPanel.transform.localPosition.y > target)
            || (WingItemPanel.transform.localPosition.y > target - 10 && WingItemPanel.transform.localPosition.y < target))
        {
            MoveOver = false;
        }
        while (MoveOver)
        {
            if (WingItemPanel.transform.localPosition.y > target)
            {
                WingItemPanel.transform.localPosition -= new Vector3(0.0f, 15.0f, 0.0f);
                WingItemPanelobj.clipRange += new Vector4(0f, 15f, 0f, 0f);
            }
            else
            {
                WingItemPanel.transform.localPosition += new Vector3(0.0f, 15.0f, 0.0f);
                WingItemPanelobj.clipRange -= new Vector4(0f, 15f, 0f, 0f);
            }
            if ((WingItemPanel.transform.localPosition.y < target + 20 && WingItemPanel.transform.localPosition.y > target)
                || (WingItemPanel.transform.localPosition.y > target - 20 && WingItemPanel.transform.localPosition.y < target))
            {
                MoveOver = false;
            }
            yield return false;
        }
    }
    void ClickSound()
    {
        Global.OpenCloseSound();
    }
}
