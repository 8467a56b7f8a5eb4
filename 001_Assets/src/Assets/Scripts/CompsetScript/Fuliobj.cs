/*
 * Builds a row of reward item icons from a comma-separated string, lets the player inspect one
 * item, and sends claim requests. SetData parses each entry, creates an item under ItemPanel and
 * formats its count. It then reads the item-description table under its lock and either sets up
 * the item right away or requests the description and polls for it through UpdataInterDef and
 * RefreshItemDef every half second. Items that are set up go into Items, which Update_Icon later
 * scans to apply an icon by path, and icon materials are shared through ItemMat. Update animates
 * the selection marker that Item_Click places over a clicked item.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Fuliobj : MonoBehaviour {
    
    public UILabel 		NeedParam;
		
	public UILabel		ZaiXian;
	public UISprite		LQButtonBG;
    public GameObject   YLQ;
    public GameObject   LQButton;
    public GameObject   Ji;
    public GameObject   ItemPanel;
    public Shader       Item_Shader;
	public GameObject 	ItemPrefab;
	
	/// <summary>
	/// Selection marker; hidden in Awake and moved over an item by Item_Click.
	/// </summary>
	public UISprite		SelectedEffect;
	
	/// <summary>
	/// Current frame, 1 to 4, of the marker animation; Update turns it into sprite names 0001 to
	/// 0004.
	/// </summary>
	private int 		SelectedState = 1;

	public UIMsgReceive	_UIMsgReceive;	
	
	/// <summary>
	/// Extra argument sent with both claim requests, LingQu and OnLineLinQu.
	/// </summary>
	public string		BTMSG = string.Empty;
	private float			mTime;
	
	
	/// <summary>
	/// Items whose description was found, kept so Update_Icon can find them by icon path.
	/// </summary>
	private List<SevenDayItem>				Items = new List<SevenDayItem>();
	/// <summary>
	/// Materials keyed by icon path, so items that share an icon share one Material.
	/// </summary>
	private Dictionary<string,Material>		ItemMat = new Dictionary<string, Material>();
	void Awake(){
		SelectedEffect.gameObject.SetActive(false);
	}
	
	void Update(){
		// The atlas is only assigned in SetData, so the marker does not animate until data has
		// arrived.
		if(SelectedEffect.atlas != null)
		{
			// Dividing by timeScale cancels game time scaling, so the marker's frame rate follows
			// real time.
			mTime+=Time.deltaTime/Time.timeScale;	
			if(mTime>=_UIMsgReceive.SelectedEffectTime){
				mTime = 0;
				SelectedState++;
				if(SelectedState > 4){
					SelectedState = 1;
				}
				SelectedEffect.spriteName = "000"+SelectedState.ToString();

			}
		}
	}
	
	
	/// <summary>
	/// msg is a comma-separated list of "typeid*count" entries; empty entries are skipped but still
	/// use up a slot, because i sets the x offset.
	/// </summary>
	public void SetData(string msg){
		SelectedEffect.atlas = _UIMsgReceive.SelectedEffect;	
		string[] 	ItemArray = msg.Split(',');
		
		float theItempanelScalar = 1;
		float ItemSize = 120;
		int	  ScreenViewNum = 5;
		
		// With more than five entries the row shrinks so that its span (n-1)*120+96 matches that
		// of five entries; e.g. eight entries give (4*120+96)/(7*120+96) = 576/936, about 0.62.
		if(ItemArray.Length > ScreenViewNum){
			theItempanelScalar = ((ScreenViewNum - 1) * ItemSize + 96) / ((ItemArray.Length-1) * ItemSize + 96);
		}
		else{
			theItempanelScalar = 1;
		}
		
		for(int i = 0; i < ItemArray.Length; i++){
			if(!string.IsNullOrEmpty(ItemArray[i])){
			GameObject 		items = GameObject.Instantiate(ItemPrefab) as GameObject;
			items.transform.parent = ItemPanel.transform;
			items.transform.localScale = new Vector3(1f * theItempanelScalar,1f * theItempanelScalar,1f);
				
			// Items start at x = -300 and step 120 units times the scale, e.g. about 74 units
			// apart at scale 0.62.
			items.transform.localPosition = new Vector3(-300 + ItemSize * i * theItempanelScalar ,0,0);
			SevenDayItem 	mItem = items.GetComponent<SevenDayItem>();
			
			mItem.init(gameObject);
			items.name = ItemArray[i].Split('*')[0];
			
			//判断装备数量是否过大
			int liang = 0;
			int wan = 0;
			int sheng = 0;
			int.TryParse(ItemArray[i].Split('*')[1], out sheng);
			// Counts of 100,000,000 or more show hundred-millions as E plus ten-thousands as W,
			// e.g. 250,000,000 gives 2E5000W; 10,000 to 99,999,999 show whole ten-thousands, e.g.
			// 123,456 gives 12W; the remainder below 10,000 is dropped, and a count that fails to
			// parse shows 0.
			if(sheng > 99999999){
				liang = sheng / 100000000;
                sheng -= liang * 100000000;
				wan = sheng / 10000;
				mItem.Num.text = liang + "E" + wan + "W";
			}else if(sheng >9999){
				wan = sheng / 10000;
				mItem.Num.text = wan + "W";
			}else{
				mItem.Num.text = sheng.ToString();
			}
			// Set when the description is found; otherwise the item is queued for polling below.
			bool				CacheDataFlag = false;
			
			lock(Global.mInterClient.mItemDesp2)
			{
				int 				Typeid = -1;
				// TryParse writes 0 on failure, so an unparsable id is looked up as 0, not -1.
				int.TryParse(ItemArray[i].Split('*')[0], out Typeid);
				if(Global.mInterClient.mItemDesp2.ContainsKey(Typeid))
				{
					CacheDataFlag = true;
					mItem.Pos = Typeid;
					mItem.SetTypeID(Typeid);
					Items.Add(mItem);
					Texture2D 			theIconTex2D = new Texture2D(4,4,Global.TextureFormatMode,false);
					byte[]				theIconBytes;
					
					string 				theLocalPath = ToolsID2String.tran(Global.mInterClient.mItemDesp2[Typeid].mIconID);
					
					mItem.ItemEffect.atlas = _UIMsgReceive.Res_ItemEffect;
                    mItem.OpenEffect = true;
                    mItem.StartLoading = true;
					
					// Qualities 1 to 5 map to Blue, Purple, Yellow, Orange and Red when the
					// matching DisplayMap flag is on, else to an empty colour; any other quality
					// turns the effect off.
					switch(Global.mInterClient.mItemDesp2[Typeid].mQuality)
					{
						case 1:
							if(DisplayMap.mBlueEffectFlag)
							{
								mItem.EffectColor = "Blue"; 
							}
							else
							{
								mItem.EffectColor = ""; 
							}
							
							break;
						case 2:
							if(DisplayMap.mPurpleEffectFlag)
							{
								mItem.EffectColor = "Purple"; 
							}
							else
							{
								mItem.EffectColor = ""; 
							}
							break;
						case 3:
 							if(DisplayMap.mGoldenEffectFlag)
							{
								mItem.EffectColor = "Yellow"; 
							}
							else
							{
								mItem.EffectColor = ""; 
							}
							break;
						
						case 4:
 							if(DisplayMap.mOrangeEffectFlag)
							{
								 mItem.EffectColor = "Orange";
							}
							else
							{
								mItem.EffectColor = ""; 
							}
							break;
						
						case 5:
							if(DisplayMap.mRedEffectFlag)
							{
								mItem.EffectColor = "Red"; 
							}
							else
							{
								mItem.EffectColor = ""; 
							}
							break;
						default:
                            mItem.OpenEffect = false;
							break;
					}
					
					string				theLocalIcon = "data/i/"+theLocalPath+".png";
					
					// If no bytes or no texture come back, the item keeps its current material
					// until Update_Icon is called with this path.
					theIconBytes = Global.netload.LoadData(theLocalIcon,1047);
					if (theIconBytes != null)
					{
						theIconTex2D = Global.byte2texture(theIconBytes);
						if (theIconTex2D != null)
						{
 							// When the path is already cached, the texture just decoded is not
 							// attached; the cached material is reused.
 							if(ItemMat.ContainsKey(theLocalPath))
							{
								mItem.ItemTex.material = ItemMat[theLocalPath];
							}
							else
							{
                                Material theMat = new Material(Item_Shader);
                                theMat.mainTexture = theIconTex2D;   
								mItem.ItemTex.material = theMat;
								ItemMat[theLocalPath] = theMat;
							}
							
							theIconTex2D = null;
						}
						theIconBytes = null;
					}
				}
				// Unknown type: request its description and check again half a second later via
				// UpdataInterDef.
				if(!CacheDataFlag)
				{
					Global.mInterClient.GetItemDesp(Typeid, string.Empty);
					Dictionary<string, object>	param = new Dictionary<string, object>();
					param.Add("typeid", Typeid);
					param.Add("mItem", mItem);
					StartCoroutine("UpdataInterDef", param);
				}
			}
				
		}}
	
	}
	
	/// <summary>
	/// Applies the icon at url to every listed item whose icon path equals it, so items sharing one
	/// icon all update in one call; each item's description is looked up again under the lock.
	/// </summary>
	public void Update_Icon(string url){
		byte[] 				theIconBytes;	
		string 				theLocalName="";
		Texture2D 			theIconTex2D = new Texture2D(4,4,Global.TextureFormatMode,false);
		
		for(int i = 0; i < Items.Count; i++)
		{
			lock(Global.mInterClient.mItemDesp2)
			{
				InterMsg.InterItemDef		InItem = Global.mInterClient.mItemDesp2[Items[i].Pos];
				theLocalName = ToolsID2String.tran(InItem.mIconID);
				string 				theLocalIcon = "data/i/"+theLocalName+".png";
				if(url==theLocalIcon)
				{
					theIconBytes = Global.netload.LoadData(theLocalIcon,1047);
					if (theIconBytes != null)
					{
						theIconTex2D = Global.byte2texture(theIconBytes);
						if (theIconTex2D != null)
						{
							if(ItemMat.ContainsKey(theLocalName))
							{
								Items[i].ItemTex.material = ItemMat[theLocalName];
							}
							else
							{
                                Material theMat = new Material(Item_Shader);
                                theMat.mainTexture = theIconTex2D;   
								Items[i].ItemTex.material = theMat;
								ItemMat[theLocalName] = theMat;
							}
							
							theIconTex2D = null;
						}
						theIconBytes = null;
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Waits half a second, then retries the description lookup for one pending item.
	/// </summary>
	IEnumerator UpdataInterDef(object param){
		yield return new WaitForSeconds(0.5f);
		RefreshItemDef(param);
	}
	
	/// <summary>
	/// Repeats the SetData setup for one pending item: if its description has arrived, the item is
	/// added to Items and given its effect and icon; if not, a fresh UpdataInterDef is started, so
	/// polling continues every half second until the description appears.
	/// </summary>
	void RefreshItemDef(object tmp){
		Dictionary<string, object> param = (Dictionary<string, object>)tmp;
		int 					Typeid = (int) param ["typeid"];
		SevenDayItem			mItem =	(SevenDayItem) param["mItem"];

		bool					CacheDataFlag = false;
		lock(Global.mInterClient.mItemDesp2)
		{
			if(Global.mInterClient.mItemDesp2.ContainsKey(Typeid))
			{
				CacheDataFlag = true;
				mItem.Pos = Typeid;
				Items.Add(mItem);
				Texture2D 			theIconTex2D = new Texture2D(4,4,Global.TextureFormatMode,false);
				byte[]				theIconBytes;
				
				string 				theLocalPath = ToolsID2String.tran(Global.mInterClient.mItemDesp2[Typeid].mIconID);

                mItem.ItemEffect.atlas = _UIMsgReceive.Res_ItemEffect;
                mItem.OpenEffect = true;
                mItem.StartLoading = true;

                switch (Global.mInterClient.mItemDesp2[Typeid].mQuality)
				{
					case 1:
						if(DisplayMap.mBlueEffectFlag)
						{
							mItem.EffectColor = "Blue"; 
						}
						else
						{
							mItem.EffectColor = ""; 
						}
						
						break;
					case 2:
						if(DisplayMap.mPurpleEffectFlag)
						{
							mItem.EffectColor = "Purple"; 
						}
						else
						{
							mItem.EffectColor = ""; 
						}
						break;
					case 3:
						if(DisplayMap.mGoldenEffectFlag)
						{
							mItem.EffectColor = "Yellow"; 
						}
						else
						{
							mItem.EffectColor = ""; 
						}
                       
						break;
					
					case 4:
						if(DisplayMap.mOrangeEffectFlag)
						{
							 mItem.EffectColor = "Orange";
						}
						else
						{
							mItem.EffectColor = ""; 
						}
						break;
					
					case 5:
						if(DisplayMap.mRedEffectFlag)
						{
							mItem.EffectColor = "Red"; 
						}
						else
						{
							mItem.EffectColor = ""; 
						}
                        break;
					default:
                        mItem.OpenEffect = false;
						break;
				}
				
				string				theLocalIcon = "data/i/"+theLocalPath+".png";
				
				theIconBytes = Global.netload.LoadData(theLocalIcon,1047);
				if (theIconBytes != null)
				{
					theIconTex2D = Global.byte2texture(theIconBytes);
					if (theIconTex2D != null)
					{
						if(ItemMat.ContainsKey(theLocalPath))
						{
							mItem.ItemTex.material = ItemMat[theLocalPath];
						}
						else
						{
                            Material theMat = new Material(Item_Shader);
                            theMat.mainTexture = theIconTex2D;   
							mItem.ItemTex.material = theMat;
							ItemMat[theLocalPath] = theMat;
						}
						theIconTex2D = null;
					}
					theIconBytes = null;
				}
			}
			if(!CacheDataFlag)
			{
				param = new Dictionary<string, object>();
				param.Add("typeid", Typeid);
				param.Add("mItem", mItem);
				StartCoroutine("UpdataInterDef", param);
			}
		}
	}
	
	
	/// <summary>
	/// Opens the tip panel for the clicked item's type id and moves the selection marker onto it;
	/// the marker takes the item's parent and scale so it matches the shrunken row.
	/// </summary>
	void Item_Click(GameObject obj){
		SevenDayItem 		mItem = obj.GetComponent<SevenDayItem>();
		
		_UIMsgReceive.itemTipPanel.Init(null,mItem.Pos,"",true,true,-1);
		_UIMsgReceive.itemTipPanel.mTargetTip = SelectedEffect.gameObject;
		
		SelectedEffect.gameObject.transform.parent = obj.transform.parent;
		SelectedEffect.gameObject.transform.localScale = new Vector3(obj.transform.localScale.x,obj.transform.localScale.y,obj.transform.localScale.z);
		// The marker sits 48 units right of the item, scaled with it, e.g. about 30 units at scale
		// 0.62.
		SelectedEffect.gameObject.transform.localPosition = new Vector3(obj.transform.localPosition.x+48 * obj.transform.localScale.x,obj.transform.localPosition.y,obj.transform.localPosition.z);
		SelectedEffect.gameObject.SetActive(true);

	}

	/// <summary>
	/// Plays the click sound and sends the claim request with BTMSG; OnLineLinQu differs only in
	/// the request name.
	/// </summary>
	public void LingQu(){
		Global.OpenCloseSound();
		Global.mInterClient.IconTalk("djlb",string.Empty,BTMSG);
	}
	
	public void OnLineLinQu(){
		Global.OpenCloseSound();
		Global.mInterClient.IconTalk("newcountdown",string.Empty,BTMSG);
	}
    

}
