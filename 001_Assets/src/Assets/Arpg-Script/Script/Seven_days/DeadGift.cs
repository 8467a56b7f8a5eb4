/*
 * A compensation reward popup. SetData parses a "text:idxcount,…" message, rebuilds one
 * SevenDayItem per distinct item ID and lays them out on a grid. SetTexture loads each item's
 * quality effect and icon, polling until the item description is known. Update animates the
 * selection frame. ButtonClick sends a "compensation" server script and then destroys the popup,
 * clearing its references on the shared UI receiver.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class DeadGift : MonoBehaviour
{
    public UISprite SelectedEffect;
    public UILabel Content;
    public GameObject  ItemPrefab;
    public Transform ItemTran;
    /// <summary>
    /// Current frame of the selection frame animation, from 1 to 4.
    /// </summary>
    private int SelectedState = 1;
    public UIGrid mGrid;
    public UIMsgReceive _UIMsgReceive;
    private float mTime;

    void Start()
    {
        SelectedEffect.gameObject.SetActive(false);
    }

    void Update()
    {
        // The selection frame animates only after SetData has given it an atlas. It steps through
        // sprites "0001" to "0004" at the receiver's SelectedEffectTime interval.
        if (SelectedEffect.atlas != null)
        {
            mTime += Time.deltaTime;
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
    public void SetData(string msg)
    {
        ClearItem();
        SelectedEffect.atlas = _UIMsgReceive.SelectedEffect;
        // The text before ':' is the message and the part after it lists rewards as "idxcount".
        // Repeated IDs are added together, so "Sorry:101x2,205x1,101x3" gives 101 → 5 and 205 → 1.
        Content.text = msg.Split(':')[0];
        string data = msg.Split(':')[1];
        Dictionary<int, int> Items = new Dictionary<int, int>();
        // Without a comma the data is read as a single "idxcount" entry. In the comma path,
        // entries with no 'x' are skipped.
        if (data.Contains(","))
        {
            string[] temp = data.Split(',');
            for (int i = 0; i < temp.Length; i++)
            {
                if (!string.IsNullOrEmpty(temp[i]) && temp[i].Contains("x"))
                {
                    int key = 0;
                    int value = 0;
                    int.TryParse(temp[i].Split('x')[0], out key);
                    int.TryParse(temp[i].Split('x')[1], out value);
                    if (!Items.ContainsKey(key))
                    {
                        Items.Add(key, value);
                    }
                    else
                    {
                        Items[key] += value;
                    }
                }
            }
        }
        else
        {
            int key = 0;
            int value = 0;
            int.TryParse(data.Split('x')[0], out key);
            int.TryParse(data.Split('x')[1], out value);
            Items.Add(key, value);
        }

        if (Items != null && Items.Count > 0 && ItemPrefab != null)
        {
            foreach (int TemID in Items.Keys)
            {

                GameObject DeadGiftItem = UnityEngine.Object.Instantiate(ItemPrefab) as GameObject;
                DeadGiftItem.transform.parent = ItemTran;
                DeadGiftItem.transform.localScale = Vector3.one;
                DeadGiftItem.transform.localPosition = Vector3.zero;
                SevenDayItem mint = DeadGiftItem.GetComponent<SevenDayItem>();
                mint.init(this.gameObject);
                DeadGiftItem.name = TemID.ToString();
                mint.Pos = TemID;
                mint.Num.text = Items[TemID].ToString();

                // The icon and effect load in a coroutine because the item description may not be
                // known yet.
                StartCoroutine(SetTexture(mint));
            }
            // Fewer than four items get 180-wide cells, and more get 120.
            if (Items.Count < 4)
            {
                mGrid.cellWidth = 180;
            }
            else 
            {
                mGrid.cellWidth = 120;
            }
            // Repositioning is delayed by 0.1 s, so it runs after the new children are added.
            Invoke("Reposition", 0.1f);
        }
    }
    private IEnumerator SetTexture(SevenDayItem mItem, float wait = 0)
    {
        yield return new WaitForSeconds(wait);
        if (mItem != null)
        {
            lock (Global.mInterClient.mItemDesp2)
            {
                // An unknown description is requested, and this check runs again 0.5 s later until
                // the description arrives.
                if (!Global.mInterClient.mItemDesp2.ContainsKey(mItem.Pos))
                {
                    Global.mInterClient.GetItemDesp(mItem.Pos, string.Empty);
                    StartCoroutine(SetTexture(mItem, 0.5f));
                }
                else
                {
                    mItem.ItemEffect.atlas = _UIMsgReceive.Res_ItemEffect;
                    mItem.OpenEffect = true;
                    mItem.StartLoading = true;
                    int quality = Global.mInterClient.mItemDesp2[mItem.Pos].mQuality;
                    mItem.EffectColor = EquipUtil.GetEffectColor(quality);
                    // A quality with no effect colour turns the effect off.
                    if (mItem.EffectColor.Equals(string.Empty))
                    {
                        mItem.OpenEffect = false;
                    }
                    string IconID = ToolsID2String.tran(Global.mInterClient.mItemDesp2[mItem.Pos].mIconID);
                    string path = "data/i/" + IconID + ".png";
                    byte[] Icon_byte = Global.netload.LoadData(path, 1046);
                    if (Icon_byte != null)
                    {
                        Texture2D des = new Texture2D(4, 4, Global.TextureFormatMode, false);
                        des = Global.byte2texture(Icon_byte);
                        if (des != null)
                        {
                            mItem.ItemTex.mainTexture = des;
                            des = null;
                        }
                        Icon_byte = null;
                    }
                }
            }
        }
    }
    private void Reposition()
    {
        mGrid.Reposition();
    }

    private void ClearItem()
    {
        // Clears the reward children but keeps the one named "Selected".
        foreach (Transform item in ItemTran)
        {
            if (item.name != "Selected")
            {
                Destroy(item.gameObject);
            }
        }
    }
    public void ButtonClick() 
    {
        // Tells the server the reward was taken, then closes the popup.
        Global.mInterClient.ServerScript("compensation");
        On_Destroy();
    }
    //选择之后会有选择框
    private void Item_Click(GameObject obj)
    {
        SevenDayItem mtem = obj.GetComponent<SevenDayItem>();
        _UIMsgReceive.itemTipPanel.Init(null,mtem.Pos,string.Empty, true, true, -1);
        _UIMsgReceive.itemTipPanel.mTargetTip = SelectedEffect.gameObject;
        // Places the selection frame over the clicked item, matching its parent, scale and
        // position.
        SelectedEffect.gameObject.transform.parent = obj.transform.parent;
        SelectedEffect.gameObject.transform.localScale = new Vector3(obj.transform.localScale.x,obj.transform.localScale.y,obj.transform.localScale.z);
        SelectedEffect.gameObject.transform.localPosition = new Vector3(obj.transform.localPosition.x, obj.transform.localPosition.y, obj.transform.localPosition.z);
        SelectedEffect.gameObject.SetActive(true);
    }


    private void On_Destroy()
    {
        // Destroy takes effect later in the frame, so the receiver's references are still cleared
        // and unused assets are unloaded.
        Destroy(gameObject);
        _UIMsgReceive.DeadGiveEquip = string.Empty;
        _UIMsgReceive.mDeadGift = null;
        Resources.UnloadUnusedAssets();
    }
    public void ButtonSound() 
    {
        Global.OpenCloseSound();
    }
}
