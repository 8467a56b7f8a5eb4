/*
 * Fills the character attribute panel from the main character. loadData writes the name, level,
 * rebirth tag, power, HP/MP and the attack and defense maxima into the labels. ChangeItem sets one
 * equipment button from the item at its position. Start wires each button to send "Equip_Click" to
 * this object and fills all of them, and Intensify refreshes upgrade counts and stats after
 * strengthening. An icon not yet loaded stays in loading state until Update_RoleIcon receives a
 * url matching an equipped item's icon. Clicking a slot opens the item tip with an undress button
 * that sends the remembered position back.
 */
using UnityEngine;
using System.Collections.Generic;
using InterMsg;
using GarteRel;

/// <summary>
/// 角色属性面板 (UIMsgReceive._Attribute): 主角的名字、等级、战斗力和各项属性,
/// 身上装备的格子 (图标、光效、强化等级), 点击格子看物品提示.
/// </summary>
public class Attribute : MonoBehaviour
{
    public UIMsgReceive _UIMsgReceive;

    public UILabel Label_Name;
    public UILabel Label_Level;
    public UILabel Label_Rebornlevel;
    public UILabel Label_Power;
    public UILabel Label_Hp;
    public UILabel Label_Mp;
    public UILabel Label_DC;        //攻击
    public UILabel Label_MC;        //魔法
    public UILabel Label_SC;        //道术
    public UILabel Label_AC;        //防御
    public UILabel Label_MAC;       //魔防

    //装备格子, buttonPos 为装备位置 (负数, 同 mItems 的键)
    public List<AttributeButton> EquipButtons = new List<AttributeButton>();

    public Shader Item_Shader;

    //角色身上的动画 (翅膀等), 关闭面板时由 UIMsgReceive 释放
    public NetLoaderAnimation mLoader;

    private string ImageFormat = ".png";

    private int mTipPos;            //提示中的装备位置

    void Start()
    {
        // Falls back to the component on Global.mUIReceive when the inspector left this empty.
        if (_UIMsgReceive == null)
        {
            _UIMsgReceive = Global.mUIReceive.GetComponent<UIMsgReceive>();
        }
        // Overwrites any loader set in the inspector with DisplayMap.mAnimLoader.
        mLoader = DisplayMap.mAnimLoader;
        foreach (AttributeButton button in EquipButtons)
        {
            button._UiMsgReceive = _UIMsgReceive;
            button.Target = gameObject;
            button.ClickMessage = "Equip_Click";
            // Each button's position is looked up in the item table, so buttons whose position
            // holds nothing start cleared.
            ChangeItem(button.buttonPos);
        }
        loadData();
    }

    //主角属性
    public void loadData()
    {
        if (Global.mInterClient == null || Global.mInterClient.mMainCharacter == null)
        {
            return;
        }
        InterCharacter role = Global.mInterClient.mMainCharacter;
        SetText(Label_Name, role.mName);
        SetText(Label_Level, role.mLevel.ToString());
        // Empty below rebirth 1; rebirth 2 shows "[2转]".
        SetText(Label_Rebornlevel, role.mRebornLevel > 0 ? "[" + role.mRebornLevel + "转]" : string.Empty);
        SetText(Label_Power, role.mAllce.ToString());
        SetText(Label_Hp, role.mHp + "/" + role.mMaxHp);
        SetText(Label_Mp, role.mMp + "/" + role.mMaxMp);
        SetText(Label_DC, role.mMaxDC.ToString());
        SetText(Label_MC, role.mMaxMC.ToString());
        SetText(Label_SC, role.mMaxSC.ToString());
        SetText(Label_AC, role.mMaxAC.ToString());
        SetText(Label_MAC, role.mMaxMAC.ToString());
    }

    //位置 Pos 的装备有变化 (穿上、卸下、换装)
    public void ChangeItem(int Pos)
    {
        AttributeButton button = FindButton(Pos);
        if (button == null)
        {
            return;
        }
        InterItem it = GetItem(Pos);
        button.SetInterItem(it);
        if (it == null)
        {
            // An empty position resets texture, material, glow and upgrade count, so no earlier
            // equipment image remains.
            button.BuiTexture.mainTexture = null;
            button.BuiTexture.material = null;
            button.OpenEffect = false;
            button.EffectColor = string.Empty;
            button.StartLoading = false;
            button.SetUpgradeCount(0);
            return;
        }
        button.SetUpgradeCount(it.mUpgradeCount);
        // Loading stays on until SetIcon succeeds; an item type missing from mItemDesp2 never gets
        // that far.
        button.StartLoading = true;
        lock (Global.mInterClient.mItemDesp2)
        {
            if (Global.mInterClient.mItemDesp2.ContainsKey(it.mTypeID))
            {
                InterItemDef def = Global.mInterClient.mItemDesp2[it.mTypeID];
                button.EffectColor = EquipUtil.GetEffectColor(def.mQuality);
                // The glow is on only when EquipUtil gives a colour for this quality.
                button.OpenEffect = button.EffectColor != string.Empty;
                SetIcon(button, IconUrl(def));
            }
        }
    }

    //强化成功: 刷新各格子的强化等级和战斗力
    public void Intensify()
    {
        foreach (AttributeButton button in EquipButtons)
        {
            InterItem it = GetItem(button.buttonPos);
            // A position with no item shows upgrade count 0.
            button.SetUpgradeCount(it != null ? it.mUpgradeCount : 0);
            button.SetInterItem(it);
        }
        loadData();
    }

    //图标下载完成
    public void Update_RoleIcon(string url)
    {
        foreach (AttributeButton button in EquipButtons)
        {
            InterItem it = GetItem(button.buttonPos);
            if (it == null)
            {
                continue;
            }
            lock (Global.mInterClient.mItemDesp2)
            {
                // Compares the url built from this item's definition, so only buttons whose icon
                // just finished are refreshed, possibly several at once.
                if (Global.mInterClient.mItemDesp2.ContainsKey(it.mTypeID) && IconUrl(Global.mInterClient.mItemDesp2[it.mTypeID]) == url)
                {
                    SetIcon(button, url);
                }
            }
        }
    }

    //格子点击: 显示物品提示, 带卸下按钮
    void Equip_Click(int Pos)
    {
        InterItem it = GetItem(Pos);
        if (it != null && _UIMsgReceive.itemTipPanel != null)
        {
            _UIMsgReceive.itemTipPanel.Init(it, it.mTypeID);
            // Remembered for Undress_Click, which the tip's "UndressButton" invokes on this
            // object.
            mTipPos = Pos;
            Dictionary<string, string> buttons = new Dictionary<string, string>();
            buttons.Add("UndressButton", "Undress_Click");
            _UIMsgReceive.itemTipPanel.InitButton(buttons, gameObject);
        }
    }

    //提示的卸下按钮: 装备放回背包 (服务器回应后 ChangeItem)
    void Undress_Click()
    {
        Global.mInterClient.UndressItem(mTipPos);
    }

    private string IconUrl(InterItemDef def)
    {
        return "data/i/" + ToolsID2String.tran(def.mIconID) + ImageFormat;
    }

    //有缓存就显示, 没有就等下载完成后的 Update_RoleIcon
    private void SetIcon(AttributeButton button, string url)
    {
        // LoadData returns null while the file is not available, and the button then stays
        // loading.
        byte[] data = Global.netload.LoadData(url, 770);
        if (data == null)
        {
            return;
        }
        Texture2D tex = Global.byte2texture(data);
        if (tex == null)
        {
            return;
        }
        // Without Item_Shader, only mainTexture is set and the material stays as it was.
        if (Item_Shader != null)
        {
            Material m = new Material(Item_Shader);
            m.mainTexture = tex;
            button.BuiTexture.material = m;
        }
        button.BuiTexture.mainTexture = tex;
        button.StartLoading = false;
    }

    private AttributeButton FindButton(int Pos)
    {
        foreach (AttributeButton button in EquipButtons)
        {
            // The first button with this position wins; unknown positions return null, and
            // ChangeItem then ignores them.
            if (button.buttonPos == Pos)
            {
                return button;
            }
        }
        return null;
    }

    private InterItem GetItem(int Pos)
    {
        if (Global.mInterClient == null || Global.mInterClient.mMainCharacter == null)
        {
            return null;
        }
        // Reads under the lock on mItems, as the other readers of this table do.
        lock (Global.mInterClient.mMainCharacter.mItems)
        {
            if (Global.mInterClient.mMainCharacter.mItems.ContainsKey(Pos))
            {
                return Global.mInterClient.mMainCharacter.mItems[Pos] as InterItem;
            }
        }
        return null;
    }

    /// <summary>
    /// Skips labels left unassigned in the inspector.
    /// </summary>
    private static void SetText(UILabel label, string text)
    {
        if (label != null)
        {
            label.text = text;
        }
    }
}
