/*
 * Drives a rotating skill wheel built from RotaryButton slots. Slots 0–11 form three rings of
 * four, slot 12 is the big centre button, and at least one more slot follows it; the whole layout
 * can be mirrored to the left or right side. rotary steps RotaryStatus through 1–3 with an iTween
 * turn, and HideRotary then leaves only the front ring active. Every slot's contents are written
 * as a semicolon list to a per-character cache file after each change and read back by loadSets.
 * SelectRotary writes a default layout when that file is missing or unreadable. Placement runs
 * either through checkTrans drops or through ShowButtonSelect, ReadyButtonSelect and then
 * EnterButtonSelect.
 */
using UnityEngine;
using System;
using System.IO;
using System.Text;  
using InterMsg;
using System.Collections;
using System.Collections.Generic;
public class RotaryContrillers : MonoBehaviour 
{
	/// <summary>
	/// Moves in step with Panel_z, wrapping within 0..2: +1 for each -90 turn and -1 for each +90
	/// turn.
	/// </summary>
	private int Panel_stat;
	/// <summary>
	/// Accumulated wheel rotation in steps of ±90, reset to 0 when its magnitude reaches 360. For
	/// example, four Up turns give -90, -180, -270, then -360 becomes 0.
	/// </summary>
	private float Panel_z;
	
	private float touch_x;
	private float touch_y;
	public UIMsgReceive mUIMsgReceive;
	public LeftTopController _LeftTopController;
	public Transform ButtonRotary_1;
	public Transform ButtonRotary_2;
	public Transform ButtonRotary_3;
	/// <summary>
	/// The order matters: CheckVacancy treats 0–3 as the ring for RotaryStatus 1, 4–7 for status 3
	/// and 8–11 for status 2. Index 12 is the centre button.
	/// </summary>
	public List<RotaryButton> ButtonTrans = new List<RotaryButton>();
	
	public UISprite Title_1;
	public UISprite Title_2;
	public UISprite Title_3;
	
	public Shader button_shader;
	public Texture2D MinMask;
	public Texture2D MaxMask;
	public int ReadyButtonID;
	public GameObject ReadyEffect;
	public UITexture ReadyEffectSprite;
	
	public GameObject DownSprite;
	public GameObject UpSprite;
	public GameObject livenessButton;
	public GameObject SpecialButton;
	public Transform mHookButton;
	
	/// <summary>
	/// Selects which ring faces front, always 1..3. Up decrements and Down increments, each
	/// wrapping at the ends.
	/// </summary>
	public int RotaryStatus = 1;
	
	/// <summary>
	/// Applied to each ring's four slots when JoyDir switches to Left; Left_buttonVector3 is
	/// applied when it switches to Right.
	/// </summary>
	private Vector3[] Right_buttonVector3 = new Vector3[4]{new Vector3(-88, 353, 0), new Vector3(-207, 308, 0), new Vector3(-296, 233, 0), new Vector3(-347, 112, 0)};
	private Vector3[] Left_buttonVector3 = new Vector3[4]{new Vector3(-114, 353, 0), new Vector3(-225, 300, 0), new Vector3(-309, 204, 0), new Vector3(-352, 83, 0)};
	
	/// <summary>
	/// Filled once in Start. Dictionary.Add throws on a repeated key, so each display name must
	/// stay unique.
	/// </summary>
	public Dictionary<string, string> MapData = new Dictionary<string, string>{};
	
	public enum Dir
	{
		Left,
		Right,
	}
	
	/// <summary>
	/// Static, so it is shared by every instance. It starts as Left, the enum's first value, and
	/// ChangeJoyDir flips it.
	/// </summary>
	public static Dir JoyDir;
	// 技能盘转过90度 (JoyDir为Right) 时, 上下滑变成左右滑
	public const Dir JoyControllVertical = Dir.Right;
	/// <summary>
	/// Static flag that beginReadySkill clears after firing the readied skill.
	/// </summary>
	public static bool isAllTargetReady = false;
	
	private string ImageFormat = ".jpg";
	public GameObject AttackButton;
	public Texture2D defaultTexture;	
	


	/// <summary>
	/// Index of the centre button, and also the number of ring slots in front of it.
	/// </summary>
	private const int BIG_CIRCLE_INDEX = 12;
	public GameObject SkillTip;
	public GameObject SkillEffect;
	
	/// <summary>
	/// Skill ID that SelectRotary puts on the centre button in the default layout.
	/// </summary>
	private const int NORMAL_ATTACK_ID = 100;
	/// <summary>
	/// Highlight clones of ReadyEffect, one per slot. ShowButtonSelect creates them and
	/// EnterButtonSelect destroys them.
	/// </summary>
	private List<UITexture> ReadyEffectArr = new List<UITexture>();
	
	public UIAnchor RotaryPanel;
	UIPanel RotaryPanel_UIPanel;
	private RotaryButton ReadySkillSelectButton;
	public GameObject ReadySkillTexture;
	
	/// <summary>
	/// Set by ShowButtonSelect only when a valid inventory position is passed. EnterButtonSelect
	/// reads its mPosition when ReadyFlagID is 0.
	/// </summary>
	private InterItem mReadyTargetItem;
	public int ReadyTargetID;
	/// <summary>
	/// A value of 0 means an item is being placed and any other value means a skill. It picks the
	/// icon path, the panel to notify and the button type used when committing.
	/// </summary>
	[HideInInspector]
	public int ReadyFlagID;

	void Start () 
	{
		MapData.Add("角斗场", 	"pk(1-4)");
		MapData.Add("土城", "tc");
		MapData.Add("边境小道", "bianjingxd");
		MapData.Add("BOSS之家", "shenmiandian0");
		MapData.Add("烈焰城", "bqwc");
		MapData.Add("废弃矿洞一层","kdyc");
		MapData.Add("神秘石洞一层","zd1c");
		MapData.Add("祖玛神庙一层","wmsmyc");
		MapData.Add("沃玛深渊一层","zmsmyc");
		MapData.Add("死亡沙漠","swsm");
		MapData.Add("BOSS挑战","bosstz(1~100)");
		MapData.Add("功勋战场","tmzc(11~109)(1010)");
		MapData.Add("经验副本","fb(31~39)(310~399)(3100~3150)");
		MapData.Add("至尊挂机地图","gj(1~300)");
		MapData.Add("新手村","xhc(0~9)");
		MapData.Add("神识之塔","ryzt1");
		MapData.Add("浅水湾","v02");
		MapData.Add("银杏山谷","yinxin(0-1)");
		MapData.Add("车轮战场","clz1");
		MapData.Add("毒蛇山谷","dushe");
		MapData.Add("GM工作室","kk");
		MapData.Add("万兽谷","wanshougu");
		MapData.Add("练武场","lwc");
		MapData.Add("通天塔","ttt(1~10)");
		MapData.Add("百草园","baicaoyuan");
		
		
		
		// GetComponent can return null, so ShowButtonSelect and EnterButtonSelect check for null
		// before touching the panel.
		RotaryPanel_UIPanel = RotaryPanel.GetComponent<UIPanel>();
	}
	
	/// <summary>
	/// Activates all three rings and resets the panel anchor offset and z. It then starts
	/// waitLoadSet, which loads the saved layout and ends with HideRotary so that only the current
	/// ring stays visible.
	/// </summary>
	public void Init()
	{
		ButtonRotary_1.gameObject.SetActive(true);
		ButtonRotary_2.gameObject.SetActive(true);
		ButtonRotary_3.gameObject.SetActive(true);
		// Zero offset is the same resting value that EnterButtonSelect restores when
		// ShortcutBarController.PanelStatus is 0.
		RotaryPanel.relativeOffset = Vector2.zero;
		RotaryPanel.transform.localPosition = new Vector3 (RotaryPanel.transform.localPosition.x, RotaryPanel.transform.localPosition.y, 0);
		
		StartCoroutine(waitLoadSet());	
	}
	
	/// <summary>
	/// Mirrors the whole control cluster between screen sides. Going Left to Right turns the wheel
	/// -90 and Right to Left turns it +90, so two calls bring Panel_z back to where it started. The
	/// turn is applied at once with no tween and leaves RotaryStatus unchanged.
	/// </summary>
	public void ChangeJoyDir()
	{
		if(JoyDir == Dir.Left)
		{
			JoyDir = Dir.Right;
			
			AttackButton.transform.localPosition = new Vector3(121, AttackButton.transform.localPosition.y, AttackButton.transform.localPosition.z);
			SpecialButton.transform.localPosition = new Vector3(204, 348.5f, 0);
			DownSprite.transform.localPosition = new Vector3(72, 395, 0);
			DownSprite.transform.localEulerAngles = new Vector3(0, 180, 0);
			UpSprite.transform.localPosition = new Vector3(397, 113, 0);
			UpSprite.transform.localEulerAngles = new Vector3(0, 0, 275);
			
			mHookButton.localPosition = new Vector3(306, mHookButton.localPosition.y, mHookButton.localPosition.z);
		
					
			// Same step as rotary("Up"), but written straight to eulerAngles instead of being
			// animated.
			Panel_z = Panel_z - 90;        
            Panel_stat++;
            Panel_stat = Panel_stat > 2 ? 0 : Panel_stat;
			
			Panel_z = Mathf.Abs(Panel_z) == 360 ? 0 : Panel_z;
            gameObject.transform.eulerAngles = new Vector3(0, 0, Panel_z);
			
		
			// tmp cycles 0..3, so slots 0, 4 and 8 all get position 0, slots 1, 5 and 9 get
			// position 1, and so on. Each ring reuses the same four local spots.
			int tmp = 0;
			for(int i = 0; i < BIG_CIRCLE_INDEX; i++)
			{
				ButtonTrans[i].transform.localEulerAngles = new Vector3(0, 0, 90);
				ButtonTrans[i].transform.localPosition = Left_buttonVector3[tmp];
				tmp++;
				tmp = tmp >= 4 ? 0 : tmp;
			}
			
			
			Title_1.transform.localPosition = new Vector3(111, 212.5f, 0);
			Title_2.transform.localPosition = new Vector3(153.4f, 180, 0);
			Title_3.transform.localPosition = new Vector3(180.7f, 133.2f, 0);
			
			// The centre button is turned 90 while its Maskbg is turned -90, so the two rotations
			// cancel for the mask.
			ButtonTrans[BIG_CIRCLE_INDEX].transform.localEulerAngles = new Vector3(0, 0, 90);
			ButtonTrans[BIG_CIRCLE_INDEX].Maskbg.transform.localEulerAngles = new Vector3(0, 0, -90);
			
			// Receives false when the layout moves to Right and true when it moves to Left.
			_LeftTopController.SetActivityButtonPos(false);
		}
		else if(JoyDir == Dir.Right)
		{
			
			JoyDir = Dir.Left;
			
			AttackButton.transform.localPosition = new Vector3(-121, AttackButton.transform.localPosition.y, AttackButton.transform.localPosition.z);
			SpecialButton.transform.localPosition = new Vector3(-204, 348.5f, 0);
			DownSprite.transform.localPosition = new Vector3(-387, 113, 0);
			DownSprite.transform.localEulerAngles = new Vector3(0, 180, 276);
			UpSprite.transform.localPosition = new Vector3(-69, 395, 0);
			UpSprite.transform.localEulerAngles = Vector3.zero;
			
			mHookButton.localPosition = new Vector3(-306, mHookButton.localPosition.y, mHookButton.localPosition.z);
			
			Panel_z = Panel_z + 90;        
            Panel_stat--;
            Panel_stat = Panel_stat < 0 ? 2: Panel_stat;
			
			Panel_z = Mathf.Abs(Panel_z) == 360 ? 0 : Panel_z;
            gameObject.transform.eulerAngles = new Vector3(0, 0, Panel_z);
			
		
			
			int tmp = 0;
			for(int i = 0; i < BIG_CIRCLE_INDEX; i++)
			{
				ButtonTrans[i].transform.localEulerAngles = Vector3.zero;
				ButtonTrans[i].transform.localPosition = Right_buttonVector3[tmp];
				tmp++;
				tmp = tmp >= 4 ? 0 : tmp;
			}
			
			Title_1.transform.localPosition = new Vector3(-212, 129.5f, 0);
			Title_2.transform.localPosition = new Vector3(-182, 180, 0);
			Title_3.transform.localPosition = new Vector3(-134.2f, 212.4f, 0);
			
			ButtonTrans[BIG_CIRCLE_INDEX].transform.localEulerAngles = Vector3.zero;
			ButtonTrans[BIG_CIRCLE_INDEX].Maskbg.transform.localEulerAngles = Vector3.zero;
			
			_LeftTopController.SetActivityButtonPos(true);
			
		}
	}
	
	
	/// <summary>
	/// Any string other than "Up" counts as Down. From status 1, Up gives 3 and Down gives 2. All
	/// rings are switched on so the incoming ring shows during the 0.3 s turn. RotaryPosHander runs
	/// at once, before the tween ends.
	/// </summary>
	public void rotary(string str)
	{
		if(str == "Up")
		{
			Panel_z = Panel_z - 90;        
            Panel_stat++;
            Panel_stat = Panel_stat > 2 ? 0 : Panel_stat;  
			
			RotaryStatus--;
			RotaryStatus = RotaryStatus < 1 ? 3 : RotaryStatus;
			
		}
		else
		{
			Panel_z = Panel_z + 90;
			Panel_stat--;
            Panel_stat = Panel_stat < 0 ? 2: Panel_stat;	
			
			RotaryStatus++;
			RotaryStatus = RotaryStatus > 3 ? 1 : RotaryStatus;
		}
		
		ButtonRotary_1.gameObject.SetActive(true);
		ButtonRotary_2.gameObject.SetActive(true);
		ButtonRotary_3.gameObject.SetActive(true);        
		
		Panel_z = Mathf.Abs(Panel_z) == 360 ? 0 : Panel_z;
		// iTween calls HideRotary by name on this gameObject when the turn completes, which is how
		// the private method gets invoked.
		iTween.RotateTo(this.gameObject, iTween.Hash(
				"rotation",new Vector3(0f,0f,Panel_z), 
				"islocal",true,
				"time",0.3f,
			    "EaseType",iTween.EaseType.linear,
				"oncomplete","HideRotary",
				"oncompletetarget",this.gameObject
			));
		RotaryPosHander(str);
	}
	
	/// <summary>
	/// Status 1 shows ring 1, status 2 shows ring 3 and status 3 shows ring 2, matching the slot
	/// ranges in CheckVacancy. Any other status leaves the rings as they are.
	/// </summary>
	private void HideRotary()
	{
		switch(RotaryStatus)
		{
			case 1:
				ButtonRotary_1.gameObject.SetActive(true);
				ButtonRotary_2.gameObject.SetActive(false);
				ButtonRotary_3.gameObject.SetActive(false);
				break;
			case 2:
				ButtonRotary_1.gameObject.SetActive(false);
				ButtonRotary_2.gameObject.SetActive(false);
				ButtonRotary_3.gameObject.SetActive(true);
				break;
			case 3:
				ButtonRotary_1.gameObject.SetActive(false);
				ButtonRotary_2.gameObject.SetActive(true);
				ButtonRotary_3.gameObject.SetActive(false);
				break;
		}
	}
	
	/// <summary>
	/// Positions the ring that the next step in the same direction will bring to the front, 90
	/// degrees past the ring now at the front. For example, Up to status 1 sets ButtonRotary_2,
	/// which is status 3's ring, to ButtonRotary_1's angle plus 90. It then lights the title
	/// matching RotaryStatus.
	/// </summary>
	private void RotaryPosHander(string str)
	{
		float tmp_z = 0;
		
		if(str == "Up")
		{
			switch(RotaryStatus)
			{
				case 1:
					tmp_z = RotaryPosCount(ButtonRotary_1.localEulerAngles.z, 90);
					ButtonRotary_2.localEulerAngles = new Vector3(0, 0, tmp_z);
					break;					
				case 2:
					tmp_z = RotaryPosCount(ButtonRotary_3.localEulerAngles.z, 90);
					ButtonRotary_1.localEulerAngles = new Vector3(0, 0, tmp_z);
					break;
				case 3:
					tmp_z = RotaryPosCount(ButtonRotary_2.localEulerAngles.z, 90);
					ButtonRotary_3.localEulerAngles = new Vector3(0, 0, tmp_z);
					break;					
			}
		}
		else
		{
			switch(RotaryStatus)
			{
				case 1:
					tmp_z = RotaryPosCount(ButtonRotary_1.localEulerAngles.z, -90);
					ButtonRotary_3.localEulerAngles = new Vector3(0, 0, tmp_z);
					break;					
				case 2:
					tmp_z = RotaryPosCount(ButtonRotary_3.localEulerAngles.z, -90);
					ButtonRotary_2.localEulerAngles = new Vector3(0, 0, tmp_z);
					break;
				case 3:
					tmp_z = RotaryPosCount(ButtonRotary_2.localEulerAngles.z, -90);
					ButtonRotary_1.localEulerAngles = new Vector3(0, 0, tmp_z);
					break;
			}
		}
		
		// Title_N gets "deng_a" when RotaryStatus is N, and the other two get "deng_b".
		switch(RotaryStatus)
		{
			case 1:
				Title_1.spriteName = "deng_a";
				Title_2.spriteName = "deng_b";
				Title_3.spriteName = "deng_b";
				break;
			case 2:
				Title_1.spriteName = "deng_b";
				Title_2.spriteName = "deng_a";
				Title_3.spriteName = "deng_b";
				break;
			case 3:
				Title_1.spriteName = "deng_b";
				Title_2.spriteName = "deng_b";
				Title_3.spriteName = "deng_a";
				break;
		}
	}
	
	/// <summary>
	/// Wraps only sums above 360, so 300 + 90 gives 30. Negative sums are left as they are: 0 - 90
	/// stays -90.
	/// </summary>
	private float RotaryPosCount(float cut_z, float _z)
	{
		if(cut_z + _z > 360)
		{
			_z = cut_z + _z - 360;
		}
		else
		{
			_z = cut_z + _z;
		}
		
		return _z;
	}
	
	/// <summary>
	/// Returns the first empty slot (ButtonID 0) in the front ring, or -1 when that ring is full.
	/// For example, at status 3 with slots 4 and 5 filled and slot 6 empty, the result is 6.
	/// </summary>
	public int CheckVacancy()
	{
		int tmp = 0;
		switch(RotaryStatus)
		{
			case 1:
				for(tmp = 0; tmp < 4 ; tmp++)
				{
					if(ButtonTrans[tmp].ButtonID == 0)
					{
						return tmp;
					}
				}
				break;
			case 3:
				for(tmp = 4; tmp < 8 ; tmp++)
				{
					if(ButtonTrans[tmp].ButtonID == 0)
					{
						return tmp;
					}
				}
				break;
			case 2:
				for(tmp = 8; tmp < BIG_CIRCLE_INDEX ; tmp++)
				{
					if(ButtonTrans[tmp].ButtonID == 0)
					{
						return tmp;
					}
				}
				break;
		}
		
		return -1;
	}
	
	
	/// <summary>
	/// The actual placement happens one second later inside SkillEffectWait.
	/// </summary>
	public void ShowAddSkillEffect(int ButtonPos, int _SkillID, Vector3 desPos)
	{
		StartCoroutine(SkillEffectWait(ButtonPos, _SkillID, desPos));
	}
	
	/// <summary>
	/// Scans SkillParam.data for rows whose first column matches SkillID. Every branch calls
	/// FlyStarEffect, so the slot is set once per matching row whether or not the icon loads. With
	/// no matching row, nothing happens.
	/// </summary>
	IEnumerator SkillEffectWait(int ButtonPos, int SkillID, Vector3 desPos)
	{
		yield return new WaitForSeconds (1f);
		int tmp = 0;
		
		for(tmp = 0; tmp < SkillParam.data.GetLength(0); tmp++)
		{
			if(SkillParam.data[tmp,0] == SkillID)
			{
				
				Texture2D picture = new Texture2D(4,4,Global.TextureFormatMode, false);
				string path;
				
				path = "data/s/skill" + SkillID.ToString() + ImageFormat;
				byte[] tmp_byte = Global.netload.LoadData(path, 1282);
				
				if(tmp_byte != null)
				{
					picture = Global.byte2texture(tmp_byte);

					
					if(picture != null)
					{
						FlyStarEffect(desPos, ButtonPos, SkillID);	
					}
					else
					{
						FlyStarEffect(desPos, ButtonPos, SkillID);
					}					
				}
				else
				{
					FlyStarEffect(desPos, ButtonPos, SkillID);
				}
				tmp_byte = null;
				picture = null;
			}
		}
		
	}
	
	
	/// <summary>
	/// Flies an icon sprite from StartPos to the target slot over 1.2 s. arr carries both the skill
	/// and the slot to FlyOver because iTween passes a single oncomplete parameter.
	/// </summary>
	private void FlyIcon(Texture2D des, Vector3 StartPos, int ButtonPos, int SkillID)
	{
		SkillTip = (GameObject)Instantiate(Resources.Load("GameController/Prefab/Rotary/SkillTip"));
		SkillTip.transform.parent = GameObject.Find("MainPanel").transform;
        
        SkillTip.transform.position = new Vector3 (StartPos.x, StartPos.y, -0.8f);
		SkillTip.transform.localScale = new Vector3(93,93,1);
 
		Material mat = new Material(button_shader);
		
		
		mat.mainTexture = des;
		
		SkillTip.GetComponent<UITexture>().material = mat ;
		
		Vector3 EndPos = ButtonTrans[ButtonPos].transform.position;
		
		int[] arr = new int[2]{SkillID, ButtonPos};
		
		iTween.MoveTo(SkillTip, iTween.Hash(
				"position",new Vector3(EndPos.x,EndPos.y,-0.8f), 
				"time",1.2f,
			    "EaseType",iTween.EaseType.linear,
				"oncomplete","FlyOver",
				"oncompleteparams",arr,
				"oncompletetarget",this.gameObject
		));
	
		des = null;
	}
	
	/// <summary>
	/// Spawns the effect under MainPanel at StartPos and calls FlyOver straight away, so the slot
	/// is filled in the same frame.
	/// </summary>
	private void FlyStarEffect(Vector3 StartPos, int ButtonPos, int SkillID)
	{
		SkillEffect = (GameObject)Instantiate(Resources.Load("GameController/Prefab/Rotary/SkillEffect"));
		SkillEffect.transform.parent = GameObject.Find("MainPanel").transform;
        
        SkillEffect.transform.position = StartPos;
		
		Vector3 EndPos = ButtonTrans[ButtonPos].transform.position;
		
		int[] arr = new int[2]{SkillID, ButtonPos};
	
		FlyOver(arr);
		
	}
	
	/// <summary>
	/// arr holds {SkillID, slot index}. The slot is set and the layout saved, then whichever
	/// spawned object is set gets destroyed, with SkillTip checked first.
	/// </summary>
	private void FlyOver(int[] arr)
	{
		int SkillID = arr[0];
		int ButtonPos = arr[1];
		
		ButtonTrans[ButtonPos].SetButton(SkillID, 1283, 0, 0,-1,true)  ;
		saveSet();
		
		if(SkillTip != null)
		{
			Destroy(SkillTip);
		}
		else if(SkillEffect != null)
		{
			Destroy(SkillEffect);
		}
	}
	
	/// <summary>
	/// Drops _id onto the first non-quick slot whose world position lies within 0.1 of position.
	/// The icon is taken from mItemDesp2 when the ID is known there, otherwise it is 0. An _id of 0
	/// returns false without saving. The return value tells whether a slot took the ID.
	/// </summary>
	public bool checkTrans(Vector3 position,int _id ,int type,int pos)
	{
		
		bool tmp = false;
		
		if(_id == 0)
		{
			return tmp;
		}
		
       	for(int i = 0; i < ButtonTrans.Count; i++)
        {
			if(ButtonTrans[i].isQuickButton == true)
				continue;
         	float x = Mathf.Abs(ButtonTrans[i].transform.position.x - position.x);
          	x *= x;
          
          	float yy = Mathf.Abs(ButtonTrans[i].transform.position.y - position.y);
          	yy *= yy;
          	float d = Mathf.Sqrt(x+ yy );
          
          	if (d<0.1f)
            {
				if(Global.mInterClient.mItemDesp2.ContainsKey(_id))
				{
				 	lock(Global.mInterClient.mItemDesp2)
                    {
                        InterItemDef defItem = Global.mInterClient.mItemDesp2[_id];
                        ButtonTrans[i].SetButton(_id,type,pos,defItem.mIconID,-1,false);
                  		tmp = true;
                    }
                }
              	else
             	{
					ButtonTrans[i].SetButton(_id,type,pos,0,-1,false);
					tmp = true;
                }
				// Counts how many slots now hold _id and finds their lowest ButtonFlag. With three
				// or more copies, one other slot carrying that lowest flag is cleared; if only
				// this slot has it, nothing is removed.
				int tmpcount = 0;
				int goalFlag = 10000;
				for (int j = 0; j < ButtonTrans.Count; j++)
				{
					if (ButtonTrans[j].ButtonID == _id)
					{
						if(ButtonTrans[j].ButtonFlag < goalFlag)
						{
							goalFlag = ButtonTrans[j].ButtonFlag; 
						}
						tmpcount++;
					}
				}
				if (tmpcount>2)
				{
					helper_removeButton(_id,i,goalFlag);
				}
				break;
			}
        }
			
			// Runs whether or not a slot matched. For IDs 103 or 104 with a nonzero mParam1, the
			// skill is queued for auto-fight or cast at the current target's logic position.
			if(_id == 103 || _id == 104)
			{
				lock(Global.mInterClient.mMainCharacter.mSkills)
				{
					if(	Global.mInterClient.mMainCharacter.mSkills.ContainsKey(_id))
					{
						InterSkill skill = (InterSkill)Global.mInterClient.mMainCharacter.mSkills[_id] ;
						if(skill != null && skill.mParam1 != 0)
						{
							int mouseposx = DisplayMap.mTarget.mLogicPositionX;
							int mouseposy = DisplayMap.mTarget.mLogicPositionY;
							
							uint param = DisplayMap.mTarget.mParam;
							
							DisplayMap.mOneAttack = true;
							if(DisplayMap.mStartAutoFight)
							{
								DisplayMap.mOneSkill = _id;
								DisplayMap.mSkillState = 2;
							}
							else
							{
							Global.mInterClient.UseSkill(_id,mouseposx,mouseposy,param,0);
							}
						}	
					}
				}
			}
		// Saves even when no slot matched.
		saveSet();
		return tmp;
	}
	
	/// <summary>
	/// Clears only the first slot, other than notIncludeIndex, that holds removeID with exactly
	/// that flag. Passing -1 excludes no slot. For 103 or 104 with a nonzero mParam1, the skill is
	/// used on the main character's own ID before the slot is cleared.
	/// </summary>
	public void helper_removeButton(int removeID, int notIncludeIndex, int flag)
	{
		for (int i = 0; i < ButtonTrans.Count; i++)
		{
			if (i != notIncludeIndex && ButtonTrans[i].ButtonID == removeID && ButtonTrans[i].ButtonFlag == flag)
			{
				if (removeID == 103 || removeID == 104)
				{
					lock(Global.mInterClient.mMainCharacter.mSkills)
					{
						if(Global.mInterClient.mMainCharacter.mSkills.ContainsKey(removeID))
						{
							InterSkill skill = (InterSkill)Global.mInterClient.mMainCharacter.mSkills[removeID] ;
							
							if(skill != null && skill.mParam1 != 0)
							{
								Global.mInterClient.UseSkill(removeID,0,0,Global.mInterClient.mMainCharacter.mID,0);
							}
						}
					}
				}
				ButtonTrans[i].SetButton(0,0,0,0,-1,false);
				// Puts the cleared slot's mask back at z -1.
				ButtonTrans[i].Maskbg.transform.localPosition = new Vector3(0, 0, -1);
				break;
			}
		}
	}
	
	
	/// <summary>
	/// Fires ReadyButtonID at the given logic coordinates with the current target's param, then
	/// drops the ready state and its effect.
	/// </summary>
	public void beginReadySkill(int x, int y)
	{

		uint param = DisplayMap.mTarget.mParam;

		DisplayMap.mOneAttack = true;
		Global.mInterClient.UseSkill(ReadyButtonID,x,y, param,0);
		isAllTargetReady = false;
		ReadyEffect.SetActive(false);
	}
	
	

	/// <summary>
	/// Writes five fields per slot, each followed by ';', in ButtonTrans order. For example, ID
	/// 100, type 1283, pos 0, icon 0 and flag -1 become "100;1283;0;0;-1;". The file is named after
	/// the character, so each character keeps its own layout.
	/// </summary>
	public void saveSet()
	{
		string SetString = string.Empty;
		
		int tmp;
		
		for(tmp = 0; tmp < ButtonTrans.Count; tmp++)
		{
			SetString += ButtonTrans[tmp].ButtonID.ToString() + ";";
			SetString += ButtonTrans[tmp].ButtonType.ToString() + ";";
			SetString += ButtonTrans[tmp].ButtonPos.ToString() + ";";
			SetString += ButtonTrans[tmp].ButtonIcon.ToString() + ";";
			SetString += ButtonTrans[tmp].ButtonFlag.ToString() + ";";
		}
		string cachePath = Global.APP_Path + "/cache/" + Global.mInterClient.mMainCharacter.mName + ".txt";
		byte[] textBytes = System.Text.Encoding.UTF8.GetBytes(SetString.ToCharArray(), 0, SetString.Length);
		Global.WriteBytes(cachePath, textBytes);
		textBytes=null;
	}
	
	IEnumerator waitLoadSet ()
	{
		yield return !(Global.mInterClient.mMainCharacter.mName == null);
		// After loading, OnPress(false) is sent to every slot and HideRotary leaves only the
		// current ring visible.
		ReadyEffect.SetActive(false);
		loadSet ();
		yield return null;
		for (int i = 0; i < ButtonTrans.Count; i++) {
			ButtonTrans [i].SendMessage ("OnPress", false);
		}
		
		HideRotary();
	}
	
	/// <summary>
	/// Refreshes icons only for occupied slots, meaning ButtonID above 0.
	/// </summary>
	public void UpdateButton_Icon()
	{
		for(int i = 0; i < ButtonTrans.Count; i++)
		{
			if (ButtonTrans[i].ButtonID > 0) {
				
				ButtonTrans[i].SetRotaryButtonIcon(ButtonTrans[i].ButtonType,ButtonTrans[i].ButtonID, ButtonTrans[i].ButtonIcon);
			}
		}
	}
	
	/// <summary>
	/// StopCoroutine with a string only stops coroutines started by string name, which is why
	/// loadSets is started by name here. This keeps a single read running.
	/// </summary>
	public void loadSet()
	{
		if(!File.Exists(Global.APP_Path + "/cache/" + Global.mInterClient.mMainCharacter.mName + ".txt"))
		{
			SelectRotary();
			return;
		}
		StopCoroutine("loadSets");
		StartCoroutine("loadSets");
		return;
	}
	/// <summary>
	/// Falls back to the default layout on a read error or an empty file. Otherwise it reads five
	/// tokens per slot in ButtonTrans order and stops once the tokens run out. A token that fails
	/// to parse becomes 0.
	/// </summary>
	private IEnumerator loadSets()
	{
		var www = new WWW ("file://" + Global.APP_Path + "/cache/" + Global.mInterClient.mMainCharacter.mName + ".txt");
        yield return www;
		if(www.error != null || string.IsNullOrEmpty(www.text))
		{
			Debug.Log("Error----> " +　www.error);
			SelectRotary();
			yield break;
		}
		// RemoveEmptyEntries drops the empty piece after the final ';', so the tokens line up in
		// groups of five.
		string[] strArr = www.text.Split(new char[] {';'}, System.StringSplitOptions.RemoveEmptyEntries);
		int Index = 0;
		int tmp_0;
		int tmp_1;
		int tmp_2;
		int tmp_3;
		int tmp_4;
		int tmp_5;
		
		for(tmp_5 = 0; tmp_5 < ButtonTrans.Count; tmp_5++)
		{
			if (strArr.Length <= Index)
			{
				break;
			}
			
			int.TryParse(strArr[Index],out tmp_0);
			int.TryParse(strArr[Index + 1],out tmp_1);
			int.TryParse(strArr[Index + 2],out tmp_2);
			int.TryParse(strArr[Index + 3],out tmp_3);
			int.TryParse(strArr[Index + 4],out tmp_4);
			
			ButtonTrans[tmp_5].SetButton(tmp_0,tmp_1,tmp_2,tmp_3,tmp_4,false);
			Index += 5;
		}
	}
	
	/// <summary>
	/// Default layout: the centre button gets NORMAL_ATTACK_ID, slots 0–11 and 13 are emptied, then
	/// slot 3, the last slot of ring 1, gets ID 800. Slot 3 has to be set after the clearing loop
	/// or it would be wiped. The cache folder is created when needed before saving.
	/// </summary>
	void SelectRotary()
    {
		ButtonTrans[BIG_CIRCLE_INDEX].SetButton(NORMAL_ATTACK_ID, 1283, 0, 0,-1,false);
		
		for(int i = 0; i < BIG_CIRCLE_INDEX; i++)
		{
			ButtonTrans[i].ButtonType = 0;
			ButtonTrans[i].SetButton(0, 0, 0, 0,-1,false);
		}
		
		// Runs once, for slot 13 only.
		for(int j = 13; j < 14; j++)
		{
			ButtonTrans[j].ButtonType = 0;
			ButtonTrans[j].SetButton(0, 0, 0, 0,-1,false);
		}
		
		ButtonTrans[3].SetButton(800, 1283, 0, 0,-1,false);
		
		if(Directory.Exists(Global.APP_Path + "/cache"))
		{
			saveSet();	
		}
		else
		{
			
			System.IO.Directory.CreateDirectory(Global.APP_Path + "/cache");
			
			if(Directory.Exists(Global.APP_Path + "/cache"))
			{
				saveSet();
			}
		}
	}

	/// <summary>
	/// Only slots whose type is 1283, the type EnterButtonSelect gives skill placements, and whose
	/// ID equals skilltype are checked.
	/// </summary>
	public void CheckActive(int skilltype)
	{
		
		for(int i = 0; i < ButtonTrans.Count; i++)
		{
			if(ButtonTrans[i].ButtonType == 1283 && ButtonTrans[i].ButtonID == skilltype)
			{
				ButtonTrans[i].CheckActive();
			}
		}
	}

	/// <summary>
	/// Tops up ReadyEffectArr to one clone per slot; 14 slots with no clones creates 14, and a
	/// repeat call creates none. Each clone is put on its slot at 101 px for rotate-controller
	/// buttons and 167 px otherwise. The panel is lifted and drawn 10 render-queue steps above the
	/// skill panel's gray layer when Flag is 1, or the equip panel's otherwise.
	/// </summary>
	public void ShowButtonSelect (int TargetID, int Flag, int Postiton = -1) 
	{
		for (int i = ButtonTrans.Count - ReadyEffectArr.Count; i > 0; i--) {
			GameObject temp = Instantiate (ReadyEffect) as GameObject;
			ReadyEffectArr.Add (temp.GetComponent<UITexture> ());
			temp.SetActive (false);
			temp.transform.localPosition = ReadyEffect.transform.localPosition;
		}
		for (int i = 0; i < ButtonTrans.Count; i++) {
			ButtonTrans [i].ButtonSelecting = true;
			if (i < ReadyEffectArr.Count) {
				ReadyEffectArr [i].gameObject.transform.parent = ButtonTrans [i].gameObject.transform;
				ReadyEffectArr [i].gameObject.transform.localScale = Vector3.one;
				if (ButtonTrans [i].isRotateContriller) {
					ReadyEffectArr [i].width = 101;
					ReadyEffectArr [i].height = 101;
				} else {
					ReadyEffectArr [i].width = 167;
					ReadyEffectArr [i].height = 167;
				}
				ReadyEffectArr [i].transform.localPosition = new Vector3 (0.0f, 0.0f, -2.0f);
				ReadyEffectArr [i].gameObject.SetActive (true);
			}

		}
		RotaryPanel.relativeOffset = new Vector2 (0, 0.13f);
		if (RotaryPanel_UIPanel != null) {
			RotaryPanel_UIPanel.depth = 25;
			if (Flag == 1) {
				RotaryPanel_UIPanel.startingRenderQueue = mUIMsgReceive.SkillPanelObj.mGrayPanel.startingRenderQueue + 10;	
			} else {
				RotaryPanel_UIPanel.startingRenderQueue = mUIMsgReceive.EquipPanelObj.mGrayPanel.startingRenderQueue + 10;	
			}
		}

		if( Postiton != -1 && Global.mInterClient.mMainCharacter.mItems.ContainsKey(Postiton))
		{
			mReadyTargetItem = (InterItem)Global.mInterClient.mMainCharacter.mItems[Postiton];
		}

			

		ReadyTargetID = TargetID;
		ReadyFlagID = Flag;
	}

	/// <summary>
	/// On the first pick the preview is hidden, so the item or skill icon is loaded into it with
	/// MaxMask. Later picks only move the preview under the newly clicked button. The slot already
	/// holding the target has its mask hidden while selection is open.
	/// </summary>
	public void ReadyButtonSelect (RotaryButton rotaryButton)
	{
		
		if(!ReadySkillTexture.gameObject.activeSelf)
		{
			
			
			
			string path;
			
			if(ReadyFlagID == 0)
			{
				InterItemDef defItem = Global.mInterClient.mItemDesp2[ReadyTargetID];
				path = "data/i/" + ToolsID2String.tran(defItem.mIconID) + ImageFormat;				
			}
			else
			{
				path = "data/s/skill" + ReadyTargetID + ImageFormat;
				
			}

			Material mat = new Material(button_shader);
			byte[] tmp_byte = Global.netload.LoadData(path, 3330);
			
			if(tmp_byte != null)
			{
				Texture tmp_tex = Global.byte2texture(tmp_byte);
				
				if(tmp_tex != null)
				{
					mat.SetTexture("_MainTex", tmp_tex);
					
					mat.SetTexture("_Mask", MaxMask);
				
					ReadySkillTexture.GetComponent<Renderer>().material = mat;
					
				}
			}
		}

		for (int i = 0; i < ButtonTrans.Count; i++) {
			if(ButtonTrans[i].ButtonID == ReadyTargetID)
			{
				ButtonTrans[i].Maskbg.gameObject.SetActive(false);
				break;
			}
		}

		ReadySkillSelectButton = rotaryButton;
		ReadySkillTexture.transform.parent = rotaryButton.gameObject.transform;
		
		
		if(ReadySkillSelectButton.isRotateContriller)
		{
			ReadySkillTexture.transform.localScale = new Vector3(104, 104, 0);
			ReadySkillTexture.transform.localPosition = new Vector3(0, 0, -0.07f);
		}
		else
		{
			ReadySkillTexture.transform.localScale = new Vector3(147,147,0);
			ReadySkillTexture.transform.localPosition = new Vector3(0, 0, -1.1f);
		}
		// Copies the mask's world rotation so the preview lines up on rotated ring buttons.
		ReadySkillTexture.transform.eulerAngles = ReadySkillSelectButton.Maskbg.transform.eulerAngles;
		ReadySkillTexture.gameObject.SetActive(true);
		
		if(ReadyFlagID == 0)
		{
			if (mUIMsgReceive.EquipPanelObj != null) {
				mUIMsgReceive.EquipPanelObj.enterEquipSelect ();
			}
		}
		else
		{
			if (mUIMsgReceive.SkillPanelObj != null) {
				mUIMsgReceive.SkillPanelObj.enterSkillSelect ();
			}
		}
	}
	
	
	/// <summary>
	/// Commits the selection and restores the panel's offset, depth and render queue. When a
	/// preview was shown, an item goes to the chosen button with type 1027 and the stored item
	/// position. A skill first has its lowest-flag copy removed from any slot when it already
	/// appears more than once, then is set with type 1283. It always saves.
	/// </summary>
	public void EnterButtonSelect () {
		for (int i = ReadyEffectArr.Count - 1; i >= 0; i--) {
			Destroy(ReadyEffectArr[i].gameObject);
		}
		ReadyEffectArr.Clear();

		foreach (RotaryButton item in ButtonTrans) {
			item.ButtonSelecting = false;
		}
		if (ShortcutBarController.PanelStatus == 0) {
			RotaryPanel.relativeOffset = Vector2.zero;
		} else {
			RotaryPanel.relativeOffset = new Vector2 (0, 0.13f);
		}
		
		if (RotaryPanel_UIPanel != null) {
			RotaryPanel_UIPanel.depth = 0;
			RotaryPanel_UIPanel.startingRenderQueue = 2940;
		}
		if (ReadySkillTexture.gameObject.activeSelf) {
			for (int i = 0; i < ButtonTrans.Count; i++) {
				if (ButtonTrans [i].ButtonID == ReadyTargetID) {
					ButtonTrans [i].Maskbg.gameObject.SetActive (true);
					break;
				}
			}
			if (ReadyFlagID == 0) {
				ReadySkillSelectButton.SetButton (ReadyTargetID, 1027, mReadyTargetItem.mPosition, Global.mInterClient.mItemDesp2[ReadyTargetID].mIconID, -1, false);
			} else {
				// 判定任何宏中是否有这个技能，如果有删掉，再设定当前宏
				int tmpcount = 0;
				int goalFlag = 10000;
				
				for (int i = 0; i < ButtonTrans.Count; i++) {
					if (ButtonTrans [i].ButtonID == ReadyTargetID) {
						if (ButtonTrans [i].ButtonFlag < goalFlag) {
							goalFlag = ButtonTrans [i].ButtonFlag; 
						}
						tmpcount++;
					}
				}
				if (tmpcount > 1) {
					helper_removeButton (ReadyTargetID, -1, goalFlag);
				}
				
				ReadySkillSelectButton.SetButton (ReadyTargetID, 1283, -1, ReadyTargetID, -1, false);
			}
			ReadySkillTexture.gameObject.SetActive (false);
		}
		saveSet();
	}

	/// <summary>
	/// Starts the cooldown only on the first slot holding _SkillID: the mask is filled to 1 and the
	/// elapsed time reset. Any later slot with the same ID is left untouched.
	/// </summary>
	public void BeginSkillCD (int _SkillID , float _CDTime)
	{
		for (int i = 0; i < ButtonTrans.Count; i++) {
			if(ButtonTrans[i].ButtonID == _SkillID)
			{
				ButtonTrans[i].mCDMask.sliderValue = 1.0f ;
				ButtonTrans[i].mCDTime = _CDTime ;
				ButtonTrans[i].mCDBegin = true ;
				ButtonTrans[i].mCurCDTime = 0.0f ;
				return ;
			}			
		}

	}

}
