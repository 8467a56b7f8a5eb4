/*
 * Drives the equipment-upgrade screen. It lays out eleven equipment slots from the main
 * character's items, lets the player pick a slot and an upgrade stone from the bag, and shows a
 * before/after preview. It then plays a hammer-and-fire animation and sends the mode-1
 * UpgradeEquip call only when that animation ends. Shared selection state lives in SendPostion
 * ([0] the slot position, [1] the stone's bag position, int.MaxValue meaning none), StonePos (bag
 * position per stone kind) and AllEquipLevel (upgrade level per slot). Server replies arrive
 * through GetCurEquipData, GetNextLevelData, RecLevelData and QHResult, which rebuild labels and
 * re-run Equip_Click, while missing item definitions and icons are requested and then polled every
 * half second or filled later by Update_StoneIcon and Update_EquipIcon. Start depends on Awake
 * having filled FusionData, whose first entry is the highest upgrade level.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using InterMsg;

/// <summary>
/// Index layout the inspector lists must follow. StonePos needs at least 19 entries: 0..9 for stone
/// types 12001..12010 and 10..18 for 13002..13010. EightStoneTex and EightStoneLabel hold the stone
/// list, [0] for the ordinary stone and [1..9] for the +2..+10 advanced stones. mItemEffect [0] is
/// the selected stone, [1..10] mirror the list, [11] is the selected equipment and [12] the
/// upgraded preview. SendPostion, Sound, ATKType and BlackStoneTex need two entries each;
/// BeforePoint, AfterPoint, Arrow and both param label lists need four.
/// </summary>
public class QiangHua : MonoBehaviour
{
    #region 游戏对象
    /// <summary>
    /// 装备面板
    /// </summary>
    public Transform ZhuangBei;
    /// <summary>
    /// 装备强化前属性面板
    /// </summary>
    public Transform BeforeParam;
    /// <summary>
    /// 装备强化后属性面板
    /// </summary>
    public Transform AfterParam;
    /// <summary>
    /// 装备栏Bg
    /// </summary>
    public Transform mRightItemBg;
    /// <summary>
    /// 装备面板对象
    /// </summary>
    public GameObject ZhuangBeiPrefab;
    /// <summary>
    /// 强化石列表Bg节点
    /// </summary>
    public GameObject AllStones;
    /// <summary>
    /// 锤与火Bg节点
    /// </summary>
    public UITexture AnimBG;
    /// <summary>
    /// 装备列表背景图片
    /// </summary>
    public UISprite BlackEquipTex;
    /// <summary>
    /// 强化石列表背景图片
    /// </summary>
    public List<UISprite> BlackStoneTex = new List<UISprite>();
    /// <summary>
    /// 强化按钮背景
    /// </summary>
    public UISprite mQianghuaButtonBg;
    /// <summary>
    /// 物品特效列表
    /// </summary>
    public List<UISprite> mItemEffect = new List<UISprite>();
    /// <summary>
    /// 物品图标列表
    /// </summary>
    public List<UISprite> mItemSprite = new List<UISprite>();
    /// <summary>
    /// 选中装备边框背景图片
    /// </summary>
    public UISprite XuanZhong;
    /// <summary>
    /// 选中装备
    /// </summary>
    public UITexture SelectedEquipTex;
    /// <summary>
    /// 选中强化石
    /// </summary>
    public UITexture SelectedStoneTex;
    /// <summary>
    /// 强化后装备
    /// </summary>
    public UITexture AfterEquipTex;
    /// <summary>
    /// 八级强化石列表
    /// </summary>
    public List<UITexture> EightStoneTex = new List<UITexture>();
    /// <summary>
    /// 强化石名称列表
    /// </summary>
    public List<UILabel> EightStoneLabel = new List<UILabel>();
    /// <summary>
    /// 锤子
    /// </summary>
    public tk2dSprite ChuiZi;
    /// <summary>
    /// 火焰
    /// </summary>
    public tk2dSprite HuoYan;
    /// <summary>
    /// 声音列表
    /// </summary>
    public List<AudioSource> Sound = new List<AudioSource>();
    /// <summary>
    /// 显示强化石控件
    /// </summary>
    public BoxCollider ShowStoneBox;
    /// <summary>
    /// 强化按钮控件
    /// </summary>
    public BoxCollider QiangHuaButtonBox;
    /// <summary>
    /// 强化箭头列表
    /// </summary>
    public List<GameObject> Arrow = new List<GameObject>();
    /// <summary>
    /// 物品图标材质的shader
    /// </summary>
    public Shader Item_Shader;
    #endregion

    #region UI变量
    /// <summary>
    /// 强化前等级
    /// </summary>
    public UILabel BeforeLevel;
    /// <summary>
    /// 强化前战斗力
    /// </summary>
    public UILabel BeforeZDL;
    /// <summary>
    /// 强化后等级
    /// </summary>
    public UILabel AfterLevel;
    /// <summary>
    /// 强化后战斗力
    /// </summary>
    public UILabel AfterZDL;
    /// <summary>
    /// 选择的装备名称
    /// </summary>
    public UILabel SelectedEquipName;
    /// <summary>
    /// 选择的装备强化等级
    /// </summary>
    public UILabel SelectedEquipUpgrade;
    /// <summary>
    /// 选择的强化石名称
    /// </summary>
    public UILabel SelectedStoneName;
    /// <summary>
    /// 强化所需金币
    /// </summary>
    public UILabel NeedGold;
    /// <summary>
    /// 下一级强化石文本
    /// </summary>
    public UILabel NextLevelStone;
    /// <summary>
    /// 强化进度
    /// </summary>
    public UILabel ProgressLevel;
    /// <summary>
    /// 当前属性
    /// </summary>
    public UILabel CurParam;
    /// <summary>
    /// 下一级属性
    /// </summary>
    public UILabel NextParam;
    /// <summary>
    /// 选中装备等级
    /// </summary>
    public EquipStar SelectedEquipStar;
    #endregion

    #region 字典列表
    /// <summary>
    /// 强化前各项属性值
    /// </summary>
    public List<int> BeforePoint = new List<int>();
    /// <summary>
    /// 强化后各项属性值
    /// </summary>
    public List<int> AfterPoint = new List<int>();
    /// <summary>
    /// 次级属性标签
    /// </summary>
    public List<UILabel> ATKType = new List<UILabel>();
    /// <summary>
    /// 强化前属性列表
    /// </summary>
    public List<UILabel> BeforeParamLabel = new List<UILabel>();
    /// <summary>
    /// 强化后属性列表
    /// </summary>
    public List<UILabel> AfterParamLabel = new List<UILabel>();
    /// <summary>
    /// 发送服务器信息
    /// </summary>
    public List<int> SendPostion = new List<int>();
    /// <summary>
    /// 所有强化石位置
    /// </summary>
    public List<int> StonePos = new List<int>();
    /// <summary>
    /// 需要强化等级
    /// </summary>
    Dictionary<int, int> NeedLevel = new Dictionary<int, int>();

    /// <summary>
    /// 所有装备强化等级
    /// </summary>
    Dictionary<int, int> AllEquipLevel = new Dictionary<int, int>();
    /// <summary>
    /// 所有强化石贴图列表
    /// </summary>
    Dictionary<int, Texture> AllStoneTex = new Dictionary<int, Texture>();
    /// <summary>
    /// 装备列表
    /// </summary>
    Dictionary<int, QHZhuangBei> mEquip = new Dictionary<int, QHZhuangBei>();
    /// <summary>
    /// 强化所需的数据
    /// </summary>
    public List<int> FusionData = new List<int>();
    #endregion

    #region 其他变量
    /// <summary>
    /// 等级动画时间
    /// </summary>
    float mTime = 0;
    /// <summary>
    /// 选中框动画时间
    /// </summary>
    float sTime = 0;
    /// <summary>
    /// 洞散
    /// </summary>
    float addpoint = 0f;
    /// <summary>
    /// 下一等级洞散
    /// </summary>
    float nextaddpoint = 0f;
    /// <summary>
    /// 选中框动画图片状态
    /// </summary>
    int ShinePicState = 1;
    /// <summary>
    /// 8级UI石头的状态
    /// </summary>
    int AllStoneShowState = 0;
    /// <summary>
    /// 锤火动画状态，用于计时
    /// </summary>
    int AnimPicState = 0;
    /// <summary>
    /// 装备等级
    /// </summary>
    public int EquipLevel = 0;
    /// <summary>
    /// 是否开始强化动作
    /// </summary>
    bool AnimStart = false;
    /// <summary>
    /// 判断是否是第一次打开
    /// </summary>
    bool FirstEquip = true;
    /// <summary>
    /// 第一件装备的Pos
    /// </summary>
    int FirstEquipPos = 0;
    /// <summary>
    /// 存当前的装备以便强化成功后直接显示强化后的数据
    /// </summary>
    public QHZhuangBei It;
    /// <summary>
    /// 数据引用
    /// </summary>
    private UIMsgReceive _UIMsgReceive;
    /// <summary>
    /// 从几级开始显示全身强化
    /// </summary>
    int ShowFromLevel = 6;
    /// <summary>
    /// 装备等级
    /// </summary>
    int MinLevel;
    /// <summary>
    /// 当前已有（Num/11）
    /// </summary>
    int Num;
    /// <summary>
    /// 下一级已有（Num/11）
    /// </summary>
    int NextNum;
    /// <summary>
    /// 当前是否激活
    /// </summary>
    string jihuo = string.Empty;
    /// <summary>
    /// 下一级是否激活
    /// </summary>
    string nextjihuo = string.Empty;
    /// <summary>
    /// 选中装备信息
    /// </summary>
    InterMsg.InterItem selectItem;

    /// <summary>
    /// 进度面板
    /// </summary>
    public GameObject ProgressPanel;

    /// <summary>
    /// 上级强化需要的等级
    /// </summary>
    public int NeededLevel = 0;
    /// <summary>
    /// Gold cost parsed from field [8] of the next-level reply. QiangHuaClick compares it with cash
    /// plus bound cash, and QHResult resets it to 0 until a new reply arrives.
    /// </summary>
    public int NeededGold = 0;
    /// <summary>
    /// Level the equipment would reach with the chosen stone. It is EquipLevel + 1 for the ordinary
    /// stone, N for an advanced +N stone, and 0 when no stone is found. GetNextLevelData shows it
    /// and uses it as the NeedLevel key.
    /// </summary>
    public int SelectedStoneLevel = 0;
    /// <summary>
    /// Set to 1 for an ordinary stone, to the stone level minus 2 for an advanced one (a +4 stone
    /// gives 2), and to 0 when no stone is chosen. QHResult clears it.
    /// </summary>
    public int GuildTipsPos = 0;

    /// <summary>
    /// 帮助面板
    /// </summary>
    public GameObject HelpPanel;

    /// <summary>
    /// 动画面板
    /// </summary>
    public GameObject AnimPanel;
    //装备图标刷新时间器
    float equipStarRefreshTime = 0f;
    #endregion
    #region 刷新面板
    /// <summary>
    /// 初始化强化属性
    /// </summary>
    void Awake()
    {
        #region 刷新面板物件
        // Update, FixedUpdate and most handlers read SelectedEffectTime, the effect atlas and the
        // anchors through this reference, so it has to be set here before any of them run.
        _UIMsgReceive = Global.mUIReceive.GetComponent<UIMsgReceive>();
        // The animation backdrop spans three times the distance between the left and right
        // anchors. The cast truncates before the multiply, so a span of 1280.6 becomes 1280 * 3 =
        // 3840; the height is derived the same way from the top and bottom anchors.
        AnimBG.width = (int)(_UIMsgReceive.rightAnchor.transform.localPosition.x - _UIMsgReceive.leftAnchor.transform.localPosition.x) * 3;
        AnimBG.height = (int)(_UIMsgReceive.TopAnchor.transform.localPosition.y - _UIMsgReceive.DownAnchor.transform.localPosition.y) * 3;
        // Keeps the backdrop's collider the same size as the enlarged texture.
        AnimBG.GetComponent<BoxCollider>().size = new Vector3(AnimBG.width, AnimBG.height, 0f);
        #endregion
        #region 在客户端写死数据
        // FusionData[0] is the highest upgrade level. Start, Equip_Click, LoadEquipTex,
        // CheckAllEquipLevel and ShowStoneClick all read it, so it must be added before Start
        // runs. The second entry is copied from mFusionPriorityBindFlag.
        FusionData.Add(Global.mInterClient.mUpStoneMaxLevel);
        FusionData.Add(Global.mInterClient.mFusionPriorityBindFlag);
        #endregion
        for (int i = 0; i < StonePos.Count; i++)
        {
            // int.MaxValue marks a stone kind that is not in the bag. Every reader compares
            // against it before using the stored position.
            StonePos[i] = int.MaxValue;
        }
    }

    /// <summary>
    /// 为UIicon赋值
    /// </summary>
    void Start()
    {
        //设置物品特效icon
        foreach (UISprite sprite in mItemSprite)
        {
            // Null entries in the inspector list are skipped rather than assigned the atlas.
            if (sprite != null)
            {
                sprite.atlas = Global.ItemAtlas;
            }
        }

        //缓存icons
        for (int i = 12001; i < 12001 + FusionData[0]; i++)
        {
            // Pre-caches the ordinary stone icons from 12001 up to 12000 + FusionData[0]; with a
            // maximum of 10 that is 12001..12010. Types whose definition is not loaded yet are
            // requested and polled by GetStoneTex.
            GetStoneTex(i);
        }
        for (int i = 13001; i < 13001 + FusionData[0]; i++)
        {
            // Does the same for the advanced stones from 13001 upward, so CheckProStone and
            // CheckAllProStone usually find their texture already in AllStoneTex.
            GetStoneTex(i);
        }
        // The order matters. StonePos must be filled before EquipInstantiate, because loading the
        // first equipped slot can call Equip_Click, which reads StonePos through CheckComStone.
        CheckAllStone();

        // EquipInstantiate seeds AllEquipLevel, and CheckAllEquipLevel then reduces it to the
        // whole-body minimum. Running the second call first would compute over an empty table.
        EquipInstantiate();
        CheckAllEquipLevel();
    }

    void FixedUpdate()
    {
        #region 刷新选中装备一定时间后会进行闪烁
        // Inside FixedUpdate, Unity's Time.deltaTime returns the fixed timestep. The frame
        // therefore advances once SelectedEffectTime worth of fixed steps has accumulated.
        sTime += Time.deltaTime;
        if (sTime >= _UIMsgReceive.SelectedEffectTime)
        {
            sTime = 0;
            // Cycles 1, 2, 3, 4, 1, … so the frame sprite names run from 0001 to 0004.
            ShinePicState++;
            if (ShinePicState > 4)
            {
                ShinePicState = 1;
            }
            if (XuanZhong != null)
            {
                XuanZhong.spriteName = "000" + ShinePicState;
            }
        }
        #endregion
    }

    /// <summary>
    /// 锤子和火焰的动画
    /// </summary>
    void Update()
    {
        #region 锤火动画
        // AnimStart is set only by QiangHuaClick, after its level and gold checks pass.
        if (AnimStart)
        {
            AnimPanel.SetActive(true);

            mTime += Time.deltaTime;
            // Each animation frame lasts 0.08 s, and the leftover time is dropped on each step.
            // Frames 1..14 are shown and the 15th step ends the run, so one strike takes roughly
            // 15 × 0.08 = 1.2 s.
            if (mTime >= 0.08f)
            {
                mTime = 0;
                AnimPicState++;

                // After the 14th frame the counter returns to 0, the flag and panel are turned off
                // and the strike sound stops if it is still playing.
                if (AnimPicState > 14)
                {
                    AnimPicState = 0;
                    AnimStart = false;
                    AnimPanel.SetActive(false);
                    if (Sound[0].isPlaying)
                    {
                        Sound[0].Stop();
                    }
                    // This is the only UpgradeEquip call with mode 1; previews elsewhere use mode
                    // 0 and slot clicks use mode 2. SendPostion is read now, at the end of the
                    // animation, so it must not change while the strike plays.
                    Global.mInterClient.UpgradeEquip(SendPostion[0], SendPostion[1], 1);
                }

                // Runs on every step including the resetting one, so the sprites end on frame 0,
                // ready for the next strike.
                ChuiZi.SetSprite("chuizi_" + AnimPicState);
                HuoYan.SetSprite("huo_" + AnimPicState);
            }
        }
        #endregion
        // Runs every frame, whether or not the animation is playing.
        RefreshEquipStar();
    }

    void RefreshEquipStar()
    {
        equipStarRefreshTime += Time.deltaTime;
        // Re-initialises the star display about five times a second from selectItem. Equip_Click
        // sets selectItem and the empty-panel path of ChangeBoxEnabled clears it.
        if (equipStarRefreshTime > 0.2f)
        {
            equipStarRefreshTime = 0;

            if (SelectedEquipStar != null)
            {
                SelectedEquipStar.Init(selectItem);
            }
        }
    }
    #endregion

    #region 实例化装备列表
    /// <summary>
    /// 实例化装备列表
    /// </summary>
    void EquipInstantiate()
    {
        // Cleared first because every slot below is inserted with Add, which throws on a key that
        // already exists.
        AllEquipLevel.Clear();

        #region 武器,头盔,衣服,左护腕,左戒指,宝石,项链,腰带,右护腕,右戒指,鞋子
        // Eleven fixed slots. The switch gives each its equipped position code, screen place and
        // placeholder sprite: weapon -4, helmet -8, armour -6, left wrist -12, left ring -10, gem
        // -22, necklace -14, belt -18, right wrist -13, right ring -11, shoes -20.
        for (int i = 0; i < 11; i++)
        {
            //实例化一个装备并放在对应位置
            GameObject zbObj = Instantiate(ZhuangBeiPrefab) as GameObject;
            zbObj.transform.parent = ZhuangBei;
            zbObj.transform.localScale = new Vector3(1f, 1f, 1f);

            //获取到装备的脚本组件
            QHZhuangBei zb = zbObj.GetComponent<QHZhuangBei>();
            zb.mTarget = this.gameObject;

            switch (i)
            {
                case 0:
                    zbObj.name = i.ToString() + "_武器";
                    // The left column sits at x = -460 with rows 105 apart from y = 210 down to
                    // -210. The weapon shares the top row at x = -355, and the right column
                    // mirrors the layout at x = 460.
                    zbObj.transform.localPosition = new Vector3(-355f, 210f, 0f);
                    zb.NoEquipTex.spriteName = "wuqi";
                    zb.Pos = -4;
                    // Every slot starts at level 0, so an empty slot counts as 0 when
                    // CheckAllEquipLevel takes the minimum and holds the whole-body tier down.
                    AllEquipLevel.Add(-4, 0);
                    break;
                case 1:
                    zbObj.name = i.ToString() + "_头盔";
                    zbObj.transform.localPosition = new Vector3(-460f, 210f, 0f);
                    zb.NoEquipTex.spriteName = "toukui";
                    zb.Pos = -8;
                    AllEquipLevel.Add(-8, 0);
                    break;
                case 2:
                    zbObj.name = i.ToString() + "_衣服";
                    zbObj.transform.localPosition = new Vector3(-460f, 105f, 0f);
                    zb.NoEquipTex.spriteName = "yifu";
                    zb.Pos = -6;
                    AllEquipLevel.Add(-6, 0);
                    break;
                case 3:
                    zbObj.name = i.ToString() + "_左护腕";
                    zbObj.transform.localPosition = new Vector3(-460f, 0f, 0f);
                    zb.NoEquipTex.spriteName = "huwan";
                    zb.Pos = -12;
                    AllEquipLevel.Add(-12, 0);
                    break;
                case 4:
                    zbObj.name = i.ToString() + "_左戒指";
                    zbObj.transform.localPosition = new Vector3(-460f, -105f, 0f);
                    zb.NoEquipTex.spriteName = "jiezhi";
                    zb.Pos = -10;
                    AllEquipLevel.Add(-10, 0);
                    break;
                case 5:
                    zbObj.name = i.ToString() + "_宝石";
                    zbObj.transform.localPosition = new Vector3(-460f, -210f, 0f);
                    zb.NoEquipTex.spriteName = "baoshi";
                    zb.Pos = -22;
                    AllEquipLevel.Add(-22, 0);
                    break;
                case 6:
                    zbObj.name = i.ToString() + "_项链";
                    zbObj.transform.localPosition = new Vector3(460f, 210f, 0f);
                    zb.NoEquipTex.spriteName = "xianglian";
                    zb.Pos = -14;
                    AllEquipLevel.Add(-14, 0);
                    break;
                case 7:
                    zbObj.name = i.ToString() + "_腰带";
                    zbObj.transform.localPosition = new Vector3(460f, 105f, 0f);
                    zb.NoEquipTex.spriteName = "yaodai";
                    zb.Pos = -18;
                    AllEquipLevel.Add(-18, 0);
                    break;
                case 8:
                    zbObj.name = i.ToString() + "_右护腕";
                    zbObj.transform.localPosition = new Vector3(460f, 0f, 0f);
                    zb.NoEquipTex.spriteName = "huwan";
                    zb.Pos = -13;
                    AllEquipLevel.Add(-13, 0);
                    break;
                case 9:
                    zbObj.name = i.ToString() + "_右戒指";
                    zbObj.transform.localPosition = new Vector3(460f, -105f, 0f);
                    zb.NoEquipTex.spriteName = "jiezhi";
                    zb.Pos = -11;
                    AllEquipLevel.Add(-11, 0);
                    break;
                case 10:
                    zbObj.name = i.ToString() + "_鞋子";
                    zbObj.transform.localPosition = new Vector3(460f, -210f, 0f);
                    zb.NoEquipTex.spriteName = "xiezi";
                    zb.Pos = -20;
                    AllEquipLevel.Add(-20, 0);
                    break;
            }

            // Binds the slot to the character's item at that position, if one exists. This may
            // also pick the slot as the default selection.
            LoadEquipTex(zb);
        }
        #endregion
    }
    /// <summary>
    /// 刷新当前的装备等级
    /// </summary>
    void RefreshEquipLevel()
    {
        // Locks the shared item table while iterating, as every other reader of it in this class
        // does.
        lock (Global.mInterClient.mMainCharacter.mItems)
        {
            foreach (object obj in Global.mInterClient.mMainCharacter.mItems.Values)
            {
                InterItem tmp = (InterItem)obj;
                // Only the eleven equipped positions are recorded; any other position falls to
                // default. A slot's value is only overwritten when a matching item is found, so a
                // slot with no item keeps the value it already had.
                switch (tmp.mPosition)
                {
                    case -4://武器
                        if (AllEquipLevel.ContainsKey(-4))
                            AllEquipLevel[-4] = tmp.mUpgradeCount;
                        else
                            AllEquipLevel.Add(-4, tmp.mUpgradeCount);
                        break;
                    case -8://头盔
                        if (AllEquipLevel.ContainsKey(-8))
                            AllEquipLevel[-8] = tmp.mUpgradeCount;
                        else
                            AllEquipLevel.Add(-8, tmp.mUpgradeCount);
                        break;
                    case -6://衣服
                        if (AllEquipLevel.ContainsKey(-6))
                            AllEquipLevel[-6] = tmp.mUpgradeCount;
                        else
                            AllEquipLevel.Add(-6, tmp.mUpgradeCount);
                        break;
                    case -12://左护腕
                        if (AllEquipLevel.ContainsKey(-12))
                            AllEquipLevel[-12] = tmp.mUpgradeCount;
                        else
                            AllEquipLevel.Add(-12, tmp.mUpgradeCount);
                        break;
                    case -10://左戒指
                        if (AllEquipLevel.ContainsKey(-10))
                            AllEquipLevel[-10] = tmp.mUpgradeCount;
                        else
                            AllEquipLevel.Add(-10, tmp.mUpgradeCount);
                        break;
                    case -22://宝石
                        if (AllEquipLevel.ContainsKey(-22))
                            AllEquipLevel[-22] = tmp.mUpgradeCount;
                        else
                            AllEquipLevel.Add(-22, tmp.mUpgradeCount);
                        break;
                    case -14://项链
                        if (AllEquipLevel.ContainsKey(-14))
                            AllEquipLevel[-14] = tmp.mUpgradeCount;
                        else
                            AllEquipLevel.Add(-14, tmp.mUpgradeCount);
                        break;
                    case -18://腰带
                        if (AllEquipLevel.ContainsKey(-18))
                            AllEquipLevel[-18] = tmp.mUpgradeCount;
                        else
                            AllEquipLevel.Add(-18, tmp.mUpgradeCount);
                        break;
                    case -13://右护腕
                        if (AllEquipLevel.ContainsKey(-13))
                            AllEquipLevel[-13] = tmp.mUpgradeCount;
                        else
                            AllEquipLevel.Add(-13, tmp.mUpgradeCount);
                        break;
                    case -11://右戒指
                        if (AllEquipLevel.ContainsKey(-11))
                            AllEquipLevel[-11] = tmp.mUpgradeCount;
                        else
                            AllEquipLevel.Add(-11, tmp.mUpgradeCount);
                        break;
                    case -20://鞋子
                        if (AllEquipLevel.ContainsKey(-20))
                            AllEquipLevel[-20] = tmp.mUpgradeCount;
                        else
                            AllEquipLevel.Add(-20, tmp.mUpgradeCount);
                        break;
                    default:
                        break;
                }
            }
        }
    }  
    /// <summary>
    /// 刷新装备列表
    /// </summary>
    /// <param name="zb"></param>
    void LoadEquipTex(QHZhuangBei zb)
    {
        // Scans every item for the one worn at zb.Pos. An empty slot matches nothing and is left
        // without an Item, an icon or an mEquip entry.
        lock (Global.mInterClient.mMainCharacter.mItems)
        {
            foreach (object obj in Global.mInterClient.mMainCharacter.mItems.Values)
            {
                InterItem tmp = (InterItem)obj;
                if (tmp.mPosition == zb.Pos)
                {
                    // mEquip maps position to slot object. Equip_Click and Update_EquipIcon look
                    // slots up here later, so only filled slots can receive icons or be previewed.
                    if (!mEquip.ContainsKey(tmp.mPosition))
                    {
                        mEquip.Add(tmp.mPosition, zb);
                    }

                    zb.Item = tmp;
                    // The first slot in EquipInstantiate order that holds an item (the weapon, if
                    // worn) becomes the default selection. The buttons are set up for it at once
                    // and are locked if it is already at the maximum level.
                    if (FirstEquip)
                    {
                        FirstEquip = false;
                        FirstEquipPos = tmp.mPosition;
                        if (tmp.mUpgradeCount >= FusionData[0])
                        {
                            ChangeBoxEnabled(true, true);
                        }
                        else
                        {
                            ChangeBoxEnabled(true);
                        }

                    }
                    // At level 0 the slot's +N label is left as the prefab has it.
                    if (tmp.mUpgradeCount > 0)
                    {
                        zb.UpgradeCount.fontSize = 26;
                        zb.UpgradeCount.text = "+" + tmp.mUpgradeCount;
                    }
                    // Keeps AllEquipLevel in step with the item just bound, so the whole-body
                    // panel sees the real level instead of the seeded 0.
                    if (AllEquipLevel.ContainsKey(tmp.mPosition))
                    {
                        AllEquipLevel[tmp.mPosition] = tmp.mUpgradeCount;
                    }
                    else
                    {
                        AllEquipLevel.Add(tmp.mPosition, tmp.mUpgradeCount);
                    }

                    // Quality 1..5 selects the glow Blue, Purple, Yellow, Orange or Red, each only
                    // while its DisplayMap flag is on. Any other quality turns the effect off. If
                    // the item's definition is not loaded yet, nothing below runs for this slot.
                    lock (Global.mInterClient.mItemDesp2)
                    {
                        //装备特效设置
                        zb.ItemEffect.atlas = _UIMsgReceive.Res_ItemEffect;
                        zb.ItemEffect.spriteName = string.Empty;
                        zb.OpenEffect = true;
                        zb.StartLoading = true;

                        if (Global.mInterClient.mItemDesp2.ContainsKey(tmp.mTypeID))
                        {
                            switch (Global.mInterClient.mItemDesp2[tmp.mTypeID].mQuality)
                            {
                                case 1:
                                    if (DisplayMap.mBlueEffectFlag)
                                    {
                                        zb.EffectColor = "Blue";
                                    }
                                    else
                                    {
                                        zb.EffectColor = string.Empty;
                                    }
                                    break;
                                case 2:
                                    if (DisplayMap.mPurpleEffectFlag)
                                    {
                                        zb.EffectColor = "Purple";
                                    }
                                    else
                                    {
                                        zb.EffectColor = string.Empty;
                                    }
                                    break;
                                case 3:
                                    if (DisplayMap.mGoldenEffectFlag)
                                    {
                                        zb.EffectColor = "Yellow";
                                    }
                                    else
                                    {
                                        zb.EffectColor = string.Empty;
                                    }
                                    break;
                                case 4:
                                    if (DisplayMap.mOrangeEffectFlag)
                                    {
                                        zb.EffectColor = "Orange";
                                    }
                                    else
                                    {
                                        zb.EffectColor = string.Empty;
                                    }
                                    break;
                                case 5:
                                    if (DisplayMap.mRedEffectFlag)
                                    {
                                        zb.EffectColor = "Red";
                                    }
                                    else
                                    {
                                        zb.EffectColor = string.Empty;
                                    }
                                    break;
                                default:
                                    zb.OpenEffect = false;
                                    break;
                            }

                            //cache icons
                            String iconPath = ToolsID2String.tran(Global.mInterClient.mItemDesp2[tmp.mTypeID].mIconID);
                            String iconUrl = "data/i/" + iconPath + ".png";
                            // When LoadData returns null, the slot gets no texture here.
                            // Update_EquipIcon loads the same url again when it is called with it.
                            byte[] bytes = Global.netload.LoadData(iconUrl, 288);
                            if (bytes != null)
                            {
                                Texture2D itemTexture = new Texture2D(4, 4, Global.TextureFormatMode, false);
                                itemTexture = Global.byte2texture(bytes);
                                if (itemTexture != null)
                                {
                                    #region 创建一个带shader的材质
                                    // Each icon gets its own material on Item_Shader, with the
                                    // decoded texture as its main texture.
                                    Material mat = new Material(Item_Shader);
                                    mat.mainTexture = itemTexture;
                                    zb.EquipTex.material = mat;
                                    #endregion
                                    itemTexture = null;
                                    mat = null;

                                    // The default slot is selected only once its icon is in place,
                                    // because Equip_Click copies that texture to the selected and
                                    // preview images.
                                    if (zb.Pos == FirstEquipPos)
                                    {
                                        Equip_Click(zb);
                                    }
                                }
                            }
                            bytes = null;
                            iconUrl = null;
                            iconPath = null;
                        }
                    }
                }
            }
        }
    }
    #endregion

    #region 点击装备时调用的方法
    /// <summary>
    /// 点击装备时调用此方法
    /// </summary>
    /// <param name="zb"></param>
    public void Equip_Click(QHZhuangBei zb)
    {
        // Moves the blinking selection frame onto the clicked slot's position and shows it.
        XuanZhong.gameObject.transform.localPosition = new Vector3(zb.transform.localPosition.x, zb.transform.localPosition.y, 0f);
        XuanZhong.gameObject.SetActive(true);

        // For any of the eleven positions, filled or empty, a mode-2 request without a stone is
        // sent and the large placeholder sprite is set. An unknown position does neither.
        switch (zb.Pos)
        {
            case -8://头盔
                Global.mInterClient.UpgradeEquip(-8, int.MaxValue, 2);
                BlackEquipTex.spriteName = "toukui";
                break;
            case -4://武器
                Global.mInterClient.UpgradeEquip(-4, int.MaxValue, 2);
                BlackEquipTex.spriteName = "wuqi";
                break;
            case -14://项链
                Global.mInterClient.UpgradeEquip(-14, int.MaxValue, 2);
                BlackEquipTex.spriteName = "xianglian";
                break;
            case -6://衣服
                Global.mInterClient.UpgradeEquip(-6, int.MaxValue, 2);
                BlackEquipTex.spriteName = "yifu";
                break;
            case -18://腰带
                Global.mInterClient.UpgradeEquip(-18, int.MaxValue, 2);
                BlackEquipTex.spriteName = "yaodai";
                break;
            case -12://左护腕
                Global.mInterClient.UpgradeEquip(-12, int.MaxValue, 2);
                BlackEquipTex.spriteName = "huwan";
                break;
            case -13://右护腕
                Global.mInterClient.UpgradeEquip(-13, int.MaxValue, 2);
                BlackEquipTex.spriteName = "huwan";
                break;
            case -10://左戒指
                Global.mInterClient.UpgradeEquip(-10, int.MaxValue, 2);
                BlackEquipTex.spriteName = "jiezhi";
                break;
            case -11://右戒指
                Global.mInterClient.UpgradeEquip(-11, int.MaxValue, 2);
                BlackEquipTex.spriteName = "jiezhi";
                break;
            case -22://宝石
                Global.mInterClient.UpgradeEquip(-22, int.MaxValue, 2);
                BlackEquipTex.spriteName = "baoshi";
                break;
            case -20://鞋子
                Global.mInterClient.UpgradeEquip(-20, int.MaxValue, 2);
                BlackEquipTex.spriteName = "xiezi";
                break;
        }

        // A slot counts as filled only if it has an item and that item's definition is loaded.
        // Otherwise the empty-panel branch resets the selection.
        if (zb.Item != null && Global.mInterClient.mItemDesp2.ContainsKey(zb.Item.mTypeID))
        {
            It = zb;

            #region 设置当前的装备文本 强化等级 贴图 装备栏对应装备特效设置
            // Effect 11 belongs to the selected equipment and effect 12 to the upgraded preview,
            // which uses the _1 variant sprite. The name colour follows quality regardless of the
            // display flags.
            switch (Global.mInterClient.mItemDesp2[zb.Item.mTypeID].mQuality)
            {
                case 1:
                    mItemEffect[11].atlas = mItemEffect[12].atlas = _UIMsgReceive.Res_ItemEffect;
                    if (DisplayMap.mBlueEffectFlag)
                    {
                        mItemEffect[11].spriteName = "Blue";
                        mItemEffect[12].spriteName = "Blue_1";
                    }
                    else
                    {
                        mItemEffect[11].spriteName = mItemEffect[12].spriteName = string.Empty;
                    }
                    SelectedEquipName.color = new Color(0f, 175f / 255, 1f);
                    break;
                case 2:
                    mItemEffect[11].atlas = mItemEffect[12].atlas = _UIMsgReceive.Res_ItemEffect;
                    if (DisplayMap.mPurpleEffectFlag)
                    {
                        mItemEffect[11].spriteName = "Purple";
                        mItemEffect[12].spriteName = "Purple_1";
                    }
                    else
                    {
                        mItemEffect[11].spriteName = mItemEffect[12].spriteName = string.Empty;
                    }
                    SelectedEquipName.color = new Color(241f / 255, 0f, 1f);
                    break;
                case 3:
                    mItemEffect[11].atlas = mItemEffect[12].atlas = _UIMsgReceive.Res_ItemEffect;
                    if (DisplayMap.mGoldenEffectFlag)
                    {
                        mItemEffect[11].spriteName = "Yellow";
                        mItemEffect[12].spriteName = "Yellow_1";
                    }
                    else
                    {
                        mItemEffect[11].spriteName = mItemEffect[12].spriteName = string.Empty;
                    }
                    SelectedEquipName.color = new Color(1f, 250f / 255, 0f);
                    break;
                case 4:
                    mItemEffect[11].atlas = mItemEffect[12].atlas = _UIMsgReceive.Res_ItemEffect;
                    if (DisplayMap.mOrangeEffectFlag)
                    {
                        mItemEffect[11].spriteName = "Orange";
                        mItemEffect[12].spriteName = "Orange_1";
                    }
                    else
                    {
                        mItemEffect[11].spriteName = mItemEffect[12].spriteName = string.Empty;
                    }
                    SelectedEquipName.color = new Color(1f, 132f / 255, 0f);
                    break;
                case 5:
                    mItemEffect[11].atlas = mItemEffect[12].atlas = _UIMsgReceive.Res_ItemEffect;
                    if (DisplayMap.mRedEffectFlag)
                    {
                        mItemEffect[11].spriteName = "Red";
                        mItemEffect[12].spriteName = "Red_1";
                    }
                    else
                    {
                        mItemEffect[11].spriteName = mItemEffect[12].spriteName = string.Empty;
                    }
                    SelectedEquipName.color = new Color(1f, 0f, 0f);
                    break;
                default:
                    mItemEffect[11].spriteName = mItemEffect[12].spriteName = string.Empty;
                    mItemEffect[11].atlas = mItemEffect[12].atlas = null;
                    SelectedEquipName.color = Color.white;
                    break;
            }

            // SendPostion[0] supplies the equipment position for every UpgradeEquip call made from
            // this screen.
            SendPostion[0] = zb.Pos;

            // Jobs 100, 101 and 102 each choose the attack label shown in both stat panels. Any
            // other job leaves the labels unchanged.
            switch ((int)Global.mInterClient.mMainCharacter.mJob)
            {
                case 100:
                    ATKType[1].text = ATKType[0].text = "物攻";
                    break;
                case 101:
                    ATKType[1].text = ATKType[0].text = "魔攻";
                    break;
                case 102:
                    ATKType[1].text = ATKType[0].text = "道攻";
                    break;
            }

            // Looking up mEquip by the item's position finds this slot, because within this class
            // Item is only set next to the mEquip entry in LoadEquipTex.
            SelectedEquipTex.mainTexture = AfterEquipTex.mainTexture = mEquip[zb.Item.mPosition].EquipTex.mainTexture;

            SelectedEquipUpgrade.transform.localPosition = new Vector3(42, 41, 0);
            SelectedEquipUpgrade.fontSize = zb.UpgradeCount.fontSize;
            // selectItem feeds the five-per-second star refresh in RefreshEquipStar.
            selectItem = zb.Item;
            if (zb.Item.mUpgradeCount > 0)
            {
                // Also rewrites the slot's own +N label, so the list matches after an upgrade.
                SelectedEquipUpgrade.text = zb.UpgradeCount.text = "+" + zb.Item.mUpgradeCount;
            }
            else
            {
                SelectedEquipUpgrade.text = string.Empty;
            }
            SelectedEquipName.text = Global.mInterClient.mItemDesp2[zb.Item.mTypeID].mName;
            AfterEquipTex.gameObject.SetActive(true);

            BeforeLevel.text = zb.Item.mUpgradeCount.ToString();
            // EquipLevel drives the stone search: an item at +3 looks for the +4 ordinary stone
            // held in StonePos[3].
            EquipLevel = zb.Item.mUpgradeCount;
            // Below the maximum, a stone is searched for and the preview is filled later by the
            // replies. At the maximum, the after-panel copies whatever the before-panel currently
            // holds, the arrows are hidden and both buttons are locked.
            if (EquipLevel < FusionData[0])
            {
                HideAllStoneTex();
                CheckComStone(EquipLevel);
                ChangeBoxEnabled(true);
            }
            else
            {
                AfterLevel.text = BeforeLevel.text;
                AfterZDL.text = BeforeZDL.text;
                AfterParamLabel[0].text = BeforeParamLabel[0].text;
                AfterParamLabel[1].text = BeforeParamLabel[1].text;
                AfterParamLabel[2].text = BeforeParamLabel[2].text;
                AfterParamLabel[3].text = BeforeParamLabel[3].text;

                for (int i = 0; i < Arrow.Count; i++)
                {
                    Arrow[i].SetActive(false);
                }
                ChangeBoxEnabled(true, true);
            }
            #endregion
        }
        else
        {
            #region 初始化装备面板
            // With int.MaxValue in SendPostion[0], QiangHuaClick refuses and shows the alert
            // asking for equipment and a stone.
            SendPostion[0] = int.MaxValue;
            It = null;
            EquipLevel = 0;
            ChangeBoxEnabled();
            #endregion
        }

        // Every slot click also closes the stone list and the progress and help panels.
        OtherClick();
    }
    #endregion


    #region 接收并处理当前装备属性
    /// <summary>
    /// 获取当前装备属性
    /// </summary>
    /// <param name="msg"></param>
    public void GetCurEquipData(object msg)
    {
        // Reply layout: the text before the first '?' is comma separated as power, one stat, then
        // three min,max pairs. For example "1200,50,10,20,5,8,3,6" shows 1200, 50, 10~20, 5~8 and
        // 3~6. With fewer than eight fields, the first missing index throws
        // IndexOutOfRangeException.
        string s = (string)msg;

        string temp = s.Split(new char[] { '?' })[0];

        BeforeZDL.text = temp.Split(new char[] { ',' })[0];
        BeforeParamLabel[0].text = temp.Split(new char[] { ',' })[1];
        // BeforePoint keeps only the first number of each stat (50, 10, 5 and 3 above) for the
        // arrow comparison in GetNextLevelData. A non-numeric field leaves 0.
        int before_0 = 0;
        int.TryParse(temp.Split(new char[] { ',' })[1], out before_0);
        BeforePoint[0] = before_0;
        BeforeParamLabel[1].text = temp.Split(new char[] { ',' })[2] + "~" + temp.Split(new char[] { ',' })[3];
        int before_1 = 0;
        int.TryParse(temp.Split(new char[] { ',' })[2], out before_1);
        BeforePoint[1] = before_1;
        BeforeParamLabel[2].text = temp.Split(new char[] { ',' })[4] + "~" + temp.Split(new char[] { ',' })[5];
        int before_2 = 0;
        int.TryParse(temp.Split(new char[] { ',' })[4], out before_2);
        BeforePoint[2] = before_2;
        BeforeParamLabel[3].text = temp.Split(new char[] { ',' })[6] + "~" + temp.Split(new char[] { ',' })[7];
        int before_3 = 0;
        int.TryParse(temp.Split(new char[] { ',' })[6], out before_3);
        BeforePoint[3] = before_3;
        BeforeParam.gameObject.SetActive(true);
    }
    #endregion

    #region 接收并处理下一级属性值
    /// <summary>
    /// 获取下一级属性
    /// </summary>
    /// <param name="msg"></param>
    public void GetNextLevelData(object msg)
    {
        string s = (string)msg;

        // Same field layout as GetCurEquipData, plus field [8] holding the gold cost.
        string temp = s.Split(new char[] { '?' })[0];

        // With a stone chosen, the target level is that stone's level, so a +5 advanced stone on
        // +2 equipment shows 5; without one it is EquipLevel + 1. NeededLevel is replaced only
        // when NeedLevel has that key, otherwise it keeps its previous value.
        if (SendPostion[1] != int.MaxValue)
        {
            AfterLevel.text = SelectedStoneLevel.ToString();

            if (NeedLevel.ContainsKey(SelectedStoneLevel))
            {
                NeededLevel = NeedLevel[SelectedStoneLevel];
            }
        }
        else
        {
            AfterLevel.text = (EquipLevel + 1).ToString();

            if (NeedLevel.ContainsKey(EquipLevel + 1))
            {
                NeededLevel = NeedLevel[EquipLevel + 1];
            }
        }

        AfterZDL.text = temp.Split(new char[] { ',' })[0];
        AfterParamLabel[0].text = temp.Split(new char[] { ',' })[1];
        int after_0 = 0;
        int.TryParse(temp.Split(new char[] { ',' })[1], out after_0);
        AfterPoint[0] = after_0;
        AfterParamLabel[1].text = temp.Split(new char[] { ',' })[2] + "~" + temp.Split(new char[] { ',' })[3];
        int after_1 = 0;
        int.TryParse(temp.Split(new char[] { ',' })[2], out after_1);
        AfterPoint[1] = after_1;
        AfterParamLabel[2].text = temp.Split(new char[] { ',' })[4] + "~" + temp.Split(new char[] { ',' })[5];
        int after_2 = 0;
        int.TryParse(temp.Split(new char[] { ',' })[4], out after_2);
        AfterPoint[2] = after_2;
        AfterParamLabel[3].text = temp.Split(new char[] { ',' })[6] + "~" + temp.Split(new char[] { ',' })[7];
        int after_3 = 0;
        int.TryParse(temp.Split(new char[] { ',' })[6], out after_3);
        AfterPoint[3] = after_3;

        // Stored in NeededGold, which QiangHuaClick checks before starting a strike.
        int gold = 0;
        int.TryParse(temp.Split(new char[] { ',' })[8], out gold);
        NeededGold = gold;
        // Both balances are widened to long before adding, so two large int amounts cannot
        // overflow. The cost is shown in gold when affordable and in red otherwise.
        if ((long)Global.mInterClient.mMainCharacter.mGameMoney + (long)Global.mInterClient.mMainCharacter.mGameMoneyBind >= gold)
        {
            NeedGold.color = new Color(251f / 255, 197f / 255, 1f / 255);
        }
        else
        {
            NeedGold.color = new Color(1f, 0f, 0f);
        }
        NeedGold.text = gold.ToString();

        // Compares the first number of each of the four stats. A higher value afterwards shows a
        // white arrow, a lower one shows a differently rotated red arrow, and an equal one hides
        // the arrow; before 10 and after 12 shows white.
        for (int i = 0; i < 4; i++)
        {
            if (AfterPoint[i] != BeforePoint[i])
            {
                if (AfterPoint[i] > BeforePoint[i])
                {
                    Arrow[i].transform.localRotation = new Quaternion(0f, 0f, 0f, 0f);
                    Arrow[i].GetComponent<UISprite>().color = new Color(1f, 1f, 1f);
                }
                else
                {
                    Arrow[i].transform.localRotation = new Quaternion(180f, 0f, 0f, 0f);
                    Arrow[i].GetComponent<UISprite>().color = new Color(1f, 0f, 0f);
                }
                Arrow[i].SetActive(true);
            }
            else
            {
                Arrow[i].SetActive(false);
            }
        }
        // The after-panel is only revealed once all four stats and the cost have been written.
        AfterParam.gameObject.SetActive(true);
    }
    #endregion

    /// <summary>
    /// Fills NeedLevel, the required character level for each upgrade level, which GetNextLevelData
    /// turns into NeededLevel.
    /// </summary>
    public void RecLevelData(string msg)
    {
        if (!string.IsNullOrEmpty(msg))
        {
            // The text before '?' is a ':' list, with entry i for upgrade level i + 1. "10:20::40"
            // gives 1→10, 2→20 and 4→40: empty entries are skipped but still use up an index, and
            // non-numeric ones store 0.
            string[] NeedLevelList = msg.Split(new char[] { '?' })[0].Split(new char[] { ':' });

            for (int i = 0; i < NeedLevelList.Length; i++)
            {
                if (!string.IsNullOrEmpty(NeedLevelList[i]))
                {
                    int need = 0;
                    int.TryParse(NeedLevelList[i], out need);

                    //数据从1开始
                    if (NeedLevel.ContainsKey(i + 1))
                    {
                        NeedLevel[i + 1] = need;
                    }
                    else
                    {
                        NeedLevel.Add(i + 1, need);
                    }
                }
            }
        }

    }

    #region 当点击装备时刷新显示相对应的强化石
    /// <summary>
    /// 显示强化石
    /// </summary>
    /// <param name="EquipLevel"></param>
    void CheckComStone(int EquipLevel)
    {
        // Targets the ordinary stone for the next level: equipment at +3 shows "+4", uses type
        // 12004 and reads StonePos[3].
        NextLevelStone.text = "+" + (EquipLevel + 1) + "\n强化石";
        BlackStoneTex[1].spriteName = "Com+" + (EquipLevel + 1);

        if (StonePos[EquipLevel] != int.MaxValue)
        {
            // Uses the cached icon when present. Otherwise RefreshStoneTex polls the cache every
            // 0.5 s and applies the icon to both the selected image and list slot 0; the string
            // form of StartCoroutine takes a single argument, hence the parameter dictionary.
            if (AllStoneTex.ContainsKey(12001 + EquipLevel) && AllStoneTex[12001 + EquipLevel] != null)
            {
                Texture texture = AllStoneTex[12001 + EquipLevel];
                SelectedStoneTex.mainTexture = EightStoneTex[0].mainTexture = texture;
                BlackStoneTex[0].spriteName = "Com+" + (EquipLevel + 1);
                SelectedStoneTex.gameObject.SetActive(true);
                EightStoneTex[0].gameObject.SetActive(true);
            }
            else
            {
                Dictionary<string, object> param = new Dictionary<string, object>();
                param.Add("Key", 12001 + EquipLevel);
                param.Add("SelectedStoneTex", SelectedStoneTex);
                param.Add("EightStoneTex", EightStoneTex[0]);

                StartCoroutine("RefreshStoneTex", param);
            }

            // Quality colours both the selected-stone name and the next-level label, and gives
            // effects 0 and 1 the same glow. Without a loaded definition, the previous colours
            // remain.
            if (Global.mInterClient.mItemDesp2.ContainsKey(12001 + EquipLevel))
            {
                switch (Global.mInterClient.mItemDesp2[12001 + EquipLevel].mQuality)
                {
                    case 1:
                        mItemEffect[0].atlas = mItemEffect[1].atlas = _UIMsgReceive.Res_ItemEffect;
                        if (DisplayMap.mBlueEffectFlag)
                        {
                            mItemEffect[0].spriteName = mItemEffect[1].spriteName = "Blue";
                        }
                        else
                        {
                            mItemEffect[0].spriteName = mItemEffect[1].spriteName = string.Empty;
                        }
                        NextLevelStone.color = SelectedStoneName.color = new Color(0f, 175f / 255, 1f);
                        break;
                    case 2:
                        mItemEffect[0].atlas = mItemEffect[1].atlas = _UIMsgReceive.Res_ItemEffect;
                        if (DisplayMap.mPurpleEffectFlag)
                        {
                            mItemEffect[0].spriteName = mItemEffect[1].spriteName = "Purple";
                        }
                        else
                        {
                            mItemEffect[0].spriteName = mItemEffect[1].spriteName = string.Empty;
                        }
                        NextLevelStone.color = SelectedStoneName.color = new Color(241f / 255, 0f, 1f);
                        break;
                    case 3:
                        mItemEffect[0].atlas = mItemEffect[1].atlas = _UIMsgReceive.Res_ItemEffect;
                        if (DisplayMap.mGoldenEffectFlag)
                        {
                            mItemEffect[0].spriteName = mItemEffect[1].spriteName = "Yellow";
                        }
                        else
                        {
                            mItemEffect[0].spriteName = mItemEffect[1].spriteName = string.Empty;
                        }
                        NextLevelStone.color = SelectedStoneName.color = new Color(1f, 250f / 255, 0f);
                        break;
                    case 4:
                        mItemEffect[0].atlas = mItemEffect[1].atlas = _UIMsgReceive.Res_ItemEffect;
                        if (DisplayMap.mOrangeEffectFlag)
                        {
                            mItemEffect[0].spriteName = mItemEffect[1].spriteName = "Orange";
                        }
                        else
                        {
                            mItemEffect[0].spriteName = mItemEffect[1].spriteName = string.Empty;
                        }
                        NextLevelStone.color = SelectedStoneName.color = new Color(1f, 132f / 255, 0f);
                        break;
                    case 5:
                        mItemEffect[0].atlas = mItemEffect[1].atlas = _UIMsgReceive.Res_ItemEffect;
                        if (DisplayMap.mRedEffectFlag)
                        {
                            mItemEffect[0].spriteName = mItemEffect[1].spriteName = "Red";
                        }
                        else
                        {
                            mItemEffect[0].spriteName = mItemEffect[1].spriteName = string.Empty;
                        }
                        NextLevelStone.color = SelectedStoneName.color = new Color(1f, 0f, 0f);
                        break;
                    default:
                        mItemEffect[0].spriteName = mItemEffect[1].spriteName = string.Empty;
                        mItemEffect[0].atlas = mItemEffect[1].atlas = null;
                        NextLevelStone.color = SelectedStoneName.color = Color.white;
                        break;
                }
            }

            SelectedStoneName.text = "+" + (EquipLevel + 1) + "强化石";
            // Selects the stone by putting its bag position into SendPostion[1] and sending a
            // mode-0 request with the slot and stone.
            SendPostion[1] = StonePos[EquipLevel];
            SelectedStoneLevel = EquipLevel + 1;
            GuildTipsPos = 1;
            Global.mInterClient.UpgradeEquip(SendPostion[0], SendPostion[1], 0);
        }
        else
        {
            // The ordinary stone is missing, so its glow and list slot 0 are cleared and its
            // labels greyed before the advanced search.
            mItemEffect[0].spriteName = mItemEffect[1].spriteName = string.Empty;
            mItemEffect[0].atlas = mItemEffect[1].atlas = null;
            NextLevelStone.color = SelectedStoneName.color = Color.gray;
            EightStoneTex[0].mainTexture = null;
            EightStoneTex[0].gameObject.SetActive(false);
            // Falls back to the lowest advanced stone that reaches at least the next level. Index
            // 9 + EquipLevel corresponds to level EquipLevel + 1, floored at index 10 (+2) because
            // there is no +1 advanced stone: +0 equipment starts at +2 and +4 equipment at +5.
            CheckProStone(Math.Max(10, 9 + EquipLevel));
        }

        //刷新所有强化石图片
        CheckAllProStone();
    }
    /// <summary>
    /// 显示洗练石
    /// </summary>
    /// <param name="index"></param>
    void CheckProStone(int index)
    {
        // Indices 10..18 map to type 12992 + index (13002..13010) and to stone level index - 8, so
        // index 12 is type 13004 and +4.
        if (StonePos[index] != int.MaxValue)
        {
            // Same cache-or-poll pattern, but RefreshSelectedStoneTex only updates the selected
            // image, because list slots are handled by CheckAllProStone.
            if (AllStoneTex.ContainsKey(12992 + index) && AllStoneTex[12992 + index] != null)
            {
                SelectedStoneTex.mainTexture = AllStoneTex[12992 + index];
                BlackStoneTex[0].spriteName = "Pro+" + (index - 8);
                SelectedStoneTex.gameObject.SetActive(true);
            }
            else
            {
                Dictionary<string, object> param = new Dictionary<string, object>();
                param.Add("Key", 12992 + index);
                param.Add("SelectedStoneTex", SelectedStoneTex);

                StartCoroutine("RefreshSelectedStoneTex", param);
            }

            // Only effect 0 and the selected name are coloured here.
            if (Global.mInterClient.mItemDesp2.ContainsKey(12992 + index))
            {
                switch (Global.mInterClient.mItemDesp2[12992 + index].mQuality)
                {
                    case 1:
                        mItemEffect[0].atlas = _UIMsgReceive.Res_ItemEffect;
                        if (DisplayMap.mBlueEffectFlag)
                        {
                            mItemEffect[0].spriteName = "Blue";
                        }
                        else
                        {
                            mItemEffect[0].spriteName = string.Empty;
                        }
                        SelectedStoneName.color = new Color(0f, 175f / 255, 1f);
                        break;
                    case 2:
                        mItemEffect[0].atlas = _UIMsgReceive.Res_ItemEffect;
                        if (DisplayMap.mPurpleEffectFlag)
                        {
                            mItemEffect[0].spriteName = "Purple";
                        }
                        else
                        {
                            mItemEffect[0].spriteName = string.Empty;
                        }
                        SelectedStoneName.color = new Color(241f / 255, 0f, 1f);
                        break;
                    case 3:
                        mItemEffect[0].atlas = _UIMsgReceive.Res_ItemEffect;
                        if (DisplayMap.mGoldenEffectFlag)
                        {
                            mItemEffect[0].spriteName = "Yellow";
                        }
                        else
                        {
                            mItemEffect[0].spriteName = string.Empty;
                        }
                        SelectedStoneName.color = new Color(1f, 250f / 255, 0f);
                        break;
                    case 4:
                        mItemEffect[0].atlas = _UIMsgReceive.Res_ItemEffect;
                        if (DisplayMap.mOrangeEffectFlag)
                        {
                            mItemEffect[0].spriteName = "Orange";
                        }
                        else
                        {
                            mItemEffect[0].spriteName = string.Empty;
                        }
                        SelectedStoneName.color = new Color(1f, 132f / 255, 0f);
                        break;
                    case 5:
                        mItemEffect[0].atlas = _UIMsgReceive.Res_ItemEffect;
                        if (DisplayMap.mRedEffectFlag)
                        {
                            mItemEffect[0].spriteName = "Red";
                        }
                        else
                        {
                            mItemEffect[0].spriteName = string.Empty;
                        }
                        SelectedStoneName.color = new Color(1f, 0f, 0f);
                        break;
                    default:
                        mItemEffect[0].spriteName = string.Empty;
                        mItemEffect[0].atlas = null;
                        SelectedStoneName.color = Color.white;
                        break;
                }
            }

            // Level and tip value follow the index: index 12 gives level 4 and GuildTipsPos 2.
            SelectedStoneLevel = index - 8;
            GuildTipsPos = SelectedStoneLevel - 2;
            SelectedStoneName.text = "+" + SelectedStoneLevel.ToString() + "高级强化石";
            SendPostion[1] = StonePos[index];
            Global.mInterClient.UpgradeEquip(SendPostion[0], SendPostion[1], 0);
        }
        else
        {
            // A missing stone makes the method try the next higher one, up to index 18, so the
            // recursion is at most nine calls deep. Past +10 nothing is selected, SendPostion[1]
            // becomes int.MaxValue and a mode-0 request is still sent without a stone.
            if (index == 18)
            {
                mItemEffect[0].spriteName = string.Empty;
                mItemEffect[0].atlas = null;
                SelectedStoneName.color = Color.gray;
                SelectedStoneName.text = "无强化石!";
                SelectedStoneTex.mainTexture = null;
                GuildTipsPos = SelectedStoneLevel = 0;
                SendPostion[1] = int.MaxValue;

                Global.mInterClient.UpgradeEquip(SendPostion[0], int.MaxValue, 0);
            }
            else
            {
                CheckProStone(index + 1);
            }
        }
    }
    /// <summary>
    /// 刷新八个强化石图片
    /// </summary>
    void CheckAllProStone()
    {
        // Refreshes list slots 1..9 from stone indices 10..18, using slot i - 9 for texture and
        // label and effect i - 8. Index 10 (+2, type 13002) therefore fills EightStoneTex[1] and
        // mItemEffect[2].
        for (int i = 10; i < 19; i++)
        {
            if (StonePos[i] != int.MaxValue)
            {
                if (AllStoneTex.ContainsKey(12992 + i) && AllStoneTex[12992 + i] != null)
                {
                    EightStoneTex[i - 9].mainTexture = AllStoneTex[12992 + i];
                    EightStoneTex[i - 9].gameObject.SetActive(true);
                }
                else
                {
                    Dictionary<string, object> param = new Dictionary<string, object>();
                    param.Add("Key", 12992 + i);
                    param.Add("EightStoneTex", EightStoneTex[i - 9]);

                    // Polls the cache for this one list slot only.
                    StartCoroutine("RefreshProStoneTex", param);
                }

                if (Global.mInterClient.mItemDesp2.ContainsKey(12992 + i))
                {
                    switch (Global.mInterClient.mItemDesp2[12992 + i].mQuality)
                    {
                        case 1:
                            mItemEffect[i - 8].atlas = _UIMsgReceive.Res_ItemEffect;
                            if (DisplayMap.mBlueEffectFlag)
                            {
                                mItemEffect[i - 8].spriteName = "Blue";
                            }
                            else
                            {
                                mItemEffect[i - 8].spriteName = string.Empty;
                            }
                            EightStoneLabel[i - 9].color = new Color(0f, 175f / 255, 1f);
                            break;
                        case 2:
                            mItemEffect[i - 8].atlas = _UIMsgReceive.Res_ItemEffect;
                            if (DisplayMap.mPurpleEffectFlag)
                            {
                                mItemEffect[i - 8].spriteName = "Purple";
                            }
                            else
                            {
                                mItemEffect[i - 8].spriteName = string.Empty;
                            }
                            EightStoneLabel[i - 9].color = new Color(241f / 255, 0f, 1f);
                            break;
                        case 3:
                            mItemEffect[i - 8].atlas = _UIMsgReceive.Res_ItemEffect;
                            if (DisplayMap.mGoldenEffectFlag)
                            {
                                mItemEffect[i - 8].spriteName = "Yellow";
                            }
                            else
                            {
                                mItemEffect[i - 8].spriteName = string.Empty;
                            }
                            EightStoneLabel[i - 9].color = new Color(1f, 250f / 255, 0f);
                            break;
                        case 4:
                            mItemEffect[i - 8].atlas = _UIMsgReceive.Res_ItemEffect;
                            if (DisplayMap.mOrangeEffectFlag)
                            {
                                mItemEffect[i - 8].spriteName = "Orange";
                            }
                            else
                            {
                                mItemEffect[i - 8].spriteName = string.Empty;
                            }
                            EightStoneLabel[i - 9].color = new Color(1f, 132f / 255, 0f);
                            break;
                        case 5:
                            mItemEffect[i - 8].atlas = _UIMsgReceive.Res_ItemEffect;
                            if (DisplayMap.mRedEffectFlag)
                            {
                                mItemEffect[i - 8].spriteName = "Red";
                            }
                            else
                            {
                                mItemEffect[i - 8].spriteName = string.Empty;
                            }
                            EightStoneLabel[i - 9].color = new Color(1f, 0f, 0f);
                            break;
                        default:
                            mItemEffect[i - 8].spriteName = string.Empty;
                            mItemEffect[i - 8].atlas = null;
                            EightStoneLabel[i - 9].color = Color.white;
                            break;
                    }
                }
            }
            else
            {
                // A stone not in the bag blanks its list slot, removes its glow and greys its
                // label.
                EightStoneTex[i - 9].mainTexture = null;
                EightStoneTex[i - 9].gameObject.SetActive(false);
                mItemEffect[i - 8].spriteName = string.Empty;
                mItemEffect[i - 8].atlas = null;
                EightStoneLabel[i - 9].color = Color.gray;
            }
        }
    }
    /// <summary>
    /// 检查装备列表
    /// </summary>
    void CheckAllEquipLevel()
    {
        // Resets all whole-body fields before recomputing. The retry coroutines started below read
        // Num, NextNum, MinLevel and the activation texts when they fire, not the values at start
        // time.
        addpoint = 0f;
        nextaddpoint = 0f;
        jihuo = string.Empty;
        nextjihuo = string.Empty;

        // MinLevel becomes the lowest level over the eleven slots, capped at FusionData[0], with
        // empty slots counting as 0. Ten slots at 7 and one at 6 give 6.
        MinLevel = FusionData[0];

        Num = 0;
        NextNum = 0;

        foreach (int key in AllEquipLevel.Keys)
        {
            if (AllEquipLevel[key] < MinLevel)
            {
                MinLevel = AllEquipLevel[key];
            }
        }

        ProgressLevel.text = MinLevel.ToString();
        // Below ShowFromLevel (6) there is no current bonus and the next target is +6. NextNum
        // counts slots already at 6 or more, so four such slots show "( 4 / 11 )".
        if (MinLevel < ShowFromLevel)
        {
            foreach (int key in AllEquipLevel.Keys)
            {
                if (AllEquipLevel[key] >= ShowFromLevel)
                {
                    NextNum++;
                }
            }
            // Eleven or more counted slots mark the tier as active in green; fewer mark it
            // inactive in grey.
            if (NextNum >= 11)
            {
                //激活
                nextjihuo = "    [00ff00]( 已激活 )\n装备属性 + ";
            }
            else
            {
                //未激活
                nextjihuo = "    [808080]( 未激活 )\n装备属性 + ";
            }

            CurParam.text = "[808080]无[-]";

            lock (Global.mInterClient.mItemDesp2)
            {
                if (Global.mInterClient.mItemDesp2.ContainsKey(12000 + ShowFromLevel))
                {
                    // The percentage is (mDurationMax - 1) / 100 from the matching ordinary
                    // stone's definition, so 501 shows 5 %. If that definition is missing, it is
                    // requested and UpdataNextItemDef writes the text after 0.5 s, retrying until
                    // the definition exists.
                    nextaddpoint = (Global.mInterClient.mItemDesp2[12000 + ShowFromLevel].mDurationMax - 1f) / 100f;
                    if (NextNum >= 11)
                    {
                        //激活
                        NextParam.text = "[00ff00] + " + ShowFromLevel + " 全身强化    ( " + NextNum + " / 11 )[-]" + nextjihuo + nextaddpoint + " %[-]";
                    }
                    else
                    {
                        //未激活
                        NextParam.text = "[ff0000] + " + ShowFromLevel + " 全身强化    ( [-][00ff00]" + NextNum + "[-][ff0000] / 11 )[-]" + nextjihuo + nextaddpoint + " %[-]";
                    }
                }
                else
                {
                    Global.mInterClient.GetItemDesp(12000 + ShowFromLevel);
                    Dictionary<String, System.Object> param = new Dictionary<String, System.Object>();
                    param.Add("typeid", 12000 + ShowFromLevel);
                    param.Add("nextaddpoint", nextaddpoint);
                    StartCoroutine("UpdataNextItemDef", param);
                }
            }
            
        }
        else
        {
            // At +6 or more, the current tier is MinLevel and the next one MinLevel + 1. Num
            // counts slots at or above MinLevel and NextNum those at or above MinLevel + 1; ten
            // slots at 7 and one at 6 give "+7 … ( 10 / 11 )".
            foreach (int key in AllEquipLevel.Keys)
            {
                if (AllEquipLevel[key] >= MinLevel)
                {
                    Num++;
                }

                if (AllEquipLevel[key] >= MinLevel + 1)
                {
                    NextNum++;
                }
            }

            if (Num >= 11)
            {
                //激活
                jihuo = "    [00ff00]( 已激活 )\n装备属性 + ";
            }
            else
            {
                //未激活
                jihuo = "    [808080]( 未激活 )\n装备属性 + ";
            }

            if (NextNum >= 11)
            {
                //激活
                nextjihuo = "    [00ff00]( 已激活 )\n装备属性 + ";
            }
            else
            {
                //未激活
                nextjihuo = "    [808080]( 未激活 )\n装备属性 + ";
            }

            lock (Global.mInterClient.mItemDesp2)
            {
                if (Global.mInterClient.mItemDesp2.ContainsKey(12000 + MinLevel))
                {
                    // The current bonus comes from definition 12000 + MinLevel using the same
                    // formula. A missing definition goes through UpdataCurItemDef.
                    addpoint = (Global.mInterClient.mItemDesp2[12000 + MinLevel].mDurationMax - 1f) / 100f;
                    if (Num >= 11)
                    {
                        //激活
                        CurParam.text = "[00ff00] + " + MinLevel + " 全身强化    ( " + Num + " / 11 )[-]" + jihuo + addpoint + " %[-]";
                    }
                    else
                    {
                        //未激活
                        CurParam.text = "[ff0000] + " + MinLevel + " 全身强化    ( [-][00ff00]" + Num + "[-][ff0000] / 11 )[-]" + jihuo + addpoint + " %[-]";
                    }
                }
                else
                {
                    Global.mInterClient.GetItemDesp(12000 + MinLevel);
                    Dictionary<String, System.Object> param = new Dictionary<String, System.Object>();
                    param.Add("typeid", 12000 + MinLevel);
                    // Boxed as a float, and RefreshCurItemDef unboxes it with a float cast, so
                    // this value must stay a float.
                    param.Add("addpoint", addpoint);
                    StartCoroutine("UpdataCurItemDef", param);
                }

                // At the cap there is no next tier; returning here skips the next-tier lookup.
                if (MinLevel >= FusionData[0])
                {
                    NextParam.text = "[00ff00]已满级[-]";
                    return;
                }

                if (Global.mInterClient.mItemDesp2.ContainsKey(12001 + MinLevel))
                {
                    nextaddpoint = (Global.mInterClient.mItemDesp2[12001 + MinLevel].mDurationMax - 1f) / 100f;
                    if (NextNum >= 11)
                    {
                        //激活
                        NextParam.text = "[00ff00] + " + (MinLevel + 1) + " 全身强化    ( " + NextNum + " / 11 )[-]" + nextjihuo + nextaddpoint + " %[-]";
                    }
                    else
                    {
                        //未激活
                        NextParam.text = "[ff0000] + " + (MinLevel + 1) + " 全身强化    ( [-][00ff00]" + NextNum + "[-][ff0000] / 11 )[-]" + nextjihuo + nextaddpoint + " %[-]";
                    }
                }
                else
                {
                    Global.mInterClient.GetItemDesp(12001 + MinLevel);
                    Dictionary<String, System.Object> param = new Dictionary<String, System.Object>();
                    param.Add("typeid", 12001 + MinLevel);
                    param.Add("nextaddpoint", nextaddpoint);
                    StartCoroutine("UpdataNextItemDef", param);
                }
            }
        }
    }
    /// <summary>
    /// 初始化八个石头位置
    /// </summary>
    void HideAllStoneTex()
    {
        // Clears the selected stone and every list slot before CheckComStone refills them for the
        // newly selected equipment.
        SelectedStoneTex.mainTexture = null;
        SelectedStoneTex.gameObject.SetActive(false);
        foreach (UITexture ut in EightStoneTex)
        {
            ut.mainTexture = null;
            ut.gameObject.SetActive(false);
        }
    }
    #endregion

    #region 点击强化石的事件
    /// <summary>
    /// 打开和关闭所有强化石列表
    /// </summary>
    public void ShowStoneClick(int index)
    {
        // The stone button is disabled during the 0.2 s slide and re-enabled by MoveOut or
        // MoveBack, so a second click cannot start another tween mid-slide.
        ShowStoneBox.enabled = false;
        // State 0 means the list is closed, and any call then opens it whatever the index, so
        // UseStoneN while closed only opens the list.
        if (AllStoneShowState == 0)
        {
            AllStones.SetActive(true);
            iTween.MoveTo(AllStones, iTween.Hash("position", new Vector3(0f, 0f, 0f), "islocal", true, "time", 0.2f, "EaseType", iTween.EaseType.linear, "oncomplete", "MoveOut", "oncompletetarget", gameObject));
        }
        else
        {
            // Index 0 just closes the list, as OtherClick does; 1..10 also picks the stone shown
            // in that list slot.
            if (index > 0)
            {
                // Name, colour, icon and glow are copied from the slot's sibling "3_NAME" label
                // and its effect instead of being recomputed, with line breaks removed from the
                // name.
                SelectedStoneName.color = EightStoneTex[index - 1].gameObject.transform.parent.FindChild("3_NAME").GetComponent<UILabel>().color;
                SelectedStoneName.text = EightStoneTex[index - 1].gameObject.transform.parent.FindChild("3_NAME").GetComponent<UILabel>().text.Replace("\n", string.Empty);
                SelectedStoneTex.mainTexture = EightStoneTex[index - 1].mainTexture;
                SelectedStoneTex.gameObject.SetActive(true);

                mItemEffect[0].atlas = mItemEffect[index].atlas;
                mItemEffect[0].spriteName = mItemEffect[index].spriteName;

                // Slot 1 is the ordinary stone for EquipLevel + 1, or no stone at the maximum.
                // Slots 2..10 are advanced stones read from StonePos[index + 8] with level equal
                // to index; a stone not in the bag puts int.MaxValue into SendPostion[1].
                switch (index)
                {
                    case 1:
                        BlackStoneTex[0].spriteName = BlackStoneTex[1].spriteName;
                        if (EquipLevel < FusionData[0])
                        {
                            SendPostion[1] = StonePos[EquipLevel];
                            SelectedStoneLevel = EquipLevel + 1;
                        }
                        else
                        {
                            SendPostion[1] = int.MaxValue;
                            SelectedStoneLevel = FusionData[0];
                        }
                        break;
                    case 2:
                        BlackStoneTex[0].spriteName = "Pro+2";
                        SendPostion[1] = StonePos[10];
                        SelectedStoneLevel = 2;
                        break;
                    case 3:
                        BlackStoneTex[0].spriteName = "Pro+3";
                        SendPostion[1] = StonePos[11];
                        SelectedStoneLevel = 3;
                        break;
                    case 4:
                        BlackStoneTex[0].spriteName = "Pro+4";
                        SendPostion[1] = StonePos[12];
                        SelectedStoneLevel = 4;
                        break;
                    case 5:
                        BlackStoneTex[0].spriteName = "Pro+5";
                        SendPostion[1] = StonePos[13];
                        SelectedStoneLevel = 5;
                        break;
                    case 6:
                        BlackStoneTex[0].spriteName = "Pro+6";
                        SendPostion[1] = StonePos[14];
                        SelectedStoneLevel = 6;
                        break;
                    case 7:
                        BlackStoneTex[0].spriteName = "Pro+7";
                        SendPostion[1] = StonePos[15];
                        SelectedStoneLevel = 7;
                        break;
                    case 8:
                        BlackStoneTex[0].spriteName = "Pro+8";
                        SendPostion[1] = StonePos[16];
                        SelectedStoneLevel = 8;
                        break;
                    case 9:
                        BlackStoneTex[0].spriteName = "Pro+9";
                        SendPostion[1] = StonePos[17];
                        SelectedStoneLevel = 9;
                        break;
                    case 10:
                        BlackStoneTex[0].spriteName = "Pro+10";
                        SendPostion[1] = StonePos[18];
                        SelectedStoneLevel = 10;
                        break;
                }
                // The preview request is sent even when no stone is held, with int.MaxValue as the
                // stone.
                Global.mInterClient.UpgradeEquip(SendPostion[0], SendPostion[1], 0);
            }

            // Slides the list back to (-530, 220). MoveBack hides it once the tween completes.
            iTween.MoveTo(AllStones, iTween.Hash("position", new Vector3(-530f, 220f, 0f), "islocal", true, "time", 0.2f, "EaseType", iTween.EaseType.linear, "oncomplete", "MoveBack", "oncompletetarget", gameObject));
        }
            
    }
    #endregion

    #region 点击强化按钮
    /// <summary>
    /// 强化步骤
    /// 1、播放锤火动画,动画结束时发送强化请求，等待服务器返回数据
    /// </summary>
    public void QiangHuaClick()
    {
        // An active AnimPanel means a strike is already running; the request for it is sent from
        // Update when the animation ends.
        if (AnimPanel.activeSelf)
        {
            Global.Alert("强化中,请稍候!");
            return;
        }

        // Closes the stone list and panels before any checks.
        OtherClick();

        if (SendPostion[0] != int.MaxValue && SendPostion[1] != int.MaxValue)
        {
            // The character-level requirement applies only while mRebornLevel is 0. Cash and bound
            // cash are summed as long, as in GetNextLevelData.
            if (Global.mInterClient.mMainCharacter.mRebornLevel == 0 && Global.mInterClient.mMainCharacter.mLevel < NeededLevel)
            {
                Global.Alert(NeededLevel.ToString() + "级才能强化,请先努力升级吧!");
            }
            else if ((long)Global.mInterClient.mMainCharacter.mGameMoney + (long)Global.mInterClient.mMainCharacter.mGameMoneyBind < NeededGold)
            {
                Global.Alert("金币不足,无法强化!");
            }
            else
            {
                // Starts the strike. Sound[1], which QHResult plays, is stopped, and the strike
                // sound plays only while Global.YinXiaoIsOn is set.
                AnimStart = true;
                if (Sound[1].isPlaying)
                {
                    Sound[1].Stop();
                }
                if (Global.YinXiaoIsOn)
                {
                    Sound[0].Play();
                }
            }
        }
        else
        {
            Global.Alert("请先放入装备和强化石!");
        }
    }
    #endregion


    /// <summary>
    /// 经服务器强化后接受返回的数据
    /// </summary>
    /// <param name="msg"></param>
    public void QHResult(string msg)
    {
        // Stores the character's name in PlayerPrefs under the key "QiangHua".
        PlayerPrefs.SetString("QiangHua", Global.mInterClient.mMainCharacter.mName);

        // Until new replies arrive, QiangHuaClick checks against a cost and level of 0.
        NeededLevel = NeededGold = GuildTipsPos = 0;

        // Bag positions are rebuilt from the current items, then slot levels and the whole-body
        // panel. Finally Equip_Click re-runs on the same slot to redo the stone choice and the
        // preview.
        CheckAllStone();

        RefreshEquipLevel();
        CheckAllEquipLevel();
        if (Global.YinXiaoIsOn)
        {
            Sound[1].Play();
        }

        string temp = msg.Split(new char[] { '?' })[0];
        Equip_Click(It);
    }

    #region 多个选择强化石
    /// <summary>
    /// 使用一级强化石
    /// </summary>
    public void UseComStone()
    {
        // UseComStone and UseStone2..10 pass their list slot to ShowStoneClick. They select a
        // stone only while the list is open.
        ShowStoneClick(1);
    }
    /// <summary>
    /// 使用二级强化石
    /// </summary>
    public void UseStone2()
    {
        ShowStoneClick(2);
    }
    /// <summary>
    /// 使用三级强化石
    /// </summary>
    public void UseStone3()
    {
        ShowStoneClick(3);
    }
    /// <summary>
    /// 使用四级强化石
    /// </summary>
    public void UseStone4()
    {
        ShowStoneClick(4);
    }
    /// <summary>
    /// 使用五级强化石
    /// </summary>
    public void UseStone5()
    {
        ShowStoneClick(5);
    }
    /// <summary>
    /// 使用六级强化石
    /// </summary>
    public void UseStone6()
    {
        ShowStoneClick(6);
    }
    /// <summary>
    /// 使用七级强化石
    /// </summary>
    public void UseStone7()
    {
        ShowStoneClick(7);
    }
    /// <summary>
    /// 使用八级强化石
    /// </summary>
    public void UseStone8()
    {
        ShowStoneClick(8);
    }
    /// <summary>
    /// 使用九级强化石
    /// </summary>
    public void UseStone9()
    {
        ShowStoneClick(9);
    }
    /// <summary>
    /// 使用十级强化石
    /// </summary>
    public void UseStone10()
    {
        ShowStoneClick(10);
    }
    #endregion

    /// <summary>
    /// 缓存强化石图标
    /// </summary>
    /// <param name="TypeID"></param>
    void GetStoneTex(int TypeID)
    {
        // Caches one stone icon in AllStoneTex. The key is added with a null value first, so
        // Update_StoneIcon can fill it later if the bytes are not available now.
        lock (Global.mInterClient.mItemDesp2)
        {
            if (Global.mInterClient.mItemDesp2.ContainsKey(TypeID))
            {
                if (!AllStoneTex.ContainsKey(TypeID))
                {
                    AllStoneTex.Add(TypeID, null);
                }
                String iconPath = ToolsID2String.tran(Global.mInterClient.mItemDesp2[TypeID].mIconID);
                String iconUrl = "data/i/" + iconPath + ".png";
                byte[] bytes = Global.netload.LoadData(iconUrl, 1041);
                if (bytes != null)
                {
                    Texture2D itemTexture = new Texture2D(4, 4, Global.TextureFormatMode, false);
                    itemTexture = Global.byte2texture(bytes);
                    if (itemTexture != null)
                    {

                        #region 创建一个带shader的材质
                        // The cache keeps the texture itself; the material only carries it here.
                        Material mat = new Material(Item_Shader);

                        mat.mainTexture = itemTexture;

                        if (AllStoneTex.ContainsKey(TypeID))
                        {
                            AllStoneTex[TypeID] = mat.mainTexture;
                        }

                        itemTexture = null;
                        mat = null;
                        #endregion                
                    }
                    bytes = null;
                }
            }
            else
            {
                // For an unknown definition, it is requested and UpdataInterDef retries this whole
                // step every 0.5 s until the definition is present.
                Global.mInterClient.GetItemDesp(TypeID);
                Dictionary<String, int> param = new Dictionary<String, int>();
                param.Add("typeid", TypeID);

                StartCoroutine("UpdataInterDef", param);
            }
        }
    }
    /// <summary>
    /// Waits half a second before retrying the icon cache.
    /// </summary>
    IEnumerator UpdataInterDef(object obj)
    {
        yield return new WaitForSeconds(0.5f);
        RefreshItemDef(obj);
    }
    /// <summary>
    /// Same steps as GetStoneTex, but the type id comes from the coroutine's dictionary. It
    /// reschedules itself with no limit while the definition is still missing.
    /// </summary>
    void RefreshItemDef(object obj)
    {
        Dictionary<String, int> param = (Dictionary<String, int>)obj;

        int TypeID = param["typeid"];

        lock (Global.mInterClient.mItemDesp2)
        {
            if (Global.mInterClient.mItemDesp2.ContainsKey(TypeID))
            {
                if (!AllStoneTex.ContainsKey(TypeID))
                {
                    AllStoneTex.Add(TypeID, null);
                }
                String iconPath = ToolsID2String.tran(Global.mInterClient.mItemDesp2[TypeID].mIconID);
                String iconUrl = "data/i/" + iconPath + ".png";
                byte[] bytes = Global.netload.LoadData(iconUrl, 1041);
                if (bytes != null)
                {
                    Texture2D itemTexture = new Texture2D(4, 4, Global.TextureFormatMode, false);
                    itemTexture = Global.byte2texture(bytes);
                    if (itemTexture != null)
                    {

                        #region 创建一个带shader的材质
                        Material mat = new Material(Item_Shader);

                        mat.mainTexture = itemTexture;

                        if (AllStoneTex.ContainsKey(TypeID))
                        {
                            AllStoneTex[TypeID] = mat.mainTexture;
                        }
                        itemTexture = null;
                        mat = null;
                        #endregion                        
                    }
                    bytes = null;
                }
            }
            else
            {
                Global.mInterClient.GetItemDesp(TypeID);
                param = new Dictionary<string, int>();
                param.Add("typeid", TypeID);

                StartCoroutine("UpdataInterDef", param);
            }
            param = null;
        }
    }
    /// <summary>
    /// Polls AllStoneTex every 0.5 s until the ordinary stone's texture exists, then shows it on
    /// both images captured when the poll began.
    /// </summary>
    IEnumerator RefreshStoneTex(object obj)
    {
        yield return new WaitForSeconds(0.5f);
        ReSetStoneTex(obj);
    }
    void ReSetStoneTex(object obj)
    {
        Dictionary<string, object> param = (Dictionary<string, object>)obj;
        int Key = (int)param["Key"];
        // These locals shadow the fields of the same name, so the images updated are the ones
        // packed into the dictionary.
        UITexture SelectedStoneTex = (UITexture)param["SelectedStoneTex"];
        UITexture EightStoneTex = (UITexture)param["EightStoneTex"];

        if (AllStoneTex.ContainsKey(Key) && AllStoneTex[Key] != null)
        {
            SelectedStoneTex.mainTexture = AllStoneTex[Key];
            EightStoneTex.mainTexture = AllStoneTex[Key];
            SelectedStoneTex.gameObject.SetActive(true);
            EightStoneTex.gameObject.SetActive(true);

            EightStoneTex = null;
            SelectedStoneTex = null;
        }
        else
        {
            param = new Dictionary<string, object>();
            param.Add("Key", Key);
            param.Add("SelectedStoneTex", SelectedStoneTex);
            param.Add("EightStoneTex", EightStoneTex);

            StartCoroutine("RefreshStoneTex", param);
        }
        param = null;
    }
    /// <summary>
    /// Same polling for the selected stone image alone, as used by CheckProStone.
    /// </summary>
    IEnumerator RefreshSelectedStoneTex(object obj)
    {
        yield return new WaitForSeconds(0.5f);
        ReSetSelectedStoneTex(obj);
    }
    void ReSetSelectedStoneTex(object obj)
    {
        Dictionary<string, object> param = (Dictionary<string, object>)obj;
        int Key = (int)param["Key"];
        UITexture SelectedStoneTex = (UITexture)param["SelectedStoneTex"];
        if (AllStoneTex.ContainsKey(Key) && AllStoneTex[Key] != null)
        {
            SelectedStoneTex.mainTexture = AllStoneTex[Key];
            SelectedStoneTex.gameObject.SetActive(true);
            SelectedStoneTex = null;
        }
        else
        {
            param = new Dictionary<string, object>();
            param.Add("Key", Key);
            param.Add("SelectedStoneTex", SelectedStoneTex);

            StartCoroutine("RefreshSelectedStoneTex", param);
        }
        param = null;
    }
    /// <summary>
    /// Same polling for a single advanced list slot, as used by CheckAllProStone.
    /// </summary>
    IEnumerator RefreshProStoneTex(object obj)
    {
        yield return new WaitForSeconds(0.5f);
        ReSetProStoneTex(obj);
    }
    void ReSetProStoneTex(object obj)
    {
        Dictionary<string, object> param = (Dictionary<string, object>)obj;
        int Key = (int)param["Key"];
        UITexture EightStoneTex = (UITexture)param["EightStoneTex"];
        if (AllStoneTex.ContainsKey(Key) && AllStoneTex[Key] != null)
        {
            EightStoneTex.mainTexture = AllStoneTex[Key];
            EightStoneTex.gameObject.SetActive(true);
            EightStoneTex = null;
        }
        else
        {
            param = new Dictionary<string, object>();
            param.Add("Key", Key);
            param.Add("EightStoneTex", EightStoneTex);

            StartCoroutine("RefreshProStoneTex", param);
        }
        param = null;
    }

    /// <summary>
    /// Waits 0.5 s, then retries the current whole-body bonus text.
    /// </summary>
    IEnumerator UpdataCurItemDef(object param)
    {
        yield return new WaitForSeconds(0.5f);
        RefreshCurItemDef(param);
    }

    void RefreshCurItemDef(object tmp)
    {
        Dictionary<String, object> param = (Dictionary<String, object>)tmp;

        int typeID = (int)param["typeid"];
        // This local shadows the addpoint field, so only CurParam's text receives the new value.
        // Num, MinLevel and jihuo are read as they stand when the retry runs.
        float addpoint = (float)param["addpoint"];

        lock (Global.mInterClient.mItemDesp2)
        {
            if (Global.mInterClient.mItemDesp2.ContainsKey(typeID))
            {
                addpoint = (Global.mInterClient.mItemDesp2[typeID].mDurationMax - 1f) / 100f;
                if (Num >= 11)
                {
                    //激活
                    CurParam.text = "[00ff00] + " + MinLevel + " 全身强化    ( " + Num + " / 11 )[-]" + jihuo + addpoint + " %[-]";
                }
                else
                {
                    //未激活
                    CurParam.text = "[ff0000] + " + MinLevel + " 全身强化    ( [-][00ff00]" + Num + "[-][ff0000] / 11 )[-]" + jihuo + addpoint + " %[-]";
                }
            }
            else
            {
                Global.mInterClient.GetItemDesp(typeID);
                param = new Dictionary<String, object>();
                param.Add("typeid", typeID);
                param.Add("addpoint", addpoint);

                StartCoroutine("UpdataCurItemDef", param);
            }
            param = null;
        }
    }

    IEnumerator UpdataNextItemDef(object param)
    {
        yield return new WaitForSeconds(0.5f);
        RefreshNextItemDef(param);
    }

    void RefreshNextItemDef(object tmp)
    {
        Dictionary<String, object> param = (Dictionary<String, object>)tmp;

        int typeID = (int)param["typeid"];
        // Also a local that shadows the field. The +ShowFromLevel or MinLevel + 1 wording is
        // chosen from MinLevel at the time of the retry, matching CheckAllEquipLevel.
        float nextaddpoint = (float)param["nextaddpoint"];

        lock (Global.mInterClient.mItemDesp2)
        {
            if (Global.mInterClient.mItemDesp2.ContainsKey(typeID))
            {
                nextaddpoint = (Global.mInterClient.mItemDesp2[typeID].mDurationMax - 1f) / 100f;
                if (MinLevel < ShowFromLevel)
                {
                    if (NextNum >= 11)
                    {
                        //激活
                        NextParam.text = "[00ff00] + " + ShowFromLevel + " 全身强化    ( " + NextNum + " / 11 )[-]" + nextjihuo + nextaddpoint + " %[-]";
                    }
                    else
                    {
                        //未激活
                        NextParam.text = "[ff0000] + " + ShowFromLevel + " 全身强化    ( [-][00ff00]" + NextNum + "[-][ff0000] / 11 )[-]" + nextjihuo + nextaddpoint + " %[-]";
                    }
                }
                else
                {
                    if (NextNum >= 11)
                    {
                        //激活
                        NextParam.text = "[00ff00] + " + (MinLevel + 1) + " 全身强化    ( " + NextNum + " / 11 )[-]" + nextjihuo + nextaddpoint + " %[-]";
                    }
                    else
                    {
                        //未激活
                        NextParam.text = "[ff0000] + " + (MinLevel + 1) + " 全身强化    ( [-][00ff00]" + NextNum + "[-][ff0000] / 11 )[-]" + nextjihuo + nextaddpoint + " %[-]";
                    }
                }
            }
            else
            {
                // Still missing, so the definition is requested again and another try is
                // scheduled.
                Global.mInterClient.GetItemDesp(typeID);
                param = new Dictionary<String, object>();
                param.Add("typeid", typeID);
                param.Add("nextaddpoint", nextaddpoint);

                StartCoroutine("UpdataNextItemDef", param);
            }
            param = null;
        }
    }

    #region 刷新物品纹理图标
    /// <summary>
    /// 刷新强化石列表
    /// </summary>
    /// <param name="url"></param>
    public void Update_StoneIcon(string url)
    {
        //必须得先复制一份，然后循环，
        //否则ContainsKey和子线程中判断一项值后赋值的操作会引起异常
        List<int> tempDef = new List<int>(AllStoneTex.Keys);

        // Every cached stone whose icon url matches is reloaded, so stone types sharing one icon
        // are all refreshed by a single call. Keys without a loaded definition are skipped.
        lock (Global.mInterClient.mItemDesp2)
        {
            for (int i = 0; i < tempDef.Count; i++)
            {
                if (Global.mInterClient.mItemDesp2.ContainsKey(tempDef[i]))
                {
                    InterItemDef tmp = Global.mInterClient.mItemDesp2[tempDef[i]];
                    String iconPath = ToolsID2String.tran(tmp.mIconID);
                    String iconUrl = "data/i/" + iconPath + ".png";
                    if (iconUrl == url)
                    {
                        byte[] bytes = Global.netload.LoadData(iconUrl, 1041);
                        if (bytes != null)
                        {
                            Texture2D itemTexture = new Texture2D(4, 4, Global.TextureFormatMode, false);
                            itemTexture = Global.byte2texture(bytes);
                            if (itemTexture != null)
                            {

                                #region 创建一个带shader的材质
                                Material mat = new Material(Item_Shader);

                                mat.mainTexture = itemTexture;
                                if (AllStoneTex.ContainsKey(tempDef[i]))
                                {
                                    AllStoneTex[tempDef[i]] = mat.mainTexture;
                                }
                                #endregion
                                itemTexture = null;
                                mat = null;
                            }
                            bytes = null;
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// 刷新装备列表
    /// </summary>
    /// <param name="url"></param>
    public void Update_EquipIcon(string url)
    {
        lock (Global.mInterClient.mItemDesp2)
        {
            // Checks each registered slot's item icon against url, and a match receives a new
            // material.
            foreach (int tmps in mEquip.Keys)
            {
                if (Global.mInterClient.mItemDesp2.ContainsKey(mEquip[tmps].Item.mTypeID))
                {
                    String iconPath = ToolsID2String.tran(Global.mInterClient.mItemDesp2[mEquip[tmps].Item.mTypeID].mIconID);
                    String iconUrl = "data/i/" + iconPath + ".png";
                    if (iconUrl == url)
                    {
                        byte[] bytes = Global.netload.LoadData(iconUrl, 288);
                        if (bytes != null)
                        {
                            Texture2D itemTexture = new Texture2D(4, 4, Global.TextureFormatMode, false);
                            itemTexture = Global.byte2texture(bytes);
                            if (itemTexture != null)
                            {

                                #region 创建一个带shader的材质
                                Material mat = new Material(Item_Shader);

                                mat.mainTexture = itemTexture;
                                if (mEquip.ContainsKey(tmps))
                                {
                                    mEquip[tmps].EquipTex.material = mat;
                                }
                                #endregion
                                itemTexture = null;
                                mat = null;

                                // Each time the default slot's icon is loaded here, that slot is
                                // selected again. This completes the default selection
                                // LoadEquipTex could not make without an icon.
                                if (tmps == FirstEquipPos)
                                {
                                    Equip_Click(mEquip[tmps]);
                                }
                            }
                            bytes = null;
                        }
                    }
                }
            }
        }
    }
    #endregion

    void CheckAllStone()
    {
        // Starts from all-missing, then scans bag positions 0..49.
        for (int i = 0; i < StonePos.Count; i++)
        {
            StonePos[i] = int.MaxValue;
        }

        lock (Global.mInterClient.mMainCharacter.mItems)
        {
            for (int i = 0; i < 50; i++)
            {
                if (Global.mInterClient.mMainCharacter.mItems.ContainsKey(i))
                {
                    InterItem It = (InterItem)Global.mInterClient.mMainCharacter.mItems[i];
                    // Types 12001..12010 go to indices 0..9 and 13002..13010 to 10..18; other
                    // items are ignored.
                    switch (It.mTypeID)
                    {
                        case 12001:
                            CheckStonePos(0, It);
                            break;
                        case 12002:
                            CheckStonePos(1, It);
                            break;
                        case 12003:
                            CheckStonePos(2, It);
                            break;
                        case 12004:
                            CheckStonePos(3, It);
                            break;
                        case 12005:
                            CheckStonePos(4, It);
                            break;
                        case 12006:
                            CheckStonePos(5, It);
                            break;
                        case 12007:
                            CheckStonePos(6, It);
                            break;
                        case 12008:
                            CheckStonePos(7, It);
                            break;
                        case 12009:
                            CheckStonePos(8, It);
                            break;
                        case 12010:
                            CheckStonePos(9, It);
                            break;
                        case 13002:
                            CheckStonePos(10, It);
                            break;
                        case 13003:
                            CheckStonePos(11, It);
                            break;
                        case 13004:
                            CheckStonePos(12, It);
                            break;
                        case 13005:
                            CheckStonePos(13, It);
                            break;
                        case 13006:
                            CheckStonePos(14, It);
                            break;
                        case 13007:
                            CheckStonePos(15, It);
                            break;
                        case 13008:
                            CheckStonePos(16, It);
                            break;
                        case 13009:
                            CheckStonePos(17, It);
                            break;
                        case 13010:
                            CheckStonePos(18, It);
                            break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// The first stone found of a kind keeps its position unless a later one has the lowest flag
    /// bit set, which overrides it. With an unflagged stone at bag 2 and flagged ones at 5 and 9,
    /// position 9 is used.
    /// </summary>
    void CheckStonePos(int Index, InterItem It)
    {
        if (StonePos[Index] == int.MaxValue)
        {
            StonePos[Index] = It.mPosition;
        }
        else if ((1 & It.mItemFlags) != 0)
        {
            StonePos[Index] = It.mPosition;
        }
    }

    #region 其他功能
    /// <summary>
    /// Three UI states. No arguments empties the whole panel; HasEquip alone unlocks both buttons;
    /// HasEquip with IsMaxLevel shows the max-level text, clears the stone and preview and locks
    /// both buttons. IsMaxLevel has no effect without HasEquip.
    /// </summary>
    void ChangeBoxEnabled(bool HasEquip = false, bool IsMaxLevel = false)
    {
        if (HasEquip)
        {
            if (IsMaxLevel)
            {
                mItemEffect[0].spriteName = mItemEffect[12].spriteName = string.Empty;
                mItemEffect[0].atlas = mItemEffect[12].atlas = null;

                NeedGold.color = Color.gray;
                SelectedStoneName.color = Color.green;
                SelectedStoneName.text = "已满级";
                NeedGold.text = "/";
                BlackStoneTex[0].spriteName = "Com+1";
                SelectedStoneTex.mainTexture = AfterEquipTex.mainTexture = null;

                AfterEquipTex.gameObject.SetActive(false);
                AfterParam.gameObject.SetActive(false);
                ShowStoneBox.enabled = false;
                QiangHuaButtonBox.enabled = false;

                Color c = new Color(100f / 255, 100f / 255, 100f / 255);
                // Greys both buttons, matching their disabled colliders.
                QiangHuaButtonBox.gameObject.GetComponent<UISprite>().color = ShowStoneBox.gameObject.GetComponent<UISprite>().color = c;
            }
            else
            {
                ShowStoneBox.enabled = true;
                QiangHuaButtonBox.enabled = true;

                Color c = new Color(1f, 1f, 1f);
                QiangHuaButtonBox.gameObject.GetComponent<UISprite>().color = ShowStoneBox.gameObject.GetComponent<UISprite>().color = c;
            }
        }
        else
        {
            mItemEffect[0].spriteName = mItemEffect[11].spriteName = mItemEffect[12].spriteName = string.Empty;
            mItemEffect[0].atlas = mItemEffect[11].atlas = mItemEffect[12].atlas = null;

            NeedGold.color = SelectedStoneName.color = SelectedEquipName.color = Color.gray;
            SelectedEquipName.text = "无装备";
            SelectedEquipUpgrade.text = string.Empty;
            SelectedStoneName.text = NeedGold.text = "/";
            BlackStoneTex[0].spriteName = "Com+1";
            SelectedEquipTex.mainTexture = SelectedStoneTex.mainTexture = AfterEquipTex.mainTexture = null;
            // The empty panel also drops the selected item and empties the star display.
            selectItem = null;
            SelectedEquipStar.Clear();

            AfterEquipTex.gameObject.SetActive(false);
            BeforeParam.gameObject.SetActive(false);
            AfterParam.gameObject.SetActive(false);

            Color c = new Color(100f / 255, 100f / 255, 100f / 255);
            QiangHuaButtonBox.gameObject.GetComponent<UISprite>().color = ShowStoneBox.gameObject.GetComponent<UISprite>().color = c;

            ShowStoneBox.enabled = false;
            QiangHuaButtonBox.enabled = false;
        }
    }
    /// <summary>
    /// Called by name as iTween's oncomplete after the list has slid in. State 1 lets the next
    /// ShowStoneClick close the list or select from it.
    /// </summary>
    void MoveOut()
    {
        AllStoneShowState = 1;
        ShowStoneBox.enabled = true;
    }
    /// <summary>
    /// oncomplete for the slide out. The stone button is re-enabled only while an equipment icon is
    /// shown, so an empty panel cannot open the list.
    /// </summary>
    void MoveBack()
    {
        AllStoneShowState = 0;
        if (SelectedEquipTex.mainTexture != null)
        {
            ShowStoneBox.enabled = true;
        }
        else
        {
            ShowStoneBox.enabled = false;
        }

        AllStones.SetActive(false);
    }
    #region 显示装备的点击效果
    /// <summary>
    /// 强化界面点击装备显示提示框
    /// </summary>
    public void SelectedEquipClick()
    {
        // Only a selected, filled slot opens the item tooltip.
        if (It != null && It.Item != null)
        {
            _UIMsgReceive.itemTipPanel.Init(It.Item, It.Item.mTypeID);
        }
    }
    #endregion
    /// <summary>
    /// 进度帮助按钮点击(新)
    /// </summary>
    public void ProgressButtonClick()
    {
        // The progress and help panels are mutually exclusive: opening one closes the other, and
        // clicking again toggles it off.
        if (HelpPanel.activeSelf)
        {
            HelpPanel.SetActive(false);
        }
        if (ProgressPanel.activeSelf)
        {
            ProgressPanel.SetActive(false);
        }
        else
        {
            ProgressPanel.SetActive(true);
        }
    }
    public void HelpButtonClick()
    {
        if (ProgressPanel.activeSelf)
        {
            ProgressPanel.SetActive(false);
        }
        if (HelpPanel.activeSelf)
        {
            HelpPanel.SetActive(false);
        }
        else
        {
            HelpPanel.SetActive(true);
        }
    }
    /// <summary>
    /// 打开音效/关闭音效
    /// </summary>
    public void PlaySound()
    {
        Global.OpenCloseSound();
    }
    /// <summary>
    /// 关闭强化石列表和进度以及帮助
    /// </summary>
    public void OtherClick()
    {
        // Closing goes through ShowStoneClick(0), which slides the list back without changing the
        // stone choice.
        if (AllStoneShowState == 1)
        {
            ShowStoneClick(0);
        }
        if (ProgressPanel.activeSelf)
        {
            ProgressPanel.SetActive(false);
        }
        if (HelpPanel.activeSelf)
        {
            HelpPanel.SetActive(false);
        }
    }
    #endregion
}
