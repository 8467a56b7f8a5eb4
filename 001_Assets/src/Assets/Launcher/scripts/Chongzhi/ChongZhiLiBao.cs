using UnityEngine;
using System.Collections.Generic;
using InterMsg;

/// <summary>
/// 充值礼包面板 (首充, 超值豪礼, 特惠) 的共同部分.
/// 面板显示的奖励物品 (mItemIDs, 与 mItemTex 一一对应) 的图标在 Start 时载入, 网上取回后 (标记 IconTag) Update_Icon 补上
/// </summary>
public abstract class ChongZhiLiBao : MonoBehaviour
{
	protected abstract int IconTag { get; }	//图标载入的标记 (NetLoadData)

	public int mFromID = -1;			//从哪里打开 (关闭时据此返回)
	public Shader Item_Shader;
	public int[] mItemIDs = new int[0];	//奖励物品的类型ID
	public UITexture[] mItemTex;		//奖励物品图标

	private Dictionary<int, string> mIconUrls = new Dictionary<int, string>();	//格子 -> 图标地址
	private int mAskCount;

	void Start()
	{
		ShowItems();
	}

	//显示奖励物品; 没有物品说明的先向服务器要, 稍后再显示
	void ShowItems()
	{
		bool missing = false;
		for (int i = 0; i < mItemIDs.Length && i < mItemTex.Length; i++)
		{
			if (mIconUrls.ContainsKey(i))
			{
				continue;
			}
			InterItemDef def = null;
			lock (Global.mInterClient.mItemDesp2)
			{
				Global.mInterClient.mItemDesp2.TryGetValue(mItemIDs[i], out def);
			}
			if (def == null)
			{
				if (mAskCount == 0)
				{
					Global.mInterClient.GetItemDesp(mItemIDs[i], string.Empty);
				}
				missing = true;
				continue;
			}
			mIconUrls[i] = "data/i/" + ToolsID2String.tran(def.mIconID) + ".png";
			SetIcon(i);
		}
		if (missing && ++mAskCount < 10)
		{
			Invoke("ShowItems", 0.5f);
		}
	}

	/// <summary>
	/// 图标已从网上取回
	/// </summary>
	public void Update_Icon(string url)
	{
		foreach (KeyValuePair<int, string> kv in mIconUrls)
		{
			if (kv.Value == url)
			{
				SetIcon(kv.Key);
			}
		}
	}

	void SetIcon(int index)
	{
		byte[] data = Global.netload.LoadData(mIconUrls[index], IconTag);
		if (data == null)
		{
			return;
		}
		Texture2D tex = Global.byte2texture(data);
		if (tex != null)
		{
			Material mat = new Material(Item_Shader);
			mat.mainTexture = tex;
			mItemTex[index].material = mat;
		}
	}
}
