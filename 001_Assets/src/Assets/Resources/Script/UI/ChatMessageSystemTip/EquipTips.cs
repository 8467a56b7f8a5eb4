/*
 * Fills the better-equipment tip from an InterItem, showing power gain, a quality-colored name and
 * an icon read through netload. Closing sends EQTIPS_OUT to uiToui with the gc_clean flag as
 * param.
 */
using UnityEngine;
using InterMsg;
/// <summary>
/// 说明：装备提示. 背包里来了更好的装备 (EQTIPS, 参数为该 InterItem) 时提示
/// </summary>
public class EquipTips : MonoBehaviour
{
	public Shader Item_Shader;
	public UILabel NAME;
	public UILabel ZHANDOULI;
	public UITexture ItemTex;

	/// <summary>
	/// 显示要提示的装备
	/// </summary>
	public void ShowEquipTips(object param)
	{
		InterItem it = param as InterItem;
		if (it == null)
		{
			return;
		}
		ZHANDOULI.text = "+" + EquipUtil.GetMaxPower(it);
		InterItemDef def = null;
		// mItemDesp2 is read under the same lock that ChongZhiLiBao uses.
		lock (Global.mInterClient.mItemDesp2)
		{
			Global.mInterClient.mItemDesp2.TryGetValue(it.mTypeID, out def);
		}
		// An uncached definition is requested, but the name stays empty until ShowEquipTips is
		// called again.
		if (def == null)
		{
			NAME.text = string.Empty;
			Global.mInterClient.GetItemDesp(it.mTypeID, string.Empty);
			return;
		}
		NAME.text = def.mName;
		NAME.color = EquipUtil.GetEffectLabelColor(def.mQuality);
		string url = "data/i/" + ToolsID2String.tran(def.mIconID) + ".png";
		byte[] data = Global.netload.LoadData(url, (int)Global.ELocalFileType.elft_ItemType);
		// When the icon file is not loaded yet, the previous texture stays.
		Texture2D tex = data != null ? Global.byte2texture(data) : null;
		if (tex != null)
		{
			Material mat = new Material(Item_Shader);
			mat.mainTexture = tex;
			ItemTex.material = mat;
		}
	}

	/// <summary>
	/// 关闭提示
	/// </summary>
	public void CloseShowEquipTips(bool gc_clean = true)
	{
		GarteRel.Msgparam msg = new GarteRel.Msgparam();
		msg.msgType = (int)UIMessage.EQTIPS_OUT;
		msg.param = gc_clean;
		Global.mUIReceive.SendMessage("uiToui", msg);
	}
}
