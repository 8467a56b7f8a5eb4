/*
 * Builds a row of SevenDayItem cells from a comma-separated list of typeID*value entries and
 * manages their icons and selection marker. For ids whose description is already in
 * Global.mInterClient.mItemDesp2, SetData picks the quality effect, loads the icon bytes and gives
 * the cell a material. Other ids request their description and are polled every half second
 * through UpdataInterDef and RefreshItemDef until it appears. Materials are cached per icon name
 * in ItemMat, and Update_Icon reapplies an icon once its url can be loaded. Item_Click, sent by
 * each cell, opens the item tip and moves SelectedEffect beside that cell, whose frames Update
 * cycles.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using InterMsg;

public class SevenDayObj : MonoBehaviour
{
	public UISprite Day;
	public UISprite LQButtonBG;
	public GameObject LQ;
	public GameObject LQButton;
	public GameObject ItemPanel;
	public Shader Item_Shader;
    public UIMsgReceive _UIMsgReceive;
    public GameObject ItemPrefab;
	/// <summary>
	/// Only cells whose description was found are added, so Update_Icon can index mItemDesp2 by
	/// each Pos.
	/// </summary>
	List<SevenDayItem> Items = new List<SevenDayItem>();
	public UISprite SelectedEffect;
	/// <summary>
	/// Current selection frame, cycling 1 to 4.
	/// </summary>
	int SelectedState = 1;
	float mTime = 0f;
	/// <summary>
	/// One material per icon name, shared by every cell with that icon; the first loaded texture is
	/// kept.
	/// </summary>
	Dictionary<string, Material> ItemMat = new Dictionary<string, Material>();
    
	void Awake()
    {
        // The marker stays hidden until the first Item_Click.
        SelectedEffect.gameObject.SetActive(false);
    }
	
	void Update()
	{
		// The atlas is set only by SetData, so frames start cycling once the row is built; each
		// SelectedEffectTime interval steps through 0001, 0002, 0003, 0004 and back to 0001.
		if (SelectedEffect.atlas != null) {
			mTime += Time.deltaTime / Time.timeScale;
			if (mTime >= _UIMsgReceive.SelectedEffectTime) {
				mTime = 0;
				SelectedState++;
				if (SelectedState > 4)
					SelectedState = 1;
				SelectedEffect.spriteName = "000"+SelectedState.ToString();
			}
		}
	}
	
	public void SetData(string msg)
	{
        SelectedEffect.atlas = _UIMsgReceive.SelectedEffect;
		string[] data = msg.Split(',');
		// Cells are created last to first but placed by index: x = -276 + 120*i, so entry 0 sits
		// at -276 and entry 3 at 84.
		for(int i = data.Length-1; i >= 0; i--) {
			GameObject prefab = Instantiate(ItemPrefab) as GameObject;
			prefab.transform.parent = ItemPanel.transform;
			prefab.transform.localScale = Vector3.one;
			prefab.transform.localPosition = new Vector3(-276+120*i, 0, -1);
			SevenDayItem item = prefab.GetComponent<SevenDayItem>();
            item.init(this.gameObject);
			// The object is named after the id text, and the part after '*' is shown in Num.
			prefab.name = data[i].Split('*')[0];
			item.Num.text = data[i].Split('*')[1];

			bool exist = false;
            // Reads of mItemDesp2 are done under a lock on the dictionary, as in the other methods
            // here.
            lock (Global.mInterClient.mItemDesp2) {
                int typeID = -1;
                // A non-numeric id leaves typeID at 0, because TryParse writes 0 on failure.
                int.TryParse(data[i].Split('*')[0], out typeID);
                if (Global.mInterClient.mItemDesp2.ContainsKey(typeID)) {
                    exist = true;
                    item.Pos = typeID;
                    Items.Add(item);
                    Texture2D mytex = new Texture2D(4, 4, Global.TextureFormatMode, false);
                    byte[] data1;
                    string icon = ToolsID2String.tran(Global.mInterClient.mItemDesp2[typeID].mIconID);
                    item.ItemEffect.atlas = _UIMsgReceive.Res_ItemEffect;
                    item.OpenEffect = true;
                    item.StartLoading = true;
                    // Quality 1 to 5 picks a colour sprite only when the matching DisplayMap flag
                    // is on; an empty EffectColor keeps SevenDayItem from showing the effect, and
                    // any other quality turns the effect off.
                    switch (Global.mInterClient.mItemDesp2[typeID].mQuality) {
                        case 1:
                            if (DisplayMap.mBlueEffectFlag)
                                item.EffectColor = "Blue";
                            else
                                item.EffectColor = string.Empty;
                            break;
                        case 2:
                            if (DisplayMap.mPurpleEffectFlag)
                                item.EffectColor = "Purple";
                            else
                                item.EffectColor = string.Empty;
                            break;
                        case 3:
                            if (DisplayMap.mGoldenEffectFlag)
                                item.EffectColor = "Yellow";
                            else
                                item.EffectColor = string.Empty;
                            break;
                        case 4:
                            if (DisplayMap.mOrangeEffectFlag)
                                item.EffectColor = "Orange";
                            else
                                item.EffectColor = string.Empty;
                            break;
                        case 5:
                            if (DisplayMap.mRedEffectFlag)
                                item.EffectColor = "Red";
                            else
                                item.EffectColor = string.Empty;
                            break;
                        default:
                            item.OpenEffect = false;
                            break;
                    }
                    string url = "data/i/" + icon + ".png";
                    // A null result leaves the cell without a material; Update_Icon can fill it
                    // later for the same url.
                    data1 = Global.netload.LoadData(url, net.ResourceReadPriority.kRuntimeMiner);
                    if (data1 != null) {
                        mytex = Global.byte2texture(data1);
                        if (mytex != null) {
                            // Reuse the cached material so that cells with the same icon share
                            // one.
                            if (ItemMat.ContainsKey(icon))
                                item.ItemTex.material = ItemMat[icon];
                            else {
                                Material temp = new Material(Item_Shader);
                                temp.mainTexture = mytex;
                                item.ItemTex.material = temp;
                                ItemMat[icon] = temp;
                            }
                            mytex = null;
                        }
                        data1 = null;
                    }
                }
                // Missing description: request it and poll through UpdataInterDef, passing the id
                // and the cell in a dictionary because the coroutine is started by name with a
                // single argument.
                if (!exist) {
                    Global.mInterClient.GetItemDesp(typeID);
                    Dictionary<string, object> param = new Dictionary<string, object>();
                    param.Add("typeid", typeID);
                    param.Add("mItem", item);
                    StartCoroutine("UpdataInterDef", param);
                }
            }
		}
	}
	
	/// <summary>
	/// Walks the found cells and reloads the icon for each cell whose computed url equals the given
	/// one; cells with other icons are untouched.
	/// </summary>
	public void Update_Icon(string url){
        byte[] data;
        string icon;
        Texture2D mytex = new Texture2D(4, 4, Global.TextureFormatMode, false);
        lock (Global.mInterClient.mItemDesp2){
            for (int i = Items.Count - 1; i >= 0; --i){
                InterItemDef itemdesp = Global.mInterClient.mItemDesp2[Items[i].Pos];
                icon = ToolsID2String.tran(itemdesp.mIconID);
                string icon_url = "data/i/" + icon + ".png";
                if (url == icon_url)
                {
                    data = Global.netload.LoadData(icon_url, net.ResourceReadPriority.kRuntimeMiner);
                    if (data != null){
                        mytex = Global.byte2texture(data);
                        if (mytex != null){
                            if (ItemMat.ContainsKey(icon))
                                Items[i].ItemTex.material = ItemMat[icon];
                            else{
                                Material temp = new Material(Item_Shader);
                                temp.mainTexture = mytex;
                                Items[i].ItemTex.material = temp;
                                ItemMat[icon] = temp;
                            }
                            mytex = null;
                        }
                        data = null;
                    }
                }
            }
        }
    }
	
	/// <summary>
	/// Waits half a second, then checks the description again.
	/// </summary>
	IEnumerator UpdataInterDef(object param)
	{
		yield return new WaitForSeconds(0.5f);
		RefreshItemDef(param);
	}
	
	/// <summary>
	/// Repeats SetData's per-cell setup once the description is present; otherwise it schedules
	/// another check without a new request, so polling continues as long as the id stays unknown.
	/// </summary>
	void RefreshItemDef(object tmp)
	{
		Dictionary<string, object> param = (Dictionary<string, object>)tmp;
		int typeID = (int)param["typeid"];
		SevenDayItem item = (SevenDayItem)param["mItem"];
		bool exist = false;
		lock (Global.mInterClient.mItemDesp2)
		{
			if (Global.mInterClient.mItemDesp2.ContainsKey(typeID))
			{
				exist = true;
				item.Pos = typeID;
				Items.Add(item);
				Texture2D mytex = new Texture2D(4, 4, Global.TextureFormatMode, false);
				byte[] data1;
				string icon = ToolsID2String.tran(Global.mInterClient.mItemDesp2[typeID].mIconID);
				item.ItemEffect.atlas = _UIMsgReceive.Res_ItemEffect;
				item.OpenEffect = true;
				item.StartLoading = true;
				switch (Global.mInterClient.mItemDesp2[typeID].mQuality) {
					case 1:
						if (DisplayMap.mBlueEffectFlag)
							item.EffectColor = "Blue";
						else
							item.EffectColor = string.Empty;
						break;
					case 2:
						if (DisplayMap.mPurpleEffectFlag)
							item.EffectColor = "Purple";
						else
							item.EffectColor = string.Empty;
						break;
					case 3:
						if (DisplayMap.mGoldenEffectFlag)
							item.EffectColor = "Yellow";
						else
							item.EffectColor = string.Empty;
						break;
					case 4:
						if (DisplayMap.mOrangeEffectFlag)
							item.EffectColor = "Orange";
						else
							item.EffectColor = string.Empty;
						break;
					case 5:
						if (DisplayMap.mRedEffectFlag)
							item.EffectColor = "Red";
						else
							item.EffectColor = string.Empty;
						break;
					default:
						item.OpenEffect = false;
						break;
				}
				string url = "data/i/" + icon + ".png";
				data1 = Global.netload.LoadData(url, net.ResourceReadPriority.kRuntimeMiner);
				if (data1 != null)
				{
					mytex = Global.byte2texture(data1);
					if (mytex != null)
					{
						if (ItemMat.ContainsKey(icon))
							item.ItemTex.material = ItemMat[icon];
						else {
							Material temp = new Material(Item_Shader);
							temp.mainTexture = mytex;
							item.ItemTex.material = temp;
							ItemMat[icon] = temp;
							
						}
						mytex = null;
					}
					data1 = null;
				}
			}
			if (!exist)
			{
				param = new Dictionary<string, object>();
				param.Add("typeid", typeID);
				param.Add("mItem", item);
				StartCoroutine("UpdataInterDef", param);
			}
		}
	}
    
    /// <summary>
    /// Opens the tip for the cell's Pos and moves the marker into the cell's parent with the cell's
    /// scale, 48 units to the right per unit of scale: a cell at x 84 with scale 1 gets the marker
    /// at 132.
    /// </summary>
    void Item_Click(GameObject obj)
    {
		SevenDayItem item = obj.GetComponent<SevenDayItem>();
		_UIMsgReceive.itemTipPanel.Init(null, item.Pos, string.Empty);
		_UIMsgReceive.itemTipPanel.mTargetTip = SelectedEffect.gameObject;
		SelectedEffect.gameObject.transform.parent = obj.transform.parent;
		SelectedEffect.gameObject.transform.localScale = new Vector3(obj.transform.localScale.x, obj.transform.localScale.y, obj.transform.localScale.z);
		SelectedEffect.gameObject.transform.localPosition = new Vector3(obj.transform.localPosition.x+48*obj.transform.localScale.x, obj.transform.localPosition.y, obj.transform.localPosition.z);
		SelectedEffect.gameObject.SetActive(true);
    }
    
    void LingQu()
    {
        Global.OpenCloseSound();
		// Sends a fixed IconTalk request that does not depend on the row's items.
		Global.mInterClient.IconTalk("qrhl", string.Empty, "1001");
    }
}
