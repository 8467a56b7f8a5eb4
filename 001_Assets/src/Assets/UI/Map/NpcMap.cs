/*
 * Drives a map panel with two modes: the current map (state 0) and the world map (state 1). Awake
 * fetches a boss-parameter version, uses the copy cached in PlayerPrefs when it is current and
 * downloads a new one otherwise, then parses it into the static mBossParam list. SetBossParam then
 * marks the data loaded and opens the current map. Each LoadNpcMap call clears the previous map
 * instance and list entries, creates a fresh map prefab and asks DisplayObjectNpcMap to draw it.
 * For the player's own map, GetNpcName fills the left list with NPC and map-connection entries.
 * Clicking an entry reaches GotoFindTarget, which matches its name and walks the character there.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class NpcMap:MonoBehaviour
{
	public NpcNameData mNpcName;
	public NpcMapData mNpcMapPref;
	public DisplayObjectNpcMap mDisplayNpcMap;
	
	public GameObject mNpcNameList;
	public GameObject mMapList;
	public GameObject mSelect;
	
	private XmlDataParse _xmlDataParse;
	public UISprite mCurMapBtnSp;
	public UISprite mWorldMapBtnSp;
	public bool mChangeMap = true;
	
	private NpcMapData mNpcMap;

	public Transform mItemPanelTran;
	public GameObject mWorldBoxColGo;
	
	public Transform mLineTran;
	public GameObject mCentreLine;
	
	/// <summary>
	/// Static, so the parsed boss markers are shared by every NpcMap and read through the class;
	/// SetBossParam only appends to it.
	/// </summary>
	public static List<BossParam> mBossParam = new List<BossParam>();
	
	/// <summary>
	/// Holds back current-map loads in LoadNpcMap; SetBossParam sets it whether or not any boss
	/// data arrived.
	/// </summary>
	private bool ParamLoaded = false;
	
	void Awake()
	{
		// The request ends in SetBossParam, which opens the current map, so the panel's first map
		// display waits for this download or its failure.
		StartCoroutine("GetBossParamVer");
	}
	
	void Start()
	{
		mSelect.SetActive(false);
		// GotoFindTarget uses this to hide the fly button.
		_xmlDataParse = GameObject.Find("Game").GetComponent<XmlDataParse>();
	}
	
	/// <summary>
	/// state 0 shows the map file named by mapfile_name and state 1 the world map. Everything built
	/// by an earlier call is removed first, so only one map prefab instance lives under mMapList.
	/// </summary>
	public void LoadNpcMap(int state,string mapfile_name = "")
	{
		if(mNpcMap != null)
		{
			// DestroyTheEnd runs while the old map's components still exist, before Destroy
			// removes the object.
			DisplayObjectNpcMap mDoNpcMap = mNpcMap.GetComponent<DisplayObjectNpcMap>();
			if(mDoNpcMap != null)
			{
				mDoNpcMap.DestroyTheEnd();
			}
			Destroy(mNpcMap.gameObject);
			mNpcMap = null;
		}
		
		foreach (Transform child in mNpcNameList.transform) 
		{
			// mSelect is reused as the selection highlight, so only the generated entries are
			// removed.
			if(child.gameObject != mSelect)
			{
				Destroy(child.gameObject);
			}
		}
		
		foreach (Transform child in mItemPanelTran) 
		{
			Destroy(child.gameObject);
		}
		
		Resources.UnloadUnusedAssets();
		mNpcMap = Instantiate(mNpcMapPref) as NpcMapData;
		mNpcMap.transform.parent = mMapList.transform;
		
		// Same list position that ReSetLeftPanel restores.
		mNpcNameList.transform.localPosition = new Vector3(398,185,-2);
		UIPanel mPanel = mNpcNameList.GetComponent<UIPanel>();
		
		mPanel.clipRange = new Vector4(25,-241,300,536);
		mSelect.transform.localPosition = new Vector3(0,0,-6);
		
		mDisplayNpcMap = mNpcMap.GetComponent<DisplayObjectNpcMap>();
		
		if(state == 1)
		{
			mWorldBoxColGo.SetActive(true);
		}
		else
		{
			mWorldBoxColGo.SetActive(false);
		}
		
		// Until boss data is loaded, a current-map load stops here with an empty prefab.
		// SetBossParam later calls ClickCurMap, which repeats the load with ParamLoaded true.
		// World-map loads are never held back.
		if(state == 0 && !ParamLoaded)return;
		
		if(mDisplayNpcMap != null)
		{
			mDisplayNpcMap.ShowMap(state, mapfile_name);
		}
		
		// GetNpcName reads the live map's NPC and connection lists, so the list is built only when
		// the shown file is the player's current map. Another file opened through LoadMapFile is
		// drawn without a list.
		if(state == 0 && mapfile_name == Global.mInterClient.mMap.mMapFile)
		{
			GetNpcName();
		}
	}
	
	/// <summary>
	/// Compares the server version with the one saved in PlayerPrefs. Stored 4 and server 4 uses
	/// the cached payload; stored 3 and server 4 downloads it again. A failed or empty reply still
	/// calls SetBossParam, so the map opens without boss data.
	/// </summary>
	IEnumerator GetBossParamVer()
	{
		string ver_url = "http://" + Global.GetBestIP() + "/asset/3kcq/data/xml/bossparam/version.txt";
        WWW getData = new WWW(ver_url);
        yield return getData;
        if (getData.error != null || string.IsNullOrEmpty(getData.text))
        {
            Debug.Log(getData.error + "\n" + ver_url);
            SetBossParam(string.Empty);
        }
        else
        {
            if (!string.IsNullOrEmpty(getData.text))
            {
                int netver = 1;
                // TryParse overwrites netver with 0 when the text is not a number, so any stored
                // version then counts as current.
                int.TryParse(getData.text, out netver);
				
				if(PlayerPrefs.HasKey("BossParamVer")) 
				{
					int mver = PlayerPrefs.GetInt("BossParamVer");
				    if(mver >= netver && PlayerPrefs.HasKey("BossParam")) 
					{
				        string temp = PlayerPrefs.GetString("BossParam");
						SetBossParam(temp);
				    }
				    else 
				    {
				        StartCoroutine(GetBossParam(netver));
				    }
				}
				else 
				{
				    StartCoroutine(GetBossParam(netver));
				}
				
            }
        }
	}
	
	/// <summary>
	/// savever is the server version from GetBossParamVer. It is saved only after a successful
	/// download, so a failed fetch leaves the old cache untouched.
	/// </summary>
	IEnumerator GetBossParam(int savever)
	{
		string url = "http://" + Global.GetBestIP() + "/asset/3kcq/data/xml/bossparam/param.txt";	
		WWW getData = new WWW(url);
        yield return getData;
        if (getData.error != null || string.IsNullOrEmpty(getData.text))
        {
            Debug.Log(getData.error + "\n" + url);
            SetBossParam(string.Empty);
        }
        else
        {
            if (!string.IsNullOrEmpty(getData.text))
            {
                
				// Every space, tab and line break is removed, including any inside boss names,
				// before the payload is cached and parsed.
				string temp = getData.text.Replace(" ", string.Empty).
				Replace("\n", string.Empty).
				Replace("\r", string.Empty).
				Replace("\t", string.Empty);

			    PlayerPrefs.SetInt("BossParamVer", savever);
				PlayerPrefs.SetString("BossParam", temp);
				
				SetBossParam(temp);
			}
		}
	}
	
	/// <summary>
	/// Records are separated by ';' and fields by '_': map_id_x_y_name with an optional fifth
	/// colour field. For example "m1_120_85_Boss;" adds map_id "m1", position (120,85), name "Boss"
	/// and the default colour. A payload with no ';' at all is not parsed.
	/// </summary>
	private void SetBossParam(string msg)
	{
		if(!string.IsNullOrEmpty(msg))
		{
			if(msg.Contains(";"))
			{
				for(int i=0; i<msg.Split(';').Length; i++)
				{
					string temp = msg.Split(';')[i];
					if(!string.IsNullOrEmpty(temp))
					{
						if(temp.Contains("_"))
						{
							// Records with fewer than four fields are skipped without notice.
							if(temp.Split('_').Length > 3)
							{
								BossParam t_bossparam = new BossParam();
								t_bossparam.map_id = temp.Split('_')[0];
								// A coordinate that is not a number becomes 0.
								int.TryParse(temp.Split('_')[1], out t_bossparam.pos_x);
								int.TryParse(temp.Split('_')[2], out t_bossparam.pos_y);
								t_bossparam.boss_name = temp.Split('_')[3];
								
								if(temp.Split('_').Length > 4)
								{
									t_bossparam.name_color = temp.Split('_')[4];
								}
								
								mBossParam.Add(t_bossparam);
								
							}
						}
					}
				}
			}
		}
		
		// Runs even for empty or failed input, so the gate in LoadNpcMap is always lifted and the
		// current map opens.
		ParamLoaded = true;
		
		ClickCurMap();
		
	}
	
	/// <summary>
	/// Adds one list entry per mini-map NPC, then one per map connection. Each entry's
	/// UIButtonMessage targets this object, so its clicks arrive here as messages. The lists are
	/// locked on the same objects that GotoFindTarget locks.
	/// </summary>
	public void GetNpcName()
	{
		int i = 0;
			
		lock(Global.mInterClient.mMap.mMiniNpc)
		{
			foreach(InterMsg.InterMapMiniNpc item in Global.mInterClient.mMap.mMiniNpc)
			{
				NpcNameData t_pointlab = Instantiate(mNpcName) as NpcNameData;
				t_pointlab.transform.parent = mNpcNameList.transform;
				UIButtonMessage btnMsgControl = t_pointlab.gameObject.GetComponent<UIButtonMessage>();
				btnMsgControl.target = gameObject;
				t_pointlab.SetName(item.mNpcName);
				// i carries on across both loops, so connections stack below the NPCs at 65 units
				// apiece; the third entry overall sits at y = -130.
				t_pointlab.transform.localPosition = new Vector3(0,-65*i,-5);
				t_pointlab.transform.localScale = Vector3.one;
				
				
				i++;
			}
		}
		
		lock(Global.mInterClient.mMap.mConn)
		{
			foreach(InterMsg.InterMapConn item in Global.mInterClient.mMap.mConn)
			{
				NpcNameData t_pointlab = Instantiate(mNpcName) as NpcNameData;
				t_pointlab.transform.parent = mNpcNameList.transform;
				UIButtonMessage btnMsgControl = t_pointlab.gameObject.GetComponent<UIButtonMessage>();
				btnMsgControl.target = gameObject;
				
				
				// The connection's name is rewritten in the shared list itself. GotoFindTarget
				// matches clicked labels against this rewritten name.
				item.mDesMapName = DisplayObjectConn.GetMapconnSpecial(item.mDesMapName, item.mFromX);
				
				t_pointlab.SetName(item.mDesMapName);
				t_pointlab.transform.localPosition = new Vector3(0,-65*i,-5);
				t_pointlab.transform.localScale = Vector3.one;
				
				i++;
			}
			
			UIScrollView mScrollView = mNpcNameList.GetComponent<UIScrollView>();
			
			lock(Global.mInterClient.mMap.mMiniNpc)
			{
				// Scrolling is enabled only past seven entries. For example, 4 NPCs plus 3
				// connections leaves it off, and 8 in total turns it on.
				if(Global.mInterClient.mMap.mMiniNpc.Count + Global.mInterClient.mMap.mConn.Count <= 7)
				{
				    mScrollView.enabled = false;
				}
				else
				{
				    mScrollView.enabled = true;
				}
			}
		}
	}
	
	public void CloseNpcMapUI()
	{
	}
	
	/// <summary>
	/// sender is the clicked list entry. The highlight moves to it and auto-fight is cleared. Its
	/// name is searched for first among NPCs, then among connections, and the first match wins.
	/// </summary>
	public void GotoFindTarget(GameObject sender)
	{
		if(sender != null)
		{
			mSelect.SetActive(true);
			mSelect.transform.localPosition = sender.transform.localPosition;
			
			//remove autofight
			DisplayMap.mAutoFightState = 0;
            DisplayMap.mStartAutoFight = false;
			
			if(_xmlDataParse.mFlyButton.activeSelf)
			{
				_xmlDataParse.HideFlyButton();
			}
			
			NpcNameData mname = sender.GetComponent<NpcNameData>();
			
			lock(Global.mInterClient.mMap.mMiniNpc)
			{
				foreach(InterMsg.InterMapMiniNpc item in Global.mInterClient.mMap.mMiniNpc)
				{
					
					if(item.mNpcName == mname.mNpcName)
					{
						// The NPC's coordinates go through FindNpcPointHandle, and the result is
						// both recorded as the last find target and walked to.
						Vector2 findposition = DisplayMap.FindNpcPointHandle(item.mX, item.mY);
						
						if(mDisplayNpcMap != null)
						{
							mDisplayNpcMap.ClickNPCItem(mname.mNpcName,findposition);
						}
						
						DisplayMap.mAutoFightState = 0;
		                DisplayMap.mStartAutoFight = false;
						
						DisplayMap.mLastFindMap = Global.mInterClient.mMap.mMap_ID;
						DisplayMap.mLastFindTargetName = item.mNpcName;
						DisplayMap.mLastFindMapX = (int)findposition.x;
						DisplayMap.mLastFindMapY = (int)findposition.y;
			            DisplayMap.mIsCrossAuto = true;

						// An unreachable point is swapped for NearDistanceAttackPointHandle's
						// result only for Goto; the mLastFindMap values above keep the original
						// point.
						if(!DisplayMap.mTarget.CanGoto((int)findposition.x, (int)findposition.y))
						{
							findposition = DisplayMap.mTarget.NearDistanceAttackPointHandle((int)findposition.x, (int)findposition.y);
						}
						
						DisplayMap.mTarget.Goto((int)findposition.x, (int)findposition.y);
						return;
					}
				}
			}
			
			lock(Global.mInterClient.mMap.mConn)
			{
			
				foreach(InterMsg.InterMapConn item in Global.mInterClient.mMap.mConn)
				{
					
					// Matches the name rewritten by GetNpcName, since that is the text the entry
					// shows.
					if(item.mDesMapName == mname.mNpcName)
					{
						Vector2 findposition = new Vector2(item.mFromX,item.mFromY);
						
						if(mDisplayNpcMap != null)
						{
							
							mDisplayNpcMap.ClickNPCItem(mname.mNpcName,new Vector2(item.mFromX,item.mFromY));
						}
						
						// Clamps the goal to the edge of the 9x9 box around the connection that
						// faces the player. With the connection at (50,30) and the player at
						// (70,30), the goal becomes (54,30).
						if(DisplayMap.mTarget != null)
						{
							if(DisplayMap.mTarget.mLogicPositionX > findposition.x + 4)
							{
								findposition.x = findposition.x + 4;
							}
							else if(DisplayMap.mTarget.mLogicPositionX < findposition.x - 4)
							{
								findposition.x = findposition.x - 4;
							}
							
							if(DisplayMap.mTarget.mLogicPositionY > findposition.y + 4)
							{
								findposition.y = findposition.y + 4;
							}
							else if(DisplayMap.mTarget.mLogicPositionY < findposition.y - 4)
							{
								findposition.y = findposition.y - 4;
							}
						}
						
						
						// Measured against the real connection point. When the player is already
						// within 4 cells on both axes, no move is issued.
						if(Mathf.Abs(DisplayMap.mTarget.mLogicPositionX - item.mFromX) > 4 
							|| Mathf.Abs(DisplayMap.mTarget.mLogicPositionY - item.mFromY) > 4)
						{
							
							DisplayMap.mAutoFightState = 0;
			                DisplayMap.mStartAutoFight = false;
							
							DisplayMap.mLastFindMap = Global.mInterClient.mMap.mMap_ID;
							DisplayMap.mLastFindTargetName = item.mDesMapName;
							DisplayMap.mLastFindMapX = (int)findposition.x;
							DisplayMap.mLastFindMapY = (int)findposition.y;
				            DisplayMap.mIsCrossAuto = true;
						
							if(!DisplayMap.mTarget.CanGoto((int)findposition.x, (int)findposition.y))
							{
								findposition = DisplayMap.mTarget.NearDistanceAttackPointHandle((int)findposition.x, (int)findposition.y);
							}
							
							
							DisplayMap.mTarget.Goto((int)findposition.x, (int)findposition.y);
						}
						
						return;
					}
				}
			}
		}
		
	}
	
	void PlaySound()
	{
		Global.OpenCloseSound();
	}
	
	/// <summary>
	/// The clicked button's GameObject name is used as the map file to show.
	/// </summary>
	void LoadMapFile(GameObject sender)
	{
		if(sender != null)
		{
			mCentreLine.SetActive(true);
			LoadNpcMap(0,sender.name);
		}
	}
	
	/// <summary>
	/// Switches the tab sprites to the current-map state, resets the list scroll and loads the
	/// player's own map file.
	/// </summary>
	void ClickCurMap()
	{
		mCentreLine.SetActive(true);
		mWorldBoxColGo.SetActive(false);
		mCurMapBtnSp.spriteName = "biapqian_a";
		mCurMapBtnSp.MakePixelPerfect();
		mWorldMapBtnSp.spriteName = "biapqian_b";
		mWorldMapBtnSp.MakePixelPerfect();
		
	    ReSetLeftPanel();
		
	    LoadNpcMap(0,Global.mInterClient.mMap.mMapFile);
	}
	
	/// <summary>
	/// Removes route lines and the "PointLab" and "endPoint" markers under mMapList before loading
	/// the world map. LoadNpcMap itself only replaces the map prefab instance.
	/// </summary>
	void ClickWorldMap()
	{
		mSelect.SetActive(false);
		mCentreLine.SetActive(false);
		mWorldBoxColGo.SetActive(true);
		mCurMapBtnSp.spriteName = "biapqian_b";
		mCurMapBtnSp.MakePixelPerfect();
		mWorldMapBtnSp.spriteName = "biapqian_a";
		mWorldMapBtnSp.MakePixelPerfect();
		
		foreach(Transform child in mLineTran)
		{
			Destroy(child.gameObject);
		}
		foreach(Transform child in mMapList.transform)
		{
			if(child.name == "PointLab" || child.name== "endPoint")
			{
				Destroy(child.gameObject);
			}
		}
		
		LoadNpcMap(1);
	}
	
	/// <summary>
	/// Scrolls the list back to its start. The panel position and clip are reset only when both the
	/// scroll view and the panel exist.
	/// </summary>
	void ReSetLeftPanel()
	{
		UIPanel mPanel = mNpcNameList.GetComponent<UIPanel>();
		UIScrollView mScrollView = mNpcNameList.GetComponent<UIScrollView>();
		//reset panel position
		if(mScrollView !=null)
		{
			mScrollView.verticalScrollBar.value = 0;
			
			if(mPanel != null)
			{
				mNpcNameList.transform.localPosition = new Vector3(398,185,-2);
				mPanel.clipOffset = Vector2.zero;
				mPanel.baseClipRegion = new Vector4(25,-225.16f,300,536);
			}
		}
	}
	
}

/// <summary>
/// One boss marker parsed by SetBossParam. name_color keeps its default when a record has no fifth
/// field.
/// </summary>
public class BossParam
{
	public int pos_x;
	public int pos_y;
	public string map_id = string.Empty;
	public string boss_name = string.Empty;
	public string name_color = "ff0000";
}
