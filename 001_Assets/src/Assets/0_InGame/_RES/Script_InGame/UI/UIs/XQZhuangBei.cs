/*
 * One row of the equipment list. BoLi fills the fields and sets StartLoading; Update then moves
 * the Loading bar from x -20 to 260 over 36 seconds and afterwards tries once to read the icon
 * from local data, hiding the bar on success. A click goes to the target's Equip_Click when Pos is
 * real and to EquipLogoClick for blank rows.
 */
using UnityEngine;
using Engine;
using InterMsg;
using Engine.Utility;

public class XQZhuangBei : MonoBehaviour
{
	public UITexture EquipTex;
	public UITexture ItemTex;
	public UILabel mName;
	public GameObject mTarget;
	public UISprite mState;
	public UILabel UpgradeCount;
	public UISprite ItemEffect;
	/// <summary>
	/// int.MaxValue marks a blank row.
	/// </summary>
	public int Pos = int.MaxValue;
	public InterMsg.InterItem Item;
	public GameObject Loading;
	public Material mat;
	public Shader ItemShader;
	public bool OpenEffect = false;
	public bool StartLoading = false;
	public string EffectColor = "";
	
	
	private float WaitTime = 0;
	private float LoadingInterval = 36f;
	
	
	void Update()
	{
		if (StartLoading)
		{
			WaitTime += Time.deltaTime;
			// E.g. at 18 seconds the bar sits at x 120.
			Loading.transform.localPosition = new Vector3(-20 + 280 * (WaitTime / LoadingInterval), -1, 0);
			if (WaitTime >= LoadingInterval)
			{
				WaitTime = 0;
				StartLoading = false;
				
				{
					string RequestUrl = "data/i/";
					lock( Global.mInterClient.mItemDesp2 ) {
						string szl_url = ToolsID2String.tran(Global.mInterClient.mItemDesp2[Item.mTypeID].mIconID);
						
						RequestUrl += szl_url;
						RequestUrl += ".png";
						StartLoading = false;
						
						byte[] trans_byte = Global.netload.LoadData(RequestUrl, NetFileName.ITEMICON_BOLI_HASH_CODE);
						//读取硬盘数据
						if (trans_byte != null && trans_byte.Length > 0)
						{
							Texture2D Item_Tex = new Texture2D(4, 4, Global.TextureFormatMode, false);
							Item_Tex = Global.byte2texture(trans_byte);
							if (Item_Tex != null)
							{
								Material Item_Material = new Material(ItemShader);
								Item_Material.mainTexture = Item_Tex;
								EquipTex.mainTexture = Item_Material.mainTexture;
								EquipTex.mainTexture = Item_Tex;
								Item_Tex = null;
								Item_Material = null;
								Loading.SetActive(false);
								// Loading was just hidden, so this does not restart the bar.
								Update_EquipIcon();
							}
							trans_byte = null;
						}
					}
				}
			}
		}
	}
	
	public void Update_EquipIcon()
	{
		if ((Loading != null) && Loading.activeSelf)
			StartLoading = true;
	}
	
	private void OnClick()
	{
		if (mTarget != null)
		{
			if (Pos != int.MaxValue)
				mTarget.SendMessage("Equip_Click", this, SendMessageOptions.DontRequireReceiver);
			else
				mTarget.SendMessage("EquipLogoClick", null, SendMessageOptions.DontRequireReceiver);
		}
	}
}
