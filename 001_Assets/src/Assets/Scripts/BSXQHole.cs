/*
 * Shows one gem socket of the equipment chosen in the inlay panel. Init decodes from the item
 * definition whether this socket exists and which gem type it takes, and reads the inlaid gem from
 * the item's stone fields. SelectGem shows a picked gem with the new mark, and a click opens the
 * panel's GemsPopup beside the socket. Icons load through Global.netload, and the panel's texture
 * task is the fallback when they aren't loaded yet.
 */
using UnityEngine;
using InterMsg;

// 宝石镶嵌面板的一个宝石孔: 显示已镶嵌或刚选的宝石, 点击弹出可镶嵌的宝石
public class BSXQHole : MonoBehaviour {

	public XiangQian XiangQianPanel;
	public UITexture GemTex;			//宝石图标
	public UILabel GemName;
	public GameObject NoHole;			//装备没有这个孔
	public GameObject NewGemMark;		//刚选的宝石 (还没镶嵌)
	public Shader Item_Shader;

	public int type = -1;				//孔能放的宝石类型 (宝石 mSubType % 10; 100 为与装备属性相符的; -1 没有孔)
	public int gemID;					//已镶嵌的宝石类型id, 0 为空
	public int HoleIndex;

	/// <summary>
	/// 按装备刷新第 index 个孔
	/// </summary>
	public void Init(XQZhuangBei zb, int index)
	{
		HoleIndex = index;
		type = -1;
		gemID = 0;
		if (zb != null && zb.Item != null && zb.ItemDef != null)
		{
			//每 8 位一个孔, 值减 1 为宝石类型
			type = ((zb.ItemDef.mHoldType >> (index * 8)) & 255) - 1;
			int[] stones = { zb.Item.mStone1, zb.Item.mStone2, zb.Item.mStone3, zb.Item.mStone4 };
			// Only the first four sockets have stone fields, and a stone is shown only where the
			// socket exists.
			if (type >= 0 && index < stones.Length && stones[index] > 0)
				gemID = stones[index];
		}
		NoHole.SetActive(type < 0);
		ShowGem(gemID, false);
	}

	/// <summary>
	/// 选了要镶嵌的宝石
	/// </summary>
	public void SelectGem(int GemTypeID)
	{
		// Picking 0 or the gem already inlaid shows no new mark.
		ShowGem(GemTypeID, GemTypeID != 0 && GemTypeID != gemID);
	}

	private void ShowGem(int typeID, bool isNew)
	{
		NewGemMark.SetActive(isNew);
		InterItemDef def;
		if (typeID == 0 || !Global.mInterClient.mItemDesp2.TryGetValue(typeID, out def))
		{
			GemTex.gameObject.SetActive(false);
			GemName.text = type < 0 ? string.Empty : "未镶嵌宝石";
			return;
		}
		GemName.text = def.mName;
		GemTex.gameObject.SetActive(true);
		string url = "data/i/" + ToolsID2String.tran(def.mIconID) + ".png";
		byte[] b = Global.netload.LoadData(url, 288);
		Texture2D tex = b != null ? Global.byte2texture(b) : null;
		if (tex != null)
		{
			Material mat = new Material(Item_Shader);
			mat.mainTexture = tex;
			GemTex.material = mat;
		}
		else
		{
			GemTex.material = null;
			XiangQianPanel.AddTextureTask(GemTex, url);
		}
	}

	void OnClick()
	{
		XiangQianPanel.PlaySound();
		if (type < 0)
		{
			Global.Alert("该装备没有这个宝石孔！");
			return;
		}
		//在孔旁弹出宝石选择框, 靠右或靠下时往反方向弹
		GemsPopup popup = XiangQianPanel.gemsPopup;
		Vector3 pos = popup.transform.parent.InverseTransformPoint(transform.position);
		popup.Init(this, pos.x, pos.y, pos.x > 0, pos.y < 0);
	}
}
