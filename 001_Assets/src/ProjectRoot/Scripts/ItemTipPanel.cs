using UnityEngine;
using System.Collections.Generic;
using InterMsg;

// The item tip: shows InterClient.ItemTip's texts of an item (or of an item type) in its labels with the
// item's icon, and the action buttons the opener asks for (their ItemTipButtonMsg calls ButtonClickHander,
// which hands the function name on to the opener).
public class ItemTipPanel : MonoBehaviour
{
    public UILabel mNameLabel;          // "Name"
    public UILabel mPowerLabel;         // "Power"
    public UILabel mAttributeLabel;     // "UpgradeCount", "Attribute", "Dissipative", "ShenQi", "Strengthen", "Stone"
    public UILabel mPriceLabel;         // "SellPrice"
    public UILabel mDespLabel;          // "Desp"
    public UITexture mIcon;
    public Transform mButtonRoot;       // holds the buttons, named as the openers' keys ("UseButton" ...)
    public UIGrid mButtonGrid;

    public GameObject mTargetTip;       // the opener's highlight of the item; hidden with the tip

    static readonly string[] ATTRIBUTE_KEYS = { "UpgradeCount", "Attribute", "Dissipative", "ShenQi", "Strengthen", "Stone" };
    const int DESP_WAIT_FRAMES = 150;
    const string BUY_BUTTON = "BuyButton", BUY_FUNCTION = "OpenBuyPlugs";

    private InterItem mItem;
    private int mTypeID;
    private bool mShowSource;
    private bool mIsPortableShop;
    private int mTargetID;
    private int mWaitFrames;            // waiting for the item description
    private string mIconUrl = string.Empty;
    private GameObject mButtonTarget;

    // UIMsgReceive.Start: the tip starts hidden
    public void InitItemTipPanel()
    {
        HideButtons();
        gameObject.SetActive(false);
    }

    // it: the item (may be null); typeId: the type when no item is given; showSource: with the price
    // line; isPortableShop: a shop's goods (no comparison colours); targetId: the player whose item it is
    public void Init(InterItem it, int typeId, string name = "", bool showSource = false, bool isPortableShop = false, int targetId = -1)
    {
        mItem = it;
        mTypeID = it != null ? it.mTypeID : typeId;
        mShowSource = showSource;
        mIsPortableShop = isPortableShop;
        mTargetID = targetId;
        mButtonTarget = null;
        HideButtons();
        gameObject.SetActive(true);
        // a type's tip with where it comes from (a missing material, a reward): its quick buy (BuyPlugs)
        if (it == null && showSource && isPortableShop)
            InitButton(new Dictionary<string, string> { { BUY_BUTTON, BUY_FUNCTION } }, Global.mUIReceive);

        if (Global.mInterClient.mItemDesp2.ContainsKey(mTypeID))
        {
            ShowTip();
        }
        else
        {
            SetText(mNameLabel, name);
            SetText(mPowerLabel, string.Empty);
            SetText(mAttributeLabel, string.Empty);
            SetText(mPriceLabel, string.Empty);
            SetText(mDespLabel, string.Empty);
            Global.mInterClient.GetItemDesp(mTypeID, name);
            mWaitFrames = DESP_WAIT_FRAMES;
        }
    }

    void Update()
    {
        if (mWaitFrames > 0)
        {
            mWaitFrames--;
            if (Global.mInterClient != null && Global.mInterClient.mItemDesp2.ContainsKey(mTypeID))
            {
                mWaitFrames = 0;
                ShowTip();
            }
        }
    }

    void ShowTip()
    {
        InterItemDef def = Global.mInterClient.mItemDesp2[mTypeID];
        Dictionary<string, string> tips = Global.mInterClient.ItemTip(mItem, def, null, null, !mIsPortableShop, mShowSource, true, mTargetID);
        if (tips == null)
            tips = new Dictionary<string, string>();

        SetText(mNameLabel, Part(tips, "Name"));
        SetText(mPowerLabel, Part(tips, "Power"));
        string attr = string.Empty;
        foreach (string key in ATTRIBUTE_KEYS)
        {
            string part = Part(tips, key);
            if (part.Length == 0)
                continue;
            attr = attr.Length == 0 ? part : attr + "\n" + part;
        }
        SetText(mAttributeLabel, attr);
        SetText(mPriceLabel, Part(tips, "SellPrice"));
        SetText(mDespLabel, Part(tips, "Desp"));

        mIconUrl = "data/i/" + ToolsID2String.tran(def.mIconID) + ".png";
        UpdataTipIcon(mIconUrl);
    }

    // the tip texts are html-like: "<br>" breaks lines
    static string Part(Dictionary<string, string> tips, string key)
    {
        string text;
        if (!tips.TryGetValue(key, out text) || text == null)
            return string.Empty;
        text = text.Replace("<br>", "\n");
        return text.Trim('\n');
    }

    static void SetText(UILabel label, string text)
    {
        if (label != null)
            label.text = text;
    }

    // the icon (again when its download has finished: UIMsgReceive.dataLoadOk)
    public void UpdataTipIcon(string url)
    {
        if (url != mIconUrl || mIcon == null)
            return;
        byte[] data = Global.netload.LoadData(url, UIMsgType.ITEMTIPPANEL_ICONLOAD);
        if (data != null)
            mIcon.mainTexture = Global.byte2texture(data);
    }

    // buttons: name of the button under mButtonRoot -> function the target receives
    public void InitButton(Dictionary<string, string> buttons, GameObject target)
    {
        mButtonTarget = target;
        Transform root = mButtonRoot != null ? mButtonRoot : transform;
        foreach (KeyValuePair<string, string> pair in buttons)
        {
            Transform button = root.Find(pair.Key);
            if (button == null)
                continue;
            ItemTipButtonMsg msg = button.GetComponent<ItemTipButtonMsg>();
            if (msg == null)
                msg = button.gameObject.AddComponent<ItemTipButtonMsg>();
            msg.TipPanel = this;
            msg.FunctionName = pair.Value;
            button.gameObject.SetActive(true);
        }
        if (mButtonGrid != null)
            mButtonGrid.Reposition();
    }

    void HideButtons()
    {
        if (mButtonRoot == null)
            return;
        foreach (Transform button in mButtonRoot)
            button.gameObject.SetActive(false);
    }

    public void ButtonClickHander(string functionName)
    {
        GameObject target = mButtonTarget;
        int typeId = mTypeID;
        CloseTip();
        if (functionName == BUY_FUNCTION)
        {
            Global.mUIReceive.GetComponent<UIMsgReceive>().OpenBuyPlugs(typeId);
            return;
        }
        if (target != null && !string.IsNullOrEmpty(functionName))
            target.SendMessage(functionName);
    }

    // a click on the tip closes it
    public void Tip_Click()
    {
        CloseTip();
    }

    public void CloseTip()
    {
        mWaitFrames = 0;
        mButtonTarget = null;
        if (mTargetTip != null)
        {
            mTargetTip.SetActive(false);
            mTargetTip = null;
        }
        gameObject.SetActive(false);
    }
}
