/*
 * One cell in the gem-picking popup shows a gem's icon, name, quality glow and count, and passes
 * clicks back to its GemsPopup. GemsPopup clones a template cell and calls Init. Setting GemTypeID
 * inside Init looks up the item definition, colors the name by quality and loads the icon. An icon
 * that isn't ready yet is queued with the inlay panel. A spinner shows until Update finds a
 * material on the texture.
 */
using UnityEngine;

public class GemToBeSeclect : MonoBehaviour
{
	/// <summary>
	/// Every cell shares this field. The first Start to run fills it from Global.mUIReceive, and
	/// later cells reuse it.
	/// </summary>
	public static UIMsgReceive _UIreceiver;
	public GemsPopup GemsPanel;
	
	private int gemTypeID;
	public int GemTypeID {
		get { return gemTypeID; }
		set {
			// The body runs only when the ID changes, so assigning the same ID again skips the
			// lookup and the reload. The field starts at 0, so an initial ID of 0 also skips it.
			if (gemTypeID != value) {
				gemTypeID = value;
				InterMsg.InterItemDef gemDef = Global.mInterClient.mItemDesp2 [value];
				Effect.gameObject.SetActive (true);
				// Qualities 1 to 5 set the label color and pick a glow sprite only when that
				// tier's DisplayMap flag is on; otherwise the sprite name is empty. Any other
				// quality hides the glow and uses a white label.
				switch (gemDef.mQuality) {
				case 1://蓝色
					if (DisplayMap.mBlueEffectFlag) {
						Effect.spriteName = "Blue";
					} else {
						Effect.spriteName = string.Empty;
					}
					name.color = new Color (0, 177.0f / 255.0f, 1);
					break;
				case 2://紫
					if (DisplayMap.mPurpleEffectFlag) {
						Effect.spriteName = "Purple";
					} else {
						Effect.spriteName = string.Empty;
					}
					name.color = new Color (241.0f / 255.0f, 0, 1);
					break;
				case 3://黄
					if (DisplayMap.mGoldenEffectFlag) {
						Effect.spriteName = "Yellow";
					} else {
						Effect.spriteName = string.Empty;
					}
					name.color = new Color (1, 250.0f / 255.0f, 0);
					break;
				case 4://橙
					if (DisplayMap.mOrangeEffectFlag) {
						Effect.spriteName = "Orange";
					} else {
						Effect.spriteName = string.Empty;
					}
					name.color = new Color (1, 132.0f / 255.0f, 0);
					break;
				case 5://红
					if (DisplayMap.mRedEffectFlag) {
						Effect.spriteName = "Red";
					} else {
						Effect.spriteName = string.Empty;
					}
					name.color = new Color (1, 0, 0);
					break;
				default:
					//绿 or 白
					Effect.gameObject.SetActive (false);
					name.color = Color.white;
					break;
				}
				// The shown name is the definition's name with that word removed.
				name.text = gemDef.mName.Replace ("宝石", "");
				string iconName = ToolsID2String.tran (Global.mInterClient.mItemDesp2 [value].mIconID);
				string Resdemo = "data/i/" + iconName + ".png";
				// If the icon bytes are already available, the material is built here. A null
				// result clears the material and hands the texture to the inlay panel's loading
				// queue instead.
				byte[] textureData = Global.netload.LoadData (Resdemo, 288);
				if (textureData != null) {
					Texture2D texture2d = new Texture2D (4, 4, Global.TextureFormatMode, false);
					texture2d = Global.byte2texture (textureData);
					if (texture2d != null) {
						Material mat = new Material (shader);
						mat.mainTexture = texture2d;
						this.texture.material = mat;
						texture2d = null;
						mat = null;
					}
					textureData = null;
				} else {
					this.texture.material = null;
					GemsPanel.XiangQianPanel.AddTextureTask (this.texture, Resdemo);
				}
			}
			// This check runs on every assignment, changed or not. Tweening to 100000 * 800
			// degrees over 100000 seconds spins the spinner at 800 degrees per second.
			if (this.texture.material == null) {
				Loading.gameObject.SetActive (true);
				
				float speed = 800.0f;
				TweenRotation tweenRotation = UITweener.Begin<TweenRotation> (Loading.gameObject, 100000);
				tweenRotation.from = new Vector3 (0, 0, 0);
				tweenRotation.to = new Vector3 (0, 0, 100000 * speed);
			} else {
				Loading.gameObject.SetActive (false);
			}
		}
	}
	
	//for the NGUI to modify
	public UITexture texture;
	public UISprite Loading;
	public UISprite Effect;
	public UILabel name;
	
	private int num;
	
	public int Num {
		get { return num; }
		set { num = value;
			NumLabel.text = System.Convert.ToString (num);
		}
	}
	public Shader shader;
	public UILabel NumLabel;
	
	void Start ()
	{
		if (_UIreceiver == null) {
			_UIreceiver = Global.mUIReceive.GetComponent<UIMsgReceive> ();
		}
		this.Effect.atlas = _UIreceiver.Res_ItemEffect;
	}
	
	private int HoleIndex;
	
	/// <summary>
	/// GemsPopup calls this on each newly cloned cell. The GemTypeID setter does the visual setup,
	/// and the Num setter refreshes the count label.
	/// </summary>
	public void Init (int HoleIndex, int GemTypeID, int num)
	{
		this.HoleIndex = HoleIndex;
		this.GemTypeID = GemTypeID;
		this.Num = num;  
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Hides the spinner once a queued texture load has assigned a material.
		if (this.texture.material != null) {
			Loading.gameObject.SetActive (false);
		}
	}
	
	/// <summary>
	/// Passes the chosen type to the popup, which decides whether to inlay it and then closes.
	/// </summary>
	public void BeClick ()
	{ 
		GemsPanel.SelectGem (GemTypeID);
	}
}
