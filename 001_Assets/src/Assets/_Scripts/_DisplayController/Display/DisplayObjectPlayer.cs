/*
 * Shows one character on the map and plays its queued actions: walk, run, attack, magic, die and
 * turn. The public verb methods write an Action through NextAction. When the object is idle they
 * call DoAction at once; otherwise DoAction runs later, when TheUpdate finds the animation model's
 * mEnd flag set. TheUpdate is paced by ObjUpdate, which uses the tick gap that DoAction sets. It
 * moves the pixel position between tiles, advances the animation in mPlayer and updates attached
 * effects. render chooses tint and alpha codes from status flags. SetHP and the Show_/Close_
 * methods keep the name, HP bar, star, medal and headgear labels stacked through headgearPos.
 * DestroyTheEnd either resets the object for reuse or releases it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using InterMsg;
using UnityEngine;

/// <summary>
/// Many branches below depend on mObjectType values such as 500, 501, 502, 504, 505 and 999, and on
/// mIsMain being 0 or 1.
/// </summary>
public class DisplayObjectPlayer : DisplayPixesObject {

	/// <summary>
	/// mState holds one of these codes. The verb methods start an action immediately only while the
	/// state is STATE_IDLE, and DoAction moves the object between the states.
	/// </summary>
	public const int STATE_IDLE 	= 0;
	public const int STATE_WALK 	= 1;
	public const int STATE_RUN 		= 2;
	public const int STATE_PREPARE 	= 3;
	public const int STATE_ATTACK 	= 4;
	public const int STATE_MAGIC 	= 5;
	public const int STATE_INJURY 	= 6;
	public const int STATE_DIE 		= 7;
	
	/// <summary>
	/// Holds the animation code (Action), the facing Direction (0 to 7) and the mEnd flag that
	/// TheUpdate polls. DestroyTheEnd sets it to null. TheUpdate checks for null, but render, Dress
	/// and DoAction dereference it directly.
	/// </summary>
	public DisplayGameObject 		mPlayer 						= new DisplayGameObject();
	public int 						mState							= STATE_IDLE;
	
	/// <summary>
	/// Actions waiting behind mNextAction, kept first in, first out. NextAction appends to this
	/// list only when mNextAction is already occupied, and PopAction moves the head into
	/// mNextAction once that slot is empty.
	/// </summary>
	public List<Action> 			mNextActionQueue				= new List<Action>();
	/// <summary>
	/// The action DoAction runs next. It counts as empty while its action field equals
	/// ACTION_DIR.NULL.
	/// </summary>
	public Action					mNextAction						= new Action();
	
	/// <summary>
	/// A value of -1 means the object is not moving. Move sets the remaining interpolation steps,
	/// TheUpdate counts them down to 0, then snaps to the target and writes -1 again. IsMove, MoveX
	/// and MoveY test for a value of 0 or more.
	/// </summary>
	public int						mMovingCount					= -1;
	public int 						mMagicID = 0;
	
	public float					worldX							= 0f;
	public float					worldY							= 0f;
	
	public int						mGender							= 0;
	public uint 					mID								= 0;
	public int 						XID								= 0;
	
	public int 						mGhostJob				= 0;
	public int 						mLevel					= 0;
	public int 						mRebornLevel			= 0;
	
	/// <summary>
	/// Light code last applied through mLight. It starts at -1, which no branch of render produces,
	/// so the first render always applies SetLight.
	/// </summary>
	private int 					_light							= -1;
	
	public GameMsgReceive 			_gameMsgReceive					= null;
	
	public List<DisplayEffectMC>	mEffects						= new List<DisplayEffectMC>();
	
	/// <summary>
	/// Destination tile of the current move, in logic (tile) coordinates, not pixels.
	/// </summary>
	public int						mMovingTargetX 					= 0;
	public int						mMovingTargetY 					= 0;
	
	/// <summary>
	/// Total step count of the current move. TheUpdate divides by it when it interpolates.
	/// </summary>
	public int 						mMovingStartCount 				= 0;
	
	public bool 					mDispatchEvent 					= false;
	
	public bool 					mTextNamePosAuto 				= false;
	
	/// <summary>
	/// Step count used for a walk. DoAction sets it to 12, while a run uses 16 directly.
	/// </summary>
	private int						mStep							= 0;
	public int						mCurHp							= 0;
	public int 						mMaxHp							= 0;
	public int						mCurMp							= 0;
	public int						mMaxMp							= 0;
	public UISlider					mSpritHp 						= null;
	private GameObject 				mTextHp	 						= null;
	public string 					mTextHPText 					= string.Empty;
	public bool 					mSpritHPShow 					= false;
	public Texture					mTextHPBitmapData 				= null;
	private UILabel 				mTextMsg 						= null;
	private bool 					mTextMsgShow 					= false;
	public float 					mTextMsgShowTimer 				= 5.0f;
	public float 					mShowTimer 						= 10.0f;
	public bool 					mShowTimerCheck 				= false;
	private Texture 				mEmotionImg 					= null;
	private bool 					mEmotionShow 					= false;
	private float 					mEmotionShowTimer 				= 5.0f;
	public bool 					mDisablePrepare 				= false;
	public bool 					mDisableMagic					= false;
	public bool						mDisableRun 					= false;
	
	private Texture 				mMofadunImg 					= null;
	private Vector2 				mPta 							= new Vector2(0, 0);
	/// <summary>
	/// The m injury text.
	/// </summary>
	public string 					mInjuryTextText 				= string.Empty;
	private UILabel 				mInjuryText 					= null;
	private Texture 				mInjuryTextBitmapData 			= null;
	/// <summary>
	/// Floating HP-change labels that are still alive. Add_HPChangeTips and Add_Injury keep the
	/// list to at most five entries before adding another.
	/// </summary>
	private List<UILabel> 			mInjuryTextArray 				= new List<UILabel>();
	
	private UILabel		 			mExpText 						= null;
	private List<UILabel> 			mExpTextArray 					= new List<UILabel>();
	
	/// <summary>
	/// Capped at five entries. When full, the oldest entry is removed before a crit adds a new one.
	/// </summary>
	private List<int>				mCritRateTickArray				= new List<int>();
	
	/// <summary>
	/// The constant 600 is stored here, and nothing in this class reads it.
	/// </summary>
	private int 					mActionGap						= 600;
	
	public bool 					SpeedUp							= false;
	public int 						SpeedUpParam					= 0;
	public int 						mShadowType						= 0;
	public int 						mHpHeight						= 3;
	
	public bool		 				mShowTitle						= false;
	public GameObject				TextPrefab						= null;
	public GameObject				AddExp							= null;
	public GameObject				AddHPTextPrefab					= null;
	
	public Texture					mTheLastDestDB					= null;
	public GameObject				headgeaPrefab					= null;
	public GameObject				TitlePrefab						= null;
	
	public GameObject				CritPrefab						= null;
	public GameObject				HighestPrefab					= null;
	public GameObject				MissPrefab						= null;
	public GameObject				BlockPrefab						= null;
	private Transform				MyTransform						= null;
	private GarteRel.VDD 		titleVDD						= null;
	private int						mTitleCurID						= 0;
	private Texture					mTitleBitmapData				= null;
	private GameObject				titleName						= null;
	private GameObject				gangsName						= null;
	public GameObject				YuanshenLevel					= null;
	private UILabel					titleNameLabel					= null;
	private UILabel					gangsNameLabel					= null;
	private tk2dSprite				YuanshenLevelLabel				= null;
	
	private Texture 				mBiEquipEfFootBD				= null;
	private int						mEquipEfFootRenderTick			= 0;
	private int						mEquipEfFootCurID				= 0;
	private GarteRel.VDD 		equipEfFootVDD 					= null;
	
	private int						mEquipEfBodyRenderTick			= 0;
	private int						mEquipEfBodyCurID				= 0;
	private GarteRel.VDD 		equipEfBodyVDD 					= null;
	
	private int						mMoFaDunRenderTick				= 0;
	private int						mMoFaDunCurID					= 0;
	private GarteRel.VDD 		mMoFaDun1VDD 					= null;
	private GarteRel.VDD 		mMoFaDun2VDD 					= null;
	private GarteRel.VDD 		mMoFaDun3VDD 					= null;
	private int 					mMoFaDunState 					= 0;
	
	private int 					mActionTick						= 0;
	public  GameObject 				mZhanShenSpecialTitle			= null;
	
	public DisplayEffectMCOwner 	MoFaDun 						= null;
	///SkillSound
	public SkillSound 				_SkillSound 					= null;
	///Hero
	public mHeroSound 				_mHeroSound;
	///AttackSound
	public AttackSound 				_AttackSound;
	public Texture					Default							= null;
	
	/// <summary>
	/// Set to false by StartMountTimer and back to true 5.5 seconds later by MountTimer.
	/// CheckCanMount refuses to mount while it is false.
	/// </summary>
	private bool 					mCanMount 						= true;
	public bool 					isRelive 						= false;
	
	public bool 					ShowName_Hp						= false;
	public int 						UpdateTickTime 					= 0;
	
	public tk2dSprite 				setStar							= null;
	public bool 					isSetStar						= false;
	
	public npcflag					Npc_flags;
	
	/// <summary>
	/// Base point for the headgear stack in headgearPos. Name, HP rows, titles and the star are all
	/// placed relative to its y value.
	/// </summary>
	public Vector3					mPlayerTitlePos					= new Vector3(26.59f, 108f, -1.5f);
	public GameObject 				ShadowTK2D 						= null;
	
	/// <summary>
	/// State for turning the mPlayerDir arrow of object type 999. The angle is kept in degrees,
	/// starts at 360 (direction 0), and each turn is spread over 8 render calls.
	/// </summary>
	private int 					mPlayerDirection 				= 0;
	private int 					mPlayerSpeed 					= 20;
	private int 					mPlayerDirectionOld 			= 360;
	private int 					mPlayerDirectionStep			= 0;
	private int 					mPlayerDirectionDis				= 0;
	
	/// <summary>
	/// Headgear objects keyed "gangsName", "YuanShenLevel" and "title". headgearPos checks which of
	/// these keys are present to decide the stacking order.
	/// </summary>
	public Dictionary<string, GameObject> 	headgearText			= new Dictionary<string, GameObject>();
	/// <summary>
	/// HP objects stacked by headgearPos. Only entries named "HP" or "HPBar" that are active get
	/// positioned. SetHP adds the HP slider's object to the list once.
	/// </summary>
	public List<GameObject> 				HpText					= new List<GameObject>();
	
	/// <summary>
	/// Assigning always reruns SetLight, even when the value is unchanged. render therefore assigns
	/// only when the computed code differs.
	/// </summary>
	public int mLight
	{
		get
		{
			return _light;
		}
		set
		{
			_light = value;
			SetLight();
		}
	}
	
	/// <summary>
	/// Wires the petrifaction, hide and gender queries into mPlayer as delegates, so the animation
	/// model can read this object's state. mSpritHp must already be assigned, because its
	/// foreground sprite is read here.
	/// </summary>
	public void Awake()
	{
		MyTransform = gameObject.transform;
		mState = STATE_IDLE;
		mNeedUpdate = true;
		mNeedPostRender = true;
		if(mTextName != null){
			mTextName.gameObject.SetActive(true);
		}
		// For type 502 the name label is hidden when the name differs from the fixed literal and
		// the name colour is 0xff9922. Every type 502 label is also moved to local y 97.
		if(mObjectType == 502)
		{
			if(mName != "守护神兽" && mMonsterNameColor == 0xff9922)
			{
				mTextName.gameObject.SetActive(false);
			}
			mTextName.gameObject.transform.localPosition = new Vector3(mTextName.gameObject.transform.localPosition.x, 97f, mTextName.gameObject.transform.localPosition.z);
		}		

		mPlayer.HpSprite = mSpritHp.foregroundWidget.gameObject.GetComponent<UISprite>();

		mPlayer.VipSprite = VipSprite;
		mPlayer.Petrifaction = GetPetrifaction;
		mPlayer.PlayerHide = GetPlayerHide;
		mPlayer.PlayerGender = GetPlayerGender;
		mPlayer.Action = 0;
		Clothing_sprite.color = Color.white;	
	}
	
	/// <summary>
	/// Resets a reused object: it clears every status-tint flag, removes any paralysis marker, and
	/// sets the five tk2d sprites back to "default" before rebuilding them.
	/// </summary>
	public void Init()
	{	
		mGreenColor = false;
		mRedColor = false;
		mBlueColor = false;
		mAlphaColor = false;
		mGrayColor = false;
		mMofadun = false;
		mMofadunbegin = false;
		mPetrifaction = false;
		if(ParalysisStat != null)
			Destroy(ParalysisStat.gameObject);
		InitTk2dSprite();
		Clothing_sprite.gameObject.SetActive(true);
	}
	
	public bool GetPetrifaction()
	{
		return mPetrifaction;
	}
	
	/// <summary>
	/// Returns true when the object or the whole map is set to hide. The object whose mParam equals
	/// DisplayMap.mTarget's is never reported as hidden.
	/// </summary>
	public bool GetPlayerHide()
	{
		if((HideObj || DisplayMap.PlayerHide) && (this.mParam != DisplayMap.mTarget.mParam))
		{
			return true;
		}
		return false;
	}
	
	public int GetPlayerGender()
	{
		return mGender;
	}
	
	/// <summary>
	/// Values below 1 show nothing. Once five labels exist, one of the first two is removed at
	/// random, because Range(0,2) returns 0 or 1. Unlike damage text, this label is parented to the
	/// character and so moves with it.
	/// </summary>
	public void Add_HPChangeTips(int num)
	{
		if(num < 1)
			return;
		if(mInjuryTextArray.Count >= 5)
		{
			int rand = UnityEngine.Random.Range(0,2);
			UILabel temp = mInjuryTextArray[rand];
			mInjuryTextArray.RemoveAt(rand);
			GameObject.Destroy(temp);
		}
		GameObject go = GameObject.Instantiate(AddHPTextPrefab) as GameObject;
		go.transform.parent = MyTransform;
		go.transform.localPosition = new Vector3(26.59f,1,-40);
		go.transform.localScale = new Vector3(0.1f,0.1f,1);
		RisingText text		= go.GetComponent<RisingText>();
		mInjuryText 		= text.Label;
		text.RisingTextType = RisingText.LabelType.AddHp;
		mInjuryText.text 	= "+"+num.ToString();
		mInjuryTextArray.Add(mInjuryText);
		mInjuryTextText = mInjuryText.text;
	}
	
	/// <summary>
	/// Returns early for values of 0 or more unless flags is 704 or 705, so damage arrives as a
	/// negative num. Crit (701) and highest (711) prefabs are used only when the attacker is
	/// DisplayMap.mTarget. Miss and block prefabs appear only when the attacker or this object is
	/// the target. Every other case resets flags to 0 and uses the plain TextPrefab. For example,
	/// flags 701 from another attacker ends with flags 0 and a plain number.
	/// </summary>
	public void Add_Injury(int num, uint attacker, bool Die, int flags = 301)
	{
		if(num >= 0 && flags != 704 && flags != 705)
			return;
		if(mInjuryTextArray.Count >= 5)
		{
			int rand = UnityEngine.Random.Range(0,2);
			UILabel temp = mInjuryTextArray[rand];
			mInjuryTextArray.RemoveAt(rand);
			GameObject.Destroy(temp);
		}
		if(mCritRateTickArray.Count >= 5)
		{
			mCritRateTickArray.RemoveAt(0);
		}
		GameObject go;
		if(flags == 701 && attacker == DisplayMap.mTarget.mParam)
		{
			go = GameObject.Instantiate(CritPrefab) as GameObject;
		}
		else if(flags == 711 && attacker == DisplayMap.mTarget.mParam)
		{
			go = GameObject.Instantiate(HighestPrefab) as GameObject;
		}
		else if(flags == 704)
		{
			if(attacker == DisplayMap.mTarget.mParam || this.mParam == DisplayMap.mTarget.mParam)
			{
				go = GameObject.Instantiate(MissPrefab) as GameObject;
			}
			else
			{
				flags = 0;
				go = GameObject.Instantiate(TextPrefab) as GameObject;
			}
		}
		else if(flags == 705)
		{
			if(attacker == DisplayMap.mTarget.mParam || this.mParam == DisplayMap.mTarget.mParam)
			{
				go = GameObject.Instantiate(BlockPrefab) as GameObject;
			}
			else
			{
				flags = 0;
				go = GameObject.Instantiate(TextPrefab) as GameObject;
			}
		}
		else
		{
			flags = 0;
			go = GameObject.Instantiate(TextPrefab) as GameObject;
		}
		// The text is parented to the global receiver at this object's current offset, so it stays
		// where the hit happened instead of following the character.
		go.transform.parent = Global.mGameReceive.transform;
		go.transform.localPosition = new Vector3(26.59f,1,-50f) + MyTransform.localPosition;
		go.transform.localScale = new Vector3(0.1f,0.1f,1);
		RisingText text		= go.GetComponent<RisingText>();
		text.RisingTextType = RisingText.LabelType.CutHp;

		// The attacker's facing decides which way the text drifts. If no object with that id is
		// found, this object's own facing is used.
		DisplayObjectPlayer player = (DisplayObjectPlayer)DisplayMap.mLayerMid.find_object(attacker);
		DisplayGameObject lplayer;
		if(player != null)
		{
			lplayer = player.mPlayer;
		}
		else
		{
			lplayer = mPlayer;
		}
		// Facing 0 drifts up, 1 to 3 right, 4 down and 5 to 7 left. A killing hit (Die) reverses
		// each direction. Any other Direction value leaves the prefab's default.
		if(lplayer.Direction == 0)
		{
			if(Die)
				text.RisingTextDir = RisingText.LabelDir.Down;
			else
				text.RisingTextDir = RisingText.LabelDir.Top;
		}
		else if(lplayer.Direction == 1 || lplayer.Direction == 2 || lplayer.Direction == 3)
		{
			if(Die)
				text.RisingTextDir = RisingText.LabelDir.Left;
			else
				text.RisingTextDir = RisingText.LabelDir.Right;
		}
		else if(lplayer.Direction == 4)
		{
			if(Die)
				text.RisingTextDir = RisingText.LabelDir.Top;
			else
				text.RisingTextDir = RisingText.LabelDir.Down;
		}
		else if(lplayer.Direction == 5 || lplayer.Direction == 6 || lplayer.Direction == 7)
		{
			if(Die)
				text.RisingTextDir = RisingText.LabelDir.Right;
			else
				text.RisingTextDir = RisingText.LabelDir.Left;
		}

		// Miss and block texts carry no number and are not added to mInjuryTextArray, so they do
		// not count toward the cap of five.
		if(flags != 704 && flags != 705)
		{
			mInjuryText = text.Label;
			mInjuryText.text = num.ToString();
			mInjuryTextText = mInjuryText.text;
			mInjuryTextArray.Add(mInjuryText);
		}
		switch(flags)
		{
			case 701:
				// Only for objects with mIsMain 0. The crit text moves into the HUD's left-top
				// controller. Any crit object already held in _gameMsgReceive.Crit is destroyed
				// first, so only one is shown there at a time.
				if(mIsMain == 0)
				{
					if(_gameMsgReceive.Crit != null)
					{
						GameObject.Destroy(_gameMsgReceive.Crit);
					}
					_gameMsgReceive.Crit = go;
					go.layer = 9;
					go.transform.parent = this._gameMsgReceive.mUIMsgRec._DisplayGround._LeftTopController.transform;
					go.transform.localPosition = new Vector3(347,-170,-50);
					go.transform.localScale = new Vector3(1.2f,1.2f,1);
					text.RisingCutType = RisingText.CutType.Double;
					mCritRateTickArray.Add(0);
				}
			break;
			case 703:
				mInjuryText.text = "反弹: "+num;
			break;
			case 704:
				text.RisingCutType = RisingText.CutType.Miss;
			break;
			case 705:
				text.RisingCutType = RisingText.CutType.Block;
			break;
			case 711:
				text.RisingCutType = RisingText.CutType.Highest;
				// Scale 20 replaces the 0.1 set above for the 711 text.
				go.transform.localScale = new Vector3(20,20,1);
			break;
		}
	}
	
	/// <summary>
	/// Splits the absolute amount into two parts, myHurt = total*10/11 (integer) and the remainder.
	/// Example: num -110 gives total 110, myHurt 100 and otherHurt 10. When the attacker is the
	/// target, VIPTIME is positive and flags is 0, the result is "-100", three newlines, then
	/// "-10". Because it writes mInjuryText's alignment, mInjuryText must already be set.
	/// </summary>
	private string ShowHurtNum(int num, uint attacker, int flags = 0)
	{
		int total = Mathf.Abs(0-num);
		int myHurt = (int)(total*10/11);
		int otherHurt = total-myHurt;
		string symbol;
		string showStr = string.Empty;
		if(num >= 0)
		{
			symbol = "+";
		}
		else
		{
			symbol = "-";
		}
		if(DisplayMap.mTarget != null && attacker == DisplayMap.mTarget.mParam)
		{
			if(UIMsgReceive.VIPTIME > 0)
			{
				string t = string.Empty;
				switch(flags)
				{
					case 0:
						t = "\n\n\n-";
					break;
					case 701:
					case 711:
						t = "\n-";
					break;
				}
				showStr = symbol+myHurt.ToString()+t+otherHurt.ToString();
				mInjuryText.alignment = NGUIText.Alignment.Left;
				mInjuryText.overflowMethod = UILabel.Overflow.ResizeFreely;
			}
			else
			{
				showStr = num.ToString();
			}
		}
		else
		{
			showStr = num.ToString();
		}
		return showStr;
	}
	
	/// <summary>
	/// Same pattern as the HP tips, with a cap of five labels and a random removal from the first
	/// two. It returns early when num is not positive or no AddExp prefab is assigned. The label is
	/// parented to the global receiver, so it does not follow the character.
	/// </summary>
	public void Add_Exp(int num)
	{
		if(num <= 0 || AddExp == null)
			return;
		if(mExpTextArray.Count >= 5)
		{
			int rand = UnityEngine.Random.Range(0,2);
			UILabel temp = mExpTextArray[rand];
			mExpTextArray.RemoveAt(rand);
			GameObject.Destroy(temp);
		}		
		GameObject go = GameObject.Instantiate(AddExp) as GameObject;
		go.transform.parent = Global.mGameReceive.transform;
		go.transform.localPosition = new Vector3(26.59f,1,-40)+MyTransform.localPosition;
		go.transform.localScale = new Vector3(0.1f,0.1f,1);
		RisingText text		= go.GetComponent<RisingText>();
		mExpText 			= text.Label;
		text.RisingTextType = RisingText.LabelType.AddExp;
		mExpText.text 		= "#+"+num.ToString();
		mExpTextArray.Add(mExpText);
	}
	
	/// <summary>
	/// Gives the animation model the shared loader before the base class attaches this object to
	/// the layer.
	/// </summary>
	public override void set_owner(DisplayLayer pixesLayer)
	{
		mPlayer.set_loader(DisplayMap.mAnimLoader);	
		base.set_owner(pixesLayer);
	}
	
	/// <summary>
	/// With _destroy false the object is reset for reuse: the queue, movement, state, overlays and
	/// headgear are cleared, and the method returns without calling the base. With true, references
	/// are dropped and the base teardown runs. mLight is set to 0 first because SetLight then reads
	/// mPlayer.Action, which must happen before mPlayer becomes null.
	/// </summary>
	public override void DestroyTheEnd(bool _destroy)
	{
		mLight = 0;
		mPlayer.DestroyTheEnd();
		if(_destroy == false)
		{
			mNextActionQueue.Clear();
	
			mMovingCount = -1;
	
			mMovingTargetX = 0;
			mMovingTargetY = 0;

			mState = STATE_IDLE;

			if(DisplayMap.GameItem != null)
			{
				DestroyTk2dSprite();
				if(mName == GameMsgReceive.ZhanShenName)
				{
					// Removes the special title child that was created for the object whose name
					// matches GameMsgReceive.ZhanShenName.
					Transform s =  this.transform.FindChild("ZhanShenTitle(Clone)");
					if(s != null)
					{
						Destroy(s.gameObject);
					}
				}
			}
			if(MoFaDunEffect != null)
				Destroy(MoFaDunEffect);
			mMofadun = false;
			mMofadunbegin = false;
			mPetrifaction = false;
			ShowName_Hp = false;
			mDisableMagic = false;
			mMountReady = false;
			MedalSprite.SetSprite("default");
			MedalSprite.gameObject.SetActive(false);
			setStar.SetSprite("default");
			setStar.gameObject.SetActive(false);
			VipSprite.gameObject.SetActive(false);
			Npc_flags.gameObject.SetActive(false);
			mEffects.Clear();
			mMofadun = false;
			if(gangsName != null)
			{
				headgearText.Remove("gangsName");
				Destroy(gangsName);
			}
			// The Yuanshen object is deactivated, not destroyed, because Show_YuanShenLevel reuses
			// this same object and only reparents and reactivates it.
			if(YuanshenLevel != null)
			{
				headgearText.Remove("YuanShenLevel");
				YuanshenLevel.SetActive(false);
			}
			if(titleName != null)
			{
				headgearText.Remove("title");
				Destroy(titleName);
			}
			// mTextHp is removed from HpText before it is destroyed, so headgearPos does not
			// position a destroyed object.
			if(mTextHp != null)
			{
				if(HpText.Contains(mTextHp))
				{
					HpText.Remove(mTextHp);
				}
				Destroy(mTextHp);
			}
			mSpritHp.gameObject.SetActive(false);
			mTextName.text = string.Empty;
			mPlayer = null;
			mNextAction = new Action();
			if(mZhanShenSpecialTitle != null)
			{
				Destroy(mZhanShenSpecialTitle);
			}
			return;
		}
		if (mTextHPBitmapData != null) {
			mTextHPBitmapData = null;
		}
		if (mInjuryTextBitmapData != null) {
			mInjuryTextBitmapData = null;
		}
		mPlayer = null;
		mNextAction = null;
		mEffects = null;
		mSpritHp = null;
		mEmotionImg = null;
		base.DestroyTheEnd(_destroy);
	}
	
	/// <summary>
	/// Stores the text and flags it as shown. processMsgShowTimer and processShowTimer clear that
	/// flag.
	/// </summary>
	public string msg {
		set {
			if (mTextMsg == null) {
				mTextMsg = new UILabel ();
			}
			mTextMsg.text = value;
			
			mTextMsgShow = true;
		}
	}
	
	/// <summary>
	/// A null texture clears the emotion image and hides it. Any other texture replaces the image
	/// and shows it.
	/// </summary>
	public void ShowEmotion (Texture emotion, bool nohide)
	{
		if (emotion != null) {
			this.mEmotionImg = emotion;
			mEmotionShow = true;
			return;
		} else {
			mEmotionImg = null;
			mEmotionShow = false;
			return;
		}
	}
	
	private void processMsgShowTimer ()
	{
		mTextMsgShow = false;
	}
	
	private void processShowTimer ()
	{
		mTextMsgShow = false;
		mShowTimerCheck = false;
	}
	
	private void processEmotionShowTimer ()
	{
		mEmotionShow = false;
	}
	
	/// <summary>
	/// Stores the values, then takes the first matching branch. ShowName_Hp forces the name and bar
	/// visible. A full HP bar without it sets visibility by team membership and returns before the
	/// bar value is updated. A value of 0 or less hides the bar and returns. Otherwise the bar and
	/// text are updated. Every exit calls headgearPos, because the stacking depends on which parts
	/// are active.
	/// </summary>
	public void SetHP(int cur_hp, int max_hp) {
		mCurHp = cur_hp;
		mMaxHp = max_hp;
		
		if (mSpritHp != null && mIsMain == 1 && mState != STATE_DIE) {
			mSpritHp.gameObject.SetActive(true);
			if(!HpText.Contains(mSpritHp.gameObject))
			{
				HpText.Add(mSpritHp.gameObject);
			}
		}
		
		if(ShowName_Hp == true) 
		{
			mTextName.gameObject.SetActive(true);
			mSpritHp.gameObject.SetActive(true);
			if(mTextHp != null && mObjectType != 501 && mObjectType != 999)
				mTextHp.SetActive(true);
			if(mZhanShenSpecialTitle != null)
				mZhanShenSpecialTitle.SetActive(true);
		}
		else if(cur_hp == max_hp)
		{
			// Ghost entries are keyed by mParam as a string. The same lock on mGhosts is taken
			// wherever this class reads that dictionary.
			lock (Global.mInterClient.mMap.mGhosts)
			{
				if(Global.mInterClient.mMap.mGhosts.ContainsKey(mParam+""))
				{
					//组队成员
					if(Global.mInterClient.mMap.mGhosts[mParam+""].mTeamID > 0 && Global.mInterClient.mMap.mGhosts[mParam+""].mTeamID == Global.mInterClient.mMainCharacter.mTeamID)
					{
						if(mObjectType == 502)
						{
							mTextName.gameObject.SetActive(true);
						}
					}
					else
					{
						if(mObjectType == 502 )
						{
							if(mName != "守护神兽" && mMonsterNameColor == 0xff9922)
							{
								mTextName.gameObject.SetActive(false);
							}
						}
						// Non-teammates at full HP get a full bar value. The bar and HP text are
						// also hidden unless the object is the main one (mIsMain 1).
						mSpritHp.value = 1f;
						if(mIsMain != 1)
						{
							if(mSpritHp!=null)
							{
								if(mSpritHp.gameObject.activeSelf == true)
								{
									mSpritHp.gameObject.SetActive(false);
								}
							}
							if(mTextHp != null)
							{
								if(mTextHp.activeSelf == true)
								{
									mTextHp.SetActive(false);
								}
							}
						}	
					}
				}
				else
				{
					// Objects with no ghost entry hide their name, bar and HP text at full HP.
					mTextName.gameObject.SetActive(false);
					mSpritHp.gameObject.SetActive(false);
					if(mTextHp != null)
						mTextHp.SetActive(false);
				}
			}
			if(mZhanShenSpecialTitle != null)
				mZhanShenSpecialTitle.SetActive(false);
			headgearPos();
			return;
		}
		if(max_hp <= 0 || cur_hp <= 0)
		{
			mSpritHp.gameObject.SetActive(false);
			if(mTextHp != null)
				mTextHp.SetActive(false);
			if(mZhanShenSpecialTitle != null)
				mZhanShenSpecialTitle.SetActive(false);
			headgearPos();
			return;
		}
		// Both HP values are positive here, so the first branch means cur_hp is at least max_hp.
		// cur_hp equals max_hp here only when ShowName_Hp is set. A value above max on a non-main
		// object without ShowName_Hp hides the bar and returns.
		if(cur_hp <= 0 || cur_hp >= max_hp)
		{
			if(mIsMain == 0 && !ShowName_Hp)
			{
				mSpritHp.gameObject.SetActive(false);
				if(mTextHp != null)
					mTextHp.SetActive(false);
				if(mZhanShenSpecialTitle != null)
					mZhanShenSpecialTitle.SetActive(false);
				headgearPos();
				return;
			}
		}
		else
		{
			mSpritHp.gameObject.SetActive(true);
			if(mTextHp != null && mObjectType != 501 && mObjectType != 999)
				mTextHp.SetActive(true);
			if(mZhanShenSpecialTitle != null)
				mZhanShenSpecialTitle.SetActive(true);
		}
		if (mSpritHp != null) {
			// Fill fraction. For example, 30 of 120 HP gives 0.25 on both the slider and, for the
			// main object, the HUD bar.
			mSpritHp.value = (float)cur_hp / (float)max_hp;
			mSpritHp.sliderValue = (float)cur_hp/(float)max_hp;
			if(mIsMain == 1){
				if(_gameMsgReceive == null)
				{
					// Looked up lazily from the scene object named "Game" on the first main-object
					// update.
					_gameMsgReceive = GameObject.Find("Game").GetComponent<GameMsgReceive>();
				}
				_gameMsgReceive.mUIMsgRec._DisplayGround.EXP.Label_Lift.text = cur_hp + "/" + max_hp;
				_gameMsgReceive.mUIMsgRec._DisplayGround.EXP.Lift.sliderValue = mSpritHp.value;
			}
			if(!HpText.Contains(mSpritHp.gameObject))
			{
				HpText.Add(mSpritHp.gameObject);
			}
		}
		
		mTextHPText = cur_hp + "/" + max_hp;
		if (mTextHp != null) {
			mTextHp.GetComponent<UILabel>().text = mTextHPText;
		}

		if(mObjectType == 502 && mTextHp != null && mTextHp.activeSelf == true)
		{
			mTextName.gameObject.SetActive(true);
		}
		
		// Types 501 and 999 never keep the HP text label visible, whatever the branches above set.
		if (mTextHp != null) {
			if (mObjectType == 501 || mObjectType == 999) {
				if(mTextHp.activeSelf == true)
				{
					mTextHp.gameObject.SetActive(false);
				}
			}
		}		
		
		
		headgearPos();
	}
	
	/// <summary>
	/// Dead objects cannot be hit. Otherwise the point is shifted into the object's own pixel space
	/// before mPlayer tests it.
	/// </summary>
	public override bool MyHitTest(int x, int y)
	{
		if(mState == STATE_DIE)
		{
			return false;
		}
		
		if (mPlayer.MyHitTest (x - mPixelPositionX, y - mPixelPositionY)) {
			return true;
		}

		return false;
	}
	
	/// <summary>
	/// The first call seeds the schedule with the current tick. Each later call runs TheUpdate at
	/// most once and advances the due tick by one gap, returning whether it ran. Example with gap
	/// 20 seeded at 1000: tick 1000 runs (next 1020), tick 1010 does not, tick 1050 runs (next
	/// 1040), so a late caller catches up one update per call.
	/// </summary>
	public bool ObjUpdate (int tick)
	{
		if (mNewUpdateTick == 0) {
			mNewUpdateTick = tick;
		}
		
		while (mNewUpdateTick <= tick) {
			mNewUpdateTick += mNewUpdateGap;
			TheUpdate ();
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Tiles are 48 by 32 pixels. The logic position stays on the start tile until the last step,
	/// while the pixel position is interpolated. Example: a 12-step walk from tile x 10 to 11.
	/// After the first decrement, step 1 gives dx = 48*1/12 = 4, so pixel x becomes 484. At count 0
	/// the position snaps to pixel x 528.
	/// </summary>
	public override void TheUpdate ()
	{
		int dx = 0;
		int dy = 0;
		// 如果正在跑动，则每次更新的时候在目标点和端点之间做插值
		if (mMovingCount > 0) {
			mMovingCount--;
			
			// 最后一步需要直接设置到目标点
			if (mMovingCount <= 0) {
				mLogicPositionX = mMovingTargetX;
				mLogicPositionY = mMovingTargetY;
				
				mPixelPositionX = mLogicPositionX * 48;
				mPixelPositionY = mLogicPositionY * 32;
				
				mMovingCount = -1;
				// Marking the animation finished lets the mEnd check below start the next queued
				// action in this same update.
				mPlayer.mEnd = true;
			} else {			
				int target_x = mLogicPositionX * 48;
				int target_y = mLogicPositionY * 32;
				
				int end_x = mMovingTargetX * 48;
				int end_y = mMovingTargetY * 32;
				
				int totalStep = mMovingStartCount;
				int step = mMovingStartCount - mMovingCount;
				
				dx = (end_x - target_x) * step / totalStep;
				dy = (end_y - target_y) * step / totalStep;				
				
				mPixelPositionX = target_x + dx;
				mPixelPositionY = target_y + dy;			
			}
		}
		
		// 状态更新
		if (mPlayer != null) {
			mPlayer.next();
		}
		
		if (mPlayer != null && mPlayer.mEnd) {
			DoAction();
		}
		
		// Iterates backwards so that remove_effect does not shift entries that are still to be
		// visited.
		for(int i=mEffects.Count-1 ; i>=0 ; i--) 
		{
			DisplayEffectMC ef = mEffects[i];
			if(!ef.mPlayFlag) 
			{
				remove_effect(ef);
				continue;
			}
						
			ef.TheUpdate();
		}
		UpdateShadow();
	}
	
	/// <summary>
	/// Keeps the pooled shadow at a fixed offset from the character each update. The shadow is not
	/// a child, so it does not follow the character automatically.
	/// </summary>
	void UpdateShadow()
	{
		Vector3 v = transform.localPosition;
		v.x = v.x + 22.75f;
		v.y = v.y - 18;
		v.z = 0.01f + 0.02f;
		ShadowTK2D.transform.localPosition = v;
	}
	
	/// <summary>
	/// The shadow is moved into a shared pool outside this object's hierarchy. That is why
	/// OnDestroy must destroy it explicitly.
	/// </summary>
	protected void Start()
	{
		ShadowTK2D.transform.parent = GameMsgReceive.ShadowPool;
	}
	
	void OnDestroy()
	{
		Destroy(ShadowTK2D);
	}
	
	public virtual void DoHarf()
	{
	}
	
	/// <summary>
	/// For non-main objects, some slots are overridden by map display settings before mPlayer.dress
	/// runs. Type 1 and type 2 apply only to object type 501. Slot 0 becomes 8 or 1008 (by gender
	/// 200) for type 501, or 3005 for type 500 whose name lacks the fixed literal. Slot 1 becomes
	/// 40. Slot 2 becomes 0 when wings are hidden, else 2. Slot 3 sets mMountReady (a negative id
	/// means not ready) and switches idle and run codes 0 and 2 to the mounted codes 8 and 9, or
	/// back.
	/// </summary>
	public void Dress (int type, int id)
	{
		if (mPlayer.mDress == null) {
			mPlayer.mDress = new int[4];
		}
		
		if(mIsMain != 1)
		{
			switch (type) 
			{
			case 0:
				switch(mObjectType)
				{
				case 501:
					if (DisplayMap.mUsePlayerLast) {
						lock (Global.mInterClient.mMap.mGhosts) {
							// The override applies when the ghost has no item at key -6, or that
							// item's type passes InterItemDef.Isshenqi. The ghost entry is indexed
							// without a ContainsKey check.
							if (!Global.mInterClient.mMap.mGhosts [mParam + ""].mInfoItems.ContainsKey (-6) || InterItemDef.Isshenqi (((InterItem)Global.mInterClient.mMap.mGhosts [mParam + ""].mInfoItems [-6]).mTypeID)) {
								if (mGender == 200) {
									id = 8;
								} else {
									id = 1008;
								}
							}
						}
					}
					break;
				case 500:
					if(DisplayMap.mUseNPCLast && !mName.Contains("火堆"))
					{
						id = 3005;
					}
					break;
				default:
					break;
				}
				break;
			case 1:
				if (mObjectType == 501 && DisplayMap.mUsePlayerLast) 
				{
					lock (Global.mInterClient.mMap.mGhosts) {
						if (!Global.mInterClient.mMap.mGhosts [mParam + ""].mInfoItems.ContainsKey (-6) || InterItemDef.Isshenqi (((InterItem)Global.mInterClient.mMap.mGhosts [mParam + ""].mInfoItems [-6]).mTypeID))  
						{	
							id = 40;
						}
					}
				}
				break;
			case 2:
				if(mObjectType == 501) 
				{
					if (DisplayMap.mHideWing) {
						id = 0;
					} else {
						if (DisplayMap.mUsePlayerLast) {
							id = 2;
						}
					}
				}
				break;
			}
		}
		
		mPlayer.dress (type, id);
		// Weapon, wing and mount sprites are reset to "default" and hidden after every dress call.
		if(DisplayMap.GameItem != null)
		{
			Weapon_sprite.SetSprite(DisplayMap.GameItem,"default");
			Weapon_sprite.gameObject.SetActive(false);
			Wing_sprite.SetSprite(DisplayMap.GameItem,"default");
			Wing_sprite.gameObject.SetActive(false);
			Mount_sprite.SetSprite(DisplayMap.GameItem,"default");
			Mount_sprite.gameObject.SetActive(false);
		}
		if (type == 3) {
			if (id < 0) {
				this.mMountReady = false;
			} else {
				this.mMountReady = true;
			}
			if(CheckCanMount() == false)
			{
				switch (mPlayer.Action) {
				case 8:
					mPlayer.Action = 0;
					break;
				case 9:
					mPlayer.Action = 2;
					break;
				default:
					break;
				}
			}
			else
			{
				switch (mPlayer.Action) {
				case 0:
					mPlayer.Action = 8;
					break;
				case 2:
					mPlayer.Action = 9;
					break;
				default:
					break;
				} 
			}
		}
	}
	
	/// <summary>
	/// Picks a light code by priority: gray, then alpha, then green, then red. When the map reports
	/// a non-zero alpha at this tile, 10 is added: gray 6 or 16, alpha 5 or 15, green 2 or 12, red
	/// 3 or 13, none 0 or 15. Example: red with a non-zero map alpha gives 13, which SetLight shows
	/// as red at half alpha.
	/// </summary>
	public override void render ()
	{
		if(DisplayMap.initflag == true)
		{
			mAlpha = DisplayMap.GetAlphaLogic(mLogicPositionX, mLogicPositionY);
		}
		else
		{
			mAlpha = 0;
		}
		int ll = 0;
		if(mGrayColor)
		{
			if(mAlpha != 0)
			{
				ll = 16;
			}
			else
				ll = 6;
		}
		else if(mAlphaColor)
		{
			if(mAlpha != 0)
			{
				ll = 15;
			}
			else
				ll = 5;
		}
		else if(mGreenColor) 
		{
			if(mAlpha != 0)
			{
				ll = 12;
			}
			else
				ll = 2;
		}
		else if(mRedColor)
		{
			if(mAlpha != 0)
			{
				ll = 13;
			}
			else
				ll = 3;
		}
		else if(mAlpha != 0)
		{
			ll = 15;
		}
		
		if(ll != mLight)
		{
			mLight = ll;
		}
		mPlayer.draw (Clothing_sprite, Weapon_sprite, Wing_sprite, Mount_sprite,mObjectType);

		// Type 999 rotates its direction arrow over 8 render calls, taking the shorter way round.
		// The angle for a direction is 360 minus 45 per step. Example: from 360 (direction 0) to
		// direction 2 (270), ld is 90 and rd is 270, so the turn is -90. That is -11 per call
		// (integer division), and the final call snaps to exactly 270. On a tie, the negative turn
		// is taken.
		if(mObjectType == 999)
		{
			mPlayerDir.localPosition = new Vector3(23,-18,4);
			if(mPlayerDirection != mPlayer.Direction)
			{
				int oldDir = mPlayerDirectionOld,newDir = 360-mPlayer.Direction*45;
				int ld=0,rd=0;
				if(oldDir < newDir)
				{
					ld = 360 + oldDir - newDir;
				}
				else
				{
					ld = oldDir - newDir;
				}
				
				if(oldDir < newDir)
				{
					rd = newDir - oldDir;
				}
				else
				{
					rd = 360 - oldDir + newDir;
				}
				if(ld > rd)
				{
					mPlayerDirectionDis = rd;
				}
				else
				{
					mPlayerDirectionDis = -ld;
				}
				
				mPlayerDirectionOld = newDir;
				mPlayerDirection = mPlayer.Direction;
				mPlayerDirectionStep = 8;
			}
			if(mPlayerDirectionStep > 0)
			{
				int dstep = mPlayerDirectionDis/8;
				mPlayerDir.localEulerAngles = new Vector3(60f,0,mPlayerDir.localEulerAngles.z + dstep);
				mPlayerDirectionStep--;
				if(mPlayerDirectionStep == 0)
				{
					mPlayerDir.localEulerAngles = new Vector3(60f,0,mPlayerDirectionOld);
				}
			}
		}
		// Draws only effects that are still playing. Effects that have finished are removed in
		// TheUpdate, not here.
		for(int i=mEffects.Count-1;i>=0;i--) {
			DisplayEffectMC eff = mEffects[i];
			if(eff.mPlayFlag) {
				eff.Draw(this, 0, 0);
			}
		}

		base.render ();
	}
	
	#region Light
	/// <summary>
	/// Sets _SpecColor on the clothing and weapon materials. Reading Renderer.material gives this
	/// object its own material instance, so other characters are not affected.
	/// </summary>
	public void HighLight(bool isHighLight){
		if(isHighLight){
			this.Clothing_sprite.GetComponent<Renderer>().material.SetColor("_SpecColor" , new Color(0.2509804f, 0.2509804f, 0.2509804f, 1));
			this.Weapon_sprite.GetComponent<Renderer>().material.SetColor("_SpecColor" , new Color(0.2509804f, 0.2509804f, 0.2509804f, 1));
		}else{
			this.Clothing_sprite.GetComponent<Renderer>().material.SetColor("_SpecColor" , new Color(0, 0, 0, 1));
			this.Weapon_sprite.GetComponent<Renderer>().material.SetColor("_SpecColor" , new Color(0, 0, 0, 1));
		}
	}
	#endregion
	
	/// <summary>
	/// Clears the emotion image before delegating to the parameterless postRender.
	/// </summary>
	public override void postRender (int fix)
	{
		if(mEmotionShow) {	
			
			mEmotionImg = null;

			if(mEmotionImg) {	
				mEmotionShow = false;
			}
		} else {
			mEmotionImg = null;
		}
		
		postRender ();

	}
	
	/// <summary>
	/// Maps light codes to tint and alpha. 0 gives white at full alpha, 2 green, 3 red, 6 the blue
	/// colour, 12 white at half alpha, 13 red at half, and 16 blue at half. Codes 5 and 15 only
	/// halve alpha and leave the current tint. Any other code changes nothing.
	/// </summary>
	private void SetLight()
	{
		switch(mLight)
		{
		case 0:
			SetStatusColor(0);
			SetAlpha(1);
			break;
		case 2:
			SetStatusColor(1);
			break;
		case 3:
			SetStatusColor(3);
			break;
		case 5:
			SetAlpha(0.5f);
			break;
		case 6:
			SetStatusColor(2);
			break;
		case 12:
			SetStatusColor(0);
			SetAlpha(0.5f);
			break;
		case 13:
			SetStatusColor(3);
			SetAlpha(0.5f);
			break;
		case 15:
			SetAlpha(0.5f);
			break;
		case 16:
			SetStatusColor(2);
			SetAlpha(0.5f);
			break;
		default:
			break;
		}
	}
	
	private void SetAlpha(float a)
	{
		Color c;
		if(Weapon_sprite != null)
		{
			c = Weapon_sprite.color;
			c.a = a;
			Weapon_sprite.color = c;
		}
		if(Clothing_sprite != null)
		{
			c = Clothing_sprite.color;
			c.a = a;
			Clothing_sprite.color = c;
		}
		if(Wing_sprite != null)
		{
			c = Wing_sprite.color;
			c.a = a;
			Wing_sprite.color = c;
		}
		if(Mount_sprite != null)
		{
			c = Mount_sprite.color;
			c.a = a;
			Mount_sprite.color = c;
		}
	}
	
	/// <summary>
	/// While the animation code is 7, which DoAction sets on death, any requested tint is replaced
	/// with white.
	/// </summary>
	private void SetStatusColor(int _light)
	{
		if(mPlayer.Action == 7)
		{
			_light = 0;
		}
		switch(_light)
		{
			case 0:
				if (Clothing_sprite != null) {
					Clothing_sprite.color = Color.white;					
				}			
			
				if (Weapon_sprite != null) {
					Weapon_sprite.color = Color.white;					
				}	
							
			
				if (Mount_sprite != null) {				
					Mount_sprite.color = Color.white;						
				}
				
				if(Wing_sprite != null)
				{
					Wing_sprite.color = Color.white;
				}
			break;
			case 1:
				if (Clothing_sprite != null) {
					Clothing_sprite.color = Color.green;					
				}
				if (Weapon_sprite != null) {
					Weapon_sprite.color = Color.green;					
				}
				
				if (Mount_sprite != null) {
					Mount_sprite.color = Color.green;						
				}
				
				if(Wing_sprite != null)
				{
					Wing_sprite.color = Color.green;
				}
			break;
			case 2:
				if (Clothing_sprite != null) {
					Clothing_sprite.color = new Color(0,0.415f,0.984f);					
				}
			
				if (Weapon_sprite != null) {
					Weapon_sprite.color = new Color(0,0.415f,0.984f);					
				}
			
				if(Mount_sprite != null) {
					Mount_sprite.color = new Color(0,0.415f,0.984f);					
				}
				
				if(Wing_sprite != null)
				{
					Wing_sprite.color = new Color(0,0.415f,0.984f);
				}
			break;
			case 3:
				if (Clothing_sprite != null) {
					Clothing_sprite.color = Color.red;					
				}
			
				if (Weapon_sprite != null) {
					Weapon_sprite.color = Color.red;					
				}
			
				if(Mount_sprite != null) {
					Mount_sprite.color = Color.red;					
				}	
				
				if(Wing_sprite != null)
				{
					Wing_sprite.color = Color.red;
				}
			break;
		}
	}
	
	public override void set_position (int x, int y)
	{
		base.set_position (x, y);
	}
	
	/// <summary>
	/// Ignores an effect that is already attached, so one effect is never updated or drawn twice
	/// per pass.
	/// </summary>
	public void add_effect (DisplayEffectMC eff)
	{
		int iindex = mEffects.IndexOf (eff);
		
		if (iindex < 0) {
			mEffects.Add (eff);
		}
	}
	
	public void remove_effect (DisplayEffectMC eff)
	{
		if(mEffects.Contains (eff)) {
			mEffects.Remove (eff);
		}
	}
	
	/// <summary>
	/// Runs when the current animation finishes, or at once from an idle verb call. Each call first
	/// resets the tick gap to mPlayerSpeed and clears mMagicID. With no pending action, the object
	/// falls back to an idle or mounted pose. Otherwise it applies the pending direction, performs
	/// the action, empties the slot and pulls the next queued action forward.
	/// </summary>
	protected virtual void DoAction ()
	{
		mNewUpdateGap = mPlayerSpeed;
		mMagicID = 0;
		if (mState == STATE_DIE && mNextAction.action != (int)ACTION_DIR.NULL) {
			// 防止服务器连续发送了die和walk等，而因为判断过快正好紧接在后面的状态会被吞掉
			mNextAction.action = (int)ACTION_DIR.NULL;
			mNextAction.dir = (int)ACTION_DIR.NULL;
			PopAction ();			
			
			return;
		}

		if (mNextAction.action == (int)ACTION_DIR.NULL) {
			// A dead object with nothing pending stays dead. Only a pending isRelive flag turns on
			// the idle pose once and clears the flag.
			if (mState == STATE_DIE) {
				PopAction ();
				if(isRelive == true)
				{
					Idle();
					isRelive = false;
				}
				return;
			} else if (mState == STATE_ATTACK || mState == STATE_MAGIC) {
	
				if (mDisablePrepare) {
					Idle();
				} else {
					if(CheckCanMount())
					{
						mPlayer.Action = 8;
						if(Clothing_sprite.gameObject.activeSelf)
						{
							Mount_sprite.gameObject.SetActive(true);
						}
					}
					else
					{
						mPlayer.Action = 0;
						Mount_sprite.gameObject.SetActive(false);
					}
				}
			} else if (mState == STATE_IDLE) {
				// When the animation code is 3, the pose goes through Idle without resetting
				// mPlayer. Otherwise mPlayer.reset runs before the idle or mounted code is chosen.
				if (mPlayer.Action == 3) {
					Idle();
				} else {
					mPlayer.reset ();
					if ((mState == STATE_IDLE)) {	
						if(CheckCanMount())
						{
							mPlayer.Action = 8;
							if(Clothing_sprite.gameObject.activeSelf)
							{
								Mount_sprite.gameObject.SetActive(true);
							}
						}
						else
						{
							mPlayer.Action = 0;
							Mount_sprite.gameObject.SetActive(false);
						}
					}
				}
			}
			mState = STATE_IDLE;
			return;
		}
		
		// The new facing is applied before the action starts. -1 marks the direction as consumed,
		// so it is not applied again.
		if (mNextAction.dir >= 0) {
			mPlayer.Direction = mNextAction.dir;
			mNextAction.dir = -1;
		}
		
		int action = mNextAction.action;
		// A turn only changes the facing. It clears itself and recurses immediately, so a run of
		// queued turns is handled in one call and the next real action starts in the same update.
		if (action == (int)ACTION_DIR.TRUN) {
			mNextAction.action = (int)ACTION_DIR.NULL;
			PopAction ();
			DoAction ();
			return;
		}
		
		DisplayEffect neweff = new DisplayEffect ();
		
		switch (action) {
		case (int)ACTION_DIR.WALK:
		case (int)ACTION_DIR.MOUNTWALK:
			// SpeedUp shortens the gap between updates. For example, mPlayerSpeed 20 and
			// SpeedUpParam 5 give an update every 15 ticks.
			if (SpeedUp) {
				mNewUpdateGap = mPlayerSpeed - SpeedUpParam;
			}
			
			mStep = 12;
			// Types 502 and 504 use walk code 1, or 2 for special monsters. Other types use the
			// mounted move code 9 when CheckCanMount allows it, else 2. The mount sprite is shown
			// only if the clothing sprite is active.
			if (mObjectType == 502 || mObjectType == 504) {
				if(mSpecialMonster)
				{
					mPlayer.Action = 2;
				}
				else
				{
					mPlayer.Action = 1;				
				}
			} else {
				if (CheckCanMount()) {
					mPlayer.Action = 9;
					if(Clothing_sprite.gameObject.activeSelf)
					{
						Mount_sprite.gameObject.SetActive(true);
					}
				} else {
					mPlayer.Action = 2;
					Mount_sprite.gameObject.SetActive(false);
				}
			}
			this.Move(mStep, mNextAction.nx, mNextAction.ny);
			mState = STATE_WALK;
			break;
		case (int)ACTION_DIR.RUN:
			if (SpeedUp) {
				mNewUpdateGap = mPlayerSpeed - SpeedUpParam;
			}
			// A run interpolates over 16 updates, against 12 for a walk, toward whatever tile nx
			// and ny name.
			this.Move(16, mNextAction.nx, mNextAction.ny);
			if (mDisableRun) {
				if(mSpecialMonster)
				{
					mPlayer.Action = 2;
				}
				else
				{
					mPlayer.Action = 1;
				}
			} else {
				mPlayer.Action = 2;
			}
			if(mMountReady)
			{
				if(Clothing_sprite.gameObject.activeSelf)
				{
					Mount_sprite.gameObject.SetActive(true);
				}
			}
			mState = STATE_RUN;
			break;
		case (int)ACTION_DIR.PHYSICS_ATTACK:
			// Attacking while a mount is ready blocks remounting for 5.5 seconds. For the main
			// object, a mounted pose (8 or 9) also triggers the dismount display. When
			// mSetectMount is set, it additionally sends OperatorMount with 2.
			if(mMountReady) {
				StartMountTimer();
				if(mIsMain == 1) 
				{
					if(mPlayer.Action == 8 || mPlayer.Action == 9)
					{
						
						_gameMsgReceive.processLaunchedMount(this.mParam);
						Mount_sprite.gameObject.SetActive(false);
						if(mSetectMount) 
						{
							int type = Global.mInterClient.mMainCharacter.mMounts.mTypeId;
							int id = Global.mInterClient.mMainCharacter.mMounts.mIndexId;
							Global.mInterClient.OperatorMount(2,id,type);
						}
					}
				}
			}
			if (mNextAction.eff != null) 
			{
				mMagicID = mNextAction.eff.skill_type;
				
				// use magic
				if(mIsMain == 1)
				{
					// Sounds play only for the main object, chosen by the skill type of the
					// effect.
					if (mMagicID == 100) {
						((AudioSource)_AttackSound.GetComponent<AudioSource>()).volume = 1.0f;
						_AttackSound.PlaySound(1201);
					} else if (mMagicID == 102) {
						if(_mHeroSound != null) {
							if (mGender == 200) {
								((AudioSource)_mHeroSound.GetComponent<AudioSource>()).volume = 1.0f;
								_mHeroSound.PlaySound(1111);
							} 
							if(mGender == 201) {
								((AudioSource)_mHeroSound.GetComponent<AudioSource>()).volume = 1.0f;
								_mHeroSound.PlaySound(1112);
							}
						}
					} else if (mMagicID == 104) {
						((AudioSource)_SkillSound.GetComponent<AudioSource>()).volume = 1.0f;
						_SkillSound.PlaySound(56);
					} else if (mMagicID == 103) {
						((AudioSource)_SkillSound.GetComponent<AudioSource>()).volume = 1.0f;
						_SkillSound.PlaySound(1132);
					} else if (mMagicID == 106) {
						((AudioSource)_SkillSound.GetComponent<AudioSource>()).volume = 1.0f;
						_SkillSound.PlaySound(2003);
					} else if (mMagicID == 107) {
						((AudioSource)_SkillSound.GetComponent<AudioSource>()).volume = 1.0f;
						_SkillSound.PlaySound(1132);
					}
				}
				// Skill type 100 builds its effect only when running is allowed and dress slot 1
				// reports a positive value. Every other skill type always builds one.
				if(mMagicID != 100 || (!mDisableRun && mPlayer.isDress(1) > 0)) {
					neweff = DisplayEffectFactory.BuildEffect (mNextAction.eff);
				}				
	
				if (neweff != null) {
					neweff.start ();
				}
			}
			mPlayer.Action = 4;
			mState = STATE_ATTACK;
			break;
		case (int)ACTION_DIR.PHYSICS_MAGIC:
			// Unlike the attack branch, the main object sends OperatorMount(2) here whenever it
			// dismounts, whether or not mSetectMount is set.
			if(mMountReady) {
				StartMountTimer();
				if(mIsMain == 1) 
				{
					if(mPlayer.Action == 8 || mPlayer.Action == 9)
					{
						_gameMsgReceive.processLaunchedMount(this.mParam);
						Mount_sprite.gameObject.SetActive(false);
						int type = Global.mInterClient.mMainCharacter.mMounts.mTypeId;
						int id = Global.mInterClient.mMainCharacter.mMounts.mIndexId;
						Global.mInterClient.OperatorMount(2,id,type);
					}
				}
			}
			if (mNextAction.eff != null) {
				mMagicID = mNextAction.eff.skill_type;
				
				// use magic

				if(mIsMain == 1)
				{
				if (mMagicID == 401 || mMagicID == 504 || mMagicID == 408) {
					((AudioSource)_SkillSound.GetComponent<AudioSource>()).volume = 1.0f;
					_SkillSound.PlaySound(10108);
				} else if(mMagicID == 405) {
					((AudioSource)_SkillSound.GetComponent<AudioSource>()).volume = 1.0f;
					_SkillSound.PlaySound(10105);
				} else if(mMagicID == 503 || mMagicID == 514) {
					((AudioSource)_SkillSound.GetComponent<AudioSource>()).volume = 1.0f;
					_SkillSound.PlaySound(10214);
				} else if(mMagicID == 409) {
					((AudioSource)_SkillSound.GetComponent<AudioSource>()).volume = 1.0f;
					_SkillSound.PlaySound(10218);
				} else if(mMagicID == 410) {
					((AudioSource)_SkillSound.GetComponent<AudioSource>()).volume = 1.0f;
					_SkillSound.PlaySound(10110);
				} else if(mMagicID == 508) {
					((AudioSource)_SkillSound.GetComponent<AudioSource>()).volume = 1.0f;
					_SkillSound.PlaySound(10209);
				} else if(mMagicID == 509) {
					((AudioSource)_SkillSound.GetComponent<AudioSource>()).volume = 1.0f;
					_SkillSound.PlaySound(10208);
				} else if(mMagicID == 506) {
					((AudioSource)_SkillSound.GetComponent<AudioSource>()).volume = 1.0f;
					_SkillSound.PlaySound(10206);
				} else if(mMagicID == 507) {
					((AudioSource)_SkillSound.GetComponent<AudioSource>()).volume = 1.0f;
					_SkillSound.PlaySound(10206);
				} else if(mMagicID == 406) {
					((AudioSource)_SkillSound.GetComponent<AudioSource>()).volume = 1.0f;
					_SkillSound.PlaySound(10106);
				} else if(mMagicID == 411) {
					((AudioSource)_SkillSound.GetComponent<AudioSource>()).volume = 1.0f;
					_SkillSound.PlaySound(10111);
				} else if(mMagicID == 512) {
					((AudioSource)_SkillSound.GetComponent<AudioSource>()).volume = 1.0f;
					_SkillSound.PlaySound(10212);
				} else if(mMagicID == 412) {
					((AudioSource)_SkillSound.GetComponent<AudioSource>()).volume = 1.0f;
					_SkillSound.PlaySound(10112);
					// After playing its sound, skill type 412 clears mMagicID back to 0.
					mMagicID = 0;
				} else if(mMagicID == 900)  {
					((AudioSource)_SkillSound.GetComponent<AudioSource>()).volume = 1.0f;
					_SkillSound.PlaySound(10111);
				} else if(mMagicID == 902)  {
					((AudioSource)_SkillSound.GetComponent<AudioSource>()).volume = 1.0f;
					_SkillSound.PlaySound(10111);
				} else if(mMagicID == 901) {
					((AudioSource)_SkillSound.GetComponent<AudioSource>()).volume = 1.0f;
					_SkillSound.PlaySound(2003);
				} else if(mMagicID == 501) {
					((AudioSource)_SkillSound.GetComponent<AudioSource>()).volume = 1.0f;
					_SkillSound.PlaySound(10212);
				} else if(mMagicID == 414) {
					((AudioSource)_SkillSound.GetComponent<AudioSource>()).volume = 1.0f;
					_SkillSound.PlaySound(10114);
				} else {
					((AudioSource)_SkillSound.GetComponent<AudioSource>()).volume = 1.0f;
					_SkillSound.PlaySound(2000);
				}
				}
				neweff = DisplayEffectFactory.BuildEffect (mNextAction.eff);
	
				if (neweff != null) {
					neweff.start ();
				}
			}
			
			// When magic is disabled, the attack animation (4) is used instead of the magic one
			// (5).
			if (mDisableMagic) {
				mPlayer.Action = 4;
			} else {
				mPlayer.Action = 5;
			}

			mState = STATE_MAGIC;
			break;
		case (int)(ACTION_DIR.DIE):
			mPlayer.Action = 7;	
			mState = STATE_DIE;
			// Type 502 hides its shadow and spawns a death effect at the clothing sprite's
			// position. The effect uses z -9 and scale 80, or 96 for mParam 3550, and is destroyed
			// after 1.5 seconds. Types 501 and 999 instead hide their weapon, wing, mount and HP
			// bar.
			if(mObjectType == 502)
			{
				ShadowTK2D.SetActive (false );
				GameObject dieEffect = (GameObject)
					GameObject.Instantiate(_gameMsgReceive.Res_DieEffect);
				dieEffect.transform.parent = _gameMsgReceive.transform;
				dieEffect.transform.localPosition = base.transform.localPosition + Clothing_sprite.transform.localPosition;
				dieEffect.transform.localPosition = new Vector3(dieEffect.transform.localPosition.x,dieEffect.transform.localPosition.y,-9f);
				if(mParam == 3550)
				{
					dieEffect.transform.localScale = new Vector3(96,96,96);
				}
				else
				{
					dieEffect.transform.localScale = new Vector3(80,80,80);
				}
				((DisplayDieEffect)dieEffect.GetComponent<DisplayDieEffect>()).mTarget = this;
				GameObject.Destroy(dieEffect, 1.5f);
			}
			else if(mObjectType == 501 || mObjectType == 999)
			{
				Weapon_sprite.gameObject.SetActive(false);
				Wing_sprite.gameObject.SetActive(false);
				Mount_sprite.gameObject.SetActive(false);
				mSpritHp.gameObject.SetActive(false);
			}
			break;
		default:
			// Unrecognised actions only return a non-idle object to the idle or mounted pose.
			if(mState != STATE_IDLE)
			{
				if(CheckCanMount())
				{
					mPlayer.Action = 8;
					if(Clothing_sprite.gameObject.activeSelf)
					{
						Mount_sprite.gameObject.SetActive(true);
					}
				}
				else
				{
					mPlayer.Action = 0;
					Mount_sprite.gameObject.SetActive(false);
				}
				mState = STATE_IDLE;
			}
			break;
		}
		
		// The slot is emptied, then refilled from the queue, so the next mEnd call starts the
		// following action.
		mNextAction.action = (int)ACTION_DIR.NULL;
		PopAction ();
	}
	
	
	/// <summary>
	/// The state is set to idle before the pose is chosen, so a later DoAction no longer takes the
	/// dead branch.
	/// </summary>
	public void relive()
	{
		mState = STATE_IDLE;
		Idle();
	}
	
	/// <summary>
	/// Uses the mounted idle code 8 when CheckCanMount allows it, else 0. The mount sprite is shown
	/// only while the clothing sprite is active.
	/// </summary>
	private void Idle() {
		if(CheckCanMount())
		{
			mPlayer.Action = 8;
			if(Clothing_sprite.gameObject.activeSelf)
			{
				Mount_sprite.gameObject.SetActive(true);
			}
		}
		else
		{
			mPlayer.Action = 0;
			Mount_sprite.gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// Runs DoAction at once only when the object is idle or dead.
	/// </summary>
	public void force_idle(int dir, int nx, int ny)
	{
		if(mState == STATE_IDLE || mState == STATE_DIE)
		{
			DoAction();
		}
	}
	
	/// <summary>
	/// Each verb writes into the slot NextAction returns. An idle object starts the action
	/// immediately. A busy one leaves it queued until its current animation ends.
	/// </summary>
	public void trun (int dir)
	{
		Action action = NextAction ();
		
		action.action = (int)ACTION_DIR.TRUN;
		
		action.dir = dir;
		
		if (mState == STATE_IDLE) {
			DoAction ();
		}
	}
	
	public virtual void walk (int dir, int nx, int ny)
	{
		Action action = NextAction ();
		
		action.action = (int)ACTION_DIR.WALK;
		action.dir = dir;
		action.nx = nx;
		action.ny = ny;
		
		if (mState == STATE_IDLE) {
			DoAction ();
		}
	}
	
	public virtual void run (int dir, int nx, int ny)
	{
		Action action = NextAction ();
		
		action.action = (int)ACTION_DIR.RUN;
		action.dir = dir;
		action.nx = nx;
		action.ny = ny;
		
		if (mState == STATE_IDLE) {
			DoAction ();
		}
	}
	
	/// <summary>
	/// Queues nothing and only triggers DoAction for an idle object.
	/// </summary>
	public void injury ()
	{
		if (mState == STATE_IDLE) {
			DoAction ();
		}
	}
	
	public void attack (Eff eff_param)
	{
		Action action = NextAction ();
		
		action.action = (int)ACTION_DIR.PHYSICS_ATTACK;
		action.eff = eff_param;
		
		if (mState == STATE_IDLE) {
			DoAction ();
		}
	}
	
	public void magic (Eff eff_param)
	{
		Action action = NextAction ();
		
		action.action = (int)ACTION_DIR.PHYSICS_MAGIC;
		action.eff = eff_param;
		
		if (mState == STATE_IDLE) {
			DoAction ();
		}
	}
	
	public void die ()
	{
		Action action = NextAction ();
		
		action.action = (int)ACTION_DIR.DIE;
		
		if (mState == STATE_IDLE) {
			DoAction ();
		}
	}
	
	public void dead() {
		if (mState == STATE_IDLE) {
			DoAction();
		}
	}

	/// <summary>
	/// Returns mNextAction itself while it is empty, otherwise a new Action appended to the queue.
	/// Example: an idle object gets walk and then attack in one frame. The walk fills mNextAction
	/// and starts at once, which empties the slot. The attack is then written into mNextAction and
	/// waits for the walk's mEnd.
	/// </summary>
	public Action NextAction ()
	{
		if (mNextAction.action != (int)ACTION_DIR.NULL) {
			Action temp = new Action ();
			mNextActionQueue.Add (temp);
			return temp;
		}
		
		return mNextAction;
	}
	
	/// <summary>
	/// Refills the slot only when it is empty. An occupied slot is never overwritten by the queue
	/// head.
	/// </summary>
	public void PopAction ()
	{
		if (mNextAction.action == (int)ACTION_DIR.NULL && mNextActionQueue.Count != 0) {
			mNextAction = (Action)mNextActionQueue [0];
			mNextActionQueue.RemoveAt (0);
		}
	}
	
	public bool IsMove ()
	{
		if (mMovingCount < 0) {
			return false;
		}
		
		return true;
	}
	
	/// <summary>
	/// A new move during a running one first places the object on the previous target. The
	/// interpolation therefore always starts from a whole tile, and both step counters restart at
	/// step.
	/// </summary>
	private void Move (int step, int x, int y)
	{
		if (mMovingCount >= 0) {
			set_position (mMovingTargetX, mMovingTargetY);
		}

		mMovingCount = step;
		
		mMovingStartCount = step;
		
		this.mMovingTargetX = x;
		this.mMovingTargetY = y;
	}
	
	/// <summary>
	/// Changes the destination without resetting the step counters. The remaining interpolation
	/// heads for the new tile.
	/// </summary>
	public void MoveTarget (int x, int y)
	{
		this.mMovingTargetX = x;
		this.mMovingTargetY = y;
	}
	
	/// <summary>
	/// While a move is in progress (count 0 or more), this reports the destination tile rather than
	/// the current one. MoveX2 and MoveY2 return exactly the same values.
	/// </summary>
	public override int MoveX ()
	{
		if (mMovingCount >= 0) {
			return mMovingTargetX;
		}
		
		return mLogicPositionX;
	}
	
	public override int MoveY ()
	{
		if (mMovingCount >= 0) {
			return mMovingTargetY;
		}
		
		return mLogicPositionY;
	}
	
	public override int MoveX2 ()
	{
		if (mMovingCount >= 0) {
			return mMovingTargetX;
		}
		
		return mLogicPositionX;
	}
	
	public override int MoveY2 ()
	{
		if (mMovingCount >= 0) {
			return mMovingTargetY;
		}
		
		return mLogicPositionY;
	}
	
	/// <summary>
	/// Reports whether this object blocks a tile. Dead objects never block. Neither do type 504,
	/// walk-through objects, or types 501 and 502 when runplayer is true.
	/// </summary>
	public override bool Block (bool renmonster, bool runplayer)
	{
		if (mState == STATE_DIE) {
			return false;
		}
		
		if(runplayer == true && mObjectType == 502) {
			return false;
		}	
		if(runplayer == true && mObjectType == 501) {
			return false;
		}
		if(mObjectType == 504) {
			return false;
		}		
		
		if(this.mWalkThrow) {
			return false;
		}
		
		return true;
	}
	
	public Vector2 NextPosition (int dir)
	{
		return NextPosition (dir, 1, true);
	}
	
	public Vector2 NextPosition (int dir, int step)
	{
		return NextPosition (dir, step, true);
	}
	
	/// <summary>
	/// Walks step tiles from the destination tile (MoveX/MoveY). A tile with a block value above
	/// 100, or any positive value without mWalkThrow, is not entered, and later steps retry from
	/// the same tile. Example: with step 3 and the second tile blocked, the result is the first
	/// tile.
	/// </summary>
	public Vector2 NextPosition (int dir, int step, bool checkobj)
	{
		int x = MoveX ();
		int y = MoveY ();
		
		int x1 = x;
		int y1 = y;
		
		for (int i = 0; i < step; i++) {
			x = ToolsDirHelper.NextX (x1, dir);
			y = ToolsDirHelper.NextY (y1, dir);
			
			// 移动一格
			int block = DisplayMap.GetBlockLogic (x, y, checkobj);
			if (block > 100 || (block > 0 && !mWalkThrow)) {
				x = x1;
				y = y1;
			}
			
			// 下一个当前
			x1 = x;
			y1 = y;
		}
		
		return new Vector2 (x, y);
	}
	#region action forbidden
	/// <summary>
	/// The 0.2-second delay lets SetMedalLevel read the data that arrives with the triggering
	/// message.
	/// </summary>
	public void CheckMedalLevel(uint id)
	{
		StartCoroutine(WaitCheckMedalLevel(id));
	}
	
	private IEnumerator WaitCheckMedalLevel(uint id)
	{
		yield return new WaitForSeconds(0.2f);
		SetMedalLevel(id);
	}
	
	/// <summary>
	/// For the target object, the medal comes from the main character's item at position -16,
	/// through its icon id. If the target has no such item, the icon closes without checking the
	/// ghost data. Other objects use the ghost's mInsignia when it is non-zero.
	/// </summary>
	private void SetMedalLevel(uint id)
	{
		if(DisplayMap.mTarget != null && DisplayMap.mTarget.mParam == id)	{
			lock (Global.mInterClient.mMainCharacter.mItems) 	{
				foreach(InterItem it in Global.mInterClient.mMainCharacter.mItems.Values)	{
					if(it.mPosition == -16)	{
						lock(Global.mInterClient.mItemDesp2)	{
							ShowMedalIcon(Global.mInterClient.mItemDesp2[it.mTypeID].mIconID);
						}
						return;
					}
				}
			}
		}
		else if(Global.mInterClient.mMap != null && Global.mInterClient.mMap.mGhosts != null)	{
			lock(Global.mInterClient.mMap.mGhosts)	{
				if(Global.mInterClient.mMap.mGhosts.ContainsKey(id.ToString()))	{
					InterGhost ghost = (InterGhost)Global.mInterClient.mMap.mGhosts[id.ToString()];
					if(ghost != null && ghost.mInsignia != 0)	{
						ShowMedalIcon(ghost.mInsignia);
						return;
					}
				}
			}
		}
		CloseMedalIcon();
	}
	
	/// <summary>
	/// Only values from 1 to 82000 are shown. The sprite name is the number itself.
	/// </summary>
	public void ShowMedalIcon(int MedalType)
	{
		if(MedalType > 82000 || MedalType <= 0)
			return;
		MedalSprite.SetSprite(MedalType.ToString());
		MedalSprite.gameObject.SetActive(true);
		headgearPos();
	}
	
	public void CloseMedalIcon()
	{
		MedalSprite.gameObject.SetActive(false);
	}
	
	public void CheckSetStarLevel()
	{
		StartCoroutine(WaitSetStarLevel());
	}
	
	private IEnumerator WaitSetStarLevel()
	{
		yield return new WaitForSeconds(0.2f);
		CheckStarLevel();
	}
	
	/// <summary>
	/// The main object reads mMainCharacter. Others read their ghost entry and return silently when
	/// it is missing. A mGemStone value of 5 or more shows the star, and lower values hide it.
	/// </summary>
	public void CheckStarLevel()
	{
		if(mIsMain == 1 && Global.mInterClient.mMainCharacter == null)
			return;
		InterGhost m;
		lock(Global.mInterClient.mMap.mGhosts)
		{
			if(mIsMain != 1 && !Global.mInterClient.mMap.mGhosts.ContainsKey(mParam+""))
				return;
			if(mIsMain == 1)
			{
				m= Global.mInterClient.mMainCharacter;
			}
			else
			{
				m= Global.mInterClient.mMap.mGhosts[mParam+""];
			}
		}
		
		if(m.mGemStone >= 5)
		{
			Show_setStar(m.mGemStone);
		}
		else
		{
			Close_setStar();
		}
	}
	
	/// <summary>
	/// Levels 5 to 9 select a sprite and set isSetStar. Any other level keeps the previous sprite
	/// and flag but still activates the object.
	/// </summary>
	public void Show_setStar(int Level)
	{
		switch(Level)
		{
		case 5:
			setStar.SetSprite("wumang");
			isSetStar = true;
			break;
		case 6:
			setStar.SetSprite("liuhe");
			isSetStar = true;
			break;
		case 7:
			setStar.SetSprite("qiyao");
			isSetStar = true;
			break;
		case 8:
			setStar.SetSprite("bamianweifeng");
			isSetStar = true;
			break;
		case 9:
			setStar.SetSprite("jiutianlanyue");
			isSetStar = true;
			break;
		}
		
		setStar.gameObject.SetActive(true);
		headgearPos();
	}
	
	public void Close_setStar()
	{
		setStar.SetSprite("default");
		setStar.gameObject.SetActive(false);
		isSetStar = false;
		headgearPos();
	}
	
	/// <summary>
	/// Registers the object under "YuanShenLevel" and reparents it once, with scale 100. The sprite
	/// changes only when the collection contains a sprite named after the level, so an unknown
	/// level keeps the previous one.
	/// </summary>
	public void Show_YuanShenLevel(int Level)
	{
		YuanshenLevel.name = "YuanShenLevel";
		headgearText["YuanShenLevel"]=YuanshenLevel;
		if(YuanshenLevel.transform.parent!=MyTransform)
		{
			YuanshenLevel.transform.parent = MyTransform;
			YuanshenLevel.transform.localScale = new Vector3(100,100,100);
		}
		YuanshenLevel.SetActive(true);
		if(YuanshenLevelLabel == null) 
		{
			YuanshenLevelLabel = YuanshenLevel.GetComponent<tk2dSprite>();
		}
		if(YuanshenLevelLabel.Collection.IsValidSpriteName(Level+""))
		{
			YuanshenLevelLabel.SetSprite(Level+"");
		}
		headgearPos();
	}
			
	/// <summary>
	/// The label is created, styled and coloured only when it does not exist yet, so a later colour
	/// argument has no effect while it exists. Colour is 0xRRGGBB: for example, 0xff8000 gives r
	/// 255, g 128, b 0, which is (1, about 0.502, 0).
	/// </summary>
	public void Show_gangsName(string str,int color)
	{

		if(gangsName == null)
		{
			gangsName = GameObject.Instantiate(headgeaPrefab) as GameObject;
			gangsName.name = "gangsName";
			headgearText["gangsName"]=gangsName;
			gangsName.transform.parent = MyTransform;
			gangsName.transform.localScale = new Vector3(0.5f,0.5f,1);
		}
		if(gangsNameLabel == null)
		{
			gangsNameLabel = gangsName.GetComponent<UILabel>();
			gangsNameLabel.fontSize = 34;
			gangsNameLabel.effectStyle = UILabel.Effect.Outline;
			gangsNameLabel.effectDistance = new Vector2(2,2);
			float r = ((color >> 16) & 0xff);
			float g = ((color >> 8) & 0xff);
			float b = (color & 0xff);
			gangsNameLabel.color = new Color((r/255), (g/255), (b/255));
		}
		gangsNameLabel.text = str;
		headgearPos();
	}
	
	public void Close_gangsName()
	{
		if(gangsName != null)
		{
			Destroy(gangsName);
			if(headgearText.ContainsKey("gangsName"))
			{
				headgearText.Remove("gangsName");
			}
			headgearPos();
		}
	}
	
	/// <summary>
	/// "0", "1" and "2" pick the title sprite, with "2" at the smaller scale 14. Any other string
	/// keeps the current sprite at scale 18.
	/// </summary>
	public void Show_title(string str)
	{
		if(titleName == null)
		{
			titleName = GameObject.Instantiate(TitlePrefab) as GameObject;
			titleName.name = "title";
			headgearText["title"] = titleName;
			titleName.transform.parent = MyTransform;
		}
		titleName.transform.localScale = new Vector3(18,18,1);
		switch(str)
		{
		case "0":
			titleName.GetComponent<tk2dSprite>().SetSprite("huangchengchengzhu");
			break;
		case "1":
			titleName.GetComponent<tk2dSprite>().SetSprite("wulinmengzhu");
			break;
		case "2":
			titleName.GetComponent<tk2dSprite>().SetSprite("huangchengxunzhang");
			titleName.transform.localScale = new Vector3(14,14,1);
			break;
		}
		headgearPos();
	}
	
	public void Close_title()
	{
		if(titleName != null)
		{
			Destroy(titleName);
			if(headgearText.ContainsKey("title"))
			{
				headgearText.Remove("title");
			}
			headgearPos();
		}
	}

	/// <summary>
	/// Stacks overlays upward from mPlayerTitlePos, using a row height par of 21. The name sits 23
	/// below the base. The gang name sits on the base, the Yuanshen level at +3, or +24 above a
	/// gang name, and the title at +5, +26 or +47. Example with base y 108 and all three present:
	/// 108, 132 and 155. HP rows, the star and titles with name prefix "2" are placed above the
	/// topmost of these.
	/// </summary>
	public void headgearPos()
	{
		Vector3 pos = mPlayerTitlePos;

		if(HideObj) {
			pos = new Vector3(pos.x, pos.y, -0.005f);
		}

		Vector3 lastpos = pos;
		float par = 21.0f;
		bool isCheck = false;
		string namePre = "-1";
		// The ghost's mNamePre decides title placement. "2" titles are positioned near the end,
		// after the HP rows and star.
		lock (Global.mInterClient.mMap.mGhosts) 
		{
			if (Global.mInterClient.mMap.mGhosts.ContainsKey (mParam + "")) 
			{
				namePre = Global.mInterClient.mMap.mGhosts [mParam + ""].mNamePre ;
			}
		}

		if (mObjectType == 501
		    || mObjectType == 999
		    || mObjectType == 505
		    || mObjectType == 502
		    || mObjectType == 504) {
			if (mTextName != null) {
				if(HideObj)
				{
					mTextName.transform.localPosition = new Vector3 (mTextName.transform.localPosition.x, pos.y - 23f,  lastpos.z);
				}
				else
				{
					mTextName.transform.localPosition = new Vector3 (mTextName.transform.localPosition.x, pos.y - 23f, -100);
				}
			}
			if(VipSprite != null)
			{
				VipSprite.transform.localPosition = new Vector3 (mTextName.width*0.5f*mTextName.transform.localScale.x + mTextName.transform.localPosition.x, pos.y - 23f, VipSprite.transform.localPosition.z);
			}
		}

		foreach (string key in headgearText.Keys) {
			GameObject go = (GameObject)headgearText [key];
			switch (key) {
			case "YuanShenLevel":
				if (headgearText.ContainsKey ("gangsName")) {
					go.transform.localPosition = new Vector3 (pos.x, pos.y + par+3, pos.z);
				} else {
					go.transform.localPosition = new Vector3 (pos.x, pos.y + 3, pos.z);										
				}
			break;
			case "gangsName":
				go.transform.localPosition = new Vector3 (pos.x, pos.y, pos.z);					
			break;
			case "title":
				if(namePre != "2")
				{
					if (headgearText.ContainsKey ("gangsName")) {
						if (headgearText.ContainsKey ("YuanShenLevel")) {
							go.transform.localPosition=new Vector3 (pos.x, pos.y + (2 * par+5), pos.z);
						} else {
							go.transform.localPosition=new Vector3 (pos.x, pos.y + par+5, pos.z);									
						}
					} else if (headgearText.ContainsKey ("YuanShenLevel")) {
						go.transform.localPosition=new Vector3 (pos.x, pos.y + par+5, pos.z);
					} else {
						go.transform.localPosition=new Vector3 (pos.x, pos.y+5, pos.z);					
					}
				}
			break;
			}
		}

		// lastpos becomes the highest headgear item present, and isCheck records that something is
		// already above the base.
		if (headgearText.ContainsKey ("title") && namePre != "2") {
			GameObject go = (GameObject)headgearText ["title"];
			lastpos = go.transform.localPosition;
			isCheck = true;
		} else if (headgearText.ContainsKey ("YuanShenLevel")) {
			GameObject go = (GameObject)headgearText ["YuanShenLevel"];
			lastpos = go.transform.localPosition;
			isCheck = true;
		} else if (headgearText.ContainsKey ("gangsName")) {
			GameObject go = (GameObject)headgearText ["gangsName"];
			lastpos = go.transform.localPosition;
			isCheck = true;
		}
		
		for (int i = 0; i < HpText.Count; i++) {
			// For type 502 with fewer than three HP entries, unless the name matches the literal,
			// lastpos is reset to 17 below the base on every pass.
			if (HpText.Count < 3 && mObjectType == 502 && mName != "守护神兽") {
				lastpos = new Vector3 (26.59f, pos.y-17, -1.5f);
			}
			if (((GameObject)HpText [i]).name == "HP" && ((GameObject)HpText [i]).activeSelf) {
				if(mObjectType != 501 && mObjectType != 999 || mName == "守护神兽")
				{
					if(lastpos.y > pos.y-1 && lastpos.y < pos.y+4 && !isCheck || mName == "守护神兽")
					{
						((GameObject)HpText [i]).transform.localPosition = new Vector3(lastpos.x, lastpos.y+par, lastpos.z);
					}
					else
					{
						((GameObject)HpText [i]).transform.localPosition = new Vector3(lastpos.x, lastpos.y+2*par, lastpos.z);
					}
				}
				else
				{
					((GameObject)HpText[i]).transform.localPosition = new Vector3(lastpos.x, lastpos.y, lastpos.z);
				}
			} else if (((GameObject)HpText [i]).name == "HPBar" && ((GameObject)HpText [i]).activeSelf) {

				// The bar sits on lastpos when nothing is stacked yet, otherwise one row higher.
				// It then becomes the new base for the rows after it.
				if(lastpos.y > pos.y-1 && lastpos.y < pos.y+4 && !isCheck)
				{
					((GameObject)HpText [i]).transform.localPosition = new Vector3(-32.44f, lastpos.y, lastpos.z);	
				}
				else
				{
					((GameObject)HpText [i]).transform.localPosition = new Vector3(-32.44f, lastpos.y+par, lastpos.z);
				}
				isCheck = true;
				lastpos = new Vector3(26.59f,((GameObject)HpText[i]).transform.localPosition.y,((GameObject)HpText[i]).transform.localPosition.z);
			}
		}

		// The star is 15 above lastpos when nothing is stacked, otherwise 30 above, and it raises
		// lastpos by a further 5.
		if (isSetStar) {
			if(!isCheck){
				setStar.transform.localPosition = lastpos+new Vector3(0,15,0);
			}else{
				setStar.transform.localPosition = lastpos+new Vector3(0,30,0);
			}
			
			lastpos = setStar.transform.localPosition + new Vector3(0,5,0);
		}
		
		// The medal sits just right of the name's centre plus half its scaled width, and slightly
		// in front of it on z.
		if(MedalSprite.gameObject.activeSelf == true && mTextName != null)
		{
			MedalSprite.transform.localPosition = new Vector3(mTextName.width*0.5f*mTextName.transform.localScale.x + mTextName.transform.localPosition.x,mTextName.transform.localPosition.y,mTextName.transform.localPosition.z-0.001f);
		}

		if(mParam == GameMsgReceive.ZhanShenID && GameMsgReceive.ZhanShenTitle != null)
		{
			GameMsgReceive.ZhanShenTitlePos(mParam, GameMsgReceive.ZhanShenTitle.transform);
		}
		else if(mZhanShenSpecialTitle != null)
		{
			GameMsgReceive.ZhanShenTitlePos(mParam, mZhanShenSpecialTitle.transform);
		}
		if (headgearText.ContainsKey ("title") && namePre == "2") {
			if (GameMsgReceive.ZhanShenID == mParam && GameMsgReceive.ZhanShenTitle != null) {
				GameObject go = (GameObject)headgearText ["title"];
				go.transform.localPosition = new Vector3 (lastpos.x, GameMsgReceive.ZhanShenTitle.transform.localPosition.y + 37, lastpos.z);
			} else {
				GameObject go = (GameObject)headgearText ["title"];
				go.transform.localPosition = new Vector3 (lastpos.x, lastpos.y+31, lastpos.z);
			}
		}

		// The bar is centred under the name. Its widths are 80 and 77, widened to 183 and 180 for
		// a type 502 ghost whose mTeXiao is 4.
		if (mSpritHp != null) {
			if (mSpritHp.gameObject.activeSelf == true) {
				if (mObjectType == 502 && mTextName.gameObject.activeSelf == false) {
					mTextName.gameObject.SetActive(true);
				}
				mSpritHp.transform.localPosition = new Vector3 (mTextName.transform.localPosition.x, mSpritHp.transform.localPosition.y, mSpritHp.transform.localPosition.z);
				UISprite sprite1 = mSpritHp.transform.FindChild("Background").GetComponent<UISprite>();
				UISprite sprite2 = mSpritHp.transform.FindChild("Foreground").GetComponent<UISprite>();
				if(sprite1 != null && sprite2 != null)
				{
					sprite1.width = 80;
					sprite2.width = 77;
				}
				lock(Global.mInterClient.mMap.mGhosts)
				{
					foreach( InterGhost m in Global.mInterClient.mMap.mGhosts.Values)
					{
						if(m.mID == mParam)
						{
							if(mObjectType == 502 && m.mTeXiao == 4)
							{
								if(sprite1 != null && sprite2 != null)
								{
									sprite1.width = 183;
									sprite2.width = 180;
								}
							}
							break;
						}
					}
				}
			}
		}
	}	
	
	#endregion
	/// <summary>
	/// Side effects as well as the answer. When mounting is allowed, it starts the mount display
	/// for an unmounted pose. For the main object without mSetectMount it sends OperatorMount(1),
	/// and it hides a non-default weapon sprite. When mounting is refused while the pose is 8 or 9,
	/// it dismounts, and for a main object with mSetectMount set it also sends OperatorMount(2).
	/// Auto-fight states 1 and 2 always refuse mounting for the main object.
	/// </summary>
	private bool CheckCanMount()
	{
		if(mIsMain == 1){
			if(DisplayMap.mAutoFightState == 2 || DisplayMap.mAutoFightState == 1)
			{
				return false;
			}
		}
		int rr = -1;
		if(mMountClose == false && mMountReady == true && Global.mInterClient.mMap.mNotmount == 0 && mCanMount == true)
		{
			// A non-main object mounts only when mSetectMount is set. Otherwise it falls through
			// to the refusal path below.
			if(mIsMain == 0)
			{
				if (mSetectMount == true) 
				{
					if (this.mPlayer.Action != 8 && this.mPlayer.Action != 9) 
					{
						_gameMsgReceive.processLaunchedMount(this.mParam);
					}
					if(Weapon_sprite != null)
					{
						rr = Weapon_sprite.GetSpriteIdByName("default");
						if(DisplayMap.GameItem != null && Weapon_sprite.spriteId != rr)
						{
							Weapon_sprite.SetSprite(DisplayMap.GameItem, "default");
							Weapon_sprite.gameObject.SetActive(false);
						}
					}
					return true;
				}
			}
			else if(mIsMain == 1)
			{
				if (this.mPlayer.Action != 8 && this.mPlayer.Action != 9) 
				{
					_gameMsgReceive.processLaunchedMount(this.mParam);
				}
				if(mSetectMount == false && Global.mInterClient.mMainCharacter.mMounts != null)
				{
					int type = Global.mInterClient.mMainCharacter.mMounts.mTypeId;
					int id = Global.mInterClient.mMainCharacter.mMounts.mIndexId;
					Global.mInterClient.OperatorMount(1,id,type);
				}
				if(Weapon_sprite != null)
				{
					rr = Weapon_sprite.GetSpriteIdByName("default");
					if(DisplayMap.GameItem != null && Weapon_sprite.spriteId != rr)
					{
						Weapon_sprite.SetSprite(DisplayMap.GameItem, "default");
						Weapon_sprite.gameObject.SetActive(false);
					}
				}
				return true;
			}
		}
		if(this.mPlayer.Action == 8 || this.mPlayer.Action == 9)
		{
			_gameMsgReceive.processLaunchedMount(this.mParam);
			if(mIsMain == 1 && mSetectMount == true)
			{
				int type = Global.mInterClient.mMainCharacter.mMounts.mTypeId;
				int id = Global.mInterClient.mMainCharacter.mMounts.mIndexId;
				Global.mInterClient.OperatorMount(2,id,type);
			}
		}
		return false;
	}
	
	/// <summary>
	/// Needs all four stones at 130000 or more with last digits of at least 4 for skin 5, at least
	/// 5 for skin 6, and at least 6 for skin 7. isStarLevel is true whenever skin is 5 or more.
	/// Example: four stones of 130005 give skin 6.
	/// </summary>
	public int CheckGemInEquip(InterItem it,out bool isStarLevel)
	{
		int bS1 = it.mStone1;
		int bS2 = it.mStone2;
		int bS3 = it.mStone3;
		int bS4 = it.mStone4;
		int skin = 0;
		isStarLevel = false;
		
		if(bS1 >= 130000 && bS2 >= 130000 && bS3 >= 130000 && bS4 >= 130000
		&& GetLastInt(bS1) >= 4 && GetLastInt(bS2) >= 4 && GetLastInt(bS3) >= 4 && GetLastInt(bS4) >= 4)
		{
			skin = 5;
			isStarLevel = true;
			if(GetLastInt(bS1) >= 5 && GetLastInt(bS2) >= 5 && GetLastInt(bS3) >= 5 && GetLastInt(bS4) >= 5)
			{
				skin = 6;
				if(GetLastInt(bS1) >= 6 && GetLastInt(bS2) >= 6 && GetLastInt(bS3) >= 6 && GetLastInt(bS4) >= 6)
				{
					skin = 7;
				}
			}
		}
		return skin;
	}
	
	/// <summary>
	/// Returns the last decimal digit. For example, 130006 gives 6, and -7 gives 7 because the
	/// minus sign is not the last character.
	/// </summary>
	public int GetLastInt(int num)
	{
		string s = num.ToString();
		s = s.Substring(s.Length - 1);
		int i;
		int.TryParse(s, out i);
		return i;
	}
	
	/// <summary>
	/// Restarts the 5.5-second block on mounting. StopCoroutine by name only stops coroutines
	/// started by name, which is why both calls use the string form.
	/// </summary>
	public void StartMountTimer()
	{
		mCanMount = false;
		StopCoroutine("MountTimer");
		StartCoroutine("MountTimer");
	}
	
	private IEnumerator MountTimer()
	{
		yield return new WaitForSeconds(5.5f);
		mCanMount = true;
	}
	
	#region sprite
	/// <summary>
	/// Resets all five tk2d sprites, including mEffect, to "default" and rebuilds their meshes.
	/// </summary>
	private void InitTk2dSprite()
	{
		InitTk2dSpriteImpl(Clothing_sprite);
		InitTk2dSpriteImpl(Weapon_sprite);
		InitTk2dSpriteImpl(Wing_sprite);
		InitTk2dSpriteImpl(Mount_sprite);
		InitTk2dSpriteImpl(mEffect);
	}
	
	private void InitTk2dSpriteImpl(tk2dSprite sprite)
	{
		sprite.SetSprite(DisplayMap.GameItem, "default");
		sprite.Build();
	}
	
	private void DestroyTk2dSprite()
	{
	DestroyTk2dSpriteImpl(Clothing_sprite);
	DestroyTk2dSpriteImpl(Weapon_sprite);
	DestroyTk2dSpriteImpl(Wing_sprite);
	DestroyTk2dSpriteImpl(Mount_sprite);
	DestroyTk2dSpriteImpl(mEffect);
	}
	
	/// <summary>
	/// Resets the sprite, detaches and destroys its mesh, and hides it. Init must rebuild the mesh
	/// before the sprite can render again.
	/// </summary>
	private void DestroyTk2dSpriteImpl(tk2dSprite sprite)
	{
		sprite.SetSprite(DisplayMap.GameItem, "default");
		sprite.GetComponent<MeshFilter>().mesh = null;
		Destroy(sprite.mesh);
		sprite.mesh = null;
		sprite.gameObject.SetActive(false);
	}
	
	#endregion
	
}
