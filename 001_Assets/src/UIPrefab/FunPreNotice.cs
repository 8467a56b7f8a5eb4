/*
 * Shows one upcoming-function notice panel. Parameter dictionaries reach it through static entry
 * points that forward to the single instance registered in Awake. ReceiveMsg uses the flag to
 * decide whether to store or clear the held dictionary, and UpdateUI then maps its Icon string to
 * one of the four type constants. Show builds the view for that type: a masked picture fetched
 * through Global.netload for Skill, a looping tk2d animation that Update advances for Mount and
 * Wing, or a static medal object for Medal. A picture load either returns bytes at once or arrives
 * later through UpdateLoadPic, matched against picstr, and Close hides everything and can reset
 * the shared state.
 */
using System.Collections.Generic;
using UnityEngine;
using InterMsg;
using GarteRel;

public class FunPreNotice : MonoBehaviour {

	public const int Skill = 0;
	public const int Mount = 1;
	public const int Wing = 2;
	public const int Medal = 3;
	
	public RightTopIcon mRightTopIcon;
	/// <summary>
	/// Set in Awake; every static entry point returns silently while this is null, so messages
	/// arriving before Awake are dropped.
	/// </summary>
	public static FunPreNotice instance;


	public Texture mask;//蒙版
	private Material mat2;
	public UITexture uiTexture;//图片
	public UILabel tipBottom;//提示语
	public UILabel tipTop;//提示语
	public UIPanel parentPanel;//父panel
	public tk2dSprite mTargetTK2D;//翅膀和坐骑动画
	public List<UISprite> mItemSprite = new List<UISprite>();

	public Shader mat;
	public Shader transparent;
	private string url;
	private string picstr;
	public GameObject whole;
	public GameObject bg;
	public GameObject medal;//勋章部分
	public GameObject loading;//加载背景

	/// <summary>
	/// Holds the type last passed to Show, or -1 after Close(true); Close(int) and the frame wrap
	/// in SetTK2DSprite compare against it.
	/// </summary>
	int currentType = -1;//0，点击进入技能系统，1，坐骑翅膀
//	flag: 0表示添加
//		  2表示移除
	int mTK2DFrame = 0;////翅膀和坐骑动画当前特效序列
	/// <summary>
	/// Update adds frame time here, and once it reaches 0.01 s the loading object turns by -8
	/// degrees around z and the counter resets, so one turn happens per frame whenever frames last
	/// longer than that.
	/// </summary>
	float loadingTime;//图片正在加载，左右抖动持续的时间
	/// <summary>
	/// Time since the last animation step; SetTK2DSprite acts once this reaches mGap.
	/// </summary>
	float mSp_time = 0;
	/// <summary>
	/// With 0.12 s a four-frame Wing loop takes about 0.48 s.
	/// </summary>
	float mGap = 0.12f;//两张图片的间隔时间，即图片加载过去后显示状态的时间；
	/// <summary>
	/// While true, Update calls SetTK2DSprite every frame; Show sets it for Mount and Wing and
	/// Close clears it.
	/// </summary>
	bool StartLoadTK2D = false;
	/// <summary>
	/// When set by a refresh of Wing or Mount, SetTK2DSprite reissues LoadAnim on each tick until
	/// GetGameObject returns a collection, which clears it.
	/// </summary>
	bool ReLoadTK2D = false;
	DisplayAnim mTK2DAnim;
	/// <summary>
	/// Notice being shown; UpdateUI casts its flag, Icon, msg and msgDetail entries directly, so
	/// each must exist with those types.
	/// </summary>
	Dictionary<string, object> curParam;
	tk2dSpriteCollectionData mTK2DSprite;

	int wingIconId = 310001;
	int xunzhangId = 800001;
	
	void Awake ()
	{
		instance = this;
	}
	/// <summary>
	/// Hooks the background click, points every non-null item sprite at the shared item atlas, and
	/// gives the tk2d sprite a render queue two above the parent panel's starting queue so it is
	/// queued after that panel.
	/// </summary>
	void Start () {
		UIEventListener.Get(bg).onClick = OnBgClick;
		
		foreach(UISprite sp in mItemSprite)
		{
			if(sp != null)
				sp.atlas = Global.ItemAtlas;
		}
		
		SortingLayerController slc = mTargetTK2D.GetComponent<SortingLayerController>();
		if (slc != null && parentPanel != null)
		{
			int layerNum = parentPanel.GetComponent<UIPanel>().startingRenderQueue + 2;
			slc.SetRenderQueue(layerNum);
		}
	}

	void Update(){
		if(StartLoadTK2D) { 
			SetTK2DSprite();
		}

		if(loading.activeSelf)
		{
			loadingTime += Time.deltaTime;
			if(loadingTime >= 0.01f)
			{
				loadingTime = 0.0f;
				loading.transform.Rotate(new Vector3(0,0,-8));
			}
		}
	}

	/// <summary>
	/// Shows msgDetail as an alert; nothing happens when no notice is held or the detail is empty.
	/// </summary>
	void OnBgClick(GameObject obj)
	{
		if(curParam == null)
			return;
		
		if(curParam.ContainsKey("msgDetail") && !string.IsNullOrEmpty((string)curParam["msgDetail"])){
			Global.Alert((string)curParam["msgDetail"]);
		}
	}
	/// <summary>
	/// Closes when no notice is held; otherwise picks the Show type from the Icon string. refresh
	/// reaches ReLoadTK2D only for the wing and mount icons, and an unrecognized icon leaves the
	/// panel as it is.
	/// </summary>
	void UpdateUI(bool refresh = false){
		if(curParam == null)
		{
			Close();
			return;
		}
		int flag = (int)curParam["flag"];
		
		string Icon = (string)curParam["Icon"];
		
		string msg = (string)curParam["msg"];
		
		string msgDetail = (string)curParam["msgDetail"];
		
		if(Icon == "技能系统"){
			Show(Skill);
		}else if(Icon == "翅膀系统"){
			ReLoadTK2D = refresh;
			Show(Wing);
		}else if(Icon == "坐骑系统"){
			ReLoadTK2D = refresh;
			Show(Mount);
		}else if(Icon == "勋章系统"){
			Show(Medal);
		}
	}

	/// <summary>
	/// Requests the job's skill picture through PreLoad without waiting for the result.
	/// </summary>
	public static void Initialze()
	{
		if (instance == null)
		{
			return;
		}
		instance.PreLoad();
	}
	
	public static void ReceiveFunctionMsg(Dictionary<string, object> NewFunctionparam)
	{
		if (instance == null)
		{
			return;
		}
		instance.ReceiveMsg(NewFunctionparam);
	}
	
	/// <summary>
	/// Flag 0 stores the dictionary only for the wing, mount and medal icons and ignores any other
	/// icon; replacing a different held dictionary for wing or mount turns on a refresh so the
	/// animation reloads. Flag 2 clears the held notice only when its Icon matches. Any other flag
	/// keeps curParam and just redraws.
	/// </summary>
	void ReceiveMsg (Dictionary<string, object> newFunctionparam)
	{
		int flag = (int)newFunctionparam["flag"];
		
		string Icon = (string)newFunctionparam["Icon"];
		
		string msg = (string)newFunctionparam["msg"];
		
		string msgDetail = (string)newFunctionparam["msgDetail"];
		bool isRef = false;
		
		if(flag == 0)
		{
			if(Icon == "翅膀系统")
			{
				if(curParam != null && curParam != newFunctionparam)
				{
					isRef = true;
				}
				curParam = newFunctionparam;
			}else if(Icon == "坐骑系统"){
				if(curParam != null && curParam != newFunctionparam)
				{
					isRef = true;
				}
				curParam = newFunctionparam;
			}else if(Icon == "勋章系统"){
				curParam = newFunctionparam;
			}else{
				return;
			}
		}else if(flag == 2){
			// Example: with a mount notice held, a flag-2 wing message returns unchanged, while a
			// flag-2 mount message nulls curParam and UpdateUI then closes the panel.
			if(curParam != null && (string)curParam["Icon"] == Icon)
			{
				curParam = null;
			}
			else
			{
				return;
			}
		}
		
		UpdateUI(isRef);
	}
	
	/// <summary>
	/// Requests the same path that Show(Skill) builds for the job, in no-callback mode, and ignores
	/// the data; other jobs request nothing.
	/// </summary>
	void PreLoad()//预加载背景图
	{
		switch(Global.mInterClient.mMainCharacter.mJob)
		{
			case 100://斩月刺杀
				LoadPicture("data/s/skill/103.jpg",true);
				break;
			case 102://乾坤火符
				LoadPicture("data/s/skill/401.jpg",true);
				break;
			case 101://小炎球术
				LoadPicture("data/s/skill/504.jpg",true);
				break;
		}
	}
	/// <summary>
	/// Redraws the held notice with refresh on, so a Wing or Mount view retries its animation load.
	/// </summary>
	public static void Refresh()
	{
		if (instance == null)
		{
			return;
		}
		instance.UpdateUI(true);
	}
	/// <summary>
	/// Returns 8 for job 100, 7 for jobs 101 and 102, and -1 for any other job.
	/// </summary>
	int SkillHaveLevel()
	{
		int skillId = -1;
		switch(Global.mInterClient.mMainCharacter.mJob)
		{
			case 100://战士
				skillId = 8;
				break;
		case 102:
				skillId = 7;
				break;
		case 101:
				skillId = 7;
				break;
		}
		return skillId;
		
	}
	/// <summary>
	/// Resets to the loading state (texture cleared and hidden, medal hidden, spinner on) before
	/// filling the view, so an earlier picture never shows under a new notice. curParam must be
	/// set, because its msg is read. For Skill the spinner is hidden by SetPicture, for Mount and
	/// Wing by SetTK2DSprite once frames arrive, and for Medal right away.
	/// </summary>
	public void Show(int type)
	{
		whole.SetActive(true);
		
		mRightTopIcon._LittleMap.SetActivityParam();
		uiTexture.mainTexture = null;
		uiTexture.material = null;
		
		uiTexture.gameObject.SetActive(false);
		medal.SetActive(false);
		
		uiTexture.transform.localPosition = new Vector3(0.0f,5,0);
		loading.SetActive(true);
		currentType = type;
		string msg = (string)curParam["msg"];
		
		int skillId = 0;
		switch(type)
		{
			case Skill:
				tipTop.text = msg;
				switch(Global.mInterClient.mMainCharacter.mJob)
				{
				case 100://战士
					if (config.SongShen)
					{
						tipBottom.text = "斩月刺击";
					}
					else
					{
						tipBottom.text = "斩月刺杀";
					}
					
					skillId = 103;
					break;
				case 102://法师
					tipBottom.text = "乾坤火符";
					skillId = 401;
					break;
				case 101://道士
					tipBottom.text = "小炎球术";
					skillId = 504;
					break;
				}
				// Kept in picstr so that UpdateLoadPicture can match the later reply; for job 102
				// the path is data/s/skill/401.jpg.
				picstr = "data/s/skill/" + skillId.ToString() + ".jpg";
				LoadPicture(picstr);
				break;
			case Mount:
				url = "mount/mount/0";
				mTK2DAnim = DisplayMap.mAnimLoader.LoadAnim(url, false);
				StartLoadTK2D = true;

				mTargetTK2D.transform.localPosition = new Vector3(105,62,0);
				mTargetTK2D.transform.localEulerAngles = new Vector3(0,180,0);
				mTargetTK2D.transform.localScale = new Vector3(50,50,1);
				
				tipBottom.text = "影驹";
				tipTop.text = msg;
				break;
			case Wing:
				url = "in/in/310001";
				// Wing frames start at 1.
				mTK2DFrame = 1;
				mTK2DAnim = DisplayMap.mAnimLoader.LoadAnim(url, false);
				StartLoadTK2D = true;
				mTargetTK2D.transform.localPosition = new Vector3(0,0,-1);
				mTargetTK2D.transform.localEulerAngles = Vector3.zero;
				mTargetTK2D.transform.localScale = new Vector3(100,100,1);
				tipBottom.text = "灵雀之羽";
				tipTop.text = msg;
				break;
			case Medal:
				medal.SetActive(true);
				tipTop.text = msg;
				tipBottom.text = "一级勋章";
				loading.SetActive(false);
				break;
		}
	}

	/// <summary>
	/// With nocallback it only issues the request and drops the result. Otherwise non-null bytes
	/// are converted and shown at once; a null result is logged, and the spinner stays up until
	/// UpdateLoadPic reports the same path.
	/// </summary>
	void LoadPicture(string picstr,bool nocallback = false)//从服务器读图
	{
		if(nocallback)
		{
			Global.netload.LoadData(picstr,0x4402);
			return;
		}
		byte[] bytes = null;
        bytes = Global.netload.LoadData(picstr, 0x4401);
        if (bytes != null)
        {
            Texture pic = Global.byte2texture(bytes);
            if (pic != null)
            {
                SetPicture(pic);
            }
        }
        else {
            Debug.Log("load failed:" + picstr);
        }
		
	}
	
	public static void UpdateLoadPic(string str)//从服务器读取图片的回调
	{
		if (instance == null)
		{
			return;
		}
		instance.UpdateLoadPicture(str);
	}
	
	/// <summary>
	/// Replies for any path other than the current picstr are ignored, so a late reply for an
	/// earlier notice cannot replace the current picture.
	/// </summary>
	void UpdateLoadPicture(string str)
	{
        if (str == picstr)
        {
            byte[] bytes = null;
            bytes = Global.netload.LoadData(picstr, 0x4401);
            if (bytes != null)
            {
                Texture pic = Global.byte2texture(bytes);
                if (pic != null)
                {
                    SetPicture(pic);
                }
            }
        }
	}
	
	/// <summary>
	/// Builds a new material from the mat shader on every call, with the picture as _MainTex and
	/// the mask texture as _Mask, then reveals the texture and hides the spinner.
	/// </summary>
	private void SetPicture(Texture main)
	{
		mat2 = new Material(mat);
		mat2.SetTexture("_MainTex",main);
		mat2.SetTexture("_Mask",mask);
		uiTexture.material = mat2;
		uiTexture.gameObject.SetActive(true);
		loading.SetActive(false);
	}
	
	/// <summary>
	/// Closes and resets only if the panel is currently showing that type.
	/// </summary>
	public void Close(int type)
	{
		if(currentType == type){
			Close(true);
		}
	}
	
	/// <summary>
	/// Resets the tk2d sprite to the default GameItem frame, hides it and stops the animation tick.
	/// With clearparam it also drops the held notice, the loaded assets and the frame counter, so
	/// the next Show starts fresh.
	/// </summary>
	public void Close(bool clearparam = false)
	{
		mTargetTK2D.SetSprite(DisplayMap.GameItem,"default");
		mTargetTK2D.gameObject.SetActive(false);
		StartLoadTK2D = false;
		if(clearparam){
			mTK2DAnim = null;
			mTK2DSprite = null;
			mat2 = null;
			url = picstr = string.Empty;
			mTK2DFrame = 0;
			currentType = -1;
			curParam = null;
			mSp_time = 0f;
		}
		whole.SetActive(false);
		mRightTopIcon._LittleMap.SetActivityParam();
	}

	/// <summary>
	/// Steps at most once per mGap seconds and queries GetGameObject again on each step. When a
	/// collection is returned, the current frame is shown and the counter advances: Wing runs 1, 2,
	/// 3, 4, 1 and Mount runs 0 to 3 and back to 0. When nothing is ready and a refresh is pending,
	/// LoadAnim is restarted and the sprite is hidden.
	/// </summary>
	void SetTK2DSprite()
	{
		mSp_time += Time.deltaTime;
		if(mSp_time >= mGap)
		{
			mSp_time = 0;
			if(mTK2DAnim != null)
			{
				mTK2DSprite = mTK2DAnim.GetGameObject();
				if(mTK2DSprite != null)
				{
					ReLoadTK2D = false;
					mTargetTK2D.gameObject.SetActive(true);
					mTargetTK2D.SetSprite(mTK2DSprite,mTK2DFrame.ToString());
					if(loading.activeSelf)
					{
						loading.SetActive(false);
					}
					mTK2DFrame++;
					if(currentType == Wing)
					{
						if(mTK2DFrame>4)
						{
							mTK2DFrame = 1;
						}
					}else if(currentType == Mount){
						if(mTK2DFrame>3)
						{
							mTK2DFrame = 0;
						}
					}
					// Cleared after each step, so the next tick fetches the collection again from
					// mTK2DAnim.
					mTK2DSprite = null;
				}else if(ReLoadTK2D){
					mTK2DAnim = DisplayMap.mAnimLoader.LoadAnim(url, false);
					mTargetTK2D.SetSprite(DisplayMap.GameItem,"default");
					mTargetTK2D.gameObject.SetActive(false);
				}
			}else if(ReLoadTK2D){
				mTK2DAnim = DisplayMap.mAnimLoader.LoadAnim(url, false);
				mTargetTK2D.SetSprite(DisplayMap.GameItem,"default");
				mTargetTK2D.gameObject.SetActive(false);
			}
		}
	}
}
