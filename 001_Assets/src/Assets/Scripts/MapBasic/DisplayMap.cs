/*
 * Holds the static map and scene state for the game client and the operations that act on it. The
 * first entermap call runs start, which loads saved options and caches the hero prefab and the
 * "Game" object; entermap then builds the loaders and the main character. A map-data loader is
 * started, and TheInit later fills the block and cover grids that GetBlockLogic, FindRoad and the
 * auto-path helpers read. SetGhostName and the Refresh methods style other characters from the
 * client's shared ghost table under a lock on it. CleanData or DestroyTheEnd releases the per-map
 * objects before the next entermap.
 */
using InterMsg;
using GarteRel;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using tk2dRuntime.TileMap;

public class DisplayMap {
    public const int mNPCLastClothID = 3005;
    public const int mPlayerLastWomanClothID = 1008;
    public const int mPlayerLastManClothID = 8;
    public const int mPlayerLastWeaponID = 40;
    public const int mPlayerLastWingID = 2;
    public static string mTitlePlayerID;
    //player option begin
    public static bool CouldUseFeiXie = false;
    //player option end

    //map local vars begin
    public static int mWidth = 800;//宽度
    /// <summary>
    /// mWidth and mHeight are the view size in pixels; TheUpdate subtracts half of each to centre
    /// the view and subtracts the whole of each to clamp it to the map's far edge.
    /// </summary>
    public static int mHeight = 480;//高度
    public static bool mRunMonster = false;//怪物巡逻
    public static bool mRunPlayer = false;//玩家巡逻
    //map local vars end

    //map data begin
    public static string mMapName;//原地图名
    public static int mMapVersion;//原地图版本
    /// <summary>
    /// Grid size in cells. Cells are 48 by 32 pixels throughout this class, so the default 256 by
    /// 256 grid is 12288 by 8192 pixels.
    /// </summary>
    public static int mLogicWidth = 256;//新地图宽度
    public static int mLogicHeight = 256;//新地图高度
    public static int mDefaultBlock = 0;//原地图默认阻挡
    /// <summary>
    /// Indexed [x, y] and only read after IsValidLogic passes; true marks a hard block. FindRoad
    /// hands this array straight to the A* solver, so a change made through SetBlockLogic also
    /// changes later path searches.
    /// </summary>
    public static bool[,] mBlockData;//新地图阻挡数据
    /// <summary>
    /// Indexed [x, y]; GetAlphaLogic reads it and returns 0 when it is null or the cell is outside
    /// the grid.
    /// </summary>
    public static int[,] mCoverData;//新地图遮挡数据
    /// <summary>
    /// entermap sets these to the centre pixel of the player's starting cell, and TheUpdate then
    /// replaces them every call with the clamped top-left of the view.
    /// </summary>
    public static int mFocusX = 0;//原地图遮挡起始X
    public static int mFocusY = 0;//原地图遮挡起始Y
    /// <summary>
    /// Only non-null while a FindRoad call is running; each search builds its own solver and
    /// releases it afterwards.
    /// </summary>
    public static ToolsAStar mAStar = null;//寻路数据
    public static NetLoaderVDD mVDDLoader = null;//地图显示对象
    /// <summary>
    /// Created once on the first entermap and never cleared by CleanData or DestroyTheEnd, so the
    /// job-specific effects it preloads stay available across map changes while mVDDLoader is
    /// rebuilt on top of it.
    /// </summary>
    public static NetLoaderVDD mVDDPreLoader = null;//地图显示对象
    public static NetLoaderAnimation mAnimLoader = null;//动画
    public static DisplayAnim mMonsterDieAnimLoader = null;//动画
    public static Texture2D mShadowBitmap;//阴影
    public static Texture2D mJieyueBitmap;//结界
    /// <summary>
    /// Built lazily by render and destroyed and nulled by both cleanup methods, so they are created
    /// again after the next map load.
    /// </summary>
    public static DisplayGameObject mShadowPlayerM = null;//男阴影
    public static DisplayGameObject mShadowPlayerW = null;//女阴影
    public static int mRenderFocusX = 0;//渲染左上角坐标
    public static int mRenderFocusY = 0;//渲染左上角坐标
    public static int mFocusLastStepX = 0;//phone
    public static int mFocusLastStepY = 0;//phone
    public static int mFocusMoveTimeX = 160;//phone
    public static int mFocusMoveTimeY = 240;//phone
    /// <summary>
    /// Taken from the main camera in entermap; TheInit, SetSafeareaData and SetMapconnData all call
    /// into it, so they need entermap to have run first.
    /// </summary>
    public static DisplayGround mGround = null;
    public static DisplayLayer mLayerMid;
    public static DisplayLayer mLayerFly;
    /// <summary>
    /// The main character's display object. Almost every movement and pathing helper below reads
    /// its logic position without a null check; DestroyTheEnd sets it to null.
    /// </summary>
    public static DisplayGameObjectMain mTarget;
    //驾具加载
    public static ToolsPlantLoader mPlantLoading;
    public static Texture2D mMaskDestBD;
    public static byte[,] mMaskData;
    public static float mTick = 0.0f;
    public static int mRenderTick = 0;
    public static int mRenderCount = 0;
    public static int mRenderCountMax = 2;
    public static int mRenderGap = 0;
    public static bool mWindowFocus = true;
    public static int mSceneCharactersNum = 0;
    public static float mScale = 1.0f;
    public static bool mRightDown = false;
    public static Rect mRc = new Rect(0F, 0F, Screen.width, Screen.height);
    public static Vector2 mPt = new Vector2(0.0f, 0.0f);
    #region 天气系统相关

    public static int mRunSoundID = 4003;//奔跑音效
    public static int mWeather = 0;
    public static int mMaskType = 0;

    public static VDD mSafeareaVDD;
    public static VDD mMapconnVDD;

    private static GameObject Hero;
    private static GameObject Game;

    public static float GameCameraSize;
    public static float UICameraSize;
    public static tk2dSpriteCollectionData GameItem;

    //自动寻路变量
    public static bool initflag = false;
    public static bool ChangeMapLoading = false;
    /// <summary>
    /// Started in entermap with the map file path; CleanData destroys it and sets it to null.
    /// </summary>
    public static NetLoaderMapData netLoader = null;
    /// <summary>
    /// Cached in start from the "Game" object; the fly-button state used by DoGotoCommand and
    /// CrossAutoFindRoad lives on it.
    /// </summary>
    private static XmlDataParse _XMLData;

    //玩家动作表现
    public static bool mShowOtherPlayer = true;
    public static bool mShowPlayerName = true;
    public static bool mIsFlyTo = false;
    public static bool mIsCrossAuto = false;
    public static bool mIsCollecting = false;//正在采集中
    public static int mAutoFightState = 0;//0 空闲 1 战斗 
    public static bool mIsFightingMon = false;

    public static int mWalk = 0;
    public static int mRundir = -1;
    public static string mNPCTalkTarget = string.Empty;
    public static uint mMonTarget = 0;

    /// <summary>
    /// Destination map of the last goto command; LinesMapNameReset compares the current map with
    /// this value, not with the name it is given.
    /// </summary>
    public static string mLastFindMap = string.Empty;
    public static string mLastFindTargetName = string.Empty;
    /// <summary>
    /// Set by DoGotoCommand to the ID of the first ghost whose name matches; if no ghost matches,
    /// the previous value is left as it was.
    /// </summary>
    public static uint mLastFindTargetID = 0;
    public static int mLastFindMapX = 0;
    public static int mLastFindMapY = 0;
    public static bool mStartAutoFight = false;
    public static bool mStartFindTarget = false;
    public static bool mOneAttack = false;
    public static int mOneSkill = 0;
    public static int mSkillState = 0;

    public static int mLastSkill = 0;

    public static int mDefaultKill = 0;

    public static bool PlayerHide = false;

    /// <summary>
    /// Becomes true at the end of start; entermap checks it so that start runs only once.
    /// </summary>
    public static bool isStart = false;
    public static bool mIsDoTask = false;
    public static string mUIToNotice = string.Empty;
    public static bool mIsConnectAgain = false;
    public static int mConnectState = 0;
    public const int CONNECT_ENTER_SCENE = 5;//选人/建角后正在进入场景
    public static bool mIsAutoLogin = false;
    public static bool mIsDoingTask = false;
    public static bool mIsFirstInGame = false;
    public static Vector2 mHookPoint = new Vector2(0.0f, 0.0f);
    public static bool mIsOutHookPoint = false;
    public static bool mIsDelayTalk = false;
    public static bool mIsStopDoingSth = false;
    public static bool ChangeCameraSize = false;
    public static float ChangeCameraParam = 1.0f;
    public static bool mFlyToFight = false;
    public static bool mFindAttackMonPos = false;
    public static int mFindAttackX = 0;
    public static int mFindAttackY = 0;
    public static uint mPickUpItemID = 0;
    public static string mLastTarget = string.Empty;
    public static int mIsPickUpItem = 0;
    public static string mLoginName = string.Empty;
    public static string mPassword = string.Empty;
    public static bool mShowXunzhang = false;
    public static string mTmzcState = string.Empty;
    public static List<Vector2> mNpcMapLinePosList = new List<Vector2>();
    public static Vector3 mNpcEndPoint = new Vector3(0.0f, 0.0f, 0.0f);
    public static string mNpcPosShowText = string.Empty;
    /// <summary>
    /// Emptied by CleanData on every map change or return to character selection.
    /// </summary>
    public static Dictionary<string, Texture> playerTexture = new Dictionary<string, Texture>();
    public static int mDialogImgIndex = 0;
    public static string mGameArea = string.Empty;
    public static int mMallState = 0;
    public static int mTransferState = 0;
    public static bool mUseNPCLast = false;
    public static bool mUsePlayerLast = false;
    public static bool mHideWing = false;
    public static int mAllActivityLevelPoint = 0;
    public static int mMaxActivityLevelPoint = 0;
    public static bool mLevelFlag = true;
    public static bool mBlueEffectFlag = false;
    public static bool mPurpleEffectFlag = false;
    public static bool mOrangeEffectFlag = false;
    public static bool mGoldenEffectFlag = false;
    public static bool mRedEffectFlag = false;
    public static bool mPickUpWhite = false;
    public static bool mPickUpBlue = false;
    public static bool mPickUpPurple = false;
    public static bool mPickUpGolden = false;
    public static bool mPickUpOrange = false;
    public static bool mPickUpRed = false;
    /// <summary>
    /// Stays -1 until start reads the saved value or writes the default of 20.
    /// </summary>
    public static int mShowPlayerNum = -1;
    public static bool mUpdatePos = false;
    public static string mServerName = string.Empty;
    public static string mServerId = string.Empty;
    public static bool mUseSkillNowFlag = false;
    

    /// <summary>
    /// Called once through entermap. It loads the saved display and pickup options into the static
    /// flags, writing a default back for any key that is missing, and then caches the hero prefab,
    /// the "Game" scene object and its XmlDataParse component, which entermap and the pathing
    /// methods need.
    /// </summary>
    private static void start() {
        // The five effect flags and six pickup flags default to on: a missing key, or a stored 1,
        // writes 1 back and sets the flag; any other stored value turns it off and leaves the
        // stored value alone.
        if(!PlayerPrefs.HasKey("blue_effect_flag") || PlayerPrefs.GetInt("blue_effect_flag") == 1) {
            PlayerPrefs.SetInt("blue_effect_flag", 1);
            mBlueEffectFlag = true;
        } else {
            mBlueEffectFlag = false;
        }

        if(!PlayerPrefs.HasKey("purple_effect_flag") || PlayerPrefs.GetInt("purple_effect_flag") == 1) {
            PlayerPrefs.SetInt("purple_effect_flag", 1);
            mPurpleEffectFlag = true;
        } else {
            mPurpleEffectFlag = false;
        }

        if(!PlayerPrefs.HasKey("orange_effect_flag") || PlayerPrefs.GetInt("orange_effect_flag") == 1) {
            PlayerPrefs.SetInt("orange_effect_flag", 1);
            mOrangeEffectFlag = true;
        } else {
            mOrangeEffectFlag = false;
        }

        if(!PlayerPrefs.HasKey("golden_effect_flag") || PlayerPrefs.GetInt("golden_effect_flag") == 1) {
            PlayerPrefs.SetInt("golden_effect_flag", 1);
            mGoldenEffectFlag = true;
        } else {
            mGoldenEffectFlag = false;
        }

        if(!PlayerPrefs.HasKey("red_effect_flag") || PlayerPrefs.GetInt("red_effect_flag") == 1) {
            PlayerPrefs.SetInt("red_effect_flag", 1);
            mRedEffectFlag = true;
        } else {
            mRedEffectFlag = false;
        }

        if(!PlayerPrefs.HasKey("pickUp_White") || PlayerPrefs.GetInt("pickUp_White") == 1) {
            PlayerPrefs.SetInt("pickUp_White", 1);
            mPickUpWhite = true;
        } else {
            mPickUpWhite = false;
        }

        if(!PlayerPrefs.HasKey("pickUp_Blue") || PlayerPrefs.GetInt("pickUp_Blue") == 1) {
            PlayerPrefs.SetInt("pickUp_Blue", 1);
            mPickUpBlue = true;
        } else {
            mPickUpBlue = false;
        }

        if(!PlayerPrefs.HasKey("pickUp_Purple") || PlayerPrefs.GetInt("pickUp_Purple") == 1) {
            PlayerPrefs.SetInt("pickUp_Purple", 1);
            mPickUpPurple = true;
        } else {
            mPickUpPurple = false;
        }

        // The key name here differs from the field: "pickUp_Yellow" feeds mPickUpGolden, so a
        // settings screen writing this option must use the same key.
        if(!PlayerPrefs.HasKey("pickUp_Yellow") || PlayerPrefs.GetInt("pickUp_Yellow") == 1) {
            PlayerPrefs.SetInt("pickUp_Yellow", 1);
            mPickUpGolden = true;
        } else {
            mPickUpGolden = false;
        }

        if(!PlayerPrefs.HasKey("pickUp_Orange") || PlayerPrefs.GetInt("pickUp_Orange") == 1) {
            PlayerPrefs.SetInt("pickUp_Orange", 1);
            mPickUpOrange = true;
        } else {
            mPickUpOrange = false;
        }

        if(!PlayerPrefs.HasKey("pickUp_Red") || PlayerPrefs.GetInt("pickUp_Red") == 1) {
            PlayerPrefs.SetInt("pickUp_Red", 1);
            mPickUpRed = true;
        } else {
            mPickUpRed = false;
        }

        // These four flags default to off, and the key is overwritten with 0 whenever the stored
        // value is not exactly 1. A stored 2, for example, becomes 0.
        if(PlayerPrefs.HasKey("level_flag") && PlayerPrefs.GetInt("level_flag") == 1) {
            mLevelFlag = true;
        } else {
            PlayerPrefs.SetInt("level_flag", 0);
            mLevelFlag = false;
        }

        if(PlayerPrefs.HasKey("oneNPC_flag") && PlayerPrefs.GetInt("oneNPC_flag") == 1) {
            mUseNPCLast = true;
        } else {
            PlayerPrefs.SetInt("oneNPC_flag", 0);
            mUseNPCLast = false;
        }

        if(PlayerPrefs.HasKey("onePlayer_flag") && PlayerPrefs.GetInt("onePlayer_flag") == 1) {
            mUsePlayerLast = true;
        } else {
            PlayerPrefs.SetInt("onePlayer_flag", 0);
            mUsePlayerLast = false;
        }

        if(PlayerPrefs.HasKey("hideWing_flag") && PlayerPrefs.GetInt("hideWing_flag") == 1) {
            mHideWing = true;
        } else {
            PlayerPrefs.SetInt("hideWing_flag", 0);
            mHideWing = false;
        }

        // The player count is the only numeric option; its default of 20 is written back the first
        // time so later reads find the key.
        if(!PlayerPrefs.HasKey("show_player_num")) {
            PlayerPrefs.SetInt("show_player_num", 20);
            mShowPlayerNum = 20;
        } else {
            mShowPlayerNum = PlayerPrefs.GetInt("show_player_num");
        }

        isStart = true;
        // Game must exist in the scene, since its XmlDataParse is fetched at once and used later
        // without a null check.
        Hero = (GameObject)Resources.Load("GameController/Player/Hero");
        Game = GameObject.Find("Game");
        _XMLData = Game.GetComponent<XmlDataParse>();
    }

    /// <summary>
    /// Builds a map scene in a fixed order: loaders first, then the main character, then the
    /// map-data load, then the character's state and gear, and finally the camera focus. characterx
    /// and charactery are cell coordinates. The map's block and cover data are not ready on return;
    /// they arrive when TheInit is called with the loaded map data.
    /// </summary>
    public static void entermap(string map_name, int mask_type, int weather, NetLoaderMaster modeLoad, int characterx, int charactery) {
        // start must come first because it sets Hero and Game, which are used below to create and
        // attach the main character.
        if(!isStart) {
            start();
        }

        mMapName = map_name;
        mWeather = weather;
        mMaskType = mask_type;
        mLayerMid = new DisplayLayer();
        mLayerMid.TheInit();
        GameMsgReceive.ClearAttackEffectList();

        // The preloaded effect list depends on the job code of the character at the time of the
        // first entermap. Since the preloader is never rebuilt, switching to a character with
        // another job keeps the first job's preloads.
        if(mVDDPreLoader == null) {
            mVDDPreLoader = new NetLoaderVDD();
            //预设资源清单
            mVDDPreLoader.TheInit(null);
            //玩家动作
            if(Global.mInterClient.mMainCharacter.mJob == 100) {
                //近战
                mVDDPreLoader.LoadAF("e/103/1", true);
                mVDDPreLoader.LoadAF("e/104/1", true);
                mVDDPreLoader.LoadAF("e/106/1", true);
            } else if(Global.mInterClient.mMainCharacter.mJob == 101) {
                //法师
                mVDDPreLoader.LoadAF("e/405/1", true);
                mVDDPreLoader.LoadAF("e/405/2", true);
                mVDDPreLoader.LoadAF("e/408/1", true);
                mVDDPreLoader.LoadAF("e/408/2", true);
                mVDDPreLoader.LoadAF("e/409/1", true);
                mVDDPreLoader.LoadAF("e/409/2", true);
                mVDDPreLoader.LoadAF("e/412/1", true);
                mVDDPreLoader.LoadAF("e/412/2", true);
                mVDDPreLoader.LoadAF("e/414/1", true);
                mVDDPreLoader.LoadAF("e/414/2", true);
                mVDDPreLoader.LoadAF("e/411/1", true);
                mVDDPreLoader.LoadAF("e/411/2", true);
            } else if(Global.mInterClient.mMainCharacter.mJob == 102) {
                mVDDPreLoader.LoadAF("e/503/1", true);
                mVDDPreLoader.LoadAF("e/503/2", true);
                mVDDPreLoader.LoadAF("e/504/1", true);
                mVDDPreLoader.LoadAF("e/504/2", true);
                mVDDPreLoader.LoadAF("e/504/3", true);
                mVDDPreLoader.LoadAF("e/508/1", true);
                mVDDPreLoader.LoadAF("e/508/2", true);
                mVDDPreLoader.LoadAF("e/509/1", true);
                mVDDPreLoader.LoadAF("e/509/2", true);
                mVDDPreLoader.LoadAF("e/514/1", true);
                mVDDPreLoader.LoadAF("e/514/2", true);
                mVDDPreLoader.LoadAF("e/514/3", true);
            }
        }

        // CleanData and DestroyTheEnd set this loader to null, so it is normally rebuilt here on
        // every map load and chained to the persistent preloader.
        if(mVDDLoader == null) {
            mVDDLoader = new NetLoaderVDD();
            mVDDLoader.TheInit(mVDDPreLoader);
        }

        // Extra animation sets are queued only for maps whose IDs contain these substrings; the
        // checks run in order, so an ID that contains more than one of them gets only the first
        // matching set.
        if(Global.mInterClient.mMap.mMap_ID.Contains("xhc")) {
            mVDDLoader.LoadAF("h/4008/0", true);
            mVDDLoader.LoadAF("h/4008/1", true);
            mVDDLoader.LoadAF("h/4008/4", true);
        } else if(Global.mInterClient.mMap.mMap_ID.Contains("zd4c") || Global.mInterClient.mMap.mMap_ID.Contains("zdfb")) {
            mVDDLoader.LoadAF("h/4062/0", true);
            mVDDLoader.LoadAF("h/4062/1", true);
            mVDDLoader.LoadAF("h/4062/4", true);
        } else if(Global.mInterClient.mMap.mMap_ID.Contains("kdsc")) {
            mVDDLoader.LoadAF("h/4111/0", true);
            mVDDLoader.LoadAF("h/4111/1", true);
            mVDDLoader.LoadAF("h/4111/4", true);
        }

        if(mPlantLoading == null) {
            mPlantLoading = Global.mUIReceive.GetComponent<UIMsgReceive>().mPlantLoad;
        }

        // A new animation loader is made for every map, while the monster death animation is
        // created only when cleanup has destroyed it or on the first load.
        mAnimLoader = new NetLoaderAnimation();
        mAnimLoader.TheInit(mVDDLoader, modeLoad.mAnimLoader, modeLoad);
        if(mMonsterDieAnimLoader == null) {
            mMonsterDieAnimLoader = mAnimLoader.LoadAnim("e/10001/1", false);
        }

        mTick = Time.time;
        mLayerMid.mSort = true;

        mGround = Camera.main.GetComponent<DisplayGround>();

        // The hero is instantiated under the Game object at unit local scale, so its scale follows
        // Game's transform.
        mTarget = GameObject.Instantiate(Hero).GetComponent<DisplayGameObjectMain>();
        mTarget.gameObject.transform.parent = Game.transform;
        mTarget.gameObject.transform.localScale = Vector3.one;//相对于父对象缩放Vector3.one
        // Pixel position is the cell times the cell size: starting cell (10, 20) gives pixel (480,
        // 640).
        mTarget.mPixelPositionX = characterx * 48;
        mTarget.mPixelPositionY = charactery * 32;

        // The path is the asset root plus "map/" plus the map name given by the caller.
        netLoader = new NetLoaderMapData();
        netLoader.Load(Global.ASSERT_PATH + "map/" + map_name);
        mRunMonster = Global.mInterClient.mMap.mRunMonster;
        mRunPlayer = Global.mInterClient.mMap.mRunPlayer;

        mTarget.mIsMain = 1;
        mTarget.mObjectType = 999;
        mTarget.set_owner(mLayerMid);
        mTarget.mParam = Global.mInterClient.mMainCharacter.mID;
        mTarget.SetHP(Global.mInterClient.mMainCharacter.mHp, Global.mInterClient.mMainCharacter.mMaxHp);
        mTarget.mLevel = Global.mInterClient.mMainCharacter.mLevel;
        mTarget.mRebornLevel = Global.mInterClient.mMainCharacter.mRebornLevel;
        mTarget.mEquipEffect = Global.mInterClient.mMainCharacter.mEquipEffect;
        bool o_vip = (UIMsgReceive.VIPTIME > 0) ? true : false;
        mTarget.SetName(Global.mInterClient.mMainCharacter.mName, 0xffffff, o_vip);
        mTarget.mIsMain = 1;
        mTarget._gameMsgReceive = Game.GetComponent<GameMsgReceive>();

        mTarget.CheckSetStarLevel();
        mTarget._gameMsgReceive.CheckParalysis(mTarget);
        mTarget._gameMsgReceive.CheckRingBuff();
        mTarget.mTextNameShow = true;

        mTarget.mGender = Global.mInterClient.mMainCharacter.mGender;

        // The mount setting is saved per character name and defaults to 1, which leaves the mount
        // open; only a stored 0 closes it.
        if(!PlayerPrefs.HasKey("LaunchedMountStatus_" + Global.mInterClient.mMainCharacter.mName)) {
            PlayerPrefs.SetInt("LaunchedMountStatus_" + Global.mInterClient.mMainCharacter.mName,1);
        }
        int s = PlayerPrefs.GetInt("LaunchedMountStatus_" + Global.mInterClient.mMainCharacter.mName);
        if(s == 0) {
            mTarget.mMountClose = true;
        } else {
            mTarget.mMountClose = false;
        }

        mTarget.Dress(0, Global.mInterClient.mMainCharacter.mCloth);
        mTarget.Dress(1, Global.mInterClient.mMainCharacter.mWeapon);
        mTarget.Dress(2, Global.mInterClient.mMainCharacter.mWing);
        mTarget.Dress(3, Global.mInterClient.mMainCharacter.mMount);
        mTarget.set_position(characterx, charactery);
        mTarget.mPlayer.Direction = Global.mInterClient.mMainCharacter.mDir;
        mLayerMid.add_object(mTarget);

        if(Global.mInterClient.mMainCharacter.mName == GameMsgReceive.ZhanShenName) {
            Global.mGameReceive.SendMessage("SetPlayerTitle", mTarget.mParam);
        }
        // The ghost table is shared with other code that locks on it, so the lookup holds the same
        // lock. If the main character's own entry carries status key 0, the shield flag is set and
        // message 33042 is sent with the character ID.
        lock(Global.mInterClient.mMap.mGhosts) {
            if(Global.mInterClient.mMap.mGhosts.ContainsKey(mTarget.mParam.ToString())) {
                InterGhost g = Global.mInterClient.mMap.mGhosts[mTarget.mParam.ToString()];
                SetGhostName(g, mTarget);
                if(g.mStatus.ContainsKey(0)) {
                    mTarget.mMofadunbegin = true;
                    Msgparam p = new Msgparam();
                    p.msgType = 33042;
                    p.param = mTarget.mParam;
                    Global.mGameReceive.SendMessage("interTogame", p);
                }
            }
        }

        // A character that enters with zero or negative HP is put straight into the dead state;
        // otherwise the HP bar is set again.
        if(Global.mInterClient.mMainCharacter.mHp <= 0) {
            mTarget.dead();
        } else {
            mTarget.SetHP(Global.mInterClient.mMainCharacter.mHp, Global.mInterClient.mMainCharacter.mMaxHp);
        }
        if(Global.mInterClient.mMainCharacter.mJob == 100) {
            mTarget.SpeedUp = true;
            mTarget.SpeedUpParam = Global.mInterClient.mWalkSpeedWarriorClientParam;
        }

        // Focus starts at the centre of the start cell: cell (10, 20) gives (10*48+24, 20*32+16) =
        // (504, 656). TheUpdate later turns it into a clamped top-left corner.
        mFocusX = characterx * 48 + 24;
        mFocusY = charactery * 32 + 16;
        initflag = true;

        // initflag is raised before these two calls, so code that polls it can see it as soon as
        // the character's resources start loading.
        mTarget.InitLoad();
        ToolsAStar.SetupMapNpcLocations();
    }

    public static void DieMask() {
    }

    public static void ClearDieMask() {

    }

    public static void ResetSize() {
    }

    public static void BuildMask(int mask_type) {
    }


    public static void processResize() {
        ResetSize();
    }

    public static void SetRenderGap(int i) {
    }

    //========================================= 新基类 ===============================

    #region 地图数据喝相关地图函数
    public static void TheInit(DisplayMapData mapdata) {
        // Receives the loaded map data and shares its block and cover arrays instead of copying
        // them, so later SetBlockLogic writes change the data object's arrays too. It relies on
        // mGround having been set by entermap.
        mBlockData = mapdata.mBlockData;
        mDefaultBlock = mapdata.mDefaultBlock;
        mCoverData = mapdata.mCoverData;
        mGround.TheInit(mapdata);
        mTick = Time.time;
    }

    public static void SetSafeareaData(int size, int x, int y) {
        mGround.CreateSafearea(size, x, y);
    }

    public static void SetMapconnData(string desname, int x, int y) {
        mGround.CreateMapConn(desname, x, y);
    }

    #endregion

    #region 自动寻路功能性函数
    /// <summary>
    /// Cancels auto-fight, task running and target seeking together, then halts the main character;
    /// it needs mTarget to be set.
    /// </summary>
    public static void StopAction() {
        mStartAutoFight = false;
        mAutoFightState = 0;
        mIsDoTask = false;
        mIsDoingTask = false;
        mLastFindTargetName = string.Empty;
        mLastFindTargetID = 0;
        mTarget.StopMove();
        mIsCrossAuto = false;
    }

    /// <summary>
    /// Finds a cell path from sp to ep on the raw block grid. Objects, safe areas and mDefaultBlock
    /// play no part here, unlike in GetBlockLogic. The solver is made and destroyed inside the
    /// call, so calls do not share state.
    /// </summary>
    public static List<Vector2> FindRoad(Vector2 sp, Vector2 ep) {
        List<Vector2> listVector = new List<Vector2>();

        mAStar = new ToolsAStar();
        mAStar.TheInit(mBlockData, mLogicWidth, mLogicHeight, sp, ep);

        listVector = mAStar.findPath();
        mAStar.DestroyTheEnd();
        mAStar = null;

        return listVector;
    }
    #endregion

    #region 清除与销毁数据类函数
    //在换地图与返回角色选择时调用
    public static void CleanData(bool gc_clean = true) {
        //make sure close it
        if(FunPreNotice.instance != null) {
            FunPreNotice.instance.Close(false);
        }

        // CleanData is used between maps: it keeps mGround and only clears its map, destroys this
        // map's loaders, animations and shadows, and drops the block and cover arrays.
        // mVDDPreLoader and mTarget are left in place.
        if(mMonsterDieAnimLoader != null) {
            mMonsterDieAnimLoader.DestroyTheEnd();
            mMonsterDieAnimLoader = null;
        }

        if(netLoader != null) {
            netLoader.DestroyTheEnd();
            netLoader = null;
        }

        // The ground object is cleared here but not destroyed, so the next entermap can take it
        // from the camera again.
        if(mGround != null) {
            mGround.CleanMap();
        }

        if(mAnimLoader != null) {
            mAnimLoader.DestroyTheEnd();
            mAnimLoader = null;
        }

        if(mVDDLoader != null) {
            mVDDLoader.DestroyTheEnd();
            mVDDLoader = null;
        }

        mBlockData = null;
        mCoverData = null;

        if(mShadowPlayerM != null) {
            mShadowPlayerM.DestroyTheEnd();
            mShadowPlayerM = null;
        }

        if(mShadowPlayerW != null) {
            mShadowPlayerW.DestroyTheEnd();
            mShadowPlayerW = null;
        }

        // With gc_clean false the unloading and collection are skipped, and the released assets
        // stay in memory until a later collection.
        playerTexture.Clear();
        //时机不合适的话，可以先清除，传给他后期直接从缓存里拿地图资源就好了。
        if(gc_clean) {
            Resources.UnloadUnusedAssets();
            System.GC.Collect();
        }
    }

    //销毁新版3D地图时因地图的特性, 不要GC, 否则会有卡顿日志显示
    public static void DestroyTheEnd(bool gc_clean = true) {
        // Unlike CleanData, this drops the main character reference and destroys the ground object
        // itself. It also clears the safe-area and connection display references, but it leaves
        // netLoader, the monster death animation and playerTexture untouched.
        mTarget = null;

        if(mGround != null) {
            mGround.DestroyTheEnd();
            mGround = null;
        }

        if(mAnimLoader != null) {
            mAnimLoader.DestroyTheEnd();
            mAnimLoader = null;
        }

        if(mVDDLoader != null) {
            mVDDLoader.DestroyTheEnd();
            mVDDLoader = null;
        }

        mBlockData = null;
        mCoverData = null;

        if(mShadowPlayerM != null) {
            mShadowPlayerM.DestroyTheEnd();
            mShadowPlayerM = null;
        }

        if(mShadowPlayerW != null) {
            mShadowPlayerW.DestroyTheEnd();
            mShadowPlayerW = null;
        }

        mSafeareaVDD = null;
        mMapconnVDD = null;

        //时机不合适的话，可以先清除，传给他后期直接从缓存里拿地图资源就好了。
        if(gc_clean) {
            Resources.UnloadUnusedAssets();
            System.GC.Collect();
        }
    }
    #endregion

    public static void processActivate() {
        mWindowFocus = true;
    }

    public static void processDeactivate() {
        mWindowFocus = false;
    }

    public static DisplayPixesObject MouseFocusObject {
        set {
        }
    }

    public static DisplayPixesObject MyHitTest(int x, int y) {
        return null;
    }

    /// <summary>
    /// Centres the view on the main character and keeps it inside the map. Example with the
    /// defaults: a character at pixel x 100 gives 100+24-400 = -276, which is clamped to 0.
    /// </summary>
    public static void TheUpdate() {
        if(mTarget != null) {
            mFocusX = mTarget.mPixelPositionX + 24 - mWidth / 2;
            mFocusY = mTarget.mPixelPositionY + 16 - mHeight / 2;
            if(mFocusX < 0) {
                mFocusX = 0;
            }
            if(mFocusY < 0) {
                mFocusY = 0;
            }
            // The far limit is the map's pixel size minus the view size: 256*48-800 = 11488 for x
            // and 256*32-480 = 7712 for y. On a map smaller than the view this limit is negative
            // and wins, because it is checked after the zero clamp.
            if(mFocusX > mLogicWidth * 48 - mWidth) {
                mFocusX = mLogicWidth * 48 - mWidth;
            }
            if(mFocusY > mLogicHeight * 32 - mHeight) {
                mFocusY = mLogicHeight * 32 - mHeight;
            }
        }
    }

    /// <summary>
    /// Creates the male and female shadow objects once, using dress IDs 1 and 1001, and forces them
    /// to load. They use the current mAnimLoader, so it must be set first.
    /// </summary>
    private static void render(int focusx, int focusy) {
        #region 阴影
        //只在第一次loadup的时候显示阴影
        if(mShadowPlayerM == null) {
            mShadowPlayerM = new DisplayGameObject();
            mShadowPlayerM.set_loader(mAnimLoader);
            mShadowPlayerM.dress(0, 1);
            mShadowPlayerM.mForceLoad = true;
        }
        if(mShadowPlayerW == null) {
            mShadowPlayerW = new DisplayGameObject();
            mShadowPlayerW.set_loader(mAnimLoader);
            mShadowPlayerW.dress(0, 1001);
            mShadowPlayerW.mForceLoad = true;
        }

        #endregion
    }

    public static void ShowJieyue() {

    }

    /// <summary>
    /// Moves a pixel coordinate into view space by subtracting the render focus. A negative input
    /// is shifted one extra cell width: with mRenderFocusX 100, x 10 gives -90 and x -10 gives
    /// -158. Screen2PixelX undoes only the non-negative case.
    /// </summary>
    public static int Pixel2ScreenX(int x) {
        if(x < 0) {
            return x - mRenderFocusX - 48;   //为了nagetive
        }
        return x - mRenderFocusX;
    }

    /// <summary>
    /// Same rule for y, with the cell height of 32 as the extra shift for negative input.
    /// </summary>
    public static int Pixel2ScreenY(int y) {
        if(y < 0) {
            return y - mRenderFocusY - 32;   //为了nagetive
        }
        return y - mRenderFocusY;
    }

    public static int Screen2PixelX(int x) {
        return x + mRenderFocusX;
    }

    public static int Screen2PixelY(int y) {
        return y + mRenderFocusY;
    }

    /// <summary>
    /// Returns the cover value of a cell, or 0 when the cell is off the grid or no cover data is
    /// loaded.
    /// </summary>
    public static int GetAlphaLogic(int x, int y) {
        int ret = 0;
        if(!IsValidLogic(x, y)) {
            return 0;
        }
        if(mCoverData != null) {
            ret = mCoverData[x, y];
        }
        return ret;
    }

    /// <summary>
    /// Marks a cell as a hard block; this does nothing when the cell is off the grid or no block
    /// data is loaded.
    /// </summary>
    public static void SetBlockLogic(int x, int y) {
        if(IsValidLogic(x, y)) {
            if(mBlockData != null) {
                mBlockData[x, y] = true;
            }
        }
    }

    public static int GetBlockLogic(int x, int y) {
        return GetBlockLogic(x, y, true);
    }

    /// <summary>
    /// Returns a block score that callers read as 0 for free, a value above 100 for a hard block,
    /// and a value from 1 to 100 for a soft block that the main character may pass when mWalkThrow
    /// is set. With checkobj false, objects standing on the cell are ignored.
    /// </summary>
    public static int GetBlockLogic(int x, int y, bool checkobj) {
        int ret = 0;
        // Off-grid cells, and every cell before block data arrives, get mDefaultBlock, so the
        // map's default decides whether such cells count as blocked.
        if(mBlockData != null && IsValidLogic(x, y)) {
            if(mBlockData[x, y]) {
                ret = 1000;
            } else {
                // A cell with no hard block still scores 1000 when the client, its map or the main
                // character is missing.
                if(Global.mInterClient != null && Global.mInterClient.mMap != null && mTarget != null) {
                    if(Global.mInterClient.mMap.IsInSafeArea(x, y)) {
                        ret = 0;
                    } else {
                        // Safe-area cells are always free. Elsewhere the object found on the cell
                        // decides: type 500 blocks; 501 and 502 block unless mRunPlayer or
                        // mRunMonster is set; the listed types, and any type not listed, leave the
                        // score at 0.
                        if(checkobj) {
                            DisplayPixesObject obj = mLayerMid.find_object_position(x, y);
                            if(obj != null) {
                                switch(obj.mObjectType) {
                                    case 500:
                                        ret = 1;
                                        break;
                                    case 501:
                                        if(mRunPlayer) {
                                            ret = 0;
                                        } else {
                                            ret = 1;
                                        }
                                        break;
                                    case 502:
                                        if(mRunMonster) {
                                            ret = 0;
                                        } else {
                                            ret = 1;
                                        }
                                        break;
                                    case 503:
                                    case 504:
                                    case 505:
                                    case 507:
                                    case 999:
                                        ret = 0;
                                        break;
                                }
                            } else {
                                ret = 0;
                            }
                        } else {
                            ret = 0;
                        }
                    }
                } else {
                    ret = 1000;
                }
            }
        } else {
            ret = mDefaultBlock;
        }

        return ret;
    }

    public static bool IsValidLogic(int x, int y) {
        if(x >= 0 && x < mLogicWidth && y >= 0 && y < mLogicHeight) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Sets a ghost's display name, colour, title and guild line by ghost type. Later assignments
    /// to name_color override earlier ones, so the order of the checks sets priority. The final
    /// colour is also stored on the ghost, except when the ghost's cloth ID is in the range 3300 to
    /// 3499.
    /// </summary>
    public static void SetGhostName(InterGhost g, DisplayObjectPlayer obj) {
        int name_color = 0xffffff;
        if(g == null || obj == null) {
            return;
        }
        string t_name = g.mName;
        obj.mName = g.mName;
        // For types 502 and 507 a monster name colour of 0 falls back to the default; any other
        // value is used as given and also stored on the display object.
        if(g.mType == 502 || g.mType == 507) {
            if(g.mMonsterNameColor == 0) {
                name_color = 0xFF9922;
            } else {
                name_color = g.mMonsterNameColor;
            }
            obj.mMonsterNameColor = name_color;

            // Type 502 names have every digit removed before display: "Wolf12" becomes "Wolf".
            // Only a 502 in the main character's team, with a team ID above 0, gets its HP bar
            // refreshed and its prefix shown as the guild line.
            if(g.mType == 502) {
                string strM = t_name;
                if(!string.IsNullOrEmpty(strM)) {
                    strM = strM.Replace("0", string.Empty);
                    strM = strM.Replace("1", string.Empty);
                    strM = strM.Replace("2", string.Empty);
                    strM = strM.Replace("3", string.Empty);
                    strM = strM.Replace("4", string.Empty);
                    strM = strM.Replace("5", string.Empty);
                    strM = strM.Replace("6", string.Empty);
                    strM = strM.Replace("7", string.Empty);
                    strM = strM.Replace("8", string.Empty);
                    strM = strM.Replace("9", string.Empty);
                }

                obj.SetName(strM, name_color, false);

                if(g.mTeamID > 0 && g.mTeamID == Global.mInterClient.mMainCharacter.mTeamID) {
                    obj.SetHP(obj.mCurHp, obj.mMaxHp);
                    if(mNamePreHander(g.mNamePre) != string.Empty)
                        obj.Show_gangsName(g.mNamePre, 0xffffff);
                    else
                        obj.Close_gangsName();
                }
            }
        } else if(g.mType == 501 || g.mType == 999) {
            // For player types 501 and 999, the attack mode chooses a first colour for 501 only:
            // group mates in mode 102; guild members against others in 103, when both guild titles
            // are above 101; team against non-team in 105; same guild in any other mode.
            obj.ShowEmotion(null, true);

            if(g.mType == 501) {
                switch(Global.mInterClient.mMainCharacter.mAttackMode) {
                    case 102:
                        if(Global.mInterClient.mMainCharacter.mGroupID > 0 && g.mGroupID == Global.mInterClient.mMainCharacter.mGroupID) {
                            name_color = 0x00ff00;
                        }
                        break;
                    case 103:
                        if(g.mGuildName.Length > 0 && g.mGuildTitle > 101 && Global.mInterClient.mMainCharacter.mGuildTitle > 101 && Global.mInterClient.mMainCharacter.mGuildName.Length > 0) {
                            if(Global.mInterClient.mMainCharacter.mGuildName == g.mGuildName) {
                                name_color = 0x0000ff;
                            } else {
                                name_color = 0xff99ff;
                            }
                        }
                        break;
                    case 105:
                        if(Global.mInterClient.mMainCharacter.mTeamID > 0 && g.mTeamID == Global.mInterClient.mMainCharacter.mTeamID && g.mTeamName.Length > 0) {
                            name_color = 0x0000ff;
                        } else {
                            name_color = 0xff0000;
                        }
                        break;
                    default:
                        if(g.mGuildName.Length > 0 && g.mGuildTitle > 101 && Global.mInterClient.mMainCharacter.mGuildTitle > 101 && Global.mInterClient.mMainCharacter.mGuildName.Length > 0) {
                            if(Global.mInterClient.mMainCharacter.mGuildName == g.mGuildName) {
                                name_color = 0x00ff00;
                            }
                        }
                        break;
                }
            }

            // The VIP mark comes from the client's VIP time for the main character and from the
            // ghost's own field for everyone else; the main character in mode 105 is also
            // recoloured here.
            bool vip = false;

            if(Global.mInterClient.mMainCharacter.mID == g.mID) {
                if(UIMsgReceive.VIPTIME > 0) {
                    vip = true;
                }
                if(Global.mInterClient.mMainCharacter.mAttackMode == 105) {
                    name_color = 0x0000ff;
                }
            } else {
                vip = (g.mVip > 0) ? true : false;
            }

            // PK colours apply only to ghosts with no team ID. A value of 200 or more wins and
            // sets the red flag; below that, an active PK state is checked before a value of 100
            // or more.
            if(g.mTeamID == 0) {
                if(g.mPKValue >= 200) {
                    name_color = 0xff0000;
                    obj.mRedColor = true;
                } else {
                    obj.mRedColor = false;
                    if(g.mPKState > 0) {
                        name_color = 0xA56139;
                    } else if(g.mPKValue >= 100) {
                        name_color = 0xffff00;
                    }
                }
            }

            // During a war state, any ghost with a guild name is recoloured last, which overrides
            // every colour above; the same guild as the main character, or the main character
            // itself, gets the second colour.
            if(Global.mInterClient.mWarState > 0 && g.mGuildName.Length > 0) {
                name_color = 0xff00ff;
                if(g.mGuildName.Length > 0 && Global.mInterClient.mMainCharacter.mGuildName.Length > 0 && Global.mInterClient.mMainCharacter.mGuildName == g.mGuildName) {
                    name_color = 0x339900;
                }
                if(g.mID == Global.mInterClient.mMainCharacter.mID) {
                    name_color = 0x339900;
                }
            }

            obj.SetName(t_name, name_color, vip);
            obj.CheckMedalLevel(g.mID);

            // The title is shown when the converted prefix differs from an empty string; for an
            // empty prefix the title is closed.
            if(mNamePreHander(g.mNamePre) != string.Empty)
                obj.Show_title(mNamePreHander(g.mNamePre));
            else
                obj.Close_title();
            if(g.yuanshenlevel != 0) {
                obj.Show_YuanShenLevel(g.yuanshenlevel);
            }

            // Only guild titles 102, 200 and 1000 show a guild line; each has its own suffix and
            // colour. Every other title, or an empty guild name, closes the line.
            if(g.mGuildName != string.Empty) {
                if(g.mGuildTitle == 102 || g.mGuildTitle == 200 || g.mGuildTitle == 1000) {
                    string GName = g.mGuildName;
                    // The lazy pattern removes the first "【…区】" tag from the guild name, so a name
                    // carrying that tag followed by "Dragons" is shown as just "Dragons".
                    Regex strRegex = new Regex("【(.*?)区】");
                    Match mtchCtnt = strRegex.Match(GName);
                    if(mtchCtnt != null) {
                        if(!string.IsNullOrEmpty(mtchCtnt.Value))
                            GName = GName.Replace(mtchCtnt.Value, string.Empty);
                    }
                    switch(g.mGuildTitle) {
                        case 102:
                            obj.Show_gangsName(GName, 0xffffff);
                            break;
                        case 200:
                            obj.Show_gangsName(GName + " 长老", 0xfefe33);
                            break;
                        case 1000:
                            obj.Show_gangsName(GName + " 会长", 0xfe9833);
                            break;
                    }
                } else {
                    obj.Close_gangsName();
                }
            } else {
                obj.Close_gangsName();
            }
        } else if(g.mType == 500) {
            name_color = 0x00ff00;
        } else if(g.mType == 504) {
            name_color = 0x00E4FF;
        } else if(g.mType == 505) {
            name_color = 0x00ffff;
            // Type 505 joins prefix, name and suffix with "<br>" and then strips every digit from
            // the whole text, so digits in the prefix and suffix are removed as well. Types 500
            // and 504 only pick a colour, which is stored below without calling SetName.
            if(g.mNamePre.Length > 0) {
                t_name = g.mNamePre + "<br>" + t_name;
            }
            if(g.mNamePro.Length > 0) {
                t_name = t_name + "<br>" + g.mNamePro;
            }
            string strP = t_name;
            if(!string.IsNullOrEmpty(strP)) {
                strP = strP.Replace("0", string.Empty);
                strP = strP.Replace("1", string.Empty);
                strP = strP.Replace("2", string.Empty);
                strP = strP.Replace("3", string.Empty);
                strP = strP.Replace("4", string.Empty);
                strP = strP.Replace("5", string.Empty);
                strP = strP.Replace("6", string.Empty);
                strP = strP.Replace("7", string.Empty);
                strP = strP.Replace("8", string.Empty);
                strP = strP.Replace("9", string.Empty);
            }

            obj.SetName(strP, name_color, false);
        }
        if(g.mCloth < 3300 || g.mCloth >= 3500) {
            g.mNameColor = name_color;
        }
    }

    /// <summary>
    /// Turns the font tags used in name prefixes into bracket colour codes: "&lt;font
    /// color='#ff0000'&gt;Hero&lt;/font&gt;" becomes "[ff0000]Hero[-]". A null or empty string is
    /// returned as it came in.
    /// </summary>
    static string mNamePreHander(string str) {
        if(!string.IsNullOrEmpty(str)) {
            str = str.Replace("<font color='#", "[");
            str = str.Replace("'>", "]");
            str = str.Replace("</font>", "[-]");
        }
        return str;
    }

    /// <summary>
    /// Reapplies SetName to every player-type ghost (501 or 999) that has a display object in the
    /// mid layer, holding the ghost-table lock for the whole loop. Each found object is cast to
    /// DisplayObjectPlayer.
    /// </summary>
    public static void RefreshGhostNameLevel() {
        lock(Global.mInterClient.mMap.mGhosts) {
            foreach(InterGhost g in Global.mInterClient.mMap.mGhosts.Values) {
                if(g.mType == 501 || g.mType == 999) {
                    DisplayPixesObject obj = mLayerMid.find_object(g.mID);
                    if(obj != null) {
                        SetGhostName(g, (DisplayObjectPlayer)obj);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Redresses one equipment slot on every ghost of the given type that has a display object.
    /// Slots follow the numbering entermap uses: 0 cloth, 1 weapon, 2 wing, 3 mount; any other slot
    /// number changes nothing.
    /// </summary>
    public static void RefreshGhostCloth(int objType, int type) {
        lock(Global.mInterClient.mMap.mGhosts) {
            foreach(InterGhost g in Global.mInterClient.mMap.mGhosts.Values) {
                if(objType == g.mType) {
                    DisplayPixesObject obj = mLayerMid.find_object(g.mID);
                    if(obj != null) {
                        // Each case passes the slot number straight to Dress with the matching
                        // ghost field.
                        switch(type) {
                            case 0:
                                ((DisplayObjectPlayer)obj).Dress(type, g.mCloth);
                                break;
                            case 1:
                                ((DisplayObjectPlayer)obj).Dress(type, g.mWeapon);
                                break;
                            case 3:
                                ((DisplayObjectPlayer)obj).Dress(type, g.mMount);
                                break;
                            case 2:
                                ((DisplayObjectPlayer)obj).Dress(type, g.mWing);
                                break;

                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Runs a goto command split into fields. Fields 2, 3 and 4 hold map, x and y; the target name
    /// is field 5 when there are six fields, or field 6 when there are seven, and the seven-field
    /// form also sets fly-to-fight. Other lengths only stop auto-fight and set the task flag.
    /// </summary>
    public static void DoGotoCommand(string[] param) {
        if(mAutoFightState == 1) {
            mAutoFightState = 0;
        }

        mIsDoTask = true;

        if(param.Length == 6 || param.Length == 7) {
            string mapname = param[2];
            // For the two line-map families, a current map of the same family is kept as the
            // destination; otherwise the fixed entry map is used. From a map outside the family,
            // an "xhc" target always becomes "xhc0".
            if(mapname.Contains("xhc")) {
                if(Global.mInterClient.mMap.mMap_ID.Contains("xhc")) {
                    mLastFindMap = Global.mInterClient.mMap.mMap_ID;
                } else {
                    mLastFindMap = "xhc0";
                }
            } else if(mapname.Contains("bianjingxd")) {
                if(Global.mInterClient.mMap.mMap_ID.Contains("bianjingxd")) {
                    mLastFindMap = Global.mInterClient.mMap.mMap_ID;//当前地图传送比重要大
                } else {
                    mLastFindMap = "bianjingxd";
                }
            } else {
                mLastFindMap = mapname;
            }
            int mapx = 0;
            int mapy = 0;

            // A field that fails to parse gives 0, since TryParse sets its out value to 0 on
            // failure, so a bad field sends the search to cell 0 on that axis.
            int.TryParse(param[3], out mapx);
            int.TryParse(param[4], out mapy);

            mLastFindMapX = mapx;
            mLastFindMapY = mapy;
            string name = string.Empty;
            switch(param.Length) {
                case 6:
                    name = param[5];
                    mFlyToFight = false;
                    break;
                case 7:
                    name = param[6];
                    mFlyToFight = true;
                    break;
                default:
                    name = string.Empty;
                    mFlyToFight = false;
                    break;
            }
            // Switching to a new target name cancels collecting; the same name keeps the current
            // collecting state.
            if(mLastFindTargetName != name) {
                //拥有相同名字得不同npc会影响findnpc
                mIsCollecting = false;
            }
            mLastFindTargetName = name;
            //查找名称对应的ID
            lock(Global.mInterClient.mMap.mGhosts) {
                // The first ghost in the table whose name matches supplies the ID, so among
                // several ghosts with the same name, the table's order decides which one is
                // chosen.
                foreach(InterGhost g in Global.mInterClient.mMap.mGhosts.Values) {
                    if(g.mName == name) {
                        mLastFindTargetID = g.mID;
                        break;
                    }
                }
            }
            // The fly-button state is reset before each new route; CrossAutoFindRoad then rebuilds
            // the button's data.
            _XMLData.mFlyButtonState = 0;
            CrossAutoFindRoad(mLastFindMap, mapx, mapy, name, 0, mFlyToFight);
        }
    }

    /// <summary>
    /// Sends the main character toward cell (x, y) on map_name. On the current map it walks there
    /// directly; otherwise it walks to the entry cell of a map connection, stopping at the map
    /// crossing. walk is stored on the character or in mWalk, and target_npc is kept as the last
    /// target name unless it is null.
    /// </summary>
    public static void CrossAutoFindRoad(string map_name, int x, int y, string target_npc, int walk, bool flytofight = false) {
        // Line-map names are rewritten first, so a request for another instance of the current
        // line map can be treated as the current map.
        map_name = LinesMapNameReset(map_name);
        if(mTarget == null) {
            return;
        }
        if(target_npc != null) {
            mLastFindTargetName =  target_npc;
        }
        mOneAttack = false;
        // One-skill value 100 is cleared for every job other than 100.
        if(mOneSkill == 100 && Global.mInterClient.mMainCharacter.mJob != 100) {
            mOneSkill = 0;
        }
        //武当飞行褶关闭;
        if(_XMLData.mFlyButton.activeSelf) {
            _XMLData.HideFlyButton();
        }
        mFlyToFight = flytofight;
        // The fly button carries a command built from the destination, e.g. "event:fly_sc_12_30"
        // for map "sc" at (12, 30), with "_" and the NPC name added when a target is given.
        if(target_npc == string.Empty) {
            _XMLData.mFlyButtonData = "event:fly_" + map_name + "_" + x.ToString() + "_" + y.ToString();
        } else {
            _XMLData.mFlyButtonData = "event:fly_" + map_name + "_" + x.ToString() + "_" + y.ToString() + "_" + target_npc;
        }

        //只有x距离大于10才能飞
        //链波地图不能飞
        if(Global.mInterClient.mMap.mMap_ID == map_name) {
            // On the same map, a move counts as cross-auto only when the target is more than 10
            // cells away on either axis, and only then may the fly button appear, excluding map
            // "sc".
            if(Mathf.Abs(x - mTarget.mLogicPositionX) > 10 || Mathf.Abs(y - mTarget.mLogicPositionY) > 10) {
                mIsCrossAuto = true;
                if(CouldUseFeiXie && mIsDoingTask) {
                    if(map_name != "sc") {
                        _XMLData.ShowFlyButton(8f, 1);
                    }
                }

            }
            mTarget.mShowAutoFind = true;
            mTarget.mAutoFindByWalk = walk;

            // A hard-blocked target, or a soft-blocked one the character cannot walk through, is
            // replaced by a free neighbour from FindPointToGo, and that replacement is recorded as
            // the last find position.
            int nowstate = GetBlockLogic(x, y);
            if((nowstate > 100) || (nowstate > 0 && !mTarget.mWalkThrow)) {
                Vector2 target = FindPointToGo(x, y);

                mLastFindMapX = (int)target.x;
                mLastFindMapY = (int)target.y;
                mTarget.Goto((int)target.x, (int)target.y);
            } else {
                mTarget.Goto(x, y);
            }
        } else {
            // Another map: first look for a connection on this map that leads straight to the
            // destination and use the first one found.
            mWalk = walk;

            bool findighline = false;
            lock(Global.mInterClient.mMap.mConn) {

                foreach(InterMapConn conn in Global.mInterClient.mMap.mConn) {
                    if(conn.mDesMapID == map_name) {
                        mIsCrossAuto = true;
                        mTarget.mShowAutoFind = true;
                        mTarget.mAutoFindByWalk = walk;
                        mTarget.Goto(conn.mFromX, conn.mFromY, 1);	//只跨图，不往下
                        if(CouldUseFeiXie) {
                            if(map_name != Global.mInterClient.mMap.mMap_ID) {
                                if(mIsDoingTask || map_name != "sc") {
                                    _XMLData.ShowFlyButton(8f, 1);
                                }
                            }
                        }
                        findighline = true;
                        break;
                    }
                }
            }

            // With no direct connection, a breadth-first search over the mini-map connection table
            // starts from each local connection's destination. crossCount counts levels, capped at
            // 100, and mapPath holds the maps already expanded. The first connection, in mConn
            // order, whose search reaches the destination is chosen, because finding a way ends
            // the outer loop.
            if(!findighline) {
                //每个传送线所有能直接传到的图
                bool foundFastLinePath = false;
                // Starts above the 100-level cap, so the first route found always sets the
                // minimum; the check against it then cuts short any further search.
                int minCrossCount = 300;
                int bestFromX = 0;
                int bestFromY = 0;
                string bestMapName = string.Empty;
                lock(Global.mInterClient.mMap.mConn) {
                    foreach(InterMapConn conn in Global.mInterClient.mMap.mConn) {
                        bool findways = false;

                        int crossCount = 0;
                        Dictionary<string, string> mapPath = new Dictionary<string, string>();
                        mapPath[Global.mInterClient.mMap.mMap_ID] = Global.mInterClient.mMap.mMap_ID;
                        List<string> waitDestMaps = new List<string>();
                        waitDestMaps.Add(conn.mDesMapID);
                        while(crossCount < 100 && !findways) {
                            crossCount++;
                            if(crossCount >= minCrossCount) {
                                break;
                            }

                            // Each level swaps in a fresh waiting list, so maps found at this
                            // level are expanded on the next one. A map is queued only if it has
                            // not been expanded and is not already waiting.
                            string[] iKeys = waitDestMaps.ToArray();
                            waitDestMaps = new List<string>();
                            foreach(string mapname in iKeys) {
                                if(findways) {
                                    break;
                                }
                                mapPath[mapname] = mapname;
                                if(Global.mInterClient.mMiniMapConn[mapname] != null) {
                                    foreach(string DestMapName in Global.mInterClient.mMiniMapConn[mapname]) {
                                        if(DestMapName == map_name) {
                                            findways = true;
                                            if(crossCount < minCrossCount) {
                                                foundFastLinePath = true;
                                                minCrossCount = crossCount;
                                                bestFromX = conn.mFromX;
                                                bestFromY = conn.mFromY;
                                                bestMapName = conn.mDesMapID;
                                            }
                                            break;

                                        }
                                        if(!mapPath.ContainsKey(DestMapName) && !waitDestMaps.Contains(DestMapName)) {
                                            waitDestMaps.Add(DestMapName);
                                        }
                                    }
                                }
                            }

                        }

                        // Searching ends as soon as one connection's search reaches the
                        // destination.
                        if(findways) {
                            break;
                        }
                    }
                }


                if(foundFastLinePath) {
                    mIsCrossAuto = true;
                    mTarget.mShowAutoFind = true;
                    mTarget.mAutoFindByWalk = walk;
                    mTarget.Goto(bestFromX, bestFromY, 1);	//只跨图，不往下
                    if(CouldUseFeiXie) {
                        if(bestMapName != Global.mInterClient.mMap.mMap_ID) {
                            if(mIsDoingTask || map_name != "sc") {
                                _XMLData.ShowFlyButton(8f, 1);
                            }
                        }
                    }
                } else {
                    // When no route exists, the player is only alerted; no move is started and
                    // mIsCrossAuto is left as it was.
                    Global.Alert("无法到达指定地点，请先传送回城！");
                }
            }
        }
    }


    /// <summary>
    /// Picks a standing cell next to an NPC at (x, y): each axis that is more than one cell from
    /// the main character moves one cell toward it. With the player at (5, 5) and the NPC at (10,
    /// 3), the result is (9, 4).
    /// </summary>
    public static Vector2 FindNpcPointHandle(int x, int y) {
        int preReadX = x;
        int preReadY = y;
        if(Mathf.Abs(x - mTarget.mLogicPositionX) > 1) {
            if(x > mTarget.mLogicPositionX) {
                x--;
            } else {
                x++;
            }
        }

        if(Mathf.Abs(y - mTarget.mLogicPositionY) > 1) {
            if(y > mTarget.mLogicPositionY) {
                y--;
            } else {
                y++;
            }
        }

        Vector2 pointx = new Vector2(x, y);
        // If the stepped cell has any block score, even a soft one, the search falls back to the
        // free neighbours around the NPC's own cell.
        if(GetBlockLogic((int)pointx.x, (int)pointx.y) > 0) {
            pointx = FindPointToGo(preReadX, preReadY);
        }
        return pointx;
    }

    #region hide player
    //hide player 
    public static void HidePlayer(bool isHibe) {
        // The flag is always stored; the layer is updated only when the layer and the ghost table
        // exist.
        PlayerHide = isHibe;
        if(mLayerMid != null && Global.mInterClient != null && Global.mInterClient.mMap != null && Global.mInterClient.mMap.mGhosts != null) {
            mLayerMid.Hide_PlayerObj(isHibe);
        }
    }
    #endregion

    /// <summary>
    /// Slides along the row from (x, y), one cell at a time, to the first cell the main character
    /// can enter. It steps right when the character is to the right of x and left otherwise, and
    /// stops when x leaves the open range from 0 to mLogicWidth.
    /// </summary>
    public static Vector2 AutoCrossFindPoint(int x, int y) {
        Vector2 t_vtwos = new Vector2(x, y);
        // A cell is skipped when its score is above 100, or above 0 while the character cannot
        // walk through soft blocks; the first cell that passes is returned.
        if(mTarget.mLogicPositionX > x) {
            while(t_vtwos.x > 0 && t_vtwos.x < mLogicWidth) {
                t_vtwos += new Vector2(1f, 0f);
                if(GetBlockLogic((int)t_vtwos.x, (int)t_vtwos.y) > 100 || (GetBlockLogic((int)t_vtwos.x, (int)t_vtwos.y) > 0 && !mTarget.mWalkThrow)) {
                    continue;
                } else {
                    return t_vtwos;
                }
            }
        } else if(mTarget.mLogicPositionX <= x) {
            while(t_vtwos.x > 0 && t_vtwos.x < mLogicWidth) {
                t_vtwos += new Vector2(-1f, 0f);
                if(GetBlockLogic((int)t_vtwos.x, (int)t_vtwos.y) > 100 || (GetBlockLogic((int)t_vtwos.x, (int)t_vtwos.y) > 0 && !mTarget.mWalkThrow)) {
                    continue;
                } else {
                    return t_vtwos;
                }
            }
        } else if(mTarget.mLogicPositionY > y) {
            while(t_vtwos.y > 0 && t_vtwos.y < mLogicHeight) {
                t_vtwos += new Vector2(0f, 1f);
                if(GetBlockLogic((int)t_vtwos.x, (int)t_vtwos.y) > 100 || (GetBlockLogic((int)t_vtwos.x, (int)t_vtwos.y) > 0 && !mTarget.mWalkThrow)) {
                    continue;
                } else {
                    return t_vtwos;
                }
            }
        } else if(mTarget.mLogicPositionY <= y) {
            while(t_vtwos.y > 0 && t_vtwos.y < mLogicHeight) {
                t_vtwos += new Vector2(0f, -1f);
                if(GetBlockLogic((int)t_vtwos.x, (int)t_vtwos.y) > 100 || (GetBlockLogic((int)t_vtwos.x, (int)t_vtwos.y) > 0 && !mTarget.mWalkThrow)) {
                    continue;
                } else {
                    return t_vtwos;
                }
            }
        }
        Global.Alert("对不起，无法自动寻路到该目的地，请重新选择目的地！");
        return new Vector2(mTarget.mLogicPositionX, mTarget.mLogicPositionY);
    }

    /// <summary>
    /// Returns the first free neighbour of (x, y), scanning ix then iy from -1 to 1 and skipping
    /// the centre. A free cell is one with a block score of exactly 0, objects included. With (9,
    /// 9) blocked and (9, 10) free, target (10, 10) gives (9, 10).
    /// </summary>
    public static Vector2 FindPointToGo(int x, int y) {
        int destinationx = x;
        int destinationy = y;

        bool foundPoint = false;
        for(int ix = -1; ix <= 1; ix++) {
            for(int iy = -1; iy <= 1; iy++) {
                if(ix == 0 && iy == 0) {
                    continue;
                }
                if(GetBlockLogic(x + ix, y + iy) > 0) {
                    continue;
                }
                destinationx = x + ix;
                destinationy = y + iy;
                foundPoint = true;
                break;
            }
            if(foundPoint) {
                break;
            }
        }

        // When all eight neighbours are blocked, the player is alerted and the character's current
        // cell is returned, so a following Goto leaves it where it stands.
        if(!foundPoint) {
            Global.Alert("对不起，无法自动寻路到该目的地，请重新选择目的地！");
            return new Vector2(mTarget.mLogicPositionX, mTarget.mLogicPositionY);
        }
        Vector2 vTwo = new Vector2(destinationx, destinationy);
        return vTwo;
    }

    /// <summary>
    /// Only names in the two line-map families are changed. When the current map differs from the
    /// last goto map and the current map's letter prefix contains the last goto map's prefix, the
    /// current map is returned: current "xhc2" with last "xhc0" gives "xhc2".
    /// </summary>
    public static string LinesMapNameReset(string map_name) {

        if(!(map_name.Contains("xhc") || map_name.Contains("bianjingxd"))) {
            return map_name;
        }

        string nowMapName = Global.mInterClient.mMap.mMap_ID;
        string tempNow = eraseNumStr(nowMapName);
        string tempTarget = eraseNumStr(mLastFindMap);
        // When the current map already equals the last goto map, the requested name is returned
        // unchanged.
        if(nowMapName != mLastFindMap) {
            if(tempNow.Contains(tempTarget)) {
                return nowMapName;
            } else {
                return map_name;
            }

        }
        return map_name;

    }

    /// <summary>
    /// Returns the run of ASCII letters at the start of the string: "xhc12" gives "xhc". A string
    /// that does not start with such a letter, such as "12ab", is returned whole.
    /// </summary>
    public static string eraseNumStr(string origin) {
        string pattern = @"(^[A-Za-z]+)";
        Match m = Regex.Match(origin, pattern);
        if(m.Success) {
            string result = m.Groups[1].Value;
            return result;
        }
        return origin;
    }
    #endregion
}
