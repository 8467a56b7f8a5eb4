/*
 * Fills and drives one shop entry. Init lays out guild or normal goods, loads the icon from a URL,
 * shows the currency sprite and price, and looks up the item's quality by name to pick an effect
 * frame. If the definition is not known yet, Init asks the client for it and reruns through the
 * UpdateData coroutine 0.2 s later. Update spins the loading indicator and keeps the limit label
 * and buy button in step with mLimitNum.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using InterMsg;

public class MallItem : MonoBehaviour {
	public EquipStar equipStar;
	public UILabel mNameLabel;
	public UILabel mSpriceLabel;
	public UITexture tex;
	public UIButtonMessage bm;
	public int mSprice;
	public int mType;
	public static Vector3 showPos;
	public UIDragScrollView drag;
	GameObject go;
	public bool mIsHotSell;
	public GameObject mHotSellGo;
	public GameObject mLock;
	public GameObject mGuildItem;
	public UILabel mLimitNumLab;
	public int mLimitNum;
	public UISprite mPriceTypeSP;
	public GameObject mBuyButton;
	public GameObject mSpriceGo;
	UIMsgReceive _uiMsgRec;
	public InterMsg.InterGoods Ig;
	public int mIndex;
	public UISprite mEffectSP;
	float mEffectTime=0;
	public GameObject mLoading;
	public float mLoadingTime;
	public float mRotation;
	public string mTextUrl=string.Empty;
	public string Name=string.Empty;
	private float mEffectUpdateTime = 0.25f;
	// Use this for initialization
	void Start () {
		if(_uiMsgRec==null)
		{
			_uiMsgRec = Global.mUIReceive.GetComponent<UIMsgReceive>();
		}
		UIButtonMessage bm = this.GetComponent<UIButtonMessage>();
		if(bm!=null && bm.target!=null){
			// Gives every UIButtonMessage on the buy button the same target as this object's
			// UIButtonMessage, so its clicks reach the same receiver.
			UIButtonMessage[] tmp = mBuyButton.GetComponents<UIButtonMessage>();
			if(tmp.Length>0){
				foreach(UIButtonMessage a in tmp)
				{
					a.target = bm.target;	
				}
			}
		}
		mEffectSP.atlas = _uiMsgRec.Res_ItemEffect;
	}
	
	// Update is called once per frame
	void Update () {
		if(mLoading.activeSelf){
			// Dividing by timeScale turns scaled frame time back into real time, so the spinner
			// keeps turning 8 degrees per 0.01 s when the game is slowed.
			mLoadingTime+=Time.deltaTime/Time.timeScale;
			if(mLoadingTime>=0.01f){
				mLoadingTime=0;
				mLoading.transform.Rotate(new Vector3(0,0,-8));
			}	
		}
		mLimitNumLab.text = mLimitNum.ToString();
		if(mGuildItem.activeSelf && mLimitNum==0){
			mBuyButton.SetActive(false);	
		}
	}
	
	
	
	public void Init(string name, int sprice, int sprice_type, string url, bool is_hotsell,bool is_guild,int guild_limitnum=0,InterMsg.InterGoods ig=null){
        Ig = ig;
        mEffectSP.gameObject.SetActive(false);
        if(_uiMsgRec==null){
            _uiMsgRec = Global.mUIReceive.GetComponent<UIMsgReceive>();
        }
        if(is_guild){

			mLimitNum = guild_limitnum;
			mLimitNumLab.text = guild_limitnum.ToString();
			mGuildItem.SetActive(true);
			// Guild goods show the limit row, so the lock icon moves to y 27 and the price group
			// to y 8; other goods use y 15 and the origin.
			mLock.transform.localPosition = new Vector3(mLock.transform.localPosition.x,27,mLock.transform.localPosition.z);
			mSpriceGo.transform.localPosition = new Vector3(mSpriceGo.transform.localPosition.x,8,mSpriceGo.transform.localPosition.z);
		}else{

			mGuildItem.SetActive(false);
			mLock.transform.localPosition = new Vector3(mLock.transform.localPosition.x,15,mLock.transform.localPosition.z);
			mSpriceGo.transform.localPosition = Vector3.zero;
		}
		// The icon is fetched only while the texture is empty; if loading or decoding fails, the
		// spinner stays visible and a later Init tries again.
		if(tex.mainTexture==null){
			mLoading.SetActive(true);
			byte[] buffer = Global.netload.LoadData(url,1040);
			if(buffer!=null){
		 		Texture2D tmp = Global.byte2texture(buffer);
				if(tmp!=null){
					tex.mainTexture = tmp;
					mLoading.SetActive(false);
				}
			}
		}else{
			mLoading.SetActive(false);
		}
	    mIsHotSell = is_hotsell;
	    if(is_hotsell){
			mHotSellGo.SetActive(true);
		}else{
			mHotSellGo.SetActive(false);
		}
	
		mTextUrl = url;
		Name = name;
		mNameLabel.text = Name.Replace(".",string.Empty);
	    mSprice = sprice;
	    mType = sprice_type;
		// Types 0 and 1 show "gongxiandu" for guild goods and their plain currency sprite
		// otherwise, while 2 and 3 also show the lock; any other type leaves the previous sprite.
		if(sprice_type==1){ // YuanBao
			if(is_guild){
				mPriceTypeSP.spriteName = "gongxiandu";
				mLock.SetActive(false);
				
			}else{
				mPriceTypeSP.spriteName = "yuanbao";
				mLock.SetActive(false);
			}
		}else if(sprice_type == 2){ // Lock YuanBao
			mPriceTypeSP.spriteName = "yuanbao";
			mLock.SetActive(true);
			
		}else if(sprice_type ==0){ // Jing Bi
			if(is_guild){
				mPriceTypeSP.spriteName = "gongxiandu";
				mLock.SetActive(false);
				
			}else{
				mPriceTypeSP.spriteName = "jinbi";
				mLock.SetActive(false);
			}
		}else if(sprice_type == 3){ //Lock Jing Bi
			mPriceTypeSP.spriteName = "jinbi";
			mLock.SetActive(true);
		}
		mPriceTypeSP.MakePixelPerfect();
	    mSpriceLabel.text = sprice.ToString();
	
	    int quality = 0;
	    bool hasdata = false;
	    // Scans every description under the table's lock for a matching name; if none matches,
	    // quality stays 0.
	    lock (Global.mInterClient.mItemDesp2)
	    {
	        foreach (InterMsg.InterItemDef item_def in Global.mInterClient.mItemDesp2.Values)
	        {
	            if (item_def.mName == name)
	            {
	                quality = item_def.mQuality;
	                if (equipStar != null)
	                {
	                    equipStar.Init(item_def.mTypeID);
	                }
	                hasdata = true;
	                break;
	            }
	        }
	    }
	
	    if (!hasdata)
	    {
	        // mIndex is not reset here, so after ten misses Init falls through with quality 0.
	        // Returning early skips the effect and buy button updates until a retry completes.
	        if (mIndex < 10)
	        {
	            mIndex++;
	            Global.mInterClient.GetItemDesp(0, name);
	            StopCoroutine("UpdateData");
	            StartCoroutine(UpdateData(name, sprice, sprice_type, url, is_hotsell,is_guild,guild_limitnum));
	            return;
	        }
	    }
	
	    string effect = EquipUtil.GetEffectColor(quality);
	    if (!effect.Equals(string.Empty))
	    {
	        mEffectSP.gameObject.SetActive(true);
	        mEffectSP.spriteName = effect;
	    }
	    else
	    {
	        mEffectSP.gameObject.SetActive(false);
	    }

		if(is_guild && mLimitNum==0){
			mBuyButton.SetActive(false);	
		}
	}
	
	
	IEnumerator UpdateData(string name, int sprice, int sprice_type, string url, bool is_hotsell, bool is_guild,int guild_limitnum=0)
	{
	    yield return new WaitForSeconds(0.2f);
	    Init(name, sprice, sprice_type, url, is_hotsell,is_guild,guild_limitnum, Ig);
	}
	
	/// <summary>
	/// Destroys the icon texture and the UITexture component and leaves tex null, so Init and
	/// anything else reading tex must not run on this item afterwards.
	/// </summary>
	public void deleteTexture(){
		if(tex.material != null)
			GameObject.Destroy(tex.material.mainTexture);
		tex.material = null;
		GameObject.Destroy(tex);
		tex = null;
	}
	
	public void Playsound()
	{
		Global.OpenCloseSound();
	}
}
