/*
 * Drives the map scene for a Unity client: it loads a map as a grid of texture tiles around the
 * player, moves the camera after a tracked target and picks attack targets in range. Map-data
 * events arrive through processMaploadComplete into a locked queue, and Update drains that queue
 * on the main thread. Handling LOAD_MAP_END starts the getMap coroutine, which shows the minimap,
 * loads the first tile, schedules CloseLoading and then keeps asking for nearby tiles every half
 * second. FixedUpdate runs a timing check, updates and renders the objects in view and clamps the
 * camera, while Update also runs the target selection. The initflag field moves from 0 (CleanMap)
 * to 1 (map data handled) to 2 (CloseLoading done).
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;
using System.IO;
using GarteRel;
using InterMsg;

public class DisplayGround : MonoBehaviour
{
	/// <summary>
	/// Caches targets that are in range and have already been picked once. A target is added only
	/// when it is selected, so each new tab picks the nearest target not yet cached, and the cache
	/// is cleared once no new targets remain.
	/// </summary>
	private Dictionary<uint, DisplayObjectPlayer> mRangeMapPlayerList = new Dictionary<uint, DisplayObjectPlayer>();
	private Dictionary<uint, DisplayObjectPlayer> mRangeMapPlayerListLast;
	/// <summary>
	/// Holds the object types that count as targets. ChangeRangeTarget fills it as {type, -1}, or
	/// as {Mercenary, Monster} when Mercenary is chosen.
	/// </summary>
	private int[] mRangeType = new int[] { };
	private int[] mRangeTypeLast;
	/// <summary>
	/// Time from frame deltas, added up in Update; target selection runs only once it passes 0.5
	/// seconds.
	/// </summary>
	private float mRangeTime;
	/// <summary>
	/// Set by ChangeRangeTarget and cleared by Update when Update runs a target selection, so one
	/// request gives one selection.
	/// </summary>
	private bool mChangeTarget;
	
#region 腹甧
	/// <summary>
	/// The size of a logic cell in pixels; TheInit turns the logic size of the map into its pixel
	/// size with it, and CheckPlayerMap turns cell ranges into pixels.
	/// </summary>
	public const int mCellWidth = 48;
	public const int mCellHeight = 32;
	public const int mMapWidth = 480;
	public const int mMapHeight = 320;

	private const int mMapOverCount = 2;
	private const int mMapRealeseCount = 4;

	public GameObject mLoadText = null;
	public UIPanel mLoadingBarPanel=null;
	public ExpControl EXP = null;
	public uint ExpSave = 0;
	public uint mExpNext = 0;
	public bool isingame = false;
	private GarteRel.DisplayMapData mMapData = null;
	private MmsMap mmsMap;
	public MmsMap mMap;
	public int initflag = 0;
	public int mLogicWidth = 0;
	public int mLogicHeight = 0;
	public int mMapRealWidth = 0;
	public int mMapRealHeight = 0;
	private int minMapWidth;
	private int minMapHeight;
	private bool needRenderSmall = false;
	private bool haveUnloadedBD = false;
	/// <summary>
	/// The camera center in map pixels, with y growing downward. It is static so that the static
	/// isInMap can test objects against the same view that FixedUpdate and getMap set.
	/// </summary>
	static int camX = 0;
	static int camY = 0;

	/// <summary>
	/// Marks each 256-pixel tile as 0 (not yet asked for) or 1 (load already queued), so each tile
	/// is requested once per map.
	/// </summary>
	int[,] mBkMapList = null;
	int[,] mFrMapList = null;
	int mCurID = 0;

	int mSafeareaSize = 0;
	int mSafeareaX = 0;
	int mSafeareaY = 0;

	int mMapconnSize = 0;
	int mMapconnX = 0;
	int mMapconnY = 0;

	public LeftTopController _LeftTopController;

	public Transform mMapItem;
	public Transform mmsMapItem;

	public DisplayObjectConn mMapconn;
	
	public LoginController _LoginController;

	public bool mMapLodingEnterMap = false;

	public int mLoadbarPer = 0;
	private float cameraSize;
	private static int screenHalfW;
	private static int screenHalfH;
#endregion
	public int mMapNum=0;
	public int mCurMapNum=0;

	/// <summary>
	/// Written from the MAPDATALOADOK event and read in Update, so every access holds a lock on the
	/// queue itself.
	/// </summary>
	private Queue queue=new Queue();
	TimeInterval mTimeInterval;

	private void SaveLast()
	{
		mRangeMapPlayerListLast = new Dictionary<uint, DisplayObjectPlayer>(mRangeMapPlayerList);
		mRangeTypeLast = new int[] { mRangeType[0],mRangeType[1] };
	}
	private void LoadLast()
	{
		if (mRangeMapPlayerListLast == null) return;
		mRangeMapPlayerList = new Dictionary<uint, DisplayObjectPlayer>(mRangeMapPlayerListLast);
		mRangeType = new int[] { mRangeTypeLast[0], mRangeTypeLast[1] };
	}
	//
	void Awake()
	{
		// Chooses the asset subfolder for the texture format the device supports, with rgb16/ kept
		// as the default when no case matches; the tag is added to LOAD_AF_PATH below.
		string MTAG = "rgb16/";
		GUIInfo.Support s = GUIInfo.Support.RGB16;
		GUIInfo u = new GUIInfo();
		s = u.getSupportType();
		switch (s)
		{
		case GUIInfo.Support.RGB16:
			MTAG = "rgb16/";
			break;
		case GUIInfo.Support.ATC:
			MTAG = "atc/";
			break;
		case GUIInfo.Support.ETC2:
			MTAG = "etc2/";
			break;
		case GUIInfo.Support.PVRTC:
			MTAG = "pvrtc/";
			break;
		case GUIInfo.Support.DXT:
			MTAG = "dxt/";
			break;
		case GUIInfo.Support.ASTC:
			MTAG = "astc/";
			break;
		}
		UnityEngine.Debug.Log(MTAG);

		Global.APP_Path = config.APP_Path;

		Global.AF_PATH = config.AF_PATH;
		Global.ASSERT_PATH = config.ASSERT_PATH;
		Global.INTER_ASSET_PATH = config.INTER_ASSET_PATH;
		
		
		StaticData.ASSET_PATH = Global.ASSERT_PATH;
		StaticData.LOAD_AF_PATH = config.AF_PATH;
		StaticData.LOAD_AF_PATH += MTAG;//server
		Global.TextureFormatMode = config.TextureFormatMode;
		StaticData.texturefmt=config.TextureFormatMode;
		
		Global.serverkey = config.serverkey;
		Global.platAsset = config.PlatAsset;
		// Map-data events are only queued here; Update does the Unity work on the main thread.
		GarteRelEvent.MAPDATALOADOK += processMaploadComplete;

		Application.targetFrameRate = 60;
		mTimeInterval = new TimeInterval();
		mTimeInterval.StartTime();
		// Binds the delegates for adding and clearing jobs to the AfAssetLoader on the
		// "AF_Recieve" object. clearLoad and HandleMapItemLoad call these, so Awake must run
		// before them.
		AfAssetLoader AFLoader = GameObject.Find("AF_Recieve").GetComponent<AfAssetLoader>();
		_clearJob = new ClearAssetJobDelegate(AFLoader.ClearJob);
		_addJob = new AddAssetJobDelegate(AFLoader.AddAssetJobs);
	}
	//
	public void TheInit(GarteRel.DisplayMapData data)
	{
		mMapData = data;
		DisplayMap.mLogicWidth = mLogicWidth = data.mLogicWidth;
		DisplayMap.mLogicHeight = mLogicHeight = data.mLogicHeight;
		minMapWidth = data.mRealWidth;
		minMapHeight = data.mRealHeight;
		// The pixel size comes from the cell counts, e.g. 100×80 cells give 4800×2560 pixels. The
		// minimap instead uses the real size given in the data.
		mMapRealWidth = mLogicWidth * mCellWidth;
		mMapRealHeight = mLogicHeight * mCellHeight;
	}
	//
	public void DestroyTheEnd()
	{
		// Stopping coroutines first ends the tile loop in getMap, and clearing the map name makes
		// any tile or minimap callback still pending fail its name check.
		StopAllCoroutines();
		DisplayMap.mMapName = string.Empty;
		mMapData = null;
		mLoadText = null;
		mBkMapList = null;
	}

	#region /*ㄏノ SafeArea,MapConn,Map References,大瞯碞GameObject Import*/
	public void LoadedAll() 
	{
		if (mLoadingBarPanel != null)
		{
			// Sets the clip x offset to 0. Update moves a negative offset up by 20 per frame, so
			// this ends that slide at once.
			mLoadingBarPanel.clipRange = new Vector4(0,mLoadingBarPanel.clipRange.y, mLoadingBarPanel.clipRange.z, mLoadingBarPanel.clipRange.w);
		}
	}

	public void CreateSafearea(int size, int x, int y)
	{
	}

	public void CreateMapConn(string desname, int x, int y)
	{
		// The copy is parented under mMapItem, so CleanMap destroys it along with the tiles.
		DisplayObjectConn conn = (DisplayObjectConn)GameObject.Instantiate(mMapconn);
		conn.transform.parent = mMapItem;
		conn.SetMapConnData(desname, x, y);
	}
	#endregion
	


	public void CleanMap()
	{
		initflag = 0;
		// Stops getMap before clearLoad so that no new tile jobs are queued while the MAP jobs are
		// being cleared.
		StopAllCoroutines();

		clearLoad();
		DisplayMap.mMapName = string.Empty;
	
		// Destroys every tile and connection object under mMapItem; mBkMapList is set to null, and
		// AddMapItemLoad copes with that through its catch.
		foreach (Transform item in mMapItem.transform)
			Destroy(item.gameObject);
		mBkMapList=null;
	}
	
	/// <summary>
	/// May be called from the loader's thread, so the payload is only queued here under the lock.
	/// </summary>
	private void processMaploadComplete(object obj)
	{
		lock (queue)
		{
			queue.Enqueue(obj);
		}
	}
	
	int realtime = 0;
	/// <summary>
	/// Counts timing windows in a row where the two clocks differ; two in a row send SHOW_WAIGUA.
	/// </summary>
	int waigua = 0;
	float gametime = 0;
	float gamestarttime = 0;
	bool checkflag = true;
	bool isMinMapLoadOver = false;
	private void FixedUpdate()
	{
		
		// Nothing runs until a map layer and a target to follow exist.
		if (DisplayMap.mLayerMid == null || DisplayMap.mTarget == null)
			return;

		// Opens a new timing window: both clocks start together and the count since the last
		// window is dropped.
		if (checkflag)
		{
			gamestarttime = Time.realtimeSinceStartup;
			mTimeInterval.StartTime();
			gametime = 0;
			realtime = 0;
			checkflag = false;
		}
		else
		{
			gametime = Time.realtimeSinceStartup - gamestarttime;  
			realtime = mTimeInterval.GetTime();			
		}
		if (realtime >= 10000)
		{
			// Compares TimeInterval's milliseconds with realtimeSinceStartup. For example, 10000
			// ms against 7.5 s gives a gap of 2500, which is over 2000 and counts as a mismatch. A
			// window within 2000 sets the count back to 0.
			if (Math.Abs(realtime - gametime*1000) > 2000)
			{
				waigua++;
				if (waigua > 1)
				{
					Msgparam mp = new Msgparam();
					mp.msgType = (int)ToUI.SHOW_WAIGUA;
					Global.mUIReceive.SendMessage("uiToui", mp);
					DisplayMap.mIsAutoLogin = false;
					waigua = 0;
				}
			}
			else
			{
				waigua = 0;
			}
			// Every window of 10 seconds or more starts a new window on the next call.
			checkflag = true;
		}

		DisplayObjectPlayer pPlayer = null;
		int now = (int)(Time.time * 1000);
		// Limits object updates to one per mNewUpdateGap milliseconds of the target; calls in
		// between return before the camera moves as well.
		if (now - lastFlashTime < DisplayMap.mTarget.mNewUpdateGap)  //mUpdateGap diffrently for diffrent speed
		{
			return;
		}
		lastFlashTime = now;

		List<DisplayPixesObject> list = DisplayMap.mLayerMid.mObjs;
		
		DisplayMap.mSceneCharactersNum = 0;
		// Goes through the objects from last to first. Ghost, Mercenary and any other type except
		// the local player are cast to DisplayObjectPlayer and rendered only when ObjUpdate
		// returns true and the object lies inside the view; only Ghosts are counted in
		// mSceneCharactersNum.
		for (int i = list.Count-1; i >=0; i--)
		{
			int mType = list[i].mObjectType;
			if (mType == (int)DisplayObjectType.ObjectType_Ghost)
			{
				pPlayer = (DisplayObjectPlayer)list[i];
				if (pPlayer.ObjUpdate(now) && isInMap(pPlayer.mPixelPositionX, pPlayer.mPixelPositionY))
				{
					DisplayMap.mSceneCharactersNum += 1;
					pPlayer.render();
				}
			}
			else if (mType == (int)DisplayObjectType.ObjectType_Mercenary)
			{
				pPlayer = (DisplayObjectPlayer)list[i];
				if (pPlayer.ObjUpdate(now) && isInMap(pPlayer.mPixelPositionX, pPlayer.mPixelPositionY))
				{
					pPlayer.render();
				}
			}
			else if (mType == (int)DisplayObjectType.ObjectType_LocalPlayer)
			{
			}
			else
			{
				pPlayer = (DisplayObjectPlayer)list[i];
				if (pPlayer.ObjUpdate(now) && isInMap(pPlayer.mPixelPositionX, pPlayer.mPixelPositionY))
				{
					pPlayer.render();
				}
			}
		}
		if (!mMapLodingEnterMap)
		{
			// Camera follow. The target position is moved by 24 pixels, half a cell width, before
			// the clamp.
			camX = DisplayMap.mTarget.mPixelPositionX + 24;
			camY = DisplayMap.mTarget.mPixelPositionY - 24;

			cameraSize = Camera.main.orthographicSize;
			// Half the view size in map pixels, scaled by the orthographic size of the main
			// camera.
			screenHalfW = (int)(DisplayMap.mWidth * cameraSize);
			screenHalfH = (int)(DisplayMap.mHeight * cameraSize);

			// Keeps the view inside the map. For example, with screenHalfW 480 and a map 4800
			// wide, camX stays in 480..4320; a map narrower than 960 is centered instead (camX =
			// width / 2).
			if (camX < screenHalfW) camX = screenHalfW;
			if (camY < screenHalfH) camY = screenHalfH; 
			if (mMapRealWidth < screenHalfW * 2)
			{
				camX = mMapRealWidth / 2;
			}
			else if (camX > mMapRealWidth - screenHalfW)
			{
				camX = mMapRealWidth - screenHalfW;
			}

			if (mMapRealHeight < screenHalfH * 2)
			{
				camY = mMapRealHeight / 2;
			}
			else if (camY > mMapRealHeight - screenHalfH)
			{
				camY = mMapRealHeight - screenHalfH;
			}

			// Y is negated because map y grows downward while Unity's y grows upward.
			transform.localPosition = new Vector3(camX, -camY, transform.localPosition.z);
		}
	}
	/// <summary>
	/// True only when the point is strictly within half a screen of the camera center on both axes.
	/// </summary>
	public static bool isInMap(int x, int y)
	{
		if (Math.Abs(x - camX) < screenHalfW && Math.Abs(y - camY) < screenHalfH)
			return true;
		else
			return false;
	}
	int lastFlashTime = 0;
	private void Update()
	{
		// Slides the loading bar's clip window 20 units per frame until its x offset reaches 0.
		if (mLoadingBarPanel != null)
		{
			Vector4 clipRange = mLoadingBarPanel.clipRange;
			if (clipRange.x < 0)
			{
				mLoadingBarPanel.clipRange += new Vector4(20f, 0.0f, 0.0f, 0.0f);
			}
		}

		int num = 0;
		lock (queue)
		{
			num = queue.Count;
		}
		// Handles each queued message by peeking and then dequeuing it, so the lock is not held
		// while the Unity work runs; the count is read again after each dequeue.
		while (num > 0)
		{
			Msgparam param = null;
			lock (queue)
			{
				if (queue.Count == 0)
					return;
				param = (Msgparam)(queue.Peek());
			}
			switch (param.msgType)
			{
				// Map data has arrived: it initializes DisplayMap, starts getMap by name (so
				// StopAllCoroutines can stop it) and sets initflag to 1.
				case (int)ToUI.LOAD_MAP_END:
					DisplayMap.TheInit((GarteRel.DisplayMapData)param.param);
					StartCoroutine("getMap");
					initflag = 1;
					break;
				default:
					break;
			}
			lock (queue)
			{
				if (queue.Count > 0)
				{
					queue.Dequeue();
					num = queue.Count;
				}
			}
		}
		if (DisplayMap.mLayerMid == null || DisplayMap.mTarget == null)
		{
			return;
		}

		mRangeTime += Time.deltaTime;
		bool rangeHaveTarget = false;
		bool haveAttackTarget = false;
		if (mRangeTime > 0.5f)
		{

			List<DisplayPixesObject> list = DisplayMap.mLayerMid.mObjs;

			List<DisplayObjectPlayer> AttackTargetList = new List<DisplayObjectPlayer>();
			// A copy of the cache; any key still left in it after the scan belongs to a target
			// that left range or died.
			Dictionary<uint, DisplayObjectPlayer> lastTargetList = new Dictionary<uint, DisplayObjectPlayer>(mRangeMapPlayerList);
			
			DisplayMap.mSceneCharactersNum = 0;
			// Candidates must have a type in mRangeType, have mIsMainSlave other than 1, be alive
			// and lie within 12 cells of the main target (576 by 384 pixels), with their position
			// moved by +24 and -24 like the camera.
			for (int i = list.Count - 1; i >= 0; i--)
			{
				int mType = list[i].mObjectType;
				//是此范围需要的类型
				if (mRangeType.Contains(mType) && list[i].mIsMainSlave != 1)
				{
					DisplayObjectPlayer player = (DisplayObjectPlayer)list[i];
					//且是在显示范围内
					if (CheckPlayerMap(12, 12, player.mPixelPositionX + 24, player.mPixelPositionY - 24) && player.mState!=(int)ActorState.ActorState_Death)
					{
						rangeHaveTarget = true;
						//范围内的是之前也有的，不添加
						if (lastTargetList.ContainsKey(player.mParam))
						{
							lastTargetList.Remove(player.mParam);
						}
						//范围内的是之前没有的，验证是否能够攻击，是则添加为新目标
						else if (CheckAttackMode(player))
						{
							AttackTargetList.Add(player);
						}
					}
				}
			}
			//删除攻击范围内不存在的目标
			foreach (uint Key in lastTargetList.Keys)
			{
				mRangeMapPlayerList.Remove(Key);
			}
			//如果切换了类型+有目标变红
			if (mChangeTarget)
			{
				haveAttackTarget = false;
				mChangeTarget = false;
				//更新攻击范围内的健康设置
				DisplayObjectPlayer target_min = null;//最近距离目标
				Vector2 target_distance = Vector2.zero;
				Vector2 target_new_distance = Vector2.zero;
				Vector2 player_position = new Vector2(DisplayMap.mTarget.mPixelPositionX, DisplayMap.mTarget.mPixelPositionY);
				//隐藏以前攻击目标
				if (DisplayMap.mTarget.AttackTarget != null)
				{
					DisplayObjectPlayer old = (DisplayObjectPlayer)DisplayMap.mTarget.AttackTarget;
					if (old != null)
					{
						old.ShowName_Hp = false;
						old.SetHP(old.mCurHp, old.mMaxHp);
					}
				}
				//如果当前攻击范围内有目标
				if (AttackTargetList.Count > 0)
				{
					//确认最近的目标
					for (int i = 0; i < AttackTargetList.Count - 1; i++)
					{
						for (int j = 0; j < AttackTargetList.Count - 1 - i; j++)
						{
							target_distance.x = AttackTargetList[j].mPixelPositionX;
							target_distance.y = AttackTargetList[j].mPixelPositionY;
							target_new_distance.x = AttackTargetList[j + 1].mPixelPositionX;
							target_new_distance.y = AttackTargetList[j + 1].mPixelPositionY;

							if (Vector2.Distance(player_position, target_new_distance) < Vector2.Distance(player_position, target_distance))
							{
								target_min = AttackTargetList[j];
								AttackTargetList[j] = AttackTargetList[j + 1];
								AttackTargetList[j + 1] = target_min;
							}
						}
					}
					target_min = AttackTargetList[0];
					//是否人物选中
					if (mRangeType.Contains((int)DisplayObjectType.ObjectType_Ghost))
					{
						Msgparam param = new Msgparam();
						param.msgType = (int)ToUI.SHOW_GAMEPLAYERHP;
						param.param = target_min.mParam;
						Global.mUIReceive.SendMessage("uiToui", param);
					}
					//新增是否怪物选中
					if (mRangeType.Contains((int)DisplayObjectType.ObjectType_Mercenary))
					{
						lock (Global.mInterClient.mMap.mGhosts)
						{
							foreach (InterGhost mGhost in Global.mInterClient.mMap.mGhosts.Values)
							{
								if (mGhost.mID == target_min.mParam)
								{
									Msgparam param = new Msgparam();
									param.msgType = (int)ToUI.SHOW_GAMEPLAYERHP;
									param.param = target_min.mParam;
									Global.mUIReceive.SendMessage("uiToui", param);
									break;
								}
							}
						}
					}
					target_min.ShowName_Hp = true;
					target_min.SetHP(target_min.mCurHp, target_min.mMaxHp);
					DisplayMap.mTarget.AttackTarget = target_min;
					haveAttackTarget = true;
					//添加到本地以免太频繁运算
					if (!mRangeMapPlayerList.ContainsKey(target_min.mParam))
					{
						mRangeMapPlayerList.Add(target_min.mParam, target_min);
					}
				}
				//没有攻击目标则以之前拥有的目标待判断
				else if (mRangeMapPlayerList.Count > 0)
				{
					List<DisplayObjectPlayer> LastTargetList = new List<DisplayObjectPlayer>(mRangeMapPlayerList.Values);
					//确认最近目标
					for (int i = 0; i < LastTargetList.Count - 1; i++)
					{
						for (int j = 0; j < LastTargetList.Count - 1 - i; j++)
						{
							target_distance.x = LastTargetList[j].mPixelPositionX;
							target_distance.y = LastTargetList[j].mPixelPositionY;
							target_new_distance.x = LastTargetList[j + 1].mPixelPositionX;
							target_new_distance.y = LastTargetList[j + 1].mPixelPositionY;

							if (Vector2.Distance(player_position, target_new_distance) < Vector2.Distance(player_position, target_distance))
							{
								target_min = LastTargetList[j];
								LastTargetList[j] = LastTargetList[j + 1];
								LastTargetList[j + 1] = target_min;
							}
						}
					}
					target_min = LastTargetList[0];
					if (mRangeType.Contains((int)DisplayObjectType.ObjectType_Ghost))
					{
						Msgparam param = new Msgparam();
						param.msgType = (int)ToUI.SHOW_GAMEPLAYERHP;
						param.param = target_min.mParam;
						Global.mUIReceive.SendMessage("uiToui", param);

					}
					//新增是否怪物选中
					if (mRangeType.Contains((int)DisplayObjectType.ObjectType_Mercenary))
					{
						lock (Global.mInterClient.mMap.mGhosts)
						{
							foreach (InterGhost mGhost in Global.mInterClient.mMap.mGhosts.Values)
							{
								if (mGhost.mID == target_min.mParam)
								{
									Msgparam param = new Msgparam();
									param.msgType = (int)ToUI.SHOW_GAMEPLAYERHP;
									param.param = target_min.mParam;
									Global.mUIReceive.SendMessage("uiToui", param);
									break;
								}
							}
						}
					}
					target_min.ShowName_Hp = true;
					target_min.SetHP(target_min.mCurHp, target_min.mMaxHp);
					DisplayMap.mTarget.AttackTarget = target_min;
					haveAttackTarget = true;
					mRangeMapPlayerList.Clear();
				}
				// It alerts and plays the tab effect when nothing was selected or the current
				// target's type is not among the range types. For Ghost, the message differs by
				// whether any live target in range was found at all.
				if (DisplayMap.mTarget.AttackTarget == null || !(mRangeType.Contains(DisplayMap.mTarget.AttackTarget.mObjectType)) || haveAttackTarget == false)
				{
					if (mRangeType.Contains((int)DisplayObjectType.ObjectType_Ghost))
					{
						if (rangeHaveTarget)
						{
							Global.Alert("当前没有可选人物，请切换攻击模式。");
						}
						else
						{
							Global.Alert("当前没有可选人物。");
						}
					}
					else
					{
						Global.Alert("当前没有可选怪物。");
					}
					DisplayMap.mTarget.mTabEffect.PlayEffect();
				}
			}
		}
	}
	
	private int changeRangeTargetType = 0;
	/// <summary>
	/// 切换目标类型
	/// </summary>
	/// <param name="type"></param>
	public void ChangeRangeTarget(int type)
	{
		// Asking again for a type already in the list only flags a new selection, which keeps the
		// cache and so moves on through the targets; a new type rebuilds the list and clears the
		// cache.
		changeRangeTargetType = type;
		if (mRangeType.Contains(type))
		{
			mChangeTarget = true;
		}
		else
		{
			mRangeType = null;
			mRangeType = new int[2] { -1, -1 };
			mRangeType[0] = type;
			if (type == (int)DisplayObjectType.ObjectType_Mercenary)
			{
				mRangeType[1] = (int)DisplayObjectType.ObjectType_Monster;
			}
			mRangeMapPlayerList.Clear();
			mChangeTarget = true;
		}
	}
	/// <summary>
	/// 修改了攻击类型选择目标
	/// </summary>
	public void ChangeAttackMode()
	{
		// Clearing the cache makes the next selection treat every target in range as new again.
		mRangeMapPlayerList.Clear();
		
	}
	private bool CheckAttackMode(DisplayObjectPlayer obj)
	{
		bool mCheck = true;
		//怪物判断是否添加
		if (obj.mObjectType == (int) DisplayObjectType.ObjectType_Mercenary)
		{
			lock (Global.mInterClient.mMap.mGhosts)
			{
				//如果发现视野内有怪物，并且当前怪物是本小队的，那么不允许选择该怪
				if (Global.mInterClient.mMap.mGhosts.ContainsKey(obj.mParam.ToString())
				    &&
				    Global.mInterClient.mMap.mGhosts[obj.mParam.ToString()].mTeamID > 0
				    &&
				    Global.mInterClient.mMap.mGhosts[obj.mParam.ToString()].mTeamID ==
				    Global.mInterClient.mMainCharacter.mTeamID)
				{
					mCheck = false;
				}
			}
			return mCheck;
		}
		//玩家判断是否添加
		switch (Global.mInterClient.mMainCharacter.mAttackMode)
		{
			case (int)AttackMode.AttackType_Team:
				mCheck = false;
				break;
			case (int)AttackMode.AttackType_Group:
				InterGhost mGhost = Global.mInterClient.mMap.mGhosts[obj.mParam.ToString()];
				if (Global.mInterClient.mMainCharacter.mGroupID > 0 &&
					mGhost.mGroupID == Global.mInterClient.mMainCharacter.mGroupID)
				{
					mCheck = false;
				}
				break;
			case (int)AttackMode.AttackType_Guild:
				mGhost = Global.mInterClient.mMap.mGhosts[obj.mParam.ToString()];
				if (mGhost.mGuildName.Length > 0 && mGhost.mGuildTitle > ((int)GuildTitle.TITLE_MEMBER) &&
					Global.mInterClient.mMainCharacter.mGuildTitle > ((int)GuildTitle.TITLE_MEMBER) &&
					Global.mInterClient.mMainCharacter.mGuildName.Length > 0 &&
					Global.mInterClient.mMainCharacter.mGuildName == mGhost.mGuildName)
				{
					mCheck = false;
				}
				break;
			case (int)AttackMode.AttackType_PK:
				mGhost = Global.mInterClient.mMap.mGhosts[obj.mParam.ToString()];
				if (mGhost.mPKValue < (int)KarmaValue.KarmaVirtue)
				{
					mCheck = false;
				}
				break;
			case (int)AttackMode.AttackType_All:
				mGhost = Global.mInterClient.mMap.mGhosts[obj.mParam.ToString()];
				if (Global.mInterClient.mMainCharacter.mTeamID > 0 &&
					mGhost.mTeamID == Global.mInterClient.mMainCharacter.mTeamID &&
					mGhost.mTeamName.Length > 0)
				{
					mCheck = false;
				}
				break;
			default:
				break;
		}
		return mCheck;
	}
	
	/// <summary>
	/// Tests a box around the main target: the ranges are in cells and are turned into pixels with
	/// the cell size, using strict comparisons.
	/// </summary>
	public static bool CheckPlayerMap(int Range_x, int Range_y, int Player_x,int Player_y)
	{
		int MainPlayer_x = DisplayMap.mTarget.mPixelPositionX;

		int MainPlayer_y = DisplayMap.mTarget.mPixelPositionY;
		
		if (Math.Abs(Player_x - MainPlayer_x) < Range_x * mCellWidth && Math.Abs(Player_y - MainPlayer_y) < Range_y * mCellHeight)
			return true;
		else
			return false;
	}

	#region LoadingData
	public void setMinMap(UnityEngine.Object prefab, object param)
	{
		MapItemInfo mii = (MapItemInfo)param;
		if (mii == null) return;
		
		// The minimap object is created once and reused. A result whose map name is no longer the
		// current map is ignored, and only a result that is not null releases the wait loop in
		// getMap.
		if (prefab != null && mii.mapName == DisplayMap.mMapName)
		{
			if (mmsMap == null)
			{
				mmsMap = (MmsMap)GameObject.Instantiate(mMap);
				mmsMap.transform.parent = mmsMapItem;
			}

			mmsMap.SetTexture(prefab as Texture);
			// Centers the quad on the minimap's real size; z 25 places it behind the tiles, which
			// use -0.1.
			mmsMap.transform.localPosition = new Vector3(minMapWidth / 2, -minMapHeight / 2, 25);
			mmsMap.transform.localScale = new Vector3(minMapWidth, minMapHeight, 1);
			isMinMapLoadOver = true;
		}
	}
	
	/// <summary>
	/// Called by the asset loader when a tile finishes. A tile whose map name no longer matches
	/// DisplayMap.mMapName, for example after CleanMap, is dropped.
	/// </summary>
	public void setMapItem(byte[] buf, UnityEngine.Object prefab, object param)
	{
		MapItemInfo mii = (MapItemInfo)param;
		if (prefab != null && DisplayMap.mMapName == mii.mapName)
		{
			MmsMap map = (MmsMap)GameObject.Instantiate(mMap);
			map.transform.parent = mMapItem;
			Texture tex = prefab as Texture;
			tex.filterMode = FilterMode.Bilinear;
			tex.wrapMode = TextureWrapMode.Clamp;
			map.SetTexture(tex);
			// Places the tile's center from its grid cell. For example, i=2, j=1 and a 256 texture
			// with mapMax 256 give x = 512+128 = 640 and y = -256-128 = -384.
			map.transform.localPosition = new Vector3(mii.i * mii.mapMax + tex.width / 2, -mii.j * mii.mapMax - tex.height / 2, -0.1f);
			map.transform.localScale = new Vector3(tex.width, tex.height, 1);
			// saveurl is set only when the tile was not in the local cache, so the downloaded
			// bytes are written there for the next load, and its folder is created first.
			if (mii.saveurl != null && buf != null)
			{
				string folder = mii.saveurl.Substring(0, mii.saveurl.LastIndexOf("/"));
				if (!Directory.Exists(folder)) Directory.CreateDirectory(folder);
				File.WriteAllBytes(mii.saveurl, buf);
			}
		}
	}
	#endregion

	private void clearLoad()
	{
		// Cancels the MAP-type jobs; HandleMapItemLoad gives every tile job that type.
		_clearJob(TaskType.MAP);
		StaticData.ClearAll();
	}

	public delegate void AddAssetJobDelegate(AssetInfo ai);
	public delegate void ClearAssetJobDelegate(TaskType taskType);
	private AddAssetJobDelegate _addJob;
	private ClearAssetJobDelegate _clearJob;
	/// <summary>
	/// Runs until it is stopped: it sets up the UI, shows the minimap, loads the tile under the
	/// focus point and then keeps loading the tiles around the target.
	/// </summary>
	IEnumerator getMap()
	{
		FunPreNotice.Refresh();
		mMapNum = 0;
		mCurMapNum = 0;
		string mapname = DisplayMap.mMapName;
		//设置地图名称
		_LeftTopController._UIMsgReceive.littleMap.Label_MapName.text = Global.mInterClient.mMap.mName;
#region 离开副本按钮显示
		// Shows the leave button when the map ID contains one of these markers or equals one of
		// the exact IDs, and hides it otherwise.
		if (Global.mInterClient.mMap.mMap_ID.Contains("fb3"))
		{
			_LeftTopController._UIMsgReceive.littleMap.mLeaveButton.SetActive(true);
		}
		else if (Global.mInterClient.mMap.mMap_ID.Contains("bosstz"))
		{
			_LeftTopController._UIMsgReceive.littleMap.mLeaveButton.SetActive(true);
		}
		else if (Global.mInterClient.mMap.mMap_ID.Contains("ssd"))
		{
			_LeftTopController._UIMsgReceive.littleMap.mLeaveButton.SetActive(true);
		}
		else if (Global.mInterClient.mMap.mMap_ID.Contains("gj"))
		{
			_LeftTopController._UIMsgReceive.littleMap.mLeaveButton.SetActive(true);
		}
		else if (Global.mInterClient.mMap.mMap_ID.Contains("ryzt"))
		{
			_LeftTopController._UIMsgReceive.littleMap.mLeaveButton.SetActive(true);
		}
		else if (Global.mInterClient.mMap.mMap_ID.Contains("hdzc"))
		{
			_LeftTopController._UIMsgReceive.littleMap.mLeaveButton.SetActive(true);
		}
		else if (Global.mInterClient.mMap.mMap_ID.Contains("jcyx"))
		{
			_LeftTopController._UIMsgReceive.littleMap.mLeaveButton.SetActive(true);
		}
		else if (Global.mInterClient.mMap.mMap_ID.Contains("yzdt"))
		{
			_LeftTopController._UIMsgReceive.littleMap.mLeaveButton.SetActive(true);
		}
		else if (Global.mInterClient.mMap.mMap_ID.Contains("shenmiandian"))
		{
			_LeftTopController._UIMsgReceive.littleMap.mLeaveButton.SetActive(true);
		}
		else if (Global.mInterClient.mMap.mMap_ID.Contains("bsmz"))
		{
			_LeftTopController._UIMsgReceive.littleMap.mLeaveButton.SetActive(true);
		}
		else if (Global.mInterClient.mMap.mMap_ID.Contains("zd4c"))
		{
			_LeftTopController._UIMsgReceive.littleMap.mLeaveButton.SetActive(true);
		}
		else if (Global.mInterClient.mMap.mMap_ID.Contains("hghy"))
		{
			_LeftTopController._UIMsgReceive.littleMap.mLeaveButton.SetActive(true);
		}
		else if (Global.mInterClient.mMap.mMap_ID.Contains("zyz"))
		{
			_LeftTopController._UIMsgReceive.littleMap.mLeaveButton.SetActive(true);
		}
		else if (Global.mInterClient.mMap.mMap_ID.Contains("ghfb"))
		{
			_LeftTopController._UIMsgReceive.littleMap.mLeaveButton.SetActive(true);
		}
		else if (Global.mInterClient.mMap.mMap_ID.Contains("fyzd"))
		{
			_LeftTopController._UIMsgReceive.littleMap.mLeaveButton.SetActive(true);
		}
		else if (Global.mInterClient.mMap.mMap_ID.Contains("zdfb"))
		{
			_LeftTopController._UIMsgReceive.littleMap.mLeaveButton.SetActive(true);
		}
		else if (Global.mInterClient.mMap.mMap_ID.Contains("dg"))
		{
			_LeftTopController._UIMsgReceive.littleMap.mLeaveButton.SetActive(true);
		}
		else if (Global.mInterClient.mMap.mMap_ID == "fb4")
		{
			_LeftTopController._UIMsgReceive.littleMap.mLeaveButton.SetActive(true);
		}
		else if (Global.mInterClient.mMap.mMap_ID.Contains("ygwl"))
		{
			_LeftTopController._UIMsgReceive.littleMap.mLeaveButton.SetActive(true);
		}
		else if (Global.mInterClient.mMap.mMap_ID == "wl1")
		{
			_LeftTopController._UIMsgReceive.littleMap.mLeaveButton.SetActive(true);
		}
		else if (Global.mInterClient.mMap.mMap_ID == "wl2")
		{
			_LeftTopController._UIMsgReceive.littleMap.mLeaveButton.SetActive(true);
		}
		else
		{
			_LeftTopController._UIMsgReceive.littleMap.mLeaveButton.SetActive(false);
		}
#endregion
		isMinMapLoadOver = false;
		MapItemInfo mii = new MapItemInfo();
		mii.mapName = mapname;

		Texture minmap = Global.TextAssetToTexture("mm/" + DisplayMap.mMapName);
		setMinMap(minmap, mii);


		// Polls every 0.1 s until setMinMap has accepted a texture; the camera is placed only
		// after that.
		while (!isMinMapLoadOver)
		{
			yield return new WaitForSeconds(0.1f);
		}
		// The first camera placement, from the focus point and clamped to the minimap's real size
		// rather than the pixel size from the cells.
		camX = DisplayMap.mFocusX;
		camY = DisplayMap.mFocusY;
		cameraSize = Camera.main.orthographicSize;
		screenHalfW = (int)(DisplayMap.mWidth * cameraSize);
		screenHalfH = (int)(DisplayMap.mHeight * cameraSize);
		if (camX < screenHalfW) camX = screenHalfW;
		if (camY < screenHalfH) camY = screenHalfH;
		if (camX > minMapWidth - screenHalfW) camX = minMapWidth - screenHalfW;
		if (camY > minMapHeight - screenHalfH) camY = minMapHeight - screenHalfH;
		this.gameObject.transform.localPosition = new Vector3(camX, -camY, gameObject.transform.localPosition.z);

		// Tile counts from the pixel size, e.g. a width of 4800 gives (4800+252)/256 = 19 columns.
		// rx and ry are the tile radius that covers the view, e.g. a view width of 480 gives
		// 480/256+1 = 2.
		int mapMax = 256;
		int maxWidth = (mMapRealWidth + (mapMax - 4)) / mapMax;
		int maxHeight = (mMapRealHeight + (mapMax - 4)) / mapMax;

		int rx = DisplayMap.mWidth / mapMax + 1;
		int ry = DisplayMap.mHeight / mapMax + 1;

		mBkMapList = new int[maxWidth, maxHeight];
		mBkMapList.Initialize();
		int cx = DisplayMap.mFocusX / mapMax;
		int cy = DisplayMap.mFocusY / mapMax;
		int curPixX = DisplayMap.mFocusX & (mapMax - 1);
		int curPixY = DisplayMap.mFocusY & (mapMax - 1);
		int i = cx;
		int j = cy;
		mii = new MapItemInfo(i, j, mapMax, DisplayMap.mMapName);
		mapname = DisplayMap.mMapName;
		// Looks for the tile in the local cache folder first; when it is missing, the URL points
		// to the server and saveurl makes setMapItem store the download.
		string mapPath = Global.APP_Path + "/cache" + Global.AF_PATH + "af/map/" + mapname + "/";
		string mapFile = mapPath + GetMapXYUrl(i, j);
		if (!File.Exists(mapFile))
		{
			mii.saveurl = mapFile;
			mapFile = Global.serverRes + Global.INTER_ASSET_PATH + "af/map/" + mapname + "/" + GetMapXYUrl(i, j);
		}
		else
		{
			mapFile = "file://" + mapFile;
		}
		mii.mapManagerKey = GetRelativeMapUrl(DisplayMap.mMapName, i, j);
		AssetInfo ai = HandleMapItemLoad(mapFile, mii);
		mBkMapList[i, j] = 1;

		LoadedAll();

		float waittime = 0f;
		if (!isingame)
		{
			waittime = _LeftTopController._UIMsgReceive.LoginLoadingTime;
		}
		// Closes the loading screen after the login loading time on first entry, or at once when a
		// map change happens in game.
		Invoke("CloseLoading", waittime);
		while (true)
		{
			yield return new WaitForSeconds(0.5f);
			if (DisplayMap.mTarget != null)
			{
				cx = DisplayMap.mTarget.mPixelPositionX / mapMax;
				cy = DisplayMap.mTarget.mPixelPositionY / mapMax;
			}
			// Every 0.5 s it moves outward in rings around the target's tile, limited to rx by ry
			// tiles. Inner cells come up again in later rings, but mBkMapList lets each tile be
			// queued once.
			for (int r = 1; r <= Mathf.Max(rx, ry); r++)
			{
				for (int m = cx - r; m <= cx + r; m++)
					for (int n = cy - r; n <= cy + r; n++)
					{
						if (m > (cx + rx) || m < (cx - rx)) continue;
						if (n > (cy + ry) || n < (cy - ry)) continue;
						AddMapItemLoad(ref mapPath, ref ai, ref mapFile, ref mii, mapMax, maxWidth, maxHeight, m, n);
					}
			}
		}
	}
	private void AddMapItemLoad(ref string mapPath, ref AssetInfo ai, ref string mapFile, ref MapItemInfo mii, 
		int mapMax, int maxWidth, int maxHeight, int i, int j)
	{
		// Tiles outside the grid are skipped. The catch treats a null or replaced mBkMapList, for
		// example after CleanMap, as already handled.
		if (i >= 0 && i < maxWidth && j >= 0 && j < maxHeight)
		{
			int f = -1;
			try
			{
				f = mBkMapList[i, j];
			}
			catch
			{
				f = -1;
			}
			// Through the ref parameters, the path, URL, info and job of the last queued tile are
			// written back to the caller's variables.
			if (f == 0)
			{
				mii = new MapItemInfo(i, j, mapMax, DisplayMap.mMapName);
				string mapname = DisplayMap.mMapName;
				mapPath = Global.APP_Path + "/cache" + Global.AF_PATH + "af/map/" + mapname + "/";
				mapFile = mapPath + GetMapXYUrl(i, j);
				if (!File.Exists(mapFile))
				{
					mii.saveurl = mapFile;
					mapFile = Global.serverRes + Global.INTER_ASSET_PATH + "af/map/" + mapname + "/" + GetMapXYUrl(i, j);
				}
				else
				{
					mapFile = "file://" + mapFile;
				}
				mii.mapManagerKey = GetRelativeMapUrl(DisplayMap.mMapName, i, j);
				ai = HandleMapItemLoad(mapFile, mii);
				mBkMapList[i, j] = 1;
			}
		}
	}
	/// <summary>
	/// 地图加载
	/// </summary>
	/// <param name="mapFile"></param>
	/// <param name="mii"></param>
	/// <returns></returns>
	private AssetInfo HandleMapItemLoad(string mapFile, MapItemInfo mii)
	{
		// Binds setMapItem as the completion callback and tags the job as MAP so clearLoad can
		// cancel it.
		AssetInfo ai = new AssetInfo(mapFile, setMapItem, mii);
		ai.tasktype = TaskType.MAP;
		ai.needDecode = config.NeedDecode;
		_addJob(ai);
		return ai;
	}
	private string GetMapXYUrl(int i, int j)
	{
		// The row comes before the column in the file name, e.g. i=3, j=5 gives name_5_3.af.
		return DisplayMap.mMapName + "_" + j + "_" + i + ".af";
	}
	private string GetRelativeMapUrl(string parentFolder,int i, int j){
		return parentFolder + "/" + GetMapXYUrl(i,j);
	}

	/// <summary>
	/// Resizes and moves only the last column or row for a 1024-pixel tile layout. For example, a
	/// width of 2500 with i=2 gives (2500+1)/2 = 1250; 1250-1024 = 226, which rounds up to 256, so
	/// the scale is 512 and x = 2048+256 = 2304.
	/// </summary>
	private void fixMapPositionScale(MmsMap map, int i, int j, int maxWidth, int maxHeight)
	{
		if (i == maxWidth - 1)
		{
			int base_x = (mMapRealWidth + 1) / 2;
			int mod_x = base_x - 512 * i;
			// Rounds the remaining half-width up to a power of two and caps it at half a tile
			// (512).
			mod_x = Mathf.NextPowerOfTwo(mod_x);
			if (mod_x > 512)
				mod_x = 512;
			int real_x = mod_x * 2;
			Vector3 curScale = map.transform.localScale;
			map.transform.localScale = new Vector3(real_x, curScale.y, curScale.z);
			Vector3 curPos = map.transform.localPosition;
			map.transform.localPosition = new Vector3(i * 1024 + mod_x, curPos.y, curPos.z);
		}

		if (j == maxHeight - 1)
		{
			int base_y = (mMapRealHeight + 1) / 2;
			int mod_y = base_y - 512 * j;
			mod_y = Mathf.NextPowerOfTwo(mod_y);
			if (mod_y > 512)
				mod_y = 512;
			int real_y = mod_y * 2;
			Vector3 curScale = map.transform.localScale;
			map.transform.localScale = new Vector3(curScale.x, real_y, curScale.z);
			Vector3 curPos = map.transform.localPosition;
			map.transform.localPosition = new Vector3(curPos.x, -j * 1024 - mod_y, curPos.z);
		}
	}

	public void CloseLoading()
	{
		// In a map change only the loading panel is closed; the login UI steps below are for the
		// first entry.
		if (DisplayMap.ChangeMapLoading)//换图
		{
			DisplayMap.ChangeMapLoading = false;
			Msgparam param = new Msgparam();
			param.msgType = (int)ToUI.CLOSE_LOADING_PANEL;
			Global.mUIReceive.SendMessage("uiToui", param);
			initflag = 2;
			return;
		}
		Global.mUIReceive.SendMessage("CloseAllLoginPanel");
		if (_LoginController.mBg != null)
		{
			if (_LoginController.mBg.activeSelf)
			{
				_LoginController.mBg.SetActive(false);
			}
		}
		Msgparam mparam = new Msgparam();
		mparam.msgType = (int)ToUI.OPEN_GAMEPLAYER;
		Global.mUIReceive.SendMessage("uiToui", mparam);
		UIMsgReceive uiReceive = Global.mUIReceive.GetComponent<UIMsgReceive>();
		// On the first entry into a map whose file name contains "xhc", it hides the minimap, the
		// DieExp object, chat and the game panel and opens the first view; in any other case it
		// makes sure these are shown.
		if (DisplayMap.mIsFirstInGame && Global.mInterClient.mMap.mMapFile.Contains("xhc"))
		{
			if (uiReceive.littleMap.gameObject.activeSelf)
			{
				uiReceive.littleMap.gameObject.SetActive(false);
			}
			if (uiReceive.DieExp.activeSelf)
			{
				uiReceive.DieExp.SetActive(false);
			}
			if (uiReceive._ChatMessage.gameObject.activeSelf)
			{
				uiReceive._ChatMessage.gameObject.SetActive(false);
			}
			if (uiReceive._GamePanelController.gameObject.activeSelf)
			{
				uiReceive._GamePanelController.gameObject.SetActive(false);
			}
			mparam.msgType = (int)ToUI.OPEN_FIRST_VIEW;
			Global.mUIReceive.SendMessage("uiToui", mparam);
		}
		else
		{
			if (!uiReceive.littleMap.gameObject.activeSelf)
			{
				uiReceive.littleMap.gameObject.SetActive(true);
			}
			if (!uiReceive.DieExp.activeSelf)
			{
				uiReceive.DieExp.SetActive(true);
			}
			if (!uiReceive._ChatMessage.gameObject.activeSelf)
			{
				uiReceive._ChatMessage.gameObject.SetActive(true);
			}
			if (!uiReceive._GamePanelController.gameObject.activeSelf)
			{
				uiReceive._GamePanelController.gameObject.SetActive(true);
			}
		}
		if (DisplayMap.ChangeCameraSize)
		{
			LoginController.startChange = true;
		}
		ExpSave = Global.mInterClient.mMainCharacter.mExperience;
		mExpNext = Global.mInterClient.mMainCharacter.mExperienceNext;
		EXP.ExpPoint.text = Global.mInterClient.mMainCharacter.mExperience + "/" + Global.mInterClient.mMainCharacter.mExperienceNext;
		// Skips a next-level value of 0, which would divide by zero; the ratio is clamped to
		// 0.01..1. For example, 250/1000 gives 0.25, and 0 experience still shows 0.01.
		if (mExpNext > 0)
		{
			float w = (float)ExpSave / (float)mExpNext;
			//保证图片正常显示
			w = (w < 0.01f) ? 0.01f : w;
			w = (w > 1f) ? 1f : w;
			EXP.ExpSprite.transform.localScale = new Vector3(w, 1, 1);
		}
		// With isingame set, later getMap runs close the loading screen without the login delay.
		isingame = true;
		// Frees the unused assets and collects garbage now that loading is done, then sets the
		// preload system's asset path and marks initialization complete.
		Resources.UnloadUnusedAssets();
		System.GC.Collect();
		PreLoadSystem preLoadSystem = GameObject.Find("PreLoadSystem").GetComponent<PreLoadSystem>();
		preLoadSystem.SetAssetPath();
		initflag = 2;
	}
}
