/*
 * Manages the top-right icon buttons and their count badges. InitDefault hides the badges and
 * several buttons. InitNum fills six badge counts, balances the visible buttons between TopGrid
 * and DownGrid, and places the little map's pick-up button based on the top row's width.
 * SetSpecialButton shows one extra button chosen by SpecialButtonID, with its own badge effect.
 * Badges appear only for positive counts and when the main character's level reaches ShowNumLevel,
 * and grid layout runs 0.05 s after buttons are moved.
 */
using UnityEngine;

public class RightTopIcon : MonoBehaviour {

	/// <summary>
	/// Minimum character level for showing badges. At 1, every level of 1 or more qualifies.
	/// </summary>
	private int ShowNumLevel = 1;
	
	public LittleMap _LittleMap;
	public UIMsgReceive _UIMsgReceive;//主UIMsgReceive
	
	public GameObject HDButton;
	public GameObject HDNumObj;
	public UILabel HDNumLabel;

	public GameObject KFButton;
	public GameObject KFNumObj;
	public UILabel KFNumLabel;

	public GameObject HCButton;

	public GameObject FBButton;

	public GameObject THButton;
	public GameObject THNumObj;
	public UILabel THNumLabel;
	public GameObject RCButton;
	public GameObject RCNumObj;
	public UILabel RCNumLabel;
	public GameObject BOSSButton;
	public GameObject BZButton;
	public GameObject FLButton;
	public GameObject FLNumObj;
	public UILabel FLNumLabel;

	public GameObject DownLoadButton;

	public GameObject XSHDButton;
	public GameObject XSHDNumObj;
	public UILabel XSHDNumLabel;

	public GameObject SpecialButton;
	public UISprite SpecialButtonSprite;
	public GameObject SpecialButtonEffect;
	public UILabel SpecialButtonLabel;
	/// <summary>
	/// Selects the special button's look in SetSpecialButton. InitDefault sets it to 0, which hides
	/// the button there.
	/// </summary>
	public int SpecialButtonID;

	public UIGrid TopGrid;
	public UIGrid DownGrid;
	
	void Start () {
		// Moves RCButton's child named Background down to y -51 when that child exists.
		Transform chongZhiIcon = RCButton.transform.FindChild("Background");
		if(chongZhiIcon!=null){
			chongZhiIcon.transform.localPosition=new Vector3(0,-51,0);
		}
	}
	
	//初始化时所有右上角按钮为不显示
	public void InitDefault()
	{
		HDNumLabel.text = string.Empty;
		KFNumLabel.text =string.Empty ;
		THNumLabel.text = string.Empty;
		RCNumLabel.text = string.Empty;
		FLNumLabel.text = string.Empty;
		XSHDNumLabel.text = string.Empty;
		SpecialButtonLabel.text = string.Empty;

		HDNumObj.SetActive(false);
		KFNumObj.SetActive(false);
		THNumObj.SetActive(false);
		RCNumObj.SetActive(false);
		FLNumObj.SetActive(false);
		XSHDNumObj.SetActive(false);
		SpecialButtonEffect.SetActive(false);

		HDButton.SetActive(false);
		KFButton.SetActive(false);
		XSHDButton.SetActive(false);
		DownLoadButton.SetActive(false);
		SpecialButton.SetActive(false);

		SpecialButtonID = 0;
	}

	//设置按钮显示并设置参数
	public void InitNum(int HDNum ,int KFNum , int THNum ,int RCNum , int FLNum ,int XSHDNum)
	{
		// Without a client or main character no badge changes, but the layout and pick-up button
		// steps below still run.
		if(Global.mInterClient != null && Global.mInterClient.mMainCharacter != null)
		{
			// Every count follows the same pattern. A positive count sets the label and shows the
			// badge only at ShowNumLevel or above; zero or a negative count clears the label and
			// hides the badge.
			if(HDNum > 0){
				HDNumLabel.text = HDNum.ToString();
				if(Global.mInterClient.mMainCharacter.mLevel >=ShowNumLevel)
				{
					HDNumObj.SetActive(true);
				}
				else{
					HDNumObj.SetActive(false);
				}
			}
			else{
				HDNumLabel.text = string.Empty;
				HDNumObj.SetActive(false);
			}
			if(KFNum > 0){
				KFNumLabel.text = KFNum.ToString();
				if(Global.mInterClient.mMainCharacter.mLevel >=ShowNumLevel)
				{
					KFNumObj.SetActive(true);
				}
				else{
					KFNumObj.SetActive(false);
				}
			}
			else{
				KFNumLabel.text = string.Empty;
				KFNumObj.SetActive(false);
			}
			
			if(THNum > 0){
				THNumLabel.text = THNum.ToString();
				if(Global.mInterClient.mMainCharacter.mLevel >=ShowNumLevel)
				{
					THNumObj.SetActive(true);
				}
				else{
					THNumObj.SetActive(false);
				}
			}
			else{
				THNumLabel.text = string.Empty;
				THNumObj.SetActive(false);
			}
			
			if(RCNum > 0){
				RCNumLabel.text = RCNum.ToString();
				if(Global.mInterClient.mMainCharacter.mLevel >=ShowNumLevel)
				{
					RCNumObj.SetActive(true);
				}
				else{
					RCNumObj.SetActive(false);
				}
			}
			else{
				RCNumLabel.text = string.Empty;
				RCNumObj.SetActive(false);
			}

			if(FLNum > 0){
				FLNumLabel.text = FLNum.ToString();
				if(Global.mInterClient.mMainCharacter.mLevel >=ShowNumLevel)
				{
					FLNumObj.SetActive(true);
				}
				else{
					FLNumObj.SetActive(false);
				}
			}
			else{
				FLNumLabel.text = string.Empty;
				FLNumObj.SetActive(false);
			}

			if(XSHDNum > 0){
				XSHDNumLabel.text = XSHDNum.ToString();
				if(Global.mInterClient.mMainCharacter.mLevel >=ShowNumLevel )
				{
					XSHDNumObj.SetActive(true);
				}
				else{
					XSHDNumObj.SetActive(false);
				}
			}
			else{
				XSHDNumLabel.text = string.Empty;
				XSHDNumObj.SetActive(false);
			}
		}
		// Buttons are moved between grids here, before the pick-up button reads the top row's
		// count.
		SetIconPos();

		// When the top-right area is shown, the pick-up button sits left of the top row, 95 units
		// per active icon. Otherwise it uses a fixed spot.
		if(_LittleMap.ShowRightTop)
		{
			_LittleMap.PickUpButton.transform.localPosition = SetPickButtonPos();
		}
		else{
			_LittleMap.PickUpButton.transform.localPosition = new Vector3(20,-60,0);
		}
	}

	//设置右下特殊按钮的层次和显示参数
	public void SetSpecialButton()
	{

		// Only IDs 119, 120 and 135 have a look. Any other ID hides the button and returns before
		// the badge is touched.
		switch(SpecialButtonID)
		{
		case 119://表情
			SpecialButtonSprite.spriteName = "zzhy";
			SpecialButtonSprite.transform.localPosition =new Vector3(0,-50,0);
			break;
		case 120://升起石阶天降V确认
			{
			SpecialButtonSprite.spriteName = "sqsj";
			SpecialButtonSprite.transform.localPosition =new Vector3(0,-58,0);
			SpecialButtonSprite.depth = 11;
			// ID 120 also raises the depth to 11, and the sprite object is toggled off and on so
			// it comes back active with that depth.
			SpecialButtonSprite.gameObject.SetActive(false);
			SpecialButtonSprite.gameObject.SetActive(true);
			}
			break;
		case 135:
			SpecialButtonSprite.spriteName = "sc";
			SpecialButtonSprite.transform.localPosition =new Vector3(0,-50,0);
				break ;
		default:
			SpecialButton.SetActive(false);
			return;
		}
		SpecialButton.SetActive(true);
	
		// The badge count comes from mActivityNum for this ID and shows only when mDisposeFlag
		// contains the ID and the count is positive. The effect is further gated by ShowNumLevel.
		if(_UIMsgReceive.mDisposeFlag.ContainsKey(SpecialButtonID) && _UIMsgReceive.mActivityNum[SpecialButtonID] > 0)
		{
			SpecialButtonLabel.text = _UIMsgReceive.mActivityNum[SpecialButtonID].ToString();
			
			if(Global.mInterClient.mMainCharacter.mLevel >=ShowNumLevel)
			{
				SpecialButtonEffect.SetActive(true);
			}
			else{
				SpecialButtonEffect.SetActive(false);
			}
		}
		else{
			SpecialButtonEffect.SetActive(false);
		}

		SpecialButtonSprite.MakePixelPerfect();
	}
	
	//设置右上角按钮位置
	private void SetIconPos()
	{
		//计算排列按钮的个数
		int topCount = 0;
		int downCount = 0;
	
		System.Collections.Generic.List<Transform> TopButton = new System.Collections.Generic.List<Transform>();
		System.Collections.Generic.List<Transform> DownButton = new System.Collections.Generic.List<Transform>();

		// Counts and collects only active children, in sibling order.
		foreach(Transform TopIcon in TopGrid.transform)
		{
			if(TopIcon.gameObject.activeSelf == true){
				topCount ++;
				TopButton.Add (TopIcon);
			}
		}

		foreach(Transform DownIcon in DownGrid.transform)
		{
			if(DownIcon.gameObject.activeSelf == true){
				downCount ++;
				DownButton.Add (DownIcon);
			}
		}
		
		bool adjustFlag = false;
		bool adjustDir = false;//是否由上往下
		int adjustCount =0;
		// preButtonNum of the down row's buttons are left out of the balance. The value is 1 when
		// the notice panel is shown, in which case DownGrid also sits further left at x 100;
		// otherwise it is 2, with DownGrid at x 190.
		int preButtonNum = FunPreNotice.instance != null && FunPreNotice.instance.whole.activeSelf ?1 :2;// 因为有公告时 下面的board的位置不一样了 导致计算时要注意
		DownGrid.transform.localPosition = new Vector3(190,-96,0);
		if(FunPreNotice.instance != null && FunPreNotice.instance.whole.activeSelf)
		{
			
			DownGrid.transform.localPosition = new Vector3(100,-96,0);
		}
		//处理调整按钮的问题
		int i = Mathf.Abs(topCount - (downCount- preButtonNum));
		if(i >1)
		{
			adjustFlag = true;
			adjustCount = i/2;
			if(topCount > downCount - preButtonNum)
			{
				adjustDir = true;
			}			
		}		
		if(adjustFlag)
		{
				if(adjustDir)
				{ // true 由上到下
					// Each pass i2 walks back over the last i2+1 collected buttons, so across all
					// passes the last adjustCount of them end up reparented. A button already
					// moved is simply reparented again to the same grid.
					for(int i2 =0;i2 < adjustCount; i2 ++)
					{
						for(int j=TopButton.Count-1; j >=TopButton.Count-1-i2; j --)
						{
							TopButton[j].parent = DownGrid.transform;
							topCount --;
							downCount ++;
						}
					}
				}
				else //false
				{
					for(int i2 =0;i2 < adjustCount; i2 ++)
					{
						for(int j=DownButton.Count-1; j >=DownButton.Count-1-i2; j --)
						{
							DownButton[j].parent = TopGrid.transform;
							downCount --;
							topCount ++;
						}
					}
				}					
		}
		else if(downCount - preButtonNum > topCount)
		{
			// For a gap of exactly one in favour of the down row, its last active button moves up.
			DownButton[DownButton.Count-1].parent = TopGrid.transform;
			downCount --;
			topCount++;
		}
		
		// Layout happens in Reposition after 0.05 s, not during this call.
		Invoke("Reposition",0.05f);
	}
	
	private void Reposition()
	{
		TopGrid.Reposition();
		DownGrid.Reposition();
	}
	
	public Vector3 SetPickButtonPos()
	{
		int topCount = 0;
		foreach(Transform TopIcon in TopGrid.transform)
		{
			if(TopIcon.gameObject.activeSelf == true){
				topCount ++;
			}
		}		
		// Counts the active TopGrid children at call time and keeps the button's current y and z.
		// For example, three icons give x -285.
		return new Vector3(-95*topCount,_LittleMap.PickUpButton.transform.localPosition.y,_LittleMap.PickUpButton.transform.localPosition.z) ;
	}
}
