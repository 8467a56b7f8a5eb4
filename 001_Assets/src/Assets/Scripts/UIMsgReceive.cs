/*
 * Central UI component: it holds inspector references to controllers, panel objects and audio,
 * plus integer panel identifiers and a matching open/closed flag per panel. Awake publishes the
 * component through the static instance, loads shared fonts and the item atlas into Global, sizes
 * the UI and game cameras from the screen aspect ratio and saved PlayerPrefs, wraps the asset
 * loader's job methods in delegates and applies the saved sound settings. Start then sets the
 * static data paths that LocalEmailInit later uses to find the per-character email cache, so the
 * cache can only be located after Start has run. A coroutine downloads and parses a level table
 * for medal and wing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

using UnityEngine;

using InterMsg;

public partial class UIMsgReceive : MonoBehaviour
{
    public BGController _BGController;
    public LoginController _LoginController;
    public GamePanelController _GamePanelController;
    public LevelUpHDTSSound _LevelUpHDTSSound;
    public XmlDataParse _xmlDataParse;
    public BuyPlugs mBuyPlugs;
    public Skill SkillPanelObj;
    public Spirit spiritPanelObj;
    public Equip EquipPanelObj;
    public Equip localDepot;
    public Equip mBonusDepot;
    public Equip mSellPanel;
    public EveryDay mSignIn;
    public Attribute _Attribute;
    public Medal mMedal;
    public OtherPlayerStatus OplayerS;
    public OtherPlayerProperty PlayerProperty;
    public RotaryContrillers Rotary;
    public NewRiChang NewRiChangPanel;
    public UIJoystick Joystick;
    public ChatMessage _ChatMessage;
    /// <summary>
    /// Starts at -1; nothing in this part of the class changes it.
    /// </summary>
    public int HDTSSeed = -1;
    public bool RecPKHDTS = true;
    public ActivityController _activityController;
    public DisplayGround _DisplayGround;
    public UIAnchor CenterAnchor;
    public UIAnchor leftAnchor;
    public UIAnchor rightAnchor;
    public UIAnchor TopAnchor;
    public UIAnchor DownAnchor;
    public ShortcutBarController mShortcutBar;
    public LittleMap littleMap;
    public CameraEffect GameCameraEffect;
    public DialogController _dialogController;
    public NewDialogControllerSpecial _dialogControllerSpecial;
    public LoadingPanel loadController;
    public AudioClip _button;
    public AudioClip _interface;
    public AudioClip mTabClickSound;
    public Recieve m_Recieve;
    public GameObject mTaskTips;
    public GameObject LeftTaskPanel;
    public Wing WingPanelObj;
    public Transaction TransactionObj;
    public DengLuSound _DengLuSound;
    public SceneSound _sceneSound;
    public TenLoopSound _tenLoopSound;
    public SmelterTipsSound _smelterTipsSound;
    public UseItemSound _UseItemSound;
    Transform mSettingTran;
    public UILabel mChinaLimitTipsLab;
    public KaifuActivityPanel kaifuController = null;
    public RechargeActivity rechargeActivity;
    public Offline offline;
    public coordinate mCoordinate;
    public Mount mount;
    public PortableShop mPortableShop = null;
    public GamePanelOut _GamePanelOut;
    /// <summary>
    /// Assigned in Awake, so it reads null until some UIMsgReceive has awoken, and a second
    /// instance would replace the first.
    /// </summary>
    static public UIMsgReceive instance { get; private set; }
    public GameObject mPopupParent;
    public ConfirmWindow confirmWindow;
    public NewFunctionTipsSpecial mNewFunctionTipsSpecial;
    List<GameObject> mTSTIPSList = new List<GameObject>();
    List<Vector3> mTSTIPSPositionList = new List<Vector3>();
    public List<int> TipsNum = new List<int>();
    /// <summary>
    /// Set to 0 for closed, 1 for the top and 2 for the left, the same scale that TipsPanelState
    /// uses.
    /// </summary>
    public int UIPanelState = 0;//右上中弹出栏的显示状态，0为关闭，1上方，2左边
    public bool SecPanel = true;
    public int TipsPanelState = 0;//右上中弹出栏提示的显示状态，0为关闭，1上方，2左边
    /// <summary>
    /// Integer panel identifiers from 1 to 91, with 50 left unused; Start passes GUILD to SetDepth
    /// and GUILDTIPS is one of the two entries in _ignoreList.
    /// </summary>
    public const int ROLE = 1;
    public const int FRIEND = 2;
    public const int TEAM = 3;
    public const int EQUIP = 4;
    public const int SKILL = 5;
    public const int INTENSIFY = 6;
    public const int SPIRIT = 7;
    public const int RANKING = 8;
    public const int MALL = 9;
    public const int GUILD = 10;
    public const int SET = 11;
    public const int CHAT = 12;
    public const int CHONGZHI = 13;
    public const int FUN = 14;
    public const int BONUSDEPOT = 15;
    public const int TOAST = 16;
    public const int BONUSITEM = 17;
    public const int FULI = 18;
    public const int QHLB = 19;
    public const int KFYL = 20;
    public const int ZJJN = 21;
    public const int QWFW = 22;
    public const int ZGBQ = 23;
    public const int ZZHY = 24;
    public const int RCHD = 25;
    public const int ACTIPS = 26;
    public const int AVATIPS = 27;
    public const int CITIPS = 28;
    public const int EQTIPS = 29;
    public const int TSTIPS = 30;
    public const int LOGINPANEL = 31;
    public const int SELECTCHAR = 32;
    public const int CREATECHAR = 33;
    public const int GAMEINST = 34;
    public const int REGISTER = 35;
    public const int SELECTSERV = 36;
    public const int LOADING = 37;
    public const int BONUS = 38;
    public const int SPRITETOWER = 39;
    public const int NPCMAPPANEL = 40;
    public const int HOOKPANEL = 41;
    public const int GIFTPANEL = 42;
    public const int TASKPANEL = 43;
    public const int DIALOGPANEL = 44;
    public const int EMAIL = 45;
    public const int DEPOT = 46;
    public const int VIP = 47;
    public const int NONETWORKTIPS = 48;
    public const int CONNECTAGAINTIPS = 49;
    public const int JYGIFT = 51;
    public const int SIHUO = 52;
    public const int RCHDTIPS = 53;
    public const int BGPANEL = 54;//显示驱魔香、避邪镯...的panel
    public const int SMELTERTIPS = 55;
    public const int GETSPIRITTIPS = 56;
    public const int SPIRITTIPS = 57;
    public const int REVIVAL = 58;
    public const int WING = 59;
    public const int LIVENESS = 60;
    public const int SEVENDAY = 61;
    public const int EVERYDAY = 62;
    public const int HDTSMSG = 63;
    public const int TRANSACTION = 64;
    public const int TRANSFER = 65;
    public const int SELL = 66;
    public const int ACTIVITY = 67;
    public const int PLATERPROPERTY = 68;
    public const int TESEWANFA = 69;
    public const int SHENQI = 70;
    public const int SHOUCHONG = 71;
    public const int CHAOZHI = 72;
    public const int KAIFU = 73;
    public const int SVIP = 74;
    public const int VIPALERT = 75;
    public const int JIJIN = 76;
    public const int RECHARGEACTIVITY = 77;
	public const int OFFLINE = 78;
    public const int MOUNT = 79;
    public const int CZJL = 80;
    public const int ZHUANSHENGSHIZHE = 81;
    public const int ZHUANSHENSUCESS = 82;
    public const int PORTABLESHOP = 83;
    public const int EIGHTDIAGRAMS = 84;
    public const int AIFENGLOGIN = 85;
    public const int IMPERIALHEGEMONY = 86;
    public const int MEDAL = 87;
    public const int BOSSITEM = 88;
    public const int AFCENTER = 89;
    public const int GUILDTIPS = 90;
	public const int JYL=91;
    const int DefaultRQ = 3000;
    GameObject SIHUOPanel;
    GameObject JYPanel;
    GameObject FUNPanel;
    GameObject BMPPanel;
    GameObject VIPPanel;
    GameObject RevivalPanel;
    GameObject DepotPanel;
    public GameObject attributePanel;
    public GameObject medalPanel;
    public GameObject equipPanel;
    public GameObject skillPanel;
    GameObject toastPanel;
    public GameObject spiritPanel;
    GameObject sclbPanel;
    GameObject kfylPanel;
    GameObject zjjnPanel;
    GameObject qwfwPanel;
    GameObject zgbqPanel;
    GameObject zzhyPanel;
    GameObject qhlbPanel;
    public GameObject xueyufbPanel;
    public GameObject rankingPanel;
    public GameObject friendsPanel;
    public GameObject guildPanel;
    public GameObject teamPanel;
    public GameObject teaminvitePanel;
    public GameObject teamreqPanel;
    public GameObject fbcounttimePanel;
    public GameObject pkcounttimePanel;
    public GameObject zyzPanel;
    public GameObject bonusPanel;
    GameObject bonusdepotPanel;
    GameObject BonusItemPanel;
    public GameObject settingPanel;
    public GameObject uiSettingPanel;
    public GameObject musicSettingPanel;
    public GameObject effectSettingPanel;
    public GameObject mallPanel;
    GameObject activityTipsPanel;
    GameObject activateTipsPanel;
    GameObject changItemTipsPanel;
    GameObject equipTipsPanel;
    GameObject taskTipsPanel;
    GameObject selectCharacterPanel;
    GameObject createCharacterPanel;
    GameObject noticePanel;
    GameObject registerPanel;
    GameObject selectServerPanel;
    GameObject spriteTowerPanel;
    public GameObject npcMapPanel;
    public GameObject hookPanel;
    GameObject giftPanel;
    GameObject taskPanel;
    public GameObject smelterPanel;
    public GameObject loginPanel = null;
    public GameObject loadingBgPanel = null;
    public GameObject loadingPanel = null;
    public GameObject chatPanel;
    public GameObject RCHDtips = null;
    public GameObject noNetworkTipsPanel = null;
    public GameObject connectAgainTipsPanel = null;
    public GameObject GameInstPanel = null;
    public GameObject newPlayerTipsPanel = null;
    public GameObject bgPanel;//显示驱魔香、避邪镯...的panel 
    public GameObject smelterTipsPanel;
    public GameObject guildTipsPanel;
    public GameObject getSpiritTipsPanel;
    public GameObject spiritTipsPanel;
    public GameObject TransactionPanel;
    public GameObject rchdPanel = null;
    public GameObject wingPanel = null;
    public GameObject livenessPanel = null;
    public GameObject sevendayPanel = null;
    public GameObject everydayPanel = null;
    public GameObject fuliPanel = null;
    public GameObject shenqiPanel = null;
    public GameObject shouchongPanel = null;
    public GameObject svipPanel = null;
    public GameObject chaozhiPanel = null;
    public GameObject transferPanel = null;
    public GameObject SellPanel = null;
    public GameObject ActivityPanel = null;
    public GameObject PlayerPropertyPanel = null;
    public GameObject tesewanfaPanel = null;
    public GameObject kaifuPanel = null;
    public GameObject vipalertPanel = null;
    public GameObject hdtsPanel = null;
    public GameObject jijinPanel = null;
    public GameObject emailPanel = null;
    public GameObject rechargeActivityPanel = null;
    public GameObject offLinePanel = null;
    public GameObject MountPanel = null;
    public GameObject CzJlPanel = null;
    public GameObject ZhuanshengPanel = null;
    public GameObject ZhuanshengSuccessTip = null;
    public GameObject PortableShop = null;
    public GameObject eightDiagramsPanel = null;
    public GameObject aifengloginPanel = null;
    public GameObject impHegemonyPanel = null;
    public GameObject BOSSPanel = null;//BOSS
    public GameObject BrivaniaCenterPanel = null;
    public GameObject jylPanel = null;

    /// <summary>
    /// Per-panel open flags that pair with the panel objects above; those without an initializer
    /// also start false, the C# default for bool.
    /// </summary>
    bool sihuoFlag;
    bool jyopenFlag;
    bool isChatPersonal = false;
    bool isShowEquip = false;
    bool funopenFlag;
    bool bmpopenFlag;
    bool vipopenFlag;
    bool DepotopenFlag;
    bool QHLBopenFlag;
    bool KFYLopenFlag;
    bool ZJJNopenFlag;
    bool QWFWopenFlag;
    bool ZGBQopenFlag;
    bool ZZHYopenFlag;
    bool RCHDopenFlag;
    bool AttributeopenFlag;
    bool MedalopenFlag;
    bool EquipopenFlag;
    public bool fbcountopenFlag;
    public bool pkcountopenFlag;
    public bool zyzopenFlag;
    bool bonusopenFlag;
    bool bonusdepotopenFlag;
    bool bonusitemopenFlag;
    bool FriendsopenFlag;
    bool GuildopenFlag;
    bool RankopenFlag;
    bool SetopenFlag;
    bool SkillopenFlag;
    bool SpiritopenFlag;
    bool TeamopenFlag;
    public bool TeamInviteopenFlag;
    public bool TeamReqopenFlag;
    bool ToastopenFlag;
    bool MallopenFlag;
    bool SmelteropenFlag;
    bool ActTipsopenFlag;
    bool AcvaTipsopenFlag;
    bool ChangTipsopenFlag;
    bool EquipTipsopenFlag;
    bool TaskTipsopenFlag;
    bool SpriteToweropenFlag;
    bool NpcMapopenFlag;
    bool HookopenFlag;
    bool GiftopenFlag;
    bool TaskopenFlag;
    bool RCHDtipsFlag = false;
    bool DialogopenFlag;
    bool ChatopneFlag = false;
    bool LivenessFlag = false;
    bool mIsGameBack;
    bool mDelayToShowBg = false;
    bool mDelayDialog = false;//延后打开剧情的面板
    bool mWingFlag = false;
    bool sevendayFlag = false;
    bool everydayFlag = false;
    bool shenqiFlag = false;
    bool shouchongFlag = false;
    bool svipFlag = false;
    bool chaozhiFlag = false;
    public bool fuliFlag = false;
    bool TransactionFlag = false;
    bool transferFlag = false;
    bool SellFlag = false;
    bool ActivityFlag = false;
    bool PlayerPropertyFlag = false;
    bool TesewanfaPanelopenFlag = false;
    bool KaifuPanelFlag = false;
    bool VipAlertFlag = false;
    bool HdtsFlag = false;
    bool JiJinFlag = false;
    bool EmailFlag = false;
    bool rechargeActivityFlag = false;
    bool offLineFlag = false;
    bool SmelterTipsFlag = false;
    public bool GuildTipsFlag = false;
    bool MountFlag = false;
    bool CzJlFlag = false;
    bool ZhuanShengShiZheFlag = false;
    bool ZhuanShengSuccessFlag = false;
    bool PortableShopFlag = false;
    bool eightDiagramsOpenFlag = false;
    bool impHegemonyOpenFlag = false;
    bool bossOpenFlag = false;
    public ToolsPlantLoader mPlantLoad = null;
    /// <summary>
    /// 页面资源预加载
    /// </summary>
    public GameObject JiaZai;
    public GameObject Round;
    public GameObject FCM;
    public GameObject BGController;
    public GameObject Windows;
    public GrayscaleEffect _GameCameraEffect;
    public Camera _Camera;
    public UICamera _UICamera;
    public GameObject DieExp;
    bool IsDie = false;
    public Transform Login;
    public Transform LeftPanel;
    public Transform Windows_BG;
    public ItemTipPanel itemTipPanel = null;

    public GameObject Res_PowerAnimation = null;

    public UIAtlas Res_ItemEffect;

    public UIAtlas SelectedEffect;

    public VMHotkey mHotKey;

    public GameMsgReceive _gameMsgReceive;

    PowerAnimation PowerAnimationObj;
    Queue queue = new Queue();
    /// <summary>
    /// Starts at -50; nothing in this part of the class changes it.
    /// </summary>
    int UIDepth_Z = -50;
    int mBackState;
    int mLoginUIState;
    float mConnectAgainTime;
    float InterToUi_time;
    float InterToUi_time2;
    float LoadingTime;
    public float LoginLoadingTime = 2f;
    public float SelectedEffectTime = 0.2f;
    public int mBgState;
    public int OffLineBackState = -1;
    int VIPDRAWSTATUS;
    int FightStateInGuild;
    bool HotKeyStateInGuild;
    long Timenow;
    /// <summary>
    /// Exposed through mDisposeFlag and mActivityNum, whose setters replace the whole dictionary
    /// rather than merging into it.
    /// </summary>
    Dictionary<int, int> _disposeFlag = new Dictionary<int, int>();
    Dictionary<int, int> _activityNum = new Dictionary<int, int>();
    bool AutoSignIn;
    int ShowJiHuo;
    int TeseOrBoss;
    int TesewanfaReady;
    int BossReady;
    public AudioSource mDengLuSound;
    public List<AudioSource> GameMusic;
    public List<AudioSource> IncidentalMusic = new List<AudioSource>();
    public bool AudioListenerUp;
    public bool AudioListenerDown;
    public bool GameMusicUp;
    public bool GameMusicDown;
    public bool IncidentalMusicUp;
    public bool IncidentalMusicDown;
    public bool DengLuMusicUp;
    public bool DengLuMusicDown;
    ClearJob _clearJob;
    AddJob _addJob;
    bool mMedal_WingConfirm;
    int mMedalEnableLevel = 80012;
    public string WhoKillMe = string.Empty;
    public string DeadGiveEquip = string.Empty;
    public string OldCharPoint = string.Empty;
    public AddPoint mAddPointPanel;
    public DeadGift mDeadGift;
    public int mServerNowTime;
    public int RCHDCount;
    public int OldRCHDCount;
    public int BuyItemID;
    public Dictionary<string, string> BossState = new Dictionary<string, string>();
    public Dictionary<string, bool> CheckBossState = new Dictionary<string, bool>();
    List<string> AllRCHDTimes = new List<string>();
    Dictionary<int, string> stateUrlMap = new Dictionary<int, string>();
    /// <summary>
    /// Holds 0 and GUILDTIPS (90) from the start.
    /// </summary>
    List<int> _ignoreList = new List<int> { 0, GUILDTIPS };
    public GameObject TaskArrows;
    int _emailNum;

    /// <summary>
    /// Static, so these values are shared by every instance and outlive any one component.
    /// </summary>
    public static int VIPTIME = 0;
    public static int VIPTIMELIMIT = 0;
    public static long LoginTime = 0L;
    public static float Liveaddpoint = 0f;
    /// <summary>
    /// Awake may reset these bounds to 1.3 and 1.0 when the saved UI camera size falls outside them
    /// on a screen whose height-to-width ratio is near 0.5625.
    /// </summary>
    public static float mUICameraMaxSize = 1.3f;
    public static float mUICameraMinSize = 0.8f;
    /// <summary>
    /// Filled by LocalEmailInit, which only appends, so each call adds the cached entries again on
    /// top of what the list already holds.
    /// </summary>
    public static List<string> mLocalEmail = new List<string>();

    event ClearDataEventHandler _ClearData;

    public Dictionary<int, int> mDisposeFlag
    {
        get { return _disposeFlag; }
        set { _disposeFlag = value; }
    }

    public Dictionary<int, int> mActivityNum
    {
        get { return _activityNum; }
        set { _activityNum = value; }
    }

    /// <summary>
    /// The setter forwards each new count to Rotary._LeftTopController, so Rotary must be assigned
    /// before anything writes this property.
    /// </summary>
    public int mEmailNum
    {
        get { return _emailNum; }
        set
        {
            _emailNum = value;
            Rotary._LeftTopController.UpdateEmailTips(value);
        }
    }

    /// <summary>
    /// Runs before Start and must finish first, because everything later relies on instance, the
    /// Global fonts and the job delegates it sets up.
    /// </summary>
    void Awake()
    {
        instance = this;

        // Resources.Load returns null for a missing path and the as cast gives null for a wrong
        // type, so a bad path leaves the Global field null without throwing here.
        Global.mFont14 = Resources.Load("GameController/Font/A750-14", typeof(UIFont)) as UIFont;
        Global.RankFont = Resources.Load("GameController/Font/Rank/RankFont", typeof(UIFont)) as UIFont;
        Global.ShouChongFont = Resources.Load("GameController/Font/shouchong/ShouChongFont", typeof(UIFont)) as UIFont;
        Global.LiBaoMoney = Resources.Load("GameController/Font/libao/huodongNum", typeof(UIFont)) as UIFont;
        Global.QiangHuaFont = Resources.Load("GameController/Font/qianghua/Font_Attriblute", typeof(UIFont)) as UIFont;
        Global.UpGradeFont = Resources.Load("GameController/Font/UpGrade/mUpGradeFont", typeof(UIFont)) as UIFont;
        Global.ItemAtlas = Resources.Load("PublicAltas/ItemAtlas", typeof(UIAtlas)) as UIAtlas;

        Global.mUIReceive = gameObject;
        // GetComponent returns null if this object carries no AudioSource.
        Global.UIOpen = gameObject.GetComponent<AudioSource>();

        Screen.sleepTimeout = -1; // 游戏屏幕常亮
        // Height divided by width, so a 1080x1920 screen gives 0.5625 and a 1536x2048 screen gives
        // 0.75.
        float ScreenResolution = (float)Screen.height / (float)Screen.width;//屏幕分辨率

        // 0.5625 falls inside (0.53, 0.58) and gives a UI camera parameter of 1.16, while 0.75
        // falls inside (0.73, 0.78) and gives 1.3; any other ratio leaves the saved value as it
        // is.
        if (ScreenResolution > 0.53f && ScreenResolution < 0.58f)
        {
            DisplayMap.ChangeCameraParam = 1.16f;
            PlayerPrefs.SetFloat("UICameraSize", DisplayMap.ChangeCameraParam);
            if (PlayerPrefs.GetFloat("UICameraSize") < 1f)
            {
                PlayerPrefs.SetFloat("UICameraSize", 0);
            }
        }
        else if (ScreenResolution > 0.73f && ScreenResolution < 0.78f)
        {
            DisplayMap.ChangeCameraParam = 1.3f;
            PlayerPrefs.SetFloat("UICameraSize", DisplayMap.ChangeCameraParam);
        }
        // Writes a default of 1 only when the key has never been saved, so a stored choice is
        // kept.
        if (!PlayerPrefs.HasKey("group"))
        {
            PlayerPrefs.SetInt("group", 1);
        }
        // A missing key reads as 0, which is below the 0.8 minimum, so a first launch comes here.
        // On a 0.5625 screen the bounds become 1.0 to 1.3 and the size becomes 1.16. On other
        // ratios ChangeCameraParam keeps whatever value it already held.
        if (PlayerPrefs.GetFloat("UICameraSize") > UIMsgReceive.mUICameraMaxSize || PlayerPrefs.GetFloat("UICameraSize") < mUICameraMinSize)//如果ＵＩ摄像机最大值或ｕｉ摄像机最小值不符合要求则重新赋值
        {
            if (ScreenResolution > 0.53f && ScreenResolution < 0.58f)
            {
                mUICameraMaxSize = 1.3f;
                mUICameraMinSize = 1f;
                DisplayMap.ChangeCameraParam = 1.16f;
                PlayerPrefs.SetFloat("UICameraSize", DisplayMap.ChangeCameraParam);
            }
        }
        else
        {
            // Reached when the saved size lies inside the bounds, including the 1.16 or 1.3 just
            // written by the ratio branches above.
            DisplayMap.ChangeCameraParam = PlayerPrefs.GetFloat("UICameraSize");
        }
        DisplayMap.ChangeCameraSize = true;
        // A missing key reads as 0, which is below 0.1, so the size is computed fresh the first
        // time. A saved value between 0.1 and 0.7 is reused unchanged.
        if (PlayerPrefs.GetFloat("GameCameraSize") > 0.7f || PlayerPrefs.GetFloat("GameCameraSize") < 0.1f)
        {
            // The division is done in float, so a 1080-pixel-high screen gives 1080/7/97.5 ≈ 1.582
            // and a size of 0.5/1.582 ≈ 0.316. A 720-pixel-high screen gives about 0.474.
            Camera.main.orthographicSize = 0.5f / (Screen.height / 7f / 97.5f);
            // Clamps the result into [0.1, 0.7], the same range the check above accepts, so the
            // saved value passes that check on the next launch.
            Camera.main.orthographicSize = Camera.main.orthographicSize > 0.7f ? 0.7f : Camera.main.orthographicSize;
            Camera.main.orthographicSize = Camera.main.orthographicSize < 0.1f ? 0.1f : Camera.main.orthographicSize;
            PlayerPrefs.SetFloat("GameCameraSize", Camera.main.orthographicSize);
        }
        else
        {
            Camera.main.orthographicSize = PlayerPrefs.GetFloat("GameCameraSize");
        }
        // Publishes both final camera sizes to DisplayMap after either branch has run.
        DisplayMap.GameCameraSize = Camera.main.orthographicSize;
        DisplayMap.UICameraSize = DisplayMap.ChangeCameraParam;

        // Requires a scene object named AF_Recieve that carries an AfAssetLoader; if either is
        // missing, this line throws.
        AfAssetLoader assetLoader = GameObject.Find("AF_Recieve").GetComponent<AfAssetLoader>();
        // Wraps the loader's ClearJob and AddAssetJobs in delegates, so the rest of the class can
        // queue or clear asset jobs through _clearJob and _addJob.
        this._clearJob = new UIMsgReceive.ClearJob(assetLoader.ClearJob);
        this._addJob = new UIMsgReceive.AddJob(assetLoader.AddAssetJobs);

        // Hides the preload object, then applies the saved audio settings before the first frame.
        JiaZai.SetActive(false);
        SoundInit();
    }

    #region 本地邮件
    /// <summary>
    /// Needs a connected client and a main character; the file name is the character's mName, which
    /// is read through a cast to InterGhost.
    /// </summary>
    void LocalEmailInit()
    {
        if (Global.mInterClient != null && Global.mInterClient.mMainCharacter != null)
        {
            // Uses GarteRel.StaticData.SavePath, which Start assigns, so calling this before Start
            // builds the path from whatever value SavePath had before.
            string mLocalEmailPath = GarteRel.StaticData.SavePath + "/cache/data/email/" + ((InterGhost)Global.mInterClient.mMainCharacter).mName + ".txt";
            if (File.Exists(mLocalEmailPath))
            {
                string data = Encoding.UTF8.GetString(Global.ReadBytes(mLocalEmailPath));
                // Content with no '@' is ignored completely, even when it is not empty.
                if (!string.IsNullOrEmpty(data) && data.Contains("@"))
                {//截取存储的本地邮件
                    // Splits on '@' and drops empty pieces, so "0a@1b@" adds "0a" and "1b".
                    for (int i = 0; i < data.Split('@').Length; i++)
                    {
                        if (!string.IsNullOrEmpty(data.Split('@')[i]))
                        {
                            mLocalEmail.Add(data.Split('@')[i]);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Counts the entries whose first character is '0'; for the list "0a", "1b" the result is 1.
    /// Null or empty entries are skipped before Substring, which would throw on an empty string.
    /// </summary>
    int LocalEmailCount()
    {
        int num = 0;
        if (mLocalEmail != null)
        {
            for (int i = 0; i < mLocalEmail.Count; i++)
            {
                if (!string.IsNullOrEmpty(mLocalEmail[i]) && mLocalEmail[i].Substring(0, 1) == "0")
                {
                    num++;
                }
            }
        }
        return num;
    }
    #endregion

    /// <summary>
    /// Applies the saved PlayerPrefs audio switches. It can only silence sources: a stored 0 leaves
    /// each source's volume and enabled state as they were.
    /// </summary>
    public void SoundInit()
    {
        // When the global mute is set, it zeroes the listener and returns early, so the per-group
        // settings below are not touched.
        if (PlayerPrefs.GetInt("isAllMusicOff") == 1)
        {
            AudioListener.volume = 0f;
            return;
        }
        AudioListener.volume = 1f;
        // A stored 1 under this key silences and disables every source in GameMusic.
        if (PlayerPrefs.GetInt("isGameMusicOn") == 1)
        {
            foreach (AudioSource gameMusic in GameMusic)
            {
                gameMusic.volume = 0f;
                gameMusic.enabled = false;
            }
        }

        // A stored 1 here also clears Global.YinXiaoIsOn before silencing every IncidentalMusic
        // source.
        if (PlayerPrefs.GetInt("isIncidentalMusicOn") == 1)
        {
            Global.YinXiaoIsOn = false;
            foreach (AudioSource incidentalMusic in IncidentalMusic)
            {
                incidentalMusic.volume = 0f;
                incidentalMusic.enabled = false;
            }
        }
    }

    /// <summary>
    /// Runs after every Awake has finished. It copies the server resource root and app path into
    /// GarteRel.StaticData before any code builds cache paths from them.
    /// </summary>
    void Start()
    {
        GarteRel.StaticData.MAINURL = Global.serverRes;
        GarteRel.StaticData.SavePath = Global.APP_Path;
        SkillParam.Init();

        Global.buttonsound = _button;
        Global.interfacesound = _interface;
        Global.mTabClickSound = mTabClickSound;

        // itemTipPanel is assigned in the inspector and is dereferenced without a null check.
        itemTipPanel.InitItemTipPanel();

        // Passes the Windows object to SetDepth with the GUILD identifier and 0.
        SetDepth(Windows, GUILD, 0);
    }

    /// <summary>
    /// Coroutine, so it does nothing unless it is started through StartCoroutine. The request goes
    /// over HTTP to the host that Global.GetBestIP returns, and execution resumes after the
    /// download ends.
    /// </summary>
    IEnumerator GetNetMedal_WingEnableLevel()//网上获取激活纹章和翅膀的等级
    {
        string netpath = "http://" + Global.GetBestIP() + "/asset/elrator/data/xml/Medal_WingEnableLevel.xml";
        WWW www = new WWW(netpath);

        yield return www;
        // On a failed download it only logs the error together with the address, and
        // mMedal_WingConfirm stays false.
        if (www.error != null)
        {
            Debug.Log(www.error + "\n" + netpath);
        }
        else if (!string.IsNullOrEmpty(www.text))
        {
            // Entries are separated by ';' and each key and value by '_', so "a_1;b_2" maps a to 1
            // and b to 2. Only the text between the first and second '_' becomes the value, so
            // "a_1_2" maps a to 1.
            try
            {
                Dictionary<string, string> MedalWingLevel = new Dictionary<string, string>();
                if (www.text.Contains(";"))
                {
                    string[] dic = www.text.Split(';');
                    for (int i = 0; i < dic.Length; i++)
                    {
                        if (!string.IsNullOrEmpty(dic[i]) && dic[i].Contains("_"))
                        {
                            MedalWingLevel.Add(dic[i].Split('_')[0], dic[i].Split('_')[1]);
                        }
                    }
                }
                else if (www.text.Contains("_"))
                {
                    MedalWingLevel.Add(www.text.Split('_')[0], www.text.Split('_')[1]);
                }
            }
            catch
            {
            }
            // Set after the try block, so any successful download with non-empty text marks the
            // step as confirmed, even when parsing failed partway.
            mMedal_WingConfirm = true;
        }
    }
}
