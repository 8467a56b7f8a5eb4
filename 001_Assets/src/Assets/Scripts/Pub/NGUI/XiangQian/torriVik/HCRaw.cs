/*
 * Drives one NGUI item slot that shows the item's texture, a quality glow sprite and a spinning
 * loading marker, and forwards clicks to a target object. Update runs the spinner and the glow
 * each frame. SetEffect asks for the item's description through a callback, which picks the glow
 * sprite that Update then applies.
 */
using UnityEngine;

public class HCRaw : MonoBehaviour, System.IComparable<HCRaw>
{
    public UITexture ItemTex;
    public UISprite ItemEffect;    
    public UILabel  Info;   
	public UILabel  Num;
	
	public GameObject Loading;	
	public bool StartLoading;
	public bool OpenEffect;
	
	private float mItemEffectTime;	
	private float LoadingTime;
	
	private float mSpeed = 0.25f;	
	
	public int Index;
	public int AddSuccess;	
	public int Type;	
	public int mTypeID;
	public int mLuckPos = int.MaxValue;
	
	private GameObject mTarget;	
	private string EffectColor = string.Empty;

	// Use this for initialization
	void Start () 
	{
		UIMsgReceive UIreceiver=Global.mUIReceive.GetComponent<UIMsgReceive>();
		// Until this runs the glow's atlas may be unset, and UpdateItemEffect keeps the glow
		// hidden while it is null.
		ItemEffect.atlas = UIreceiver.Res_ItemEffect;
	}
	
	// Update is called once per frame
	void Update () 
	{
		UpdateLoading();
		UpdateItemEffect();
	}
	
	public void SetTarget(GameObject target)
	{
		mTarget = target;
	}
	
	public void SetItemTexture(Texture texture)
	{
		ItemTex.mainTexture = texture;
		ItemTex.gameObject.SetActive(true);
	}
	
	public void ClearItemTexture()
	{
		ItemTex.mainTexture = null;
		ItemTex.gameObject.SetActive(false);
	}
	
	public void SetEffect(int typeID)
	{
		//按照品质 设置光效
		
		EquipUtil.GetDesp(typeID,GetDespCallBack,null);
	}
	
	public void Clear()
	{
		//光效初始化.
		EffectColor = string.Empty;
	}
	
	//获取物品描述回调
	private void GetDespCallBack(InterMsg.InterItemDef itemDef, object param)
	{
		int quality = itemDef.mQuality;
		
		OpenEffect = true;
		EffectColor = EquipUtil.GetEffectColor(quality);
		
		if(Info != null)
        {
			Info.color = EquipUtil.GetEffectLabelColor(quality);
		}
		// An empty colour name means the quality has no glow, so the glow is turned off and the
		// label falls back to white, overriding the colour set just above.
		if(EffectColor.Equals(string.Empty))
		{
			OpenEffect = false;
			
			if(Info != null)
			{
				Info.color = Color.white;
			}
		}
	}
	
	//加载 中.
	private void UpdateLoading()
	{
		//显示锁时， 停止 加载中.
		if(Loading != null && ItemTex.gameObject.activeSelf==false)
		{
			Loading.SetActive(false);
		}
		
		if(Loading != null)
		{
			if(StartLoading && ItemTex.mainTexture == null)
			{
				// Dividing by timeScale undoes game time scaling: at timeScale 0.5 a 0.01 s scaled
				// step counts as 0.02 s.
				LoadingTime += Time.deltaTime/Time.timeScale;
				if(LoadingTime >= 0.01f)
				{
					if(Loading.activeSelf == false)
					{
						Loading.SetActive(true);
					}
					
					LoadingTime = 0f;
					
					// A step needs only 0.01 s, so at 60 frames per second the marker turns 8
					// degrees every frame, about 480 degrees a second.
					Loading.transform.Rotate(new Vector3(0f,0f,-8));
				}
				
			}
			else
			{
				if(Loading.activeSelf)
				{
					Loading.SetActive(false);
				}
			}
		}
	}
	
	
	
	//物品 光效
	private void UpdateItemEffect()
	{				
		if(OpenEffect 
			&& ItemEffect != null 
			&& ItemEffect.atlas != null 
			&& EffectColor != string.Empty)
		{	
			if(!ItemEffect.gameObject.activeSelf)
			{
				ItemEffect.gameObject.SetActive(true);
			}
			
			mItemEffectTime += Time.deltaTime/Time.timeScale;
			if(mItemEffectTime >= mSpeed)
			{
				mItemEffectTime = 0f;

				ItemEffect.spriteName = EffectColor;
				
				if(ItemEffect.color.a < 98 || ItemEffect.color.a > 102)
				{
					ItemEffect.color = Color.white;
				}
			}
		}
		
		// This test is the exact negation of the one above, so the glow is hidden whenever it is
		// not being driven.
		if(!OpenEffect 
			|| ItemEffect == null
			|| ItemEffect.atlas == null 
			|| EffectColor == string.Empty)
		{
			if(ItemEffect != null && ItemEffect.gameObject.activeSelf)
			{
				ItemEffect.gameObject.SetActive(false);
			}
		}
	}
	
	//比较
	public int CompareTo (HCRaw hc)
	{
		// A null comparand sorts before every instance; otherwise slots order ascending by
		// AddSuccess.
		if(hc == null)
		{
			return 1;
		}
		
		return AddSuccess.CompareTo(hc.AddSuccess);
	}
	
	//Item 的点击事件
	public void ItemClick()
	{
		// SetTarget must have been called first; the target's components receive this slot as the
		// Item_Click argument.
		mTarget.SendMessage("Item_Click", this);
	}
	
	public void LuckClick()
	{
		mTarget.SendMessage("Luck_Click", this);
	}
	
	//播放点击声音
	public void PlaySound()
	{
		Global.OpenCloseSound();
	}
	
	
}
