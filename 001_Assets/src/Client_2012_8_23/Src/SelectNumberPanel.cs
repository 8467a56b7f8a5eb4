/*
 * Dialog for choosing how many of an item to use. Create instantiates it and sets every field that
 * Start relies on, so it must be used instead of plain Instantiate. Start shows the item's glow,
 * fetches the name, quality color and icon in a retrying coroutine, and sizes the slider. The +/-
 * buttons and the slider then move nowNumber, a zero-based index, and RefreshView shows nowNumber
 * + 1. OnEnter passes the displayed count to the callback and destroys the panel.
 */
using System.Collections;
using InterMsg;
using UnityEngine;

public class SelectNumberPanel : MonoBehaviour
{
    //提示字符
    public UILabel descption;

    //数值
    public UILabel number;

    //名字
    public UILabel mName;

    //图片
    public UITexture itemIcon;

    //_zq背包界面的物品颜色
    public UISprite itemEffect;

    //slider
    public UISlider slider;

    //属性
    private int TypeID;

    //现在的选项
    private int nowNumber;

    //最大可选数
    private int maxNumber;
    private string effectColor;

    private bool isRefreshing;

    private OnEnterCallBack CALLBACK;

    public delegate void OnEnterCallBack(int number);

    /// <summary>
    /// These assignments run before Start, which Unity delays until the object's first frame, so
    /// Start sees maxNumber, TypeID and effectColor already set.
    /// </summary>
    public static SelectNumberPanel Create(SelectNumberPanel panelResource, string descption, int typeid, int maxNumber, Material material, 
                                           string effectColor, Transform tran, OnEnterCallBack callBack)
    {
        SelectNumberPanel newPanel = Instantiate(panelResource) as SelectNumberPanel;
        newPanel.descption.text = descption;
        newPanel.maxNumber = maxNumber;
        newPanel.itemIcon.material = material;
        newPanel.effectColor = effectColor;
        newPanel.transform.parent = tran;
        newPanel.transform.localScale = Vector3.one;
        newPanel.CALLBACK = callBack;
        newPanel.TypeID = typeid;
        return newPanel;
    }

    void Start()
    {
		//_zq物品背景特效
        itemEffect.atlas = Global.mUIReceive.GetComponent<UIMsgReceive>().Res_ItemEffect;
        StartCoroutine(GetItem(0.0f));
        ShowItemEffect();

        nowNumber = 0;

        // One step per selectable count, matching the values 1 through maxNumber.
        slider.numberOfSteps = maxNumber;

        RefreshView();
    }

    IEnumerator GetItem(float wait = 0.0f)
    {
        yield return new WaitForSeconds(wait);

        if (this.gameObject != null)
        {
            lock (Global.mInterClient.mItemDesp2)
            {
                // Each pass without a definition sends a request and schedules another pass half a
                // second later. It keeps going until the cache has the entry.
                if (!Global.mInterClient.mItemDesp2.ContainsKey(TypeID))
                {
                    Global.mInterClient.GetItemDesp(TypeID, string.Empty);

                    StartCoroutine(GetItem(0.5f));
                }
                else
                {
                    mName.text = Global.mInterClient.mItemDesp2[TypeID].mName;
                    int quality = Global.mInterClient.mItemDesp2[TypeID].mQuality;

                    // Quality 1 to 5 picks a name color; anything else is white.
                    switch (quality)
                    {
                        case 1: mName.color = new Color(0.0f,177.0f/255,1.0f); break;
                        case 2: mName.color = new Color(192.0f / 255, 0.0f, 1.0f); break;
                        case 3: mName.color = new Color(1.0f, 250.0f / 255, 0.0f); break;
                        case 4: mName.color = new Color(1.0f, 132.0f / 255, 0.0f); break;
                        case 5: mName.color = new Color(1.0f, 0.0f, 0.0f); break;
                        default: mName.color = Color.white; break;
                    }

                    string iconid = ToolsID2String.tran(Global.mInterClient.mItemDesp2[TypeID].mIconID);
                    // The icon path is built from the icon id as converted by ToolsID2String.
                    string url = "data/i/" + iconid + ".png";
                    byte[] Icon_byte = Global.netload.LoadData(url, 1026);
                    if (Icon_byte != null)
                    {
                        Texture2D des = Global.byte2texture(Icon_byte);
                        if (des != null)
                        {
                            itemIcon.mainTexture = des;
                            des = null;
                        }
                        Icon_byte = null;
                    }
                }
            }
        }
    }

    //关闭
    public void OnClose()
    {
        Destroy(this.gameObject);
    }

    //增加
    public void OnAdd() 
    {
        // Caps the index at maxNumber - 1, so the shown count never exceeds maxNumber.
        if (nowNumber < maxNumber - 1)
        {
            ++nowNumber;
        }
        RefreshView();
    }

    //减少
    public void OnCut() 
    {
        if (nowNumber > 0)
        {
            --nowNumber;
        }
        RefreshView();
    }

    //确定
    public void OnEnter() 
    {
        // Reads the label, which RefreshView always sets to nowNumber + 1, so the callback gets a
        // count from 1 to maxNumber.
        CALLBACK(int.Parse(number.text));
        OnClose();
    }

    //滚动条事件
    public void OnValueChange() 
    {
        // Ignores slider changes that come from RefreshView itself writing slider.value.
        if (isRefreshing)
            return;

        // Example: maxNumber 5 and a slider at 0.5 give index 2, shown as 3.
        nowNumber =  Mathf.RoundToInt(slider.value * (maxNumber - 1));
        RefreshView();
    }

    void RefreshView()
    {
        isRefreshing = true;
        number.text = (nowNumber + 1).ToString();

        // A single choice pins the slider at full, which also avoids a division by zero.
        if (maxNumber == 1)
        {
            slider.value = 1;
        }
        else
        {
            slider.value = (float)nowNumber / (maxNumber - 1);
        }
        isRefreshing = false;
    }

    //_zq 显示物品闪光
    private void ShowItemEffect()
    {
        // Runs once, from Start; unlike ItemBase there is no timed refresh. An empty effectColor
        // hides the glow.
        if (itemEffect != null && itemEffect.atlas != null && effectColor != string.Empty)
        {
            if (!itemEffect.gameObject.activeSelf)
            {
                itemEffect.gameObject.SetActive(true);
            }
            itemEffect.spriteName = effectColor;
            if (itemEffect.color.a < 98 || itemEffect.color.a > 102)
            {
                itemEffect.color = Color.white;
            }
        }

        if (itemEffect.atlas == null || effectColor == string.Empty)
        {
            if (itemEffect != null && itemEffect.gameObject.activeSelf)
            {
                itemEffect.gameObject.SetActive(false);
            }
        }
    }
}
