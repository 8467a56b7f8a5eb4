/// <summary>
/// Drives a mount panel: it turns server messages into per-mount stat records, builds a scrolling
/// list of mount items, and compares the character's own mount with whichever item is selected. It
/// also animates a preview sprite frame by frame, plays upgrade and crit effects, and toggles a
/// riding setting. Init must run first, because it sets the loader and the default sprite
/// collection that drawMount needs, fills mMountData, builds mMountList and schedules the first
/// selection. Later calls from outside (MountExpChange, MountLevelUp, AttribluteUp,
/// MountSetectButton, Crit) update the same dictionaries and then redraw labels through the Select*
/// helpers. Handlers that change the shown mount only set mLoadMount and mReLoadMount; the next
/// Update performs the actual reload inside drawMount. Upgrade requests are sent through
/// Global.mInterClient.IconTalk, and the one-key mode repeats them through a timed fill in Update.
/// </summary>
public class Mount : UnityEngine.MonoBehaviour
{
	public UnityEngine.GameObject Res_MountItem;
	public MountItem mNowMount;
	public UIGrid mMountTransform;
	public UIScrollView mMountItemDraggable;
	public UnityEngine.GameObject mMountItemSlider;
	public UISprite mSelectMountItem;
	public UISprite mSelectMountTitle;
	/// <summary>
	/// Resource id of the item currently selected. It starts at 0, so a MountItem_Click(0) made
	/// before any other selection returns early and changes nothing.
	/// </summary>
	private int mMountID;
	public tk2dSprite TargetMount;
	public UISprite mDataTitle;
	public UISprite mMountLaunchedButtonBG;
	public UISprite mMountLaunchedButtonBG2;
	/// <summary>
	/// Set by ChangeMountStatus when a fade starts and cleared three seconds later by
	/// LaunchedMountCD; while it is true, further toggles are refused.
	/// </summary>
	private bool mMountLaunchedCD;
	public UIPanel mUnLevelUp;
	public UILabel mUnLevelUpLabel;
	public UILabel mUnLevelYuanBaoUpLabel;
	public UILabel mUnLevelUpNumLabel;
	public UISprite mYuanBaoUpLevelButton;
	/// <summary>
	/// Filled from the "normal"/"vcoin" button message and shown in mUnLevelYuanBaoUpLabel.
	/// </summary>
	private int mNeedYuanBao;
	public UIPanel mLevelUp;
	public UILabel mLevelUpLabel;
	public UISlider mLevelBar;
	public UILabel mLevelBarLabel;
	public UILabel mNowLife;
	public UILabel mNowDC;
	public UILabel mNowMDC;
	public UILabel mNowAC;
	public UILabel mNowMC;
	public UILabel mNowPower;
	public MountLevelUp mNowUpLife;
	public MountLevelUp mNowUpDC;
	public MountLevelUp mNowUpMDC;
	public MountLevelUp mNowUpAC;
	public MountLevelUp mNowUpMC;
	public UILabel mNewLife;
	public UILabel mNewDC;
	public UILabel mNewMDC;
	public UILabel mNewAC;
	public UILabel mNewMC;
	public UILabel mNewPower;
	public UnityEngine.GameObject mUpLife;
	public UnityEngine.GameObject mUpDC;
	public UnityEngine.GameObject mUpMDC;
	public UnityEngine.GameObject mUpAC;
	public UnityEngine.GameObject mUpMC;
	public UnityEngine.GameObject mButtonPanel;
	public UnityEngine.GameObject mSelectPanel;
	public UILabel mSelectExpLabel;
	public UISprite mMountPhase;
	/// <summary>
	/// Keyed by resource id (mResource_id), not by type id. MountTypeHander and
	/// RefreshMainMountData both write here and replace an existing record with the same id, so the
	/// main mount's entry always holds whatever was written last.
	/// </summary>
	private System.Collections.Generic.Dictionary<int, MountData> mMountData = new System.Collections.Generic.Dictionary<int, MountData>();
	/// <summary>
	/// Maps resource id to list item object. After SelectNowMountData runs, the main mount's key
	/// points at mNowMount instead of the object CreateMountItem made for it.
	/// </summary>
	private System.Collections.Generic.Dictionary<int, UnityEngine.GameObject> mMountList = new System.Collections.Generic.Dictionary<int, UnityEngine.GameObject>();
	/// <summary>
	/// Target fill fraction (exp / expMax) that LevelBarMovie animates mLevelBar toward.
	/// </summary>
	private float mCurSliderValue;
	/// <summary>
	/// Highest resource id seen in a type list, never lower than its starting value 6;
	/// SelectMountData compares against it in the grade-3 branch.
	/// </summary>
	private int mLastMountID = 6;
	/// <summary>
	/// Star sprites lit in list order by SelectStarLevel.
	/// </summary>
	public System.Collections.Generic.List<UISprite> mMountStarLevel = new System.Collections.Generic.List<UISprite>();
	/// <summary>
	/// Seconds per preview frame in drawMount, so the preview advances about 8.3 frames per second.
	/// </summary>
	private float mGap = 0.12f;
	public UnityEngine.Transform mTargetMountLoading;
	private float mLoadingTime;
	private bool mMountLoading;
	public UnityEngine.GameObject mCritPanel;
	public UILabel mCritNum;
	private tk2dSpriteCollectionData tk2dSpriteDefault;
	public GarteRel.NetLoaderAnimation mLoader;
	private GarteRel.DisplayAnim mMountAnim;
	/// <summary>
	/// Preview frame index; drawMount cycles it 1, 2, 3, 0, 1, … and a reload does not reset it.
	/// </summary>
	private int mMountFrame = 1;
	/// <summary>
	/// Enables drawMount; set by the type handler and by each selection.
	/// </summary>
	private bool mLoadMount;
	/// <summary>
	/// One-shot request for drawMount to load the animation for mMountID; cleared as soon as the
	/// load starts.
	/// </summary>
	private bool mReLoadMount;
	/// <summary>
	/// Total time drawMount has run; mTick is the time the next frame is due.
	/// </summary>
	private float mSp_time;
	private float mTick;
	/// <summary>
	/// Cycles 1 to 4 in FixedUpdate to animate the highlight sprite.
	/// </summary>
	private int ShinePicState = 1;
	private float mTime;
	public float time = 0.7f;
	public UISlider mUISlider;
	public bool isOneKeyUp;
	private bool isUpping;
	public bool isOneKeyUping;
	/// <summary>
	/// Current value of the one-key fill, which drives both mUISlider and the button alpha;
	/// timeElapsed is its clock.
	/// </summary>
	private float currentValue;
	private float timeElapsed;
	public Mount()
	{
	}
	private void FixedUpdate()
	{
		// Every 0.2 of accumulated time the state moves 1→2→3→4→1, so the sprite name runs "0001"
		// to "0004"; with state 3, "000" + 3 gives "0003".
		mTime += UnityEngine.Time.deltaTime / UnityEngine.Time.timeScale;
		if (mTime >= 0.2f)
		{
			mTime = 0f;
			ShinePicState++;
			if (ShinePicState > 4)
			{
				ShinePicState = 1;
			}
			if (mSelectMountItem != null)
			{
				mSelectMountItem.spriteName = "000" + ShinePicState;
			}
		}
	}
	private void Update()
	{
		// drawMount runs before the spinner code so that, once a frame arrives, mMountLoading is
		// already false and the spinner hides in the same Update.
		drawMount();
		if (mMountLoading)
		{
			// The spinner turns by −8 degrees at most once per frame, and only when at least 0.01
			// of time has built up since the last turn.
			mLoadingTime += UnityEngine.Time.deltaTime / UnityEngine.Time.timeScale;
			if (mLoadingTime >= 0.01f)
			{
				if (!mTargetMountLoading.gameObject.activeSelf)
				{
					mTargetMountLoading.gameObject.SetActive(true);
				}
				mLoadingTime = 0f;
				mTargetMountLoading.Rotate(new UnityEngine.Vector3(0f, 0f, -8f));
			}
		}
		else if (mTargetMountLoading.gameObject.activeSelf)
		{
			mTargetMountLoading.gameObject.SetActive(false);
		}
		// One-key fill. It reaches 1 after `time` seconds; with time 0.7, after 0.35 s
		// currentValue is 0.5. At 1 it restores the button, sends one "normalc" request and stops.
		// MountExpChange restarts the fill while isOneKeyUp is set.
		if (isUpping)
		{
			timeElapsed += UnityEngine.Time.deltaTime / UnityEngine.Time.timeScale;
			currentValue = UnityEngine.Mathf.Lerp(0f, 1f, timeElapsed / time);
			mUISlider.sliderValue = currentValue;
			mYuanBaoUpLevelButton.alpha = currentValue;
			if (currentValue >= 1f)
			{
				mUISlider.sliderValue = 1f;
				mYuanBaoUpLevelButton.alpha = 1f;
				mYuanBaoUpLevelButton.spriteName = "ybshengji";
				mYuanBaoUpLevelButton.MakePixelPerfect();
				Global.mInterClient.IconTalk("MountSystem", string.Empty, "normalc");
				isUpping = false;
			}
		}
	}
	private void drawMount()
	{
		// Both the flag and the default collection from Init are needed; before Init this returns
		// every frame.
		if (!mLoadMount || tk2dSpriteDefault == null)
		{
			return;
		}
		mSp_time += UnityEngine.Time.deltaTime;
		// Catch-up loop that runs one step per mGap of elapsed time. If mSp_time is 0.3 and mTick
		// is 0, steps run at 0, 0.12 and 0.24, and mTick ends at 0.36. A long frame therefore
		// advances several preview frames at once.
		while (mTick < mSp_time)
		{
			// The reload shows the "default" sprite from the placeholder collection, starts the
			// spinner, and requests the animation at "mount/mount/<id>". It then picks a scale by
			// resource id, and ids not listed use 100.
			if (mReLoadMount)
			{
				TargetMount.SetSprite(tk2dSpriteDefault, "default");
				mMountLoading = true;
				mMountAnim = null;
				string text = "mount/mount/" + mMountID;
				mReLoadMount = false;
				mMountAnim = mLoader.LoadAnim(text, false);
				switch (mMountID)
				{
				case 0:
				case 1:
				case 3:
				case 6:
					TargetMount.transform.localScale = new UnityEngine.Vector3(100f, 100f, 1f);
					break;
				case 2:
					TargetMount.transform.localScale = new UnityEngine.Vector3(80f, 80f, 1f);
					break;
				case 4:
					TargetMount.transform.localScale = new UnityEngine.Vector3(90f, 90f, 1f);
					break;
				case 5:
					TargetMount.transform.localScale = new UnityEngine.Vector3(95f, 95f, 1f);
					break;
				default:
					TargetMount.transform.localScale = new UnityEngine.Vector3(100f, 100f, 1f);
					break;
				}
			}
			// Until the loader returns a collection, only mTick advances, so the placeholder and
			// spinner stay up.
			if (mMountAnim != null)
			{
				tk2dSpriteCollectionData gameObject = mMountAnim.GetGameObject();
				if (gameObject != null)
				{
					mMountLoading = false;
					TargetMount.SetSprite(gameObject, mMountFrame.ToString());
					// Per-frame offsets from the loaded animation data set the sprite position as
					// (50 + x, −40 + y).
					int num = mMountAnim.mVDD.getPX(mMountFrame);
					int num2 = mMountAnim.mVDD.getPy(mMountFrame);
					num = 24 - (24 - num);
					num2 = 16 - (16 - num2);
					TargetMount.gameObject.transform.localPosition = new UnityEngine.Vector3(50f + (float)num, -40f + (float)num2, -0.002f);
					mMountFrame++;
					// Wraps after frame 3 to frame 0, so frames 0 to 3 are all shown after the
					// first pass.
					if (mMountFrame > 3)
					{
						mMountFrame = 0;
					}
				}
			}
			mTick += mGap;
		}
	}
	public void Init(string msg)
	{
		// The loader and default collection must be set before anything raises mLoadMount, since
		// drawMount checks tk2dSpriteDefault.
		mLoader = DisplayMap.mAnimLoader;
		tk2dSpriteDefault = DisplayMap.GameItem;
		// Parses the type list (talk id 0) into mMountData, so the foreach below has one record
		// per resource id.
		MsgHander(msg, 0);
		foreach (MountData current in mMountData.Values)
		{
			// CreateMountItem uses Dictionary.Add, so a resource id that is already in mMountList
			// would throw here.
			CreateMountItem(current.mMountID);
		}
		// Rebuilds the main mount record from the character and redirects its list entry to
		// mNowMount; it does nothing when the character has no mount.
		SelectNowMountData(true);
		mMountTransform.Reposition();
		// Resets the grid position and its panel clip so the list starts at the top;
		// ItemsReposition repeats these exact values.
		mMountTransform.gameObject.transform.localPosition = new UnityEngine.Vector3(-436.7131f, -26.49683f, 0f);
		UIPanel component = mMountTransform.gameObject.GetComponent<UIPanel>();
		component.clipOffset = UnityEngine.Vector2.zero;
		component.baseClipRegion = new UnityEngine.Vector4(0f, -118.2032f, 101f, 356.4f);
		// Selects the main mount after 0.3 s; the delay lets the grid settle first.
		StartCoroutine(automatically());
		SelectLevelUpBar();
		// With three or fewer items the list cannot scroll, so dragging and the slider are turned
		// off.
		if (mMountList.Count <= 3)
		{
			mMountItemDraggable.enabled = false;
			mMountItemSlider.SetActive(false);
		}
		if (Global.mInterClient.mMainCharacter.mMounts != null)
		{
			// Requests the definition keyed typeId + 1000, the same key that SelectMountData reads
			// in its non-grade-3 preview branch.
			Global.mInterClient.GetMountDesp(Global.mInterClient.mMainCharacter.mMounts.mTypeId + 1000);
		}
		// Per-character preference; it defaults to 0 when never saved. A value of 0, or a map with
		// mNotmount == 1, shows the first button background fully; otherwise the second is shown.
		int @int = UnityEngine.PlayerPrefs.GetInt("LaunchedMountStatus_" + Global.mInterClient.mMainCharacter.mName);
		if (@int == 0 || Global.mInterClient.mMap.mNotmount == 1)
		{
			mMountLaunchedButtonBG.alpha = 1f;
			mMountLaunchedButtonBG2.alpha = 0f;
		}
		else
		{
			mMountLaunchedButtonBG.alpha = 0f;
			mMountLaunchedButtonBG2.alpha = 1f;
		}
	}
	public void MountExpChange()
	{
		// Rebuilds the main mount record from the character's current exp and bonuses.
		SelectNowMountData(false);
		// mMountID is passed unchanged, so MountItem_Click returns at once; the explicit
		// SelectMountData call that follows is what redraws the comparison.
		MountItem_Click(mMountID);
		SelectMountData(mMountID);
		SelectLevelUpBar();
		if (isOneKeyUp)
		{
			mYuanBaoUpLevelButton.spriteName = "shengjizhong";
			mYuanBaoUpLevelButton.MakePixelPerfect();
			mYuanBaoUpLevelButton.alpha = 0f;
			timeElapsed = 0f;
			currentValue = 0f;
			isUpping = true;
		}
	}
	public void AttribluteUp()
	{
		// Starts the per-stat rise effects before the level-up effect is spawned.
		mNowUpLife.AttribluteUpInit();
		mNowUpDC.AttribluteUpInit();
		mNowUpMDC.AttribluteUpInit();
		mNowUpAC.AttribluteUpInit();
		// Spawns the "Mount/MountLevelUp" resource as a child at a fixed position and scale 1.5.
		UnityEngine.GameObject gameObject = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("Mount/MountLevelUp"));
		gameObject.transform.parent = transform;
		gameObject.transform.localScale = new UnityEngine.Vector3(1.5f, 1.5f, 1f);
		gameObject.transform.localPosition = new UnityEngine.Vector3(-40f, 288f, -5f);
		UnityEngine.AudioSource component = GetComponent<UnityEngine.AudioSource>();
		// Sound plays only when the AudioSource is enabled and Global.YinXiaoIsOn is set.
		if (component.enabled && Global.YinXiaoIsOn)
		{
			component.Play();
		}
		// Requests the next definition again so that later previews can use it.
		Global.mInterClient.GetMountDesp(Global.mInterClient.mMainCharacter.mMounts.mTypeId + 1000);
	}
	public void MountLevelUp()
	{
		// Replaces the main id's old item object with mNowMount, destroys the old object, and then
		// drops the key. SelectNowMountData re-adds the key just below.
		if (mMountList.ContainsKey(GetMainPlayerMountID()))
		{
			UnityEngine.GameObject gameObject = mMountList[GetMainPlayerMountID()];
			mMountList[GetMainPlayerMountID()] = mNowMount.gameObject;
			UnityEngine.Object.Destroy(gameObject);
			if (mMountList.ContainsKey(GetMainPlayerMountID()))
			{
				mMountList.Remove(GetMainPlayerMountID());
			}
		}
		SelectNowMountData(true);
		// Indexing throws if the main id has no record, for example when the character has no
		// mount.
		MountData mountData = mMountData[GetMainPlayerMountID()];
		// Drops records keyed one below the main id; with main id 4, key 3 is removed from both
		// dictionaries. The item object under that key is not destroyed here.
		if (mMountData.ContainsKey(GetMainPlayerMountID() - 1))
		{
			mMountData.Remove(GetMainPlayerMountID() - 1);
		}
		if (mMountList.ContainsKey(GetMainPlayerMountID() - 1))
		{
			mMountList.Remove(GetMainPlayerMountID() - 1);
		}
		mNowMount.mMountID = mountData.mMountID;
		mNowMount.ItemSprite.spriteName = mountData.mMountID.ToString();
		MountItem_Click(GetMainPlayerMountID());
		SelectLevelUpBar();
		// The grid is repositioned 0.1 s later, after the Destroy above has taken effect.
		StartCoroutine(ItemsReposition(0.1f));
	}
	private System.Collections.IEnumerator ItemsReposition(float _time)
	{
		yield return new UnityEngine.WaitForSeconds(_time);
		// Same layout reset as Init, repeated because the item count may have changed.
		mMountTransform.Reposition();
		mMountTransform.gameObject.transform.localPosition = new UnityEngine.Vector3(-436.7131f, -26.49683f, 0f);
		UIPanel mPanel = mMountTransform.gameObject.GetComponent<UIPanel>();
		mPanel.clipOffset = UnityEngine.Vector2.zero;
		mPanel.baseClipRegion = new UnityEngine.Vector4(0f, -118.2032f, 101f, 356.4f);
		if (mMountList.Count <= 3)
		{
			mMountItemDraggable.enabled = false;
			mMountItemSlider.SetActive(false);
		}
		yield break;
	}
	public void MountSetectButton(string msg)
	{
		// Talk id 1 routes to MountButtonHander.
		MsgHander(msg, 1);
	}
	public void Crit(string msg)
	{
		// Only the part before the first '?' matters. An empty message leaves no parts, so
		// array[0] throws.
		string[] array = msg.Split(new char[]
		{
			'?'
		}, System.StringSplitOptions.RemoveEmptyEntries);
		int num = 0;
		int.TryParse(array[0], out num);
		// A multiplier of 1 or less, or text that fails to parse and gives 0, shows nothing.
		if (num <= 1)
		{
			return;
		}
		mCritNum.text = num.ToString();
		// Any running crit animation is stopped and reset to 5× scale, and a pending ScaleCrit is
		// cancelled. A second crit therefore restarts the effect instead of overlapping the first.
		iTween.Stop(mCritPanel);
		mCritPanel.SetActive(false);
		mCritPanel.transform.localScale = new UnityEngine.Vector3(5f, 5f, 1f);
		CancelInvoke("ScaleCrit");
		Invoke("ScaleCrit", 0.3f);
	}
	private void ScaleCrit()
	{
		mCritPanel.SetActive(true);
		// Shrinks the panel from 5× to 1× over 0.3 s with linear easing.
		iTween.ScaleTo(mCritPanel, iTween.Hash(new object[]
		{
			"scale",
			UnityEngine.Vector3.one,
			"islocal",
			true,
			"time",
			0.3f,
			"EaseType",
			iTween.EaseType.linear
		}));
		// The hide timer is restarted so the panel stays up for 3 s after the latest crit.
		CancelInvoke("HideCritPanel");
		Invoke("HideCritPanel", 3f);
	}
	private void HideCritPanel()
	{
		mCritPanel.transform.localScale = UnityEngine.Vector3.one;
		mCritPanel.SetActive(false);
	}
	private void MsgHander(string msg, int talkid)
	{
		// Any talk id other than 0 or 1 is ignored.
		switch (talkid)
		{
		case 0:
			MountTypeHander(msg);
			break;
		case 1:
			MountButtonHander(msg);
			break;
		}
	}
	private void MountTypeHander(string msg)
	{
		string[] array = msg.Split(new char[]
		{
			'?'
		}, System.StringSplitOptions.RemoveEmptyEntries);
		// Expects "id_id_…" before the first '?'; for "1001_1002?…" the candidate type ids are
		// 1001 and 1002. Tokens that parse to 0 or fail to parse are skipped.
		array = array[0].Split(new char[]
		{
			'_'
		}, System.StringSplitOptions.RemoveEmptyEntries);
		int num;
		for (int i = 0; i < array.Length; i++)
		{
			int.TryParse(array[i], out num);
			if (num != 0)
			{
				// mMountDesp is locked for each lookup, since other code fills it through
				// GetMountDesp.
				lock (Global.mInterClient.mMountDesp)
				{
					if (Global.mInterClient.mMountDesp.ContainsKey(num))
					{
						InterMsg.InterMountDef interMountDef = Global.mInterClient.mMountDesp[num];
						MountData mountData = new MountData();
						mountData.mMountTypeId = num;
						mountData.mMountID = interMountDef.mResource_id;
						// Keeps the largest resource id seen so far.
						mLastMountID = ((mLastMountID < mountData.mMountID) ? mountData.mMountID : mLastMountID);
						mountData.mMountPhase = InterMsg.InterMountDef.GetPhase(interMountDef.mType_id);
						mountData.mMountLife = interMountDef.mAdd_hp;
						mountData.mMountDefense = interMountDef.mAdd_ac;
						mountData.mMountDefenseMax = interMountDef.mAdd_acmax;
						mountData.mMountMagicDefense = interMountDef.mAdd_mac;
						mountData.mMountMagicDefenseMax = interMountDef.mAdd_macmax;
						int mJob = Global.mInterClient.mMainCharacter.mJob;
						int num2 = mJob;
						// Attack comes from the stat pair for job 100, 101 or 102; any other job
						// leaves attack at its default.
						switch (num2)
						{
						case 100:
							mountData.mMountAttack = interMountDef.mAdd_dc;
							mountData.mMountAttackMax = interMountDef.mAdd_dcmax;
							break;
						case 101:
							mountData.mMountAttack = interMountDef.mAdd_mc;
							mountData.mMountAttackMax = interMountDef.mAdd_mcmax;
							break;
						case 102:
							mountData.mMountAttack = interMountDef.mAdd_sc;
							mountData.mMountAttackMax = interMountDef.mAdd_sc_max;
							break;
						}
						mountData.mMountSpeed = interMountDef.mAdd_Speed;
						mountData.mMountPower = interMountDef.mAdd_comat_effectiveness;
						mountData.mMountStar = interMountDef.mGrade;
						// A listed mount shows exp 0 out of its definition's mNextExp; the main
						// mount's real exp is written later by RefreshMainMountData.
						mountData.mMountExp = 0f;
						mountData.mMountExpMax = (float)interMountDef.mNextExp;
						if (mMountData.ContainsKey(mountData.mMountID))
						{
							mMountData[mountData.mMountID] = mountData;
						}
						else
						{
							mMountData.Add(mountData.mMountID, mountData);
						}
					}
					else
					{
						// An unknown type is only requested, not added, so it gets no list item in
						// this pass.
						Global.mInterClient.GetMountDesp(num);
					}
				}
			}
		}
		// Flags drawMount to reload the preview for mMountID on the next Update.
		mLoadMount = true;
		mReLoadMount = true;
	}
	private void MountButtonHander(string msg)
	{
		string[] array = msg.Split(new char[]
		{
			'?'
		}, System.StringSplitOptions.RemoveEmptyEntries);
		array = array[0].Split(new char[]
		{
			'_'
		}, System.StringSplitOptions.RemoveEmptyEntries);
		// The first token is the item count shown in the labels.
		int num = 0;
		int.TryParse(array[0], out num);
		int num2 = 0;
		bool flag = false;
		StopCoroutine("LevelUpPanelMovie");
		// For "5_120_30_normal", the count is 5 and array[3] matches "normal", which parses
		// array[1] into mNeedYuanBao (120) and array[2] into num2 (30). "upgrade" anywhere after
		// the count switches to the other panel.
		for (int i = 1; i < array.Length; i++)
		{
			switch (array[i])
			{
			case "normal":
			case "vcoin":
				int.TryParse(array[1], out mNeedYuanBao);
				int.TryParse(array[2], out num2);
				break;
			case "upgrade":
				flag = true;
				break;
			}
		}
		// Cross-fades toward the upgrade panel when flag is true, and toward the level-up panel
		// otherwise.
		this.StartCoroutine("LevelUpPanelMovie", flag);
		if (flag)
		{
			mLevelUpLabel.text = "[b59a52]升级消耗：[-][00ff00]朱果 x " + num;
		}
		else
		{
			mUnLevelYuanBaoUpLabel.text = "[b59a52]升级所需元宝：[-][00ff00]" + mNeedYuanBao;
			mUnLevelUpLabel.text = "[b59a52]升级消耗：[-][00ff00]坐骑经验丹 x " + num;
			mUnLevelUpNumLabel.text = "[b59a52]经验获得：[-][00ff00]基础经验" + num2 + " ，概率出现2-10倍奖励[-]";
		}
	}
	private System.Collections.IEnumerator automatically()
	{
		yield return new UnityEngine.WaitForSeconds(0.3f);
		// Selects the main mount, which also places the highlight and loads the preview.
		MountItem_Click(GetMainPlayerMountID());
		yield break;
	}
	private void CreateMountItem(int MountID)
	{
		// Clones the item prefab under the grid and wires it back to this panel, using the
		// resource id as both key and sprite name.
		UnityEngine.GameObject gameObject = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(Res_MountItem);
		gameObject.name = "MountItem " + MountID;
		gameObject.transform.parent = mMountTransform.transform;
		gameObject.transform.localScale = UnityEngine.Vector3.one;
		gameObject.transform.localPosition = UnityEngine.Vector3.zero;
		MountItem component = gameObject.GetComponent<MountItem>();
		component.mMount = this;
		component.mMountID = MountID;
		component.ItemSprite.spriteName = MountID.ToString();
		mMountList.Add(MountID, gameObject);
	}
	private void SelectMountPhase(int Phase)
	{
		// Phases 0 to 6 map to their sprite names; any other value keeps the previous sprite.
		switch (Phase)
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
		mMountPhase.MakePixelPerfect();
	}
	private void SelectStarLevel()
	{
		if (mMountData == null)
		{
			return;
		}
		if (mMountData.ContainsKey(GetMainPlayerMountID()))
		{
			MountData mountData = mMountData[GetMainPlayerMountID()];
			int mMountStar = mountData.mMountStar;
			// Lights the first mMountStar sprites and greys the rest; with star 2 and five
			// sprites, the result is white, white, then three grey. Only the main mount's grade is
			// shown.
			for (int i = 0; i < mMountStarLevel.Count; i++)
			{
				if (mMountStar > 0)
				{
					mMountStarLevel[i].color = UnityEngine.Color.white;
				}
				else
				{
					mMountStarLevel[i].color = new UnityEngine.Color(0.1764706f, 0.1764706f, 0.1764706f);
				}
				mMountStar--;
			}
		}
	}
	private void SelectMountTitle(int MountID)
	{
		// Ids 0 to 6 have titles; other ids keep the previous title sprite.
		switch (MountID)
		{
		case 0:
			mSelectMountTitle.spriteName = "yingju";
			break;
		case 1:
			mSelectMountTitle.spriteName = "xuebao";
			break;
		case 2:
			mSelectMountTitle.spriteName = "zhanxiang";
			break;
		case 3:
			mSelectMountTitle.spriteName = "leihu";
			break;
		case 4:
			mSelectMountTitle.spriteName = "shixi";
			break;
		case 5:
			mSelectMountTitle.spriteName = "qiling";
			break;
		case 6:
			mSelectMountTitle.spriteName = "shuanglong";
			break;
		}
		mSelectMountTitle.MakePixelPerfect();
		// The 1.1 scale is set after MakePixelPerfect so that it applies on top of the
		// pixel-perfect size.
		mSelectMountTitle.transform.localScale = new UnityEngine.Vector3(1.1f, 1.1f, 1f);
	}
	private void SelectNowMountData(bool AddObj)
	{
		// Returns null when the character has no mount, which leaves every label unchanged.
		MountData mountData = RefreshMainMountData();
		if (mountData == null)
		{
			return;
		}
		if (mMountData == null)
		{
			return;
		}
		if (!mMountData.ContainsKey(GetMainPlayerMountID()))
		{
			return;
		}
		mountData = mMountData[GetMainPlayerMountID()];
		// The current-stat labels show life, the defense range, the magic defense range, the job's
		// attack range and speed.
		mNowLife.text = mountData.mMountLife.ToString();
		mNowDC.text = string.Concat(new object[]
		{
			mountData.mMountDefense,
			" - ",
			mountData.mMountDefenseMax
		});
		mNowMDC.text = string.Concat(new object[]
		{
			mountData.mMountMagicDefense,
			" - ",
			mountData.mMountMagicDefenseMax
		});
		mNowAC.text = string.Concat(new object[]
		{
			mountData.mMountAttack,
			" - ",
			mountData.mMountAttackMax
		});
		mNowMC.text = mountData.mMountSpeed.ToString();
		// mNowMount always represents the main mount: its id and sprite are reset here, and it
		// replaces the main id's list entry.
		mNowMount.mMount = this;
		mNowMount.mMountID = mountData.mMountID;
		mNowMount.ItemSprite.spriteName = mountData.mMountID.ToString();
		if (mMountList.ContainsKey(mountData.mMountID))
		{
			mMountList[mountData.mMountID] = mNowMount.gameObject;
		}
		else
		{
			mMountList.Add(mountData.mMountID, mNowMount.gameObject);
		}
		// Stars follow the record just refreshed.
		SelectStarLevel();
	}
	private MountData RefreshMainMountData()
	{
		if (Global.mInterClient.mMainCharacter.mMounts == null)
		{
			return null;
		}
		InterMsg.InterMount mMounts = Global.mInterClient.mMainCharacter.mMounts;
		InterMsg.InterMountDef interMountDef;
		lock (Global.mInterClient.mMountDesp)
		{
			// Indexing throws if the character's type id has no definition yet.
			interMountDef = Global.mInterClient.mMountDesp[mMounts.mTypeId];
		}
		MountData mountData = new MountData();
		mountData.mMountID = interMountDef.mResource_id;
		// Each stat is the character's own bonus plus the definition's base; a bonus of 50 on a
		// base of 200 gives life 250.
		mountData.mMountLife = mMounts.mAdd_hp + interMountDef.mAdd_hp;
		mountData.mMountDefense = mMounts.mAdd_ac + interMountDef.mAdd_ac;
		mountData.mMountDefenseMax = mMounts.mAdd_acmax + interMountDef.mAdd_acmax;
		mountData.mMountMagicDefense = mMounts.mAdd_mac + interMountDef.mAdd_mac;
		mountData.mMountMagicDefenseMax = mMounts.mAdd_macmax + interMountDef.mAdd_macmax;
		int mJob = Global.mInterClient.mMainCharacter.mJob;
		int num = mJob;
		switch (num)
		{
		case 100:
			mountData.mMountAttack = mMounts.mAdd_dc + interMountDef.mAdd_dc;
			mountData.mMountAttackMax = mMounts.mAdd_dcmax + interMountDef.mAdd_dcmax;
			break;
		case 101:
			mountData.mMountAttack = mMounts.mAdd_mc + interMountDef.mAdd_mc;
			mountData.mMountAttackMax = mMounts.mAdd_mcmax + interMountDef.mAdd_mcmax;
			break;
		case 102:
			mountData.mMountAttack = mMounts.mAdd_sc + interMountDef.mAdd_sc;
			mountData.mMountAttackMax = mMounts.mAdd_sc_max + interMountDef.mAdd_sc_max;
			break;
		}
		mountData.mMountSpeed = interMountDef.mAdd_Speed;
		mountData.mMountPower = interMountDef.mAdd_comat_effectiveness + mMounts.mAdd_comat_effectiveness;
		mountData.mMountStar = interMountDef.mGrade;
		// The phase comes from the type id, while exp comes from the character and its cap from
		// the definition.
		mountData.mMountPhase = InterMsg.InterMountDef.GetPhase(mMounts.mTypeId);
		mountData.mMountExp = (float)mMounts.mUExp;
		mountData.mMountExpMax = (float)interMountDef.mNextExp;
		// Stored under the resource id, so it replaces the zero-exp record that MountTypeHander
		// made for the same mount.
		if (mMountData.ContainsKey(mountData.mMountID))
		{
			mMountData[mountData.mMountID] = mountData;
		}
		else
		{
			mMountData.Add(mountData.mMountID, mountData);
		}
		return mountData;
	}
	private void SelectMountData(int MountId)
	{
		if (mMountData == null)
		{
			return;
		}
		if (!mMountData.ContainsKey(GetMainPlayerMountID()))
		{
			return;
		}
		// Every comparison uses the main mount as its baseline, so nothing is drawn when the main
		// mount has no record.
		MountData mountData = mMountData[GetMainPlayerMountID()];
		MountData mountData2 = null;
		InterMsg.InterMountDef interMountDef = null;
		// All five "higher" arrows start hidden, and each branch shows only those whose new value
		// beats the baseline.
		mUpLife.SetActive(false);
		mUpDC.SetActive(false);
		mUpMDC.SetActive(false);
		mUpAC.SetActive(false);
		mUpMC.SetActive(false);
		int mGrade;
		int num;
		int mJob;
		int num2;
		// Another mount: its stored stats are shown as they are. The new power label shows its
		// difference from the main mount's power, and an arrow appears where its value exceeds the
		// main one.
		if (MountId != GetMainPlayerMountID())
		{
			mountData2 = mMountData[MountId];
			mNewLife.text = mountData2.mMountLife.ToString();
			mNewDC.text = string.Concat(new object[]
			{
				mountData2.mMountDefense,
				" - ",
				mountData2.mMountDefenseMax
			});
			mNewMDC.text = string.Concat(new object[]
			{
				mountData2.mMountMagicDefense,
				" - ",
				mountData2.mMountMagicDefenseMax
			});
			mNewAC.text = string.Concat(new object[]
			{
				mountData2.mMountAttack,
				" - ",
				mountData2.mMountAttackMax
			});
			mNewMC.text = mountData2.mMountSpeed.ToString();
			UILabel uILabel = mNewPower;
			int num3 = mountData2.mMountPower - mountData.mMountPower;
			uILabel.text = num3.ToString();
			mNowPower.text = mountData2.mMountPower.ToString();
			if (mountData.mMountLife < mountData2.mMountLife)
			{
				mUpLife.SetActive(true);
			}
			if (mountData.mMountDefenseMax < mountData2.mMountDefenseMax)
			{
				mUpDC.SetActive(true);
			}
			if (mountData.mMountMagicDefenseMax < mountData2.mMountMagicDefenseMax)
			{
				mUpMDC.SetActive(true);
			}
			if (mountData.mMountAttackMax < mountData2.mMountAttackMax)
			{
				mUpAC.SetActive(true);
			}
			if (mountData.mMountSpeed < mountData2.mMountSpeed)
			{
				mUpMC.SetActive(true);
			}
		}
		else
		{
			// The main mount itself: the preview is the next step, worked out from its current
			// definition while mMountDesp is locked.
			mountData2 = new MountData();
			lock (Global.mInterClient.mMountDesp)
			{
				interMountDef = Global.mInterClient.mMountDesp[Global.mInterClient.mMainCharacter.mMounts.mTypeId];
				// At grade 3 on the highest listed id, past sub level 3, stats are base + up × sub
				// level. Base hp 100 with up 10 at sub level 5 gives 150.
				if (interMountDef.mGrade == 3 && MountId == mLastMountID && Global.mInterClient.mMainCharacter.mMounts.mSubLevelNum > 3)
				{
					mountData2.mMountLife = interMountDef.mAdd_hp + interMountDef.mAdd_hp_up * Global.mInterClient.mMainCharacter.mMounts.mSubLevelNum;
					mountData2.mMountDefense = interMountDef.mAdd_ac + interMountDef.mAdd_ac_up * Global.mInterClient.mMainCharacter.mMounts.mSubLevelNum;
					mountData2.mMountDefenseMax = interMountDef.mAdd_acmax + interMountDef.mAdd_acmax_up * Global.mInterClient.mMainCharacter.mMounts.mSubLevelNum;
					mountData2.mMountMagicDefense = interMountDef.mAdd_mac + interMountDef.mAdd_mac_up * Global.mInterClient.mMainCharacter.mMounts.mSubLevelNum;
					mountData2.mMountMagicDefenseMax = interMountDef.mAdd_macmax + interMountDef.mAdd_macmax_up * Global.mInterClient.mMainCharacter.mMounts.mSubLevelNum;
					mountData2.mMountPower = mountData.mMountPower + interMountDef.mAdd_comat_effectiveness_up * Global.mInterClient.mMainCharacter.mMounts.mSubLevelNum;
					mJob = Global.mInterClient.mMainCharacter.mJob;
					num2 = mJob;
					switch (num2)
					{
					case 100:
						mountData2.mMountAttack = interMountDef.mAdd_dc + interMountDef.mAdd_dc_up * Global.mInterClient.mMainCharacter.mMounts.mSubLevelNum;
						mountData2.mMountAttackMax = interMountDef.mAdd_dcmax + interMountDef.mAdd_dcmax_up * Global.mInterClient.mMainCharacter.mMounts.mSubLevelNum;
						break;
					case 101:
						mountData2.mMountAttack = interMountDef.mAdd_mc + interMountDef.mAdd_mc_up * Global.mInterClient.mMainCharacter.mMounts.mSubLevelNum;
						mountData2.mMountAttackMax = interMountDef.mAdd_mcmax + interMountDef.mAdd_mc_up * Global.mInterClient.mMainCharacter.mMounts.mSubLevelNum;
						break;
					case 102:
						mountData2.mMountAttack = interMountDef.mAdd_sc + interMountDef.mAdd_sc_up * Global.mInterClient.mMainCharacter.mMounts.mSubLevelNum;
						mountData2.mMountAttackMax = interMountDef.mAdd_sc_max + interMountDef.mAdd_sc_max_up * Global.mInterClient.mMainCharacter.mMounts.mSubLevelNum;
						break;
					}
					mountData2.mMountSpeed = interMountDef.mAdd_Speed;
					mNewLife.text = mountData2.mMountLife.ToString();
					mNewDC.text = string.Concat(new object[]
					{
						mountData2.mMountDefense,
						" - ",
						mountData2.mMountDefenseMax
					});
					mNewMDC.text = string.Concat(new object[]
					{
						mountData2.mMountMagicDefense,
						" - ",
						mountData2.mMountMagicDefenseMax
					});
					mNewAC.text = string.Concat(new object[]
					{
						mountData2.mMountAttack,
						" - ",
						mountData2.mMountAttackMax
					});
					mNewMC.text = mountData2.mMountSpeed.ToString();
					UILabel uILabel2 = mNewPower;
					num2 = mountData2.mMountPower - mountData.mMountPower;
					uILabel2.text = num2.ToString();
					mNowPower.text = mountData2.mMountPower.ToString();
					if (mountData.mMountLife < mountData2.mMountLife)
					{
						mUpLife.SetActive(true);
					}
					if (mountData.mMountDefenseMax < mountData2.mMountDefenseMax)
					{
						mUpDC.SetActive(true);
					}
					if (mountData.mMountMagicDefenseMax < mountData2.mMountMagicDefenseMax)
					{
						mUpMDC.SetActive(true);
					}
					if (mountData.mMountAttackMax < mountData2.mMountAttackMax)
					{
						mUpAC.SetActive(true);
					}
					if (mountData.mMountSpeed < mountData2.mMountSpeed)
					{
						mUpMC.SetActive(true);
					}
				}
				else if (Global.mInterClient.mMainCharacter.mMounts.mSubLevelNum > 3)
				{
					if (interMountDef.mGrade == 3)
					{
						// At grade 3 the key is a per-job constant plus 10000000 × phase; job 101
						// at phase 2 gives 10201001 + 20000000 = 30201001. Otherwise the key is
						// typeId + 1000.
						mGrade = 0;
						mJob = Global.mInterClient.mMainCharacter.mJob;
						num2 = mJob;
						switch (num2)
						{
						case 100:
							mGrade = 10101001;
							break;
						case 101:
							mGrade = 10201001;
							break;
						case 102:
							mGrade = 10301001;
							break;
						}
						mGrade = mGrade + 10000000 * InterMsg.InterMountDef.GetPhase(Global.mInterClient.mMainCharacter.mMounts.mTypeId);
						interMountDef = Global.mInterClient.mMountDesp[mGrade];
					}
					else
					{
						interMountDef = Global.mInterClient.mMountDesp[Global.mInterClient.mMainCharacter.mMounts.mTypeId + 1000];
					}
					mNewLife.text = interMountDef.mAdd_hp.ToString();
					mNewDC.text = string.Concat(new object[]
					{
						interMountDef.mAdd_ac,
						" - ",
						interMountDef.mAdd_acmax
					});
					mNewMDC.text = string.Concat(new object[]
					{
						interMountDef.mAdd_mac,
						" - ",
						interMountDef.mAdd_macmax
					});
					// num holds the job's maximum attack, for the arrow check below.
					num = 0;
					mJob = Global.mInterClient.mMainCharacter.mJob;
					num2 = mJob;
					switch (num2)
					{
					case 100:
						mNewAC.text = string.Concat(new object[]
						{
							interMountDef.mAdd_dc,
							" - ",
							interMountDef.mAdd_dcmax
						});
						num = interMountDef.mAdd_dcmax;
						break;
					case 101:
						mNewAC.text = string.Concat(new object[]
						{
							interMountDef.mAdd_mc,
							" - ",
							interMountDef.mAdd_mcmax
						});
						num = interMountDef.mAdd_mcmax;
						break;
					case 102:
						mNewAC.text = string.Concat(new object[]
						{
							interMountDef.mAdd_sc,
							" - ",
							interMountDef.mAdd_sc_max
						});
						num = interMountDef.mAdd_sc_max;
						break;
					}
					mNewMC.text = interMountDef.mAdd_Speed.ToString();
					UILabel uILabel3 = mNewPower;
					num2 = interMountDef.mAdd_comat_effectiveness - mountData.mMountPower;
					uILabel3.text = num2.ToString();
					mNowPower.text = interMountDef.mAdd_comat_effectiveness.ToString();
					if (mountData.mMountLife < interMountDef.mAdd_hp)
					{
						mUpLife.SetActive(true);
					}
					if (mountData.mMountDefenseMax < interMountDef.mAdd_acmax)
					{
						mUpDC.SetActive(true);
					}
					if (mountData.mMountMagicDefenseMax < interMountDef.mAdd_macmax)
					{
						mUpMDC.SetActive(true);
					}
					if (mountData.mMountAttackMax < num)
					{
						mUpAC.SetActive(true);
					}
					if (mountData.mMountSpeed < interMountDef.mAdd_Speed)
					{
						mUpMC.SetActive(true);
					}
				}
				else
				{
					// Up to sub level 3, stats are base + up × (sub level + 1). Hp 100 with up 10
					// at sub level 2 gives 130.
					mountData2.mMountLife = interMountDef.mAdd_hp + interMountDef.mAdd_hp_up * (Global.mInterClient.mMainCharacter.mMounts.mSubLevelNum + 1);
					mountData2.mMountDefense = interMountDef.mAdd_ac + interMountDef.mAdd_ac_up * (Global.mInterClient.mMainCharacter.mMounts.mSubLevelNum + 1);
					mountData2.mMountDefenseMax = interMountDef.mAdd_acmax + interMountDef.mAdd_acmax_up * (Global.mInterClient.mMainCharacter.mMounts.mSubLevelNum + 1);
					mountData2.mMountMagicDefense = interMountDef.mAdd_mac + interMountDef.mAdd_mac_up * (Global.mInterClient.mMainCharacter.mMounts.mSubLevelNum + 1);
					mountData2.mMountMagicDefenseMax = interMountDef.mAdd_macmax + interMountDef.mAdd_macmax_up * (Global.mInterClient.mMainCharacter.mMounts.mSubLevelNum + 1);
					mountData2.mMountPower = mountData.mMountPower + interMountDef.mAdd_comat_effectiveness_up * (Global.mInterClient.mMainCharacter.mMounts.mSubLevelNum + 1);
					mJob = Global.mInterClient.mMainCharacter.mJob;
					num2 = mJob;
					switch (num2)
					{
					case 100:
						mountData2.mMountAttack = interMountDef.mAdd_dc + interMountDef.mAdd_dc_up * (Global.mInterClient.mMainCharacter.mMounts.mSubLevelNum + 1);
						mountData2.mMountAttackMax = interMountDef.mAdd_dcmax + interMountDef.mAdd_dcmax_up * (Global.mInterClient.mMainCharacter.mMounts.mSubLevelNum + 1);
						break;
					case 101:
						mountData2.mMountAttack = interMountDef.mAdd_mc + interMountDef.mAdd_mc_up * (Global.mInterClient.mMainCharacter.mMounts.mSubLevelNum + 1);
						mountData2.mMountAttackMax = interMountDef.mAdd_mcmax + interMountDef.mAdd_mc_up * (Global.mInterClient.mMainCharacter.mMounts.mSubLevelNum + 1);
						break;
					case 102:
						mountData2.mMountAttack = interMountDef.mAdd_sc + interMountDef.mAdd_sc_up * (Global.mInterClient.mMainCharacter.mMounts.mSubLevelNum + 1);
						mountData2.mMountAttackMax = interMountDef.mAdd_sc_max + interMountDef.mAdd_sc_max_up * (Global.mInterClient.mMainCharacter.mMounts.mSubLevelNum + 1);
						break;
					}
					mountData2.mMountSpeed = interMountDef.mAdd_Speed;
					mNewLife.text = mountData2.mMountLife.ToString();
					mNewDC.text = string.Concat(new object[]
					{
						mountData2.mMountDefense,
						" - ",
						mountData2.mMountDefenseMax
					});
					mNewMDC.text = string.Concat(new object[]
					{
						mountData2.mMountMagicDefense,
						" - ",
						mountData2.mMountMagicDefenseMax
					});
					mNewAC.text = string.Concat(new object[]
					{
						mountData2.mMountAttack,
						" - ",
						mountData2.mMountAttackMax
					});
					mNewMC.text = mountData2.mMountSpeed.ToString();
					UILabel uILabel4 = mNewPower;
					num2 = mountData2.mMountPower - mountData.mMountPower;
					uILabel4.text = num2.ToString();
					mNowPower.text = mountData2.mMountPower.ToString();
					if (mountData.mMountLife < mountData2.mMountLife)
					{
						mUpLife.SetActive(true);
					}
					if (mountData.mMountDefenseMax < mountData2.mMountDefenseMax)
					{
						mUpDC.SetActive(true);
					}
					if (mountData.mMountMagicDefenseMax < mountData2.mMountMagicDefenseMax)
					{
						mUpMDC.SetActive(true);
					}
					if (mountData.mMountAttackMax < mountData2.mMountAttackMax)
					{
						mUpAC.SetActive(true);
					}
					if (mountData.mMountSpeed < mountData2.mMountSpeed)
					{
						mUpMC.SetActive(true);
					}
				}
			}
		}
		// When the selection is the character's mount, the now-power label is replaced with main
		// power + power-up × sub level, overriding what the branches above wrote.
		if (MountId == Global.mInterClient.mMainCharacter.mMount)
		{
			interMountDef = Global.mInterClient.mMountDesp[Global.mInterClient.mMainCharacter.mMounts.mTypeId];
			mNowPower.text = (mountData.mMountPower + interMountDef.mAdd_comat_effectiveness_up * Global.mInterClient.mMainCharacter.mMounts.mSubLevelNum).ToString();
		}
	}
	private void SelectLevelUpBar()
	{
		if (mMountData == null)
		{
			return;
		}
		if (mMountData.ContainsKey(GetMainPlayerMountID()))
		{
			MountData mountData = mMountData[GetMainPlayerMountID()];
			// The bar target is the exp fraction: 30 of 120 gives 0.25. A cap of 0 makes the float
			// division return infinity or NaN.
			mCurSliderValue = mountData.mMountExp / mountData.mMountExpMax;
			mLevelBarLabel.text = string.Concat(new object[]
			{
				mountData.mMountExp,
				"/",
				mountData.mMountExpMax
			});
			// The bar animation restarts by name, so repeated calls never run two bar animations
			// at once.
			StopCoroutine("LevelBarMovie");
			StartCoroutine("LevelBarMovie");
		}
	}
	private System.Collections.IEnumerator LevelUpPanelMovie(bool LevelUp)
	{
		bool PlayMovie = true;
		while (PlayMovie)
		{
			if (LevelUp)
			{
				// Each frame moves 0.05 of alpha between the two panels, so a full cross-fade
				// takes about 20 frames before both are snapped to exact values.
				mUnLevelUp.alpha -= 0.05f;
				mLevelUp.alpha += 0.05f;
				if (mLevelUp.alpha >= 1f)
				{
					mUnLevelUp.alpha = 0f;
					mLevelUp.alpha = 1f;
					PlayMovie = false;
				}
			}
			else
			{
				mLevelUp.alpha -= 0.05f;
				mUnLevelUp.alpha += 0.05f;
				if (mUnLevelUp.alpha >= 1f)
				{
					mLevelUp.alpha = 0f;
					mUnLevelUp.alpha = 1f;
					PlayMovie = false;
				}
			}
			yield return false;
		}
		yield return false;
	}
	private System.Collections.IEnumerator LevelBarMovie()
	{
		float Speed = 0.01f;
		bool PlayMovie = true;
		// A target below the current value means exp wrapped after a level-up. The bar fills to 1
		// at 0.03 per frame, resets to 0, and then climbs to the target at the same speed. From
		// 0.8 to 0.25, that is 7 frames up, then 9 frames, clamped at 0.25.
		if (mCurSliderValue < mLevelBar.sliderValue)
		{
			Speed = 0.03f;
			while (PlayMovie)
			{
				mLevelBar.sliderValue += Speed;
				if (mLevelBar.sliderValue >= 1f)
				{
					PlayMovie = false;
				}
				yield return false;
			}
			mLevelBar.sliderValue = 0f;
		}
		PlayMovie = true;
		// Otherwise the bar climbs 0.01 per frame and is clamped at the target.
		while (PlayMovie)
		{
			mLevelBar.sliderValue += Speed;
			if (mLevelBar.sliderValue >= mCurSliderValue)
			{
				mLevelBar.sliderValue = mCurSliderValue;
				PlayMovie = false;
			}
			yield return false;
		}
		yield return false;
	}
	private int GetMainPlayerMountID()
	{
		// Any negative value, meaning the character has no mount, is reported as −1.
		if (Global.mInterClient.mMainCharacter.mMount < 0)
		{
			return -1;
		}
		return Global.mInterClient.mMainCharacter.mMount;
	}
	public void MountItem_Click(int MountID)
	{
		if (MountID == mMountID)
		{
			return;
		}
		// In one-key mode OneKeyUp switches the mode off, so any change of selection cancels
		// repeated upgrades.
		if (isOneKeyUp)
		{
			OneKeyUp();
		}
		if (MountID == GetMainPlayerMountID())
		{
			mSelectPanel.SetActive(false);
			mButtonPanel.SetActive(true);
		}
		else
		{
			mSelectPanel.SetActive(true);
			mButtonPanel.SetActive(false);
			// Shows zero exp out of the next-exp value of the definition stored under that mount's
			// type id.
			if (mMountData != null)
			{
				if (mMountData.ContainsKey(MountID))
				{
					mSelectExpLabel.text = "0 / " + Global.mInterClient.mMountDesp[mMountData[MountID].mMountTypeId].mNextExp;
				}
			}
		}
		// Ids above the main one get the "yulansx" title and the rest get "xiajizj". With main id
		// 2, clicking 3 gives the first and clicking 1 or 2 gives the second.
		if (MountID >= GetMainPlayerMountID() + 1)
		{
			mDataTitle.spriteName = "yulansx";
		}
		else
		{
			mDataTitle.spriteName = "xiajizj";
		}
		mDataTitle.MakePixelPerfect();
		SelectMountData(MountID);
		SelectMountTitle(MountID);
		SelectMountPhase(MountID);
		// mMountID is stored only after the comparison is drawn, and the reload flags make
		// drawMount load this mount's animation.
		mMountID = MountID;
		mLoadMount = true;
		mReLoadMount = true;
		if (mMountList != null)
		{
			if (mMountList.ContainsKey(MountID))
			{
				mSelectMountItem.gameObject.SetActive(true);
				// The highlight is moved under the clicked item's parent, at that item's x and y
				// and z −3, and is then deactivated and reactivated.
				mSelectMountItem.gameObject.transform.parent = mMountList[MountID].transform.parent;
				mSelectMountItem.gameObject.transform.localPosition = new UnityEngine.Vector3(mMountList[MountID].transform.localPosition.x, mMountList[MountID].transform.localPosition.y, -3f);
				mSelectMountItem.gameObject.SetActive(false);
				mSelectMountItem.gameObject.SetActive(true);
			}
		}
		// Stops any one-key fill still running.
		isUpping = false;
	}
	public void ChangeMountStatus()
	{
		if (Global.mInterClient.mMap.mNotmount == 1)
		{
			Global.Alert("该地图无法骑乘坐骑！");
			return;
		}
		if (mMountLaunchedCD)
		{
			Global.Alert("坐骑技能冷却中,请稍后...");
			return;
		}
		// With mMountClose set and the first background fully visible, the "xiama" fade runs
		// toward the second background. With it unset and the second fully visible, the "qicheng"
		// fade runs back. A fade already in progress starts nothing.
		if (DisplayMap.mTarget.mMountClose)
		{
			if (mMountLaunchedButtonBG.alpha >= 1f)
			{
				mMountLaunchedCD = true;
				StartCoroutine(LaunchedMountHander("xiama"));
				StartCoroutine(LaunchedMountCD());
			}
		}
		else if (mMountLaunchedButtonBG2.alpha >= 1f)
		{
			mMountLaunchedCD = true;
			StartCoroutine(LaunchedMountHander("qicheng"));
			StartCoroutine(LaunchedMountCD());
		}
		// The stored flag and mMountClose flip on every call that passes the two checks above,
		// whether or not a fade started.
		int @int = UnityEngine.PlayerPrefs.GetInt("LaunchedMountStatus_" + Global.mInterClient.mMainCharacter.mName);
		if (@int == 0)
		{
			DisplayMap.mTarget.mMountClose = false;
			UnityEngine.PlayerPrefs.SetInt("LaunchedMountStatus_" + Global.mInterClient.mMainCharacter.mName, 1);
		}
		else
		{
			DisplayMap.mTarget.mMountClose = true;
			UnityEngine.PlayerPrefs.SetInt("LaunchedMountStatus_" + Global.mInterClient.mMainCharacter.mName, 0);
		}
	}
	private System.Collections.IEnumerator LaunchedMountCD()
	{
		yield return new UnityEngine.WaitForSeconds(3f);
		mMountLaunchedCD = false;
		yield break;
	}
	private System.Collections.IEnumerator LaunchedMountHander(string spriteName)
	{
		bool _handing = true;
		// "xiama" fades the first background out and the second in, and any other name does the
		// reverse. At 0.08 per frame a fade takes about 13 frames.
		bool alphaUp = spriteName != "xiama";
		while (_handing)
		{
			if (!alphaUp)
			{
				mMountLaunchedButtonBG.alpha -= 0.08f;
				mMountLaunchedButtonBG2.alpha += 0.08f;
				if (mMountLaunchedButtonBG.alpha <= 0f)
				{
					mMountLaunchedButtonBG.alpha = 0f;
					mMountLaunchedButtonBG2.alpha = 1f;
					_handing = false;
				}
			}
			else
			{
				mMountLaunchedButtonBG.alpha += 0.08f;
				mMountLaunchedButtonBG2.alpha -= 0.08f;
				if (mMountLaunchedButtonBG.alpha >= 1f)
				{
					mMountLaunchedButtonBG.alpha = 1f;
					mMountLaunchedButtonBG2.alpha = 0f;
					_handing = false;
				}
			}
			yield return false;
		}
		yield return false;
	}
	private void Click_UpStar()
	{
		isOneKeyUp = false;
		// A single "normal" request is sent before the ownership check. If another mount is
		// selected, an alert is shown and the selection returns to the main mount.
		Global.mInterClient.IconTalk("MountSystem", string.Empty, "normal");
		if (mMountID != Global.mInterClient.mMainCharacter.mMount)
		{
			Global.Alert("你未拥有这个坐骑！");
			MountItem_Click(Global.mInterClient.mMainCharacter.mMount);
		}
	}
	public void OneKeyUp()
	{
		// Toggles the mode. Switching on sends the first "normal" request, and MountExpChange then
		// chains the timed fills. Switching off restores the button and slider and stops the fill.
		if (!isOneKeyUp)
		{
			isOneKeyUp = true;
			isOneKeyUping = true;
			Global.mInterClient.IconTalk("MountSystem", string.Empty, "normal");
			if (mMountID != Global.mInterClient.mMainCharacter.mMount)
			{
				Global.Alert("你未拥有这个坐骑！");
				MountItem_Click(Global.mInterClient.mMainCharacter.mMount);
			}
		}
		else
		{
			mUISlider.sliderValue = 1f;
			mYuanBaoUpLevelButton.spriteName = "ybshengji";
			mYuanBaoUpLevelButton.MakePixelPerfect();
			mYuanBaoUpLevelButton.alpha = 1f;
			isOneKeyUp = false;
			isUpping = false;
		}
	}
	private System.Collections.IEnumerator YuanBaoUpStarCDTime()
	{
		// After 0.3 s it restores the button sprite and unit scale.
		yield return new UnityEngine.WaitForSeconds(0.3f);
		mYuanBaoUpLevelButton.spriteName = "ybshengji";
		mYuanBaoUpLevelButton.transform.localScale = UnityEngine.Vector3.one;
		mYuanBaoUpLevelButton.MakePixelPerfect();
		yield break;
	}
	private void Click_MountUpPhase()
	{
		// Sends an "upgrade" request with no local check.
		Global.mInterClient.IconTalk("MountSystem", string.Empty, "upgrade");
	}
	private void ClickSound()
	{
		Global.OpenCloseSound();
	}
}
