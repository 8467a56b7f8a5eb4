/*
 * Runs a purchase dialog for one item type. SetID parses the type id, requests the shop list and
 * asks for the item's description. SetData then takes the first good of that type and fills in the
 * price, position and stock limit, while GetDespCallBack sets the quality effect, the coloured
 * name and the icon. Update, OnSliderChange, Jia_Click and Jian_Click keep TotalNum within
 * 1..BuyLimitCount and in step with the input field, the slider and the total price. Buy_Click
 * sends the purchase and destroys the dialog.
 */
using UnityEngine;
using System.Collections.Generic;

public class BuyPlugs : MonoBehaviour {
    public UILabel mNameLabel;
    public UILabel mPriceLabel;
    public UILabel mTotalPriceLabel;
    public UIInput CountInput;
    public UITexture mItemICON;
    public UISprite mEffectSP;
    public UISlider mSlider;
    public UISprite mPriceTypeSprite;
    public Shader Item_Shader;
    public GameObject LockSuo;

	public int mType_ID = 0;
    public int mGood_ID=0;
    private uint ShopID = 0;
    private int mPrice = 0;
    private int mPos = 0;
    /// <summary>
    /// Set from SetID's shopid argument and sent as the page argument of NpcBuy.
    /// </summary>
    private int mPage = 20;
    /// <summary>
    /// Upper bound for TotalNum; it stays 99 until SetData finds a matching good and copies its
    /// number.
    /// </summary>
    private int BuyLimitCount = 99;
    private int mPriceType = 2;
    public UIMsgReceive _UIMsgReceive;
    private int TotalNum = 1;
    private int TotalPrice = 1;
	private List<InterMsg.InterGoods> GoodArr = new List<InterMsg.InterGoods>();

	// Use this for initialization
	void Start () 
	{
        if (mEffectSP.atlas == null)
        {
            mEffectSP.atlas = _UIMsgReceive.Res_ItemEffect;
        }
	}

	// Update is called once per frame
	void Update () 
	{
		// Only reconciles while the field has focus, rewriting the typed text every frame to the
		// clamped count.
		if(CountInput.isSelected)
		{
			if( CountInput.label.text == string.Empty || CountInput.label.text == "|")
			{ CountInput.label.text = "1"; }

			// A failed parse leaves TotalNum at 0, which the clamp below turns into 1; typing 250
			// with a limit of 99 becomes 99.
			int.TryParse(CountInput.label.text,out TotalNum);
            if (TotalNum > BuyLimitCount)
            { TotalNum = BuyLimitCount; }
            else if (TotalNum < 1)
            { TotalNum = 1; }

			CountInput.label.text = TotalNum.ToString();
            // Guards the division; with a limit of 0, the clamp above also forces TotalNum to 0.
            if (BuyLimitCount == 0)
            {
                mSlider.value = 0;
            }
            else
            {
                mSlider.value = (float)TotalNum / (float)BuyLimitCount;
            }
			mTotalPriceLabel.text = (mPrice * TotalNum).ToString();
		}
	}

    public void SetID(string msg,int shopid = 20,int flag = 0)
    {
        string[] Sliparr;
        // Only the part before the first '?' counts, and of that the first comma-separated field
        // is the type id: "1203,5?x" gives 1203. A non-numeric field leaves mType_ID at 0.
        msg = msg.Split('?')[0];
        Sliparr = msg.Split(',');
        int.TryParse(Sliparr[0], out mType_ID);
        mPage = shopid;
        Global.mInterClient.VcoinShopList((int)shopid, flag);
        EquipUtil.GetDesp(mType_ID, new EquipUtilHelper.GetDespCallBack(GetDespCallBack));
    }

    /// <summary>
    /// 商店返回的数据接口,根据传递的参数修改界面显示
    /// </summary>
    public void SetData(object msg)
    {
        // Expects a dictionary with a uint under "srcid" and a list of goods under "data"; any
        // other shape makes the casts throw.
        Dictionary<object, object> obj = (Dictionary<object, object>)msg;

        if (obj != null)
        {
            ShopID = (uint)obj["srcid"];
            GoodArr = (List<InterMsg.InterGoods>)obj["data"];
            foreach (InterMsg.InterGoods tempGood in GoodArr)
            {
                // Only the first good whose type_id matches is used; with no match, the price,
                // position and limit keep their previous values.
                if (tempGood.type_id == mType_ID)
                {
                    mPriceType = tempGood.price_type;
                    SetPriceType();
                    mGood_ID = tempGood.good_id;
                    mPrice = tempGood.price;
                    mPriceLabel.text = mPrice.ToString();
                    mPos = tempGood.pos;
                    mSlider.value = 0;
                    TotalNum = 1;
                    CountInput.label.text = TotalNum.ToString();
                    mTotalPriceLabel.text = (mPrice * TotalNum).ToString();
                    // The limit is copied after the quantity reset, so the slider sits at 0 and
                    // the count at 1 whatever the new limit is.
                    BuyLimitCount = tempGood.number;
                    break;
                }
            }
        }
    }

    /// <summary>
    /// 获取信息的回调函数,修改界面显示
    /// </summary>
    private void GetDespCallBack(InterMsg.InterItemDef itemDef, object param)
    {
        SetEffectSp(itemDef);
        SetIcon(itemDef);
    }

    /// <summary>
    /// 修改界面特效显示
    /// </summary>
    private void SetEffectSp(InterMsg.InterItemDef itemDef)
    {
        string spName = EquipUtil.GetEffectColor(itemDef.mQuality);
        if (!spName.Equals(string.Empty))
        {
            mEffectSP.spriteName = spName;
            mEffectSP.gameObject.SetActive(true);
        }
        else
        {
            mEffectSP.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 修改界面图标显示
    /// </summary>
    private void SetIcon(InterMsg.InterItemDef itemDef)
    {
        mNameLabel.text = itemDef.mName;
        //修改名字的显示颜色
        switch (itemDef.mQuality)
        {
            case 1:mNameLabel.color = new Color( 0f / 255f, 177f / 255f, 255f / 255f); break;
            case 2: mNameLabel.color = new Color( 192f / 255f, 0f / 255f, 255f / 255f); break;
            case 3: mNameLabel.color = new Color( 255f / 255f, 250f / 255f, 0f / 255f); break;
            case 4: mNameLabel.color = new Color( 255f / 255f, 132f / 255f, 0f / 255f); break;
            case 5: mNameLabel.color = new Color( 255f / 255f, 0f / 255f, 0f / 255f); break;
            default: mNameLabel.color = Color.white; break;
        }

        //物品的ICON
        string iconPath = ToolsID2String.tran(itemDef.mIconID);
        string iconUrl = "data/i/" + iconPath + ".png";
        byte[] itemBytes = Global.netload.LoadData(iconUrl, 4150);
        // When LoadData returns null the icon is left as it was; Update_RoleIcon repeats this load
        // when it is called with the same url.
        if (itemBytes != null)
        {
            Texture2D itemTex = new Texture2D(4, 4, Global.TextureFormatMode, false);
            itemTex = Global.byte2texture(itemBytes);
            if (itemTex != null)
            {
                Material iconmatieral = new Material(Item_Shader);
                iconmatieral.mainTexture = itemTex;
                mItemICON.material = iconmatieral;
                itemTex = null;
            }
            itemBytes = null;
        }  
    }

	public void OnSliderChange()
	{
        // Truncates the slider position to a count, rounding up only when the fraction exceeds
        // 0.9: a value of 0.5 with a limit of 99 gives 49.5, so 49; a value of 0.995 with a limit
        // of 10 gives 9.95, so 10.
        float num = mSlider.value * BuyLimitCount;
        TotalNum = (int)(mSlider.value * BuyLimitCount);
        if ((num - TotalNum) > 0.9f)
        {
            TotalNum++;
        }
		
		if(TotalNum <1)
		{ TotalNum = 1; }
        else if (TotalNum > BuyLimitCount)
        { TotalNum = BuyLimitCount; }

        if (BuyLimitCount == 0)
        {
            mSlider.value = 0;
        }
        else
        {
            // The slider snaps back to the count it now stands for, so it moves in steps of
            // 1/BuyLimitCount.
            mSlider.value = (float)TotalNum / (float)BuyLimitCount;
        }
		CountInput.label.text = TotalNum.ToString();
		mTotalPriceLabel.text = (mPrice * TotalNum).ToString();
	}


	public void Jia_Click()
	{	
		// The plus step stops at BuyLimitCount and the minus step below stops at 1, so neither can
		// leave the range Update enforces.
		if(TotalNum <BuyLimitCount)
		{
			TotalNum +=1;
		}
        if (BuyLimitCount == 0)
        {
            mSlider.value = 0;
        }
        else
        {
            mSlider.value = (float)TotalNum / (float)BuyLimitCount;
        }
		CountInput.label.text = TotalNum.ToString();
		mTotalPriceLabel.text = (mPrice * TotalNum).ToString();
	}
	public void Jian_Click()
	{
		if(TotalNum > 1)
		{
			TotalNum -=1;
		}
        if (BuyLimitCount == 0)
        {
            mSlider.value = 0;
        }
        else
        {
            mSlider.value = (float)TotalNum / (float)BuyLimitCount;
        }
		CountInput.label.text = TotalNum.ToString();
        
		mTotalPriceLabel.text = (mPrice * TotalNum).ToString();
	}

	public void Item_Click()
	{
        if (mType_ID > 0)
        {
            _UIMsgReceive.itemTipPanel.Init(null, mType_ID, string.Empty, true, true);
        }

	}
	
	public void Buy_Click()
	{
        // BuyItemID is recorded on _UIMsgReceive before the request goes out, and the dialog is
        // destroyed right after.
        _UIMsgReceive.BuyItemID = mType_ID;
		Global.mInterClient.NpcBuy(ShopID,mPage,mPos,mGood_ID,mType_ID,TotalNum);
		Close_Click();
	}

    private void SetPriceType()
    {
        // Values 0 to 4 pick the currency sprite and whether LockSuo shows, with LockSuo shown
        // only for 2 and 3. Any other value keeps the current sprite name, which is still shown.
        switch (mPriceType)
        {
            case 0:
                mPriceTypeSprite.spriteName = "jinbi";
                LockSuo.SetActive(false);
                break;
            case 1:
                mPriceTypeSprite.spriteName = "yuanbao";
                LockSuo.SetActive(false);
                break;
            case 2:
                mPriceTypeSprite.spriteName = "yuanbao";
                LockSuo.SetActive(true);
                break;
            case 3:
                mPriceTypeSprite.spriteName = "jinbi";
                LockSuo.SetActive(true);
                break;
            case 4:
                mPriceTypeSprite.spriteName = "jf";
                LockSuo.SetActive(false);
                break;
        }
        mPriceTypeSprite.gameObject.SetActive(true);
        mPriceTypeSprite.MakePixelPerfect();
    }

	public void Close_Click()
	{
		// Clears _UIMsgReceive's reference so it no longer points at this dialog, destroys the
		// dialog, then asks Unity to unload assets that nothing references.
		_UIMsgReceive.mBuyPlugs=null;
		Destroy(gameObject);
        Resources.UnloadUnusedAssets();
	}

    public void ButtonSound()
    {
        Global.OpenCloseSound();
    }

    public void Update_RoleIcon(string url)
    {
        // Reads the item description under a lock on mItemDesp2 and reloads the icon only when url
        // equals the path SetIcon builds for mType_ID; any other url is ignored.
        lock (Global.mInterClient.mItemDesp2)
        {
            InterMsg.InterItemDef temp = Global.mInterClient.mItemDesp2[mType_ID];
            string tempStr = ToolsID2String.tran(temp.mIconID);
            string IconUrl = "data/i/" + tempStr + ".png";
            if (url == IconUrl)
            {
                byte[] ItemTex_Bytes = Global.netload.LoadData(IconUrl, 4150);
                if (ItemTex_Bytes != null)
                {
                    Texture2D itemTex = new Texture2D(4, 4, Global.TextureFormatMode, false);
                    itemTex = Global.byte2texture(ItemTex_Bytes);
                    if (itemTex != null)
                    {
                        Material iconmatieral = new Material(Item_Shader);
                        iconmatieral.mainTexture = itemTex;
                        mItemICON.material = iconmatieral;
                        itemTex = null;
                    }
                    ItemTex_Bytes = null;
                }  
            }
        }
    }

}
