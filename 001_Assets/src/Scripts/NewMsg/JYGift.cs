/*
 * Displays a reward panel with several rows, each holding a set of item icons and a claim button
 * whose state comes from a server message. SetDate parses the message, lays out item boxes for
 * each row and fills them from the item definitions in Global.mInterClient.mItemDesp2. When an
 * item's definition is missing, it is requested, and UpdataInterDef and RefreshItemDef check for
 * it every half second until it appears. Icon textures are loaded through Global.netload,
 * Update_Icon fills icons whose data arrives later, and materials are cached per icon. ButtonDate
 * marks a row claimed, the per-row handlers send the claim request, and Item_Click opens an item
 * tip and moves an animated selection frame onto the clicked item.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using InterMsg;

public class JYGift : MonoBehaviour
{
	public GameObject ItemPrefab;
	public UIMsgReceive _UIMsgReceive;
	public Shader Item_Shader;
	public UISprite ButtonBG;
	/// <summary>
	/// Holds the claim parameter for each row, sent with that row's claim request. Its count sets
	/// how many rows SetDate processes, so ItemPanel, LQButton, LQButtonBG and YLQ need at least as
	/// many entries.
	/// </summary>
	public List<string> ButtonMSG = new List<string>();
	/// <summary>
	/// Material cache keyed by icon path string: each icon texture becomes a material once, and
	/// later items with the same icon reuse it.
	/// </summary>
	private Dictionary<string, Material> ItemMat = new Dictionary<string, Material>();
	/// <summary>
	/// Item boxes whose definition was found. Update_Icon walks this list and looks each one up by
	/// Pos, so only items with a known definition belong here.
	/// </summary>
	private List<SevenDayItem> Items = new List<SevenDayItem>();
	public List<Transform> ItemPanel = new List<Transform>();
	public List<GameObject> LQButton = new List<GameObject>();
	public List<UISprite> LQButtonBG = new List<UISprite>();
	public List<GameObject> YLQ = new List<GameObject>();
    /// <summary>
    /// SetDate reads the claim state from the message only when this is true; otherwise every row
    /// gets the disabled button.
    /// </summary>
    private bool UCVip;
    public UISprite SelectedEffect;
    private float mTime = 0f;
    /// <summary>
    /// Current selection frame, from 1 to 4, used to build the sprite name.
    /// </summary>
    private int SelectedState = 1;

    void Awake()
    {
        // Stays hidden until an item is clicked.
        SelectedEffect.gameObject.SetActive(false);
    }

	// Use this for initialization
	void Start ()
	{
		
	}

    /// <summary>
    /// Animates the selection frame once SetDate has given it an atlas. Example: with
    /// SelectedEffectTime 0.1, the sprite steps through 0001, 0002, 0003 and 0004, then back to
    /// 0001, about every 0.1 seconds.
    /// </summary>
    void Update()
    {
        if (SelectedEffect.atlas != null)
        {
            // Dividing by timeScale cancels game-time scaling, so the frame rate stays the same
            // when the game is slowed down or sped up.
            mTime += Time.deltaTime / Time.timeScale;
            if (mTime >= _UIMsgReceive.SelectedEffectTime)
            {
                mTime = 0;
                SelectedState++;
                if (SelectedState > 4)
                {
                    SelectedState = 1;
                }
                SelectedEffect.spriteName = "000" + SelectedState.ToString();
            }
        }
    }
	
	/// <summary>
	/// The part before the first '?' holds one ';'-separated entry per row, laid out as items, then
	/// '#', then state '_' parameter. The items are ':'-separated, each as name '_' type id '_'
	/// count. Example: the entry 'a_1001_5:b_1002_1#E_p1' gives two items, a claimable button and
	/// ButtonMSG[i] = 'p1'.
	/// </summary>
	public void SetDate(string msg){
        SelectedEffect.atlas = _UIMsgReceive.SelectedEffect;
        for (int i = ButtonMSG.Count - 1; i >= 0; i--)
        {
            YLQ[i].transform.localScale = new Vector3(1,1,1);
            if (UCVip)
            {
                // This is the state letter before the first '_' after '#'; any letter other than
                // E, D or O leaves the button as it was.
                string str = msg.Split('?')[0].Split(';')[i].Split('#')[1].Split('_')[0];
                switch (str)
                {
                    case "E":    //可以领取
                        LQButtonBG[i].spriteName = "lingqu_a";
                        YLQ[i].SetActive(false);
                        LQButton[i].GetComponent<Collider>().enabled = true;
                        LQButton[i].SetActive(true);
                        break;
                    case "D":    //未达到领取条件
                        LQButtonBG[i].spriteName = "lingqu_b";
                        YLQ[i].SetActive(false);
                        LQButton[i].GetComponent<Collider>().enabled = false;
                        LQButton[i].SetActive(true);
                        break;
                    case "O":    //已领取
                        LQButton[i].SetActive(false);
                        YLQ[i].SetActive(true);
                        break;
                }
                ButtonMSG[i] = msg.Split('?')[0].Split(';')[i].Split('#')[1].Split('_')[1];
            }
            else
            {
                LQButtonBG[i].spriteName = "lingqu_b";
                YLQ[i].SetActive(false);
                LQButton[i].GetComponent<Collider>().enabled = false;
                LQButton[i].SetActive(true);
            }

            // Empty row entries get no items.
            if (msg.Split('?')[0].Split(';')[i] != string.Empty)
            {
                string[] str = msg.Split('?')[0].Split(';')[i].Split('#')[0].Split(':');
                // Item j is placed at x = 120 * j, so spacing does not depend on the loop running
                // backwards.
                for (int j = str.Length - 1; j >= 0; j--)
                {
                    if (str[j] != string.Empty)
                    {
                        GameObject itemobj = GameObject.Instantiate(ItemPrefab) as GameObject;
                        itemobj.transform.parent = ItemPanel[i];
                        itemobj.transform.localScale = Vector3.one;
                        itemobj.transform.localPosition = new Vector3(120 * j, 0, -1);
                        SevenDayItem itembox = itemobj.GetComponent<SevenDayItem>();
                        itembox.init(this.gameObject);
                        // The three fields are name, type id and count: the name becomes the
                        // object name and the count goes on the label.
                        itemobj.name = str[j].Split('_')[0];
                        itembox.Num.text = str[j].Split('_')[2];
                        bool tobreak = false;
                        // mItemDesp2 is read under a lock on itself, the same lock that
                        // Update_Icon and RefreshItemDef take.
                        lock (Global.mInterClient.mItemDesp2)
                        {
                            int itemid = -1;
                            // An unparsable type id leaves 0, which is then looked up like any
                            // other id.
                            int.TryParse(str[j].Split('_')[1], out itemid);
                            if (Global.mInterClient.mItemDesp2.ContainsKey(itemid))
                            {
                                tobreak = true;
                                itembox.Pos = itemid;
                                Items.Add(itembox);
                                Texture2D ico = new Texture2D(4, 4, Global.TextureFormatMode, false);
                                string iconidpath = ToolsID2String.tran(Global.mInterClient.mItemDesp2[itemid].mIconID);
                                itembox.ItemEffect.atlas = _UIMsgReceive.Res_ItemEffect;
                                itembox.OpenEffect = true;
                                itembox.StartLoading = true;
                                // Qualities 1 to 5 each pick a glow colour, shown only if the
                                // matching DisplayMap flag is on; any other quality turns the
                                // effect off.
                                switch (Global.mInterClient.mItemDesp2[itemid].mQuality)
                            {
                                case 1:
                                    if (DisplayMap.mBlueEffectFlag)
                                    {
                                        itembox.EffectColor = "Blue";
                                    }
                                    else
                                    {
                                        itembox.EffectColor = string.Empty;
                                    }
                                    break;
                                case 2:
                                    if (DisplayMap.mPurpleEffectFlag)
                                    {
                                        itembox.EffectColor = "Purple";
                                    }
                                    else
                                    {
                                        itembox.EffectColor = string.Empty;
                                    }
                                    break;
                                case 3:
                                    if (DisplayMap.mGoldenEffectFlag)
                                    {
                                        itembox.EffectColor = "Yellow";
                                    }
                                    else
                                    {
                                        itembox.EffectColor = string.Empty;
                                    }
                                    break;
                                case 4:
                                    if (DisplayMap.mOrangeEffectFlag)
                                    {
                                        itembox.EffectColor = "Orange";
                                    }
                                    else
                                    {
                                        itembox.EffectColor = string.Empty;
                                    }
                                    break;
                                case 5:
                                    if (DisplayMap.mRedEffectFlag)
                                    {
                                        itembox.EffectColor = "Red";
                                    }
                                    else
                                    {
                                        itembox.EffectColor = string.Empty;
                                    }
                                    break;
                                default:
                                    itembox.OpenEffect = false;
                                    break;
                            }
                                // If LoadData returns null here, the icon stays blank until
                                // Update_Icon is called with this same path.
                                string path = "data/i/" + iconidpath + ".png";
                                byte[] bytes = Global.netload.LoadData(path, 1058);
                                if (bytes != null)
                                {
                                    ico = Global.byte2texture(bytes);
                                    if (ico != null)
                                    {
                                        // Reuses the cached material for this icon if there is
                                        // one; otherwise it makes a material from the decoded
                                        // texture with Item_Shader and caches it.
                                        if (ItemMat.ContainsKey(iconidpath))
                                        {
                                            itembox.ItemTex.material = ItemMat[iconidpath];
                                        }
                                        else
                                        {
                                            Material m = new Material(Item_Shader);
                                            m.mainTexture = ico;
                                            itembox.ItemTex.material = m;
                                            ItemMat[iconidpath] = m;
                                        }
                                        ico = null;
                                    }
                                    bytes = null;
                                }
                            }
                            // The definition is unknown, so it is requested and then polled for.
                            // The type id and item box are passed to the coroutine in a dictionary
                            // because starting a coroutine by name takes a single argument.
                            if (!tobreak)
                            {
                                Global.mInterClient.GetItemDesp(itemid, string.Empty);
                                Dictionary<string, object> dic = new Dictionary<string, object>();
                                dic.Add("typeid", itemid);
                                dic.Add("mItem", itembox);
                                StartCoroutine("UpdataInterDef", dic);
                            }
                        }
                    }
                }
            }
        }
    }
    

    /// <summary>
    /// The part before the first '?' is the zero-based row index. That row's button is hidden and
    /// its claimed marker is shown at unit scale.
    /// </summary>
    public void ButtonDate(string msg)
    {
        int result = -1;
        int.TryParse(msg.Split('?')[0], out result);
        LQButton[result].SetActive(false);
        YLQ[result].transform.localScale = new Vector3(1, 1, 1);
        YLQ[result].SetActive(true);
    }
    /// <summary>
    /// Sends the claim request for row 0 with that row's parameter; meiri and shouchong do the same
    /// for rows 1 and 2.
    /// </summary>
    void shouchuang()
    {
        Global.mInterClient.IconTalk("jyhl", string.Empty, ButtonMSG[0]);
    }
    void meiri()
    {
        Global.mInterClient.IconTalk("jyhl", string.Empty, ButtonMSG[1]);
    }
    void shouchong()
    {
        Global.mInterClient.IconTalk("jyhl", string.Empty, ButtonMSG[2]);
    }
    void ChongZhi()
    {
        
    }
    /// <summary>
    /// Called with the path of newly available icon data. Every listed item whose icon maps to that
    /// path gets the texture, so several items sharing an icon are all updated from one cached
    /// material.
    /// </summary>
    public void Update_Icon(string url)
    {
        byte[] bytes;
        Texture2D ico = new Texture2D(4, 4, Global.TextureFormatMode, false);
        lock (Global.mInterClient.mItemDesp2)
        {
            for (int i = Items.Count - 1; i >= 0; i--)
            {
                InterItemDef sc = Global.mInterClient.mItemDesp2[Items[i].Pos];
                string str = ToolsID2String.tran(sc.mIconID);
                string path = "data/i/" + str + ".png";
                if (url == path)
                {
                    bytes = Global.netload.LoadData(path, 1058);
                    if (bytes != null)
                    {
                        ico = Global.byte2texture(bytes);
                        if (ico != null)
                        {
                            if (ItemMat.ContainsKey(str))
                            {
                                Items[i].ItemTex.material = ItemMat[str];
                            }
                            else
                            {
                                Material m = new Material(Item_Shader);
                                m.mainTexture = ico;
                                Items[i].ItemTex.material = m;
                                ItemMat[str] = m;
                            }
                            ico = null;
                        }
                        bytes = null;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Puts a half-second delay between checks for a requested item definition.
    /// </summary>
    IEnumerator UpdataInterDef(object param)
    {
        yield return new WaitForSeconds(0.5f);
        RefreshItemDef(param);
    }

    /// <summary>
    /// Repeats SetDate's setup for one item once its definition exists. If the definition is still
    /// missing, it schedules another check, so polling goes on every 0.5 seconds with no limit. For
    /// example, a definition that arrives after 1.2 seconds is picked up by the third check at 1.5
    /// seconds. Unlike SetDate, this does not request the definition again.
    /// </summary>
    void RefreshItemDef(object tmp)
    {
        Dictionary<string, object> dic = (Dictionary<string, object>)tmp;
        int typeid = (int)dic["typeid"];
        SevenDayItem itemObject = (SevenDayItem)dic["mItem"];
        bool tobreak = false;
        lock (Global.mInterClient.mItemDesp2)
        {
            if (Global.mInterClient.mItemDesp2.ContainsKey(typeid))
            {
                tobreak = true;
                itemObject.Pos = typeid;
                Items.Add(itemObject);
                Texture2D ico = new Texture2D(4, 4, Global.TextureFormatMode, false);
                string iconidpath = ToolsID2String.tran(Global.mInterClient.mItemDesp2[typeid].mIconID);
                itemObject.ItemEffect.atlas = _UIMsgReceive.Res_ItemEffect;
                itemObject.OpenEffect = true;
                itemObject.StartLoading = true;
                switch (Global.mInterClient.mItemDesp2[typeid].mQuality)
                {
                    case 1:
                        if (DisplayMap.mBlueEffectFlag)
                        {
                            itemObject.EffectColor = "Blue";
                        }
                        else
                        {
                            itemObject.EffectColor = string.Empty;
                        }
                        break;
                    case 2:
                        if (DisplayMap.mPurpleEffectFlag)
                        {
                            itemObject.EffectColor = "Purple";
                        }
                        else
                        {
                            itemObject.EffectColor = string.Empty;
                        }
                        break;
                    case 3:
                        if (DisplayMap.mGoldenEffectFlag)
                        {
                            itemObject.EffectColor = "Yellow";
                        }
                        else
                        {
                            itemObject.EffectColor = string.Empty;
                        }
                        break;
                    case 4:
                        if (DisplayMap.mOrangeEffectFlag)
                        {
                            itemObject.EffectColor = "Orange";
                        }
                        else
                        {
                            itemObject.EffectColor = string.Empty;
                        }
                        break;
                    case 5:
                        if (DisplayMap.mRedEffectFlag)
                        {
                            itemObject.EffectColor = "Red";
                        }
                        else
                        {
                            itemObject.EffectColor = string.Empty;
                        }
                        break;
                    default:
                        itemObject.OpenEffect = false;
                        break;
                }
                string path = "data/i/" + iconidpath + ".png";
                byte[] bytes = Global.netload.LoadData(path, 1058);
                if (bytes != null)
                {
                    ico = Global.byte2texture(bytes);
                    if (ico != null)
                    {
                        if (ItemMat.ContainsKey(iconidpath))
                        {
                            itemObject.ItemTex.material = ItemMat[iconidpath];
                        }
                        else
                        {
                            Material m = new Material(Item_Shader);
                            m.mainTexture = ico;
                            itemObject.ItemTex.material = m;
                            ItemMat[iconidpath] = m;
                        }
                        ico = null;
                    }
                    bytes = null;
                }
            }
            if (!tobreak)
            {
                dic = new Dictionary<string, object>();
                dic.Add("typeid", typeid);
                dic.Add("mItem", itemObject);
                StartCoroutine("UpdataInterDef", dic);
            }
        }
    }
    /// <summary>
    /// Opens the item tip for the clicked box's type id and ties the tip to the selection frame.
    /// </summary>
    void Item_Click(GameObject obj)
    {
        SevenDayItem itembox = obj.GetComponent<SevenDayItem>();
        _UIMsgReceive.itemTipPanel.Init(null, itembox.Pos, string.Empty, true, true, -1);
        _UIMsgReceive.itemTipPanel.mTargetTip = SelectedEffect.gameObject;
        SelectedEffect.gameObject.transform.parent = obj.transform.parent;
        SelectedEffect.gameObject.transform.localScale = new Vector3(obj.transform.localScale.x, obj.transform.localScale.y, obj.transform.localScale.z);
        // Places the frame 48 units to the right of the item, multiplied by the item's x scale; an
        // item at x 240 with scale 1 gives a frame at x 288.
        SelectedEffect.gameObject.transform.localPosition = new Vector3(obj.transform.localPosition.x + 48 * obj.transform.localScale.x, obj.transform.localPosition.y, obj.transform.localPosition.z);
        SelectedEffect.gameObject.SetActive(true);
    }
}
