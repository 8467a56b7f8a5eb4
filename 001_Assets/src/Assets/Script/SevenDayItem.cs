/*
 * Drives one reward icon cell. Update spins the Loading object while StartLoading is set and
 * ItemTex has no texture, shows ItemEffect with the EffectColor sprite while the effect is
 * enabled, and every 0.2 s re-initialises equipStar with the stored type id. Setting Pos stores
 * the same id that equipStar uses. SetUpGradeDate parses a comma-separated upgrade string into
 * ItemWithUpGrade, first waiting until the item description is cached. A click is forwarded as an
 * Item_Click message to the object given to init, which must be called before any click.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using InterMsg;

public class SevenDayItem : MonoBehaviour
{    
    public EquipStar equipStar;
    
	public UILabel Num;
	public UILabel UpGradeCount;
	public List<UISprite> mItemSprite = new List<UISprite>();
	public UISprite ItemEffect;
	public UITexture ItemTex;
	/// <summary>
	/// Type id of the shown item; the Pos setter also copies it into typeID.
	/// </summary>
	private int _pos = 0;
	public GameObject Loading;
	public bool StartLoading;
	public bool OpenEffect;
	/// <summary>
	/// Seconds between refreshes of the effect sprite.
	/// </summary>
	private float mSpeed = 0.25f;
	private float mItemEffectTime = 0;
	public string EffectColor = string.Empty;
	public InterMsg.InterItem ItemWithUpGrade;

    private float LoadingTime = 0;
    
    //----------------------------------图标点击tips
    private GameObject mtarget;

    int typeID;
    
    float equipStarRefreshTime = 0f;

    void Awake()
    {
        StartLoading = true;
    }

    void Start() {
		foreach(UISprite item in mItemSprite) {
			if (item != null)
				item.atlas = Global.ItemAtlas;
		}
	}

    void Update()
    {
        if (Loading != null)
        {
            // Hides the spinner whenever the texture object is inactive.
            if (!ItemTex.gameObject.activeSelf)
            {
                Loading.SetActive(false);
            }
        }

        if (Loading != null)
        {
            if (StartLoading && ItemTex.mainTexture == null)
            {
                LoadingTime += Time.deltaTime / Time.timeScale;
                // Turns the spinner by -8 degrees about z at most once per frame; any frame longer
                // than 0.01 s triggers a turn.
                if (LoadingTime >= 0.01f)
                {
                    if (!Loading.activeSelf)
                    {
                        Loading.SetActive(true);
                    }
                    LoadingTime = 0f;
                    Loading.transform.Rotate(new Vector3(0, 0, -8));
                }
            }
            else
            {
                if (Loading.activeSelf)
                {
                    Loading.SetActive(false);
                }
            }
        }
        // The effect runs only when enabled, with an atlas and a non-empty EffectColor; the
        // opposite test below hides it in every other case.
        if (OpenEffect && ItemEffect != null && ItemEffect.atlas != null && EffectColor != string.Empty)
        {
            if (!ItemEffect.gameObject.activeSelf)
            {
                ItemEffect.gameObject.SetActive(true);
            }
            mItemEffectTime += Time.deltaTime / Time.timeScale;
            if (mItemEffectTime >= mSpeed)
            {
                mItemEffectTime = 0f;
                ItemEffect.spriteName = EffectColor;
                if (ItemEffect.color.a < 98 || ItemEffect.color.a > 102)
                {
                    ItemEffect.color = Color.white;
                }
            }
        }
        if (!OpenEffect || ItemEffect == null || ItemEffect.atlas == null || EffectColor == string.Empty)
        {
            if (ItemEffect != null && ItemEffect.gameObject.activeSelf)
            {
                ItemEffect.gameObject.SetActive(false);
            }
        }

		RefreshEquipStar();
	}
	
	#region 刷新装备星级
	void RefreshEquipStar()
    {
        // Uses scaled deltaTime, unlike the other timers here, which divide by timeScale.
        equipStarRefreshTime += Time.deltaTime;

        if (equipStarRefreshTime > 0.2f)
        {
            equipStarRefreshTime = 0f;
            //刷新装备星级
            if (equipStar != null)
            {
                equipStar.Init(typeID);
            }
        }
    }
	#endregion

	public int Pos { 
		get{
			return _pos;
		}
		set{
			_pos = value;
            SetTypeID(_pos);
		}
	}

    public void SetTypeID(int typeID)
    {
        this.typeID = typeID;

        //刷新装备星级
        if (equipStar != null)
        {
            equipStar.Init(typeID);
        }
    }
	
	public void SetUpGradeDate(string msg)
	{
		StartCoroutine(TransformItemTip(msg, 0f));
	}
	
	/// <summary>
	/// Example: "9_3001_0_5_1200,50,10,20,5,15,30,60" with need type 101 gives type id 3001,
	/// upgrade count 5, mComat_effectiveness 1200, mStrongHp 50, mStrongMc 30 and mStrongMcMax 60,
	/// with Dc and Sc zero; strings without a comma, or whose first part has fewer than five
	/// underscore fields, do nothing.
	/// </summary>
	IEnumerator TransformItemTip(string item_param, float waitCount = 0f)
	{
		yield return new WaitForSeconds(waitCount);
		if (item_param.Contains(",")){
			string[] param = item_param.Split(',');
			if (param[0].Contains("_") && param[0].Split('_').Length > 4){
				int type_id = 0;
				int.TryParse(param[0].Split('_')[1], out type_id);
				// Uncached: request it, passing the first underscore field along, and retry the
				// whole parse in one second; this repeats until the description arrives.
				if (!Global.mInterClient.mItemDesp2.ContainsKey(type_id)){
					Global.mInterClient.GetItemDesp(type_id, param[0].Split('_')[0]);
					StartCoroutine(TransformItemTip(item_param, 1f));
					yield break;
				}

				ItemWithUpGrade = new InterMsg.InterItem();
				InterMsg.InterItemDef itemdesp = Global.mInterClient.mItemDesp2[type_id];
				ItemWithUpGrade.mTypeID = type_id;
				ItemWithUpGrade.mLuck = itemdesp.mLuck;
				ItemWithUpGrade.mDuraMax = itemdesp.mDurationMax;
				ItemWithUpGrade.mDuration = itemdesp.mDurationMax;
				ItemWithUpGrade.mItemFlags = 0;
				ItemWithUpGrade.mAddAC = 0;
				ItemWithUpGrade.mAddMAC = 0;
				ItemWithUpGrade.mAddDC = 0;
				ItemWithUpGrade.mAddMC = 0;
				ItemWithUpGrade.mAddSC = 0;
				ItemWithUpGrade.mProtect = 0;
				ItemWithUpGrade.mAddHp = 0;
				ItemWithUpGrade.mAddMp = 0;
				// int.Parse throws on a non-numeric or missing field, which ends the coroutine
				// with ItemWithUpGrade only partly filled.
				ItemWithUpGrade.mUpgradeCount = int.Parse(param[0].Split('_')[3]);
				ItemWithUpGrade.mStone1 = 0;
				ItemWithUpGrade.mStone2 = 0;
				ItemWithUpGrade.mStone3 = 0;
				ItemWithUpGrade.mStone4 = 0;
				ItemWithUpGrade.mStrongHp = int.Parse(param[1]);
				ItemWithUpGrade.mStrongMp = 0;
				ItemWithUpGrade.mStrongAc = int.Parse(param[2]);
				ItemWithUpGrade.mStrongAcMax = int.Parse(param[3]);
				ItemWithUpGrade.mStrongMac = int.Parse(param[4]);
				ItemWithUpGrade.mStrongMacMax = int.Parse(param[5]);
				// Fields 6 and 7 fill exactly one of the Dc, Mc or Sc pairs, chosen by need type;
				// other need types leave all three pairs unset here.
				switch (itemdesp.mNeedType) {
					case 100:
						ItemWithUpGrade.mStrongDc = int.Parse(param[6]);
						ItemWithUpGrade.mStrongDcMax = int.Parse(param[7]);
						ItemWithUpGrade.mStrongMc = 0;
						ItemWithUpGrade.mStrongMcMax = 0;
						ItemWithUpGrade.mStrongSc = 0;
						ItemWithUpGrade.mStrongScMax = 0;
						break;
					case 101:
						ItemWithUpGrade.mStrongDc = 0;
						ItemWithUpGrade.mStrongDcMax = 0;
						ItemWithUpGrade.mStrongMc = int.Parse(param[6]);
						ItemWithUpGrade.mStrongMcMax = int.Parse(param[7]);
						ItemWithUpGrade.mStrongSc = 0;
						ItemWithUpGrade.mStrongScMax = 0;
						break;
					case 102:
						ItemWithUpGrade.mStrongDc = 0;
						ItemWithUpGrade.mStrongDcMax = 0;
						ItemWithUpGrade.mStrongMc = 0;
						ItemWithUpGrade.mStrongMcMax = 0;
						ItemWithUpGrade.mStrongSc = int.Parse(param[6]);
						ItemWithUpGrade.mStrongScMax = int.Parse(param[7]);
						break;
				}
                ItemWithUpGrade.mComat_effectiveness = int.Parse(param[0].Split('_')[4]);
            }
		}
	}

    void OnClick()
    {
        // mtarget comes from init; without it this call throws.
        mtarget.SendMessage("Item_Click",this.gameObject);
    }

    public void init(GameObject target)
    {
        mtarget = target;
    }
}
