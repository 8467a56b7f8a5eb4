/*
 * Lays out and animates an item explanation tooltip made of up to three panels: a base e panel, an
 * m panel and a second m panel. Init copies the shared anchors and parent objects from
 * UIMsgReceive into each ExplanationBG. InitPos reads those values, sizes each panel from the
 * screen height between TopAnchor and DownAnchor, and places the m panels to the right of the e
 * panel. When both m panels are active they split that height. InitPos then resets every scroll
 * mask and starts a coroutine that makes all panels opaque. Update moves the icon backgrounds and
 * glow sprites onto the icons four times a second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class  EquipShowPanel: MonoBehaviour
{
	public UIMsgReceive _UiMsgReceive;
	public UILabel Label_name;
	public UILabel Label_Weight;
	public UILabel Label_Durable;
	public UILabel Label_Property;
	public UILabel Label_Binding;
	public UILabel Label_Explain;
	
	public UILabel mLabel_name;
	public ExplanationBG mPanelBG;
	public ExplanationBG ePanelBG;
	public GameObject mPanelObj;
	public GameObject ePanelObj;
	/// <summary>
	/// Taken from ePanelObj in Start, and faded in and out together with the six layer panels.
	/// </summary>
	private UIPanel eUIPanel;
	public UILabel mLabel_name2;
	public ExplanationBG mPanelBG2;
	public GameObject mPanelObj2;

	public int type = 0;
	public Transform DownAnchor;
	public Transform TopAnchor;
	public Transform RightAnchor;
	public GameObject DatePanel;
	public GameObject Panel;
	public GameObject littlePanel;

	//显示变量
	private float mSpeed = 0.25f; //fps
	//第一层的元件群
	public UIPanel EPanelBG;
	public UIPanel EPanelLabel;
	//第二层(进阶形态)的元件群
	public UIPanel MPanelBG;
	public UIPanel MPanelLabel;
	//第三层(进阶最高形态)的元件群
	public UIPanel MPanelBG2;
	public UIPanel MPanelLabel2;

	/// <summary>
	/// Each flag shows or hides the matching glow sprite on the next Update tick; the color strings
	/// are sprite names in the Res_ItemEffect atlas.
	/// </summary>
	public bool ePanelOpenEffect = false;
	public bool mPanel1OpenEffect = false;
	public bool mPanel2OpenEffect = false;

	public string ePanelEffectColor = string.Empty;
	public string mPanelEffectColor = string.Empty;
	public string mPanel2EffectColor = string.Empty;

	public UISprite ePanelItemEffect;
	public UISprite mPanel1ItemEffect;
	public UISprite mPanel2ItemEffect;

	public Transform ePanelItemBG;
	public Transform mPanel1ItemBG;
	public Transform mPanel2ItemBG;

	public int mEffectID = 0; //换图Number
	/// <summary>
	/// Collects real time; Update does its work whenever this reaches mSpeed, which is 0.25 s.
	/// </summary>
	private float mItemEffectTime;

	// Use this for initialization
	void  Start ()
	{
		// _UiMsgReceive must be set whenever any glow sprite is, because every glow sprite takes
		// its atlas from it.
		if (ePanelObj != null) {
			eUIPanel = ePanelObj.GetComponent <UIPanel>();
		}

		if (ePanelItemEffect != null) {
			ePanelItemEffect.atlas = _UiMsgReceive.Res_ItemEffect;
		}
		if (mPanel1ItemEffect != null) {
			mPanel1ItemEffect.atlas = _UiMsgReceive.Res_ItemEffect;
		}		
		if (mPanel2ItemEffect != null) {
			mPanel2ItemEffect.atlas = _UiMsgReceive.Res_ItemEffect;
		}
	}
	
	// Update is called once per frame
	void  Update ()
	{
		mItemEffectTime += Time.deltaTime / Time.timeScale;
		if (mItemEffectTime >= mSpeed) {
			mItemEffectTime = 0;
			
			// ePanelItemBG and ePanelBG are used without null checks. Backgrounds sit at z -3 and
			// glows at -4, which keeps their stacking order fixed.
			ePanelItemBG.localPosition = new Vector3(ePanelBG.ItemIcon.transform.localPosition.x,
		            ePanelBG.ItemIcon.transform.localPosition.y,
		            -3);
		
			// 進階的Icon顯示位子
			if (mPanel1ItemBG != null) 			
				mPanel1ItemBG.localPosition = new Vector3(mPanelBG.ItemIcon.transform.localPosition.x,
				                                          mPanelBG.ItemIcon.transform.localPosition.y,
				                                          -3);
			if (mPanel2ItemBG != null) 			
				mPanel2ItemBG.localPosition = new Vector3(mPanelBG2.ItemIcon.transform.localPosition.x,
				                                          mPanelBG2.ItemIcon.transform.localPosition.y,
				                                          -3);

			// A glow follows its icon only while its flag is set, and SetActive is called only
			// when the state actually changes.
			if (ePanelItemEffect != null) {
				if (ePanelOpenEffect) {
					ePanelItemEffect.transform.localPosition = new Vector3(ePanelBG.ItemIcon.transform.localPosition.x,
		            	ePanelBG.ItemIcon.transform.localPosition.y,
		            	-4);
					
					ePanelItemEffect.spriteName = ePanelEffectColor;
					if (!((ePanelItemEffect.color.a >= 98) && (ePanelItemEffect.color.a <= 102))) {
						ePanelItemEffect.color = Color.white;
					}

					if (!ePanelItemEffect.gameObject.activeSelf) {
						ePanelItemEffect.gameObject.SetActive(true);
					}
				}
				else {
					if (ePanelItemEffect.gameObject.activeSelf) {
						ePanelItemEffect.gameObject.SetActive(false);
					}
				}
			}

			if (mPanel1ItemEffect != null) {
				if (mPanel1OpenEffect) {
					mPanel1ItemEffect.transform.localPosition = new Vector3(mPanelBG.ItemIcon.transform.localPosition.x,
			            mPanelBG.ItemIcon.transform.localPosition.y,
			            -4);
					mPanel1ItemEffect.spriteName = mPanelEffectColor;

					if (!((mPanel1ItemEffect.color.a >= 98) && (mPanel1ItemEffect.color.a <= 102))) {
						mPanel1ItemEffect.color = Color.white;
					}

					if (!mPanel1ItemEffect.gameObject.activeSelf) {
						mPanel1ItemEffect.gameObject.SetActive(true);
					}
				}
				else {
					if (mPanel1ItemEffect.gameObject.activeSelf) {
						mPanel1ItemEffect.gameObject.SetActive(false);
					}
				}				
			}

			if (mPanel2ItemEffect != null) {
				if (mPanel2OpenEffect) {
					mPanel2ItemEffect.transform.localPosition = new Vector3(mPanelBG2.ItemIcon.transform.localPosition.x,
				             mPanelBG2.ItemIcon.transform.localPosition.y,
				             -4);
					mPanel2ItemEffect.spriteName = mPanel2EffectColor;

					if (!((mPanel2ItemEffect.color.a >= 98) && (mPanel2ItemEffect.color.a <= 102))) {
						mPanel2ItemEffect.color = Color.white;
					}

					if (!mPanel2ItemEffect.gameObject.activeSelf) {
						mPanel2ItemEffect.gameObject.SetActive(true);
					}
				}
				else {
					if (mPanel2ItemEffect.gameObject.activeSelf) {
						mPanel2ItemEffect.gameObject.SetActive(false);
					}
				}
			}

			mEffectID++;   //不管有沒有使用特效此值都必須運作
			if (mEffectID > 3) {
				mEffectID = 0;
			}						
		}
	}

	/// <summary>
	/// mPanelBG2 is set up only when mPanelBG exists. Each name label is scaled to 26 so its text
	/// shows at that size.
	/// </summary>
	public void Init()
	{
		if (_UiMsgReceive != null)
		{
			DownAnchor = _UiMsgReceive.DownAnchor.transform;
			TopAnchor = _UiMsgReceive.TopAnchor.transform;
			RightAnchor = _UiMsgReceive.rightAnchor.transform;
			DatePanel=gameObject;
			Panel=_UiMsgReceive.Windows_BG.gameObject;
		}
		if (mPanelBG != null)
		{
			mPanelBG.DownAnchor=DownAnchor;
			mPanelBG.RightAnchor=RightAnchor;
			mPanelBG.DatePanel=DatePanel;
			mPanelBG.Panel=Panel;
			mPanelBG.mPanelObj=mPanelObj;
			mLabel_name.transform.localScale=new Vector3(26.0f,26.0f,1);
			if (mPanelBG2 != null)
			{
				mPanelBG2.DownAnchor=DownAnchor;
				mPanelBG2.RightAnchor=RightAnchor;
				mPanelBG2.DatePanel=DatePanel;
				mPanelBG2.Panel=Panel;
				mPanelBG2.mPanelObj=mPanelObj2;
				mLabel_name2.transform.localScale=new Vector3(26.0f,26.0f,1);
			}

		}

		if (ePanelBG != null)
		{
			ePanelBG.DownAnchor=DownAnchor;
			ePanelBG.RightAnchor=RightAnchor;
			ePanelBG.DatePanel=DatePanel;
			ePanelBG.Panel=Panel;
			ePanelBG.mPanelObj=ePanelObj;
			Label_name.transform.localScale=new Vector3(26.0f,26.0f,1);
		}	
	}
	
	/// <summary>
	/// A null icon clears the matching panel's icon material before that panel is scaled.
	/// </summary>
	public void InitPos(int linCon,
	    Texture2D ePanelIcon,
		Texture2D mPanelIcon,
		Texture2D mPanelIcon2) {

		if (mPanelBG != null && mPanelIcon == null) {
			mPanelBG.ItemIcon.material = null;
		}
		
		if (ePanelBG != null && ePanelIcon == null) {
			ePanelBG.ItemIcon.material = null;
		}
		
		if (mPanelBG2 != null && mPanelIcon2 == null) {
			mPanelBG2.ItemIcon.material = null;
		}
		
		// The distance between the anchors sets the height: Top y 360 and Down y -360 give 720.
		int height=(int)Mathf.Abs(TopAnchor.localPosition.y - DownAnchor.localPosition.y);
		if (littlePanel != null)
			littlePanel.transform.localPosition= Vector3.zero;
		
		ePanelBG.height=height;
		// The width is fixed at 500, and the m panels sit at the e panel's x plus that width.
		ePanelBG.width=500;
		
		// Subtracting the parents' y offsets converts to local space: with a height of 720 and
		// zero offsets, y = 360 - 190 = 170.
		ePanelObj.transform.localPosition = new Vector3(ePanelObj.transform.localPosition.x,
		                                                height / 2 - 190 - Panel.transform.localPosition.y - DatePanel.transform.localPosition.y,
		                                                ePanelObj.transform.localPosition.z);
		
		ePanelBG.ScaleHander(ePanelIcon);
		// The clip y follows the camera's orthographic size: size 1 gives -252, and size 1.2 gives
		// -252 - 74 = -326.
		ePanelBG.MaskPanel.clipRange = new
		    Vector4(ePanelBG.MaskPanel.clipRange.x, -252f - (UICamera.mainCamera.orthographicSize - 1f) * 370f,
		            ePanelBG.MaskPanel.clipRange.z, ePanelBG.MaskPanel.clipRange.w);
		// Moving the mask back to the origin and pointing the SpringPanel at zero removes any
		// scroll left over from the previous item.
		ePanelBG.MaskPanel.transform.localPosition = Vector3.zero;
		
		SpringPanel sp = ePanelBG.MaskPanel.GetComponent <SpringPanel>();
		if (sp != null)
		{
			sp.target = Vector3.zero;
			sp.enabled = true;
		}
		
		if (mPanelObj != null)
		if (mPanelObj.activeSelf)
		{
			// With both m panels active and a height of 720, the first m panel gets y 150 and
			// height 360, and the second gets y -210.
			if (mPanelObj2 != null && mPanelObj2.activeSelf)
			{
				mPanelObj.transform.localPosition = new Vector3(ePanelObj.transform.localPosition.x
					+ ePanelBG.width,
				                                                height / 4 - 30 - DatePanel.transform.localPosition.y 
					- Panel.transform.localPosition.y,
				                                                ePanelObj.transform.localPosition.z);

				mPanelBG.height=height / 2;
			}

			else{
				// With a single m panel, it lines up with the e panel and takes the full height.
				mPanelObj.transform.localPosition = new Vector3(ePanelObj.transform.localPosition.x
					+ ePanelBG.width,
				                                                ePanelObj.transform.localPosition.y,
				                                                ePanelObj.transform.localPosition.z);

				mPanelBG.height=height;
			}
			
			mPanelBG.ScaleHander(mPanelIcon);
			mPanelBG.gameObject.SetActive(true);
			
			mPanelBG.MaskPanel.clipRange = new 
			    Vector4(mPanelBG.MaskPanel.clipRange.x, -252f - (UICamera.mainCamera.orthographicSize - 1f) * 370f,
			            mPanelBG.MaskPanel.clipRange.z, mPanelBG.MaskPanel.clipRange.w);
			mPanelBG.MaskPanel.transform.localPosition = Vector3.zero;
			
			SpringPanel sp1 = mPanelBG.MaskPanel.GetComponent <SpringPanel>();
			if (sp1 != null)
			{
				sp1.target = Vector3.zero;
				sp1.enabled = true;
			}
			
			if (mPanelObj2 != null)
			if (mPanelObj2.activeSelf)
			{
				mPanelObj2.transform.localPosition = new Vector3(mPanelObj.transform.localPosition.x,
				                                                 -(height / 4) - 30 - DatePanel.transform.localPosition.y 
					- Panel.transform.localPosition.y,
				                                                 mPanelObj.transform.localPosition.z);
				
				mPanelBG2.height=height / 2;
				mPanelBG2.gameObject.SetActive(true);
				mPanelBG2.littlePanel = littlePanel;
				mPanelBG2.ScaleHander(mPanelIcon2);
				
				// With two m panels, this clip formula replaces the one set above: size 1 gives
				// -63.2, and size 1.2 gives -98.2.
				mPanelBG.MaskPanel.clipRange = new Vector4(mPanelBG.MaskPanel.clipRange.x,
				                                           -63.2f + (1f - UICamera.mainCamera.orthographicSize) * 175f,
				                                           mPanelBG.MaskPanel.clipRange.z, mPanelBG.MaskPanel.clipRange.w);
				mPanelBG.MaskPanel.transform.localPosition = Vector3.zero;
				
				SpringPanel sp2 = mPanelBG.MaskPanel.GetComponent <SpringPanel>();
				if (sp2 != null)
				{
					sp2.target = Vector3.zero;
					sp2.enabled = true;
				}
				
				mPanelBG2.MaskPanel.clipRange = new Vector4(mPanelBG2.MaskPanel.clipRange.x,
				                                            -63.2f + (1f - UICamera.mainCamera.orthographicSize) * 175f,
				                                            mPanelBG2.MaskPanel.clipRange.z, mPanelBG2.MaskPanel.clipRange.w);
				mPanelBG2.MaskPanel.transform.localPosition = Vector3.zero;
				
				SpringPanel sp3 = mPanelBG2.MaskPanel.GetComponent <SpringPanel>();
				if (sp3 != null)
				{
					sp3.target = Vector3.zero;
					sp3.enabled = true;
				}
			}			
		}

		// StartCoroutine fails on an inactive GameObject, so the fade-in only starts while this
		// object is active.
		if (gameObject.activeSelf)
		{
			ePanelBG.gameObject.SetActive(true);
			StartCoroutine(WaitSetPanelAlpha());
		}
	}
	
	/// <summary>
	/// WaitForSeconds waits in scaled game time, unlike the timers in Update.
	/// </summary>
	IEnumerator WaitSetPanelAlpha()
	{
		//設定下一次呼叫和這次的時間差
		yield return new WaitForSeconds(0.20f);
		
		SetPanelAlpha(true);
	}

	
	/// <summary>
	/// True sets all seven panels to alpha 1 and false sets them to 0; any panel left null is
	/// skipped.
	/// </summary>
	public void SetPanelAlpha(bool FullAlpha) {
		if (FullAlpha) {
			if (EPanelBG != null)
				EPanelBG.alpha = 1f;
			if (EPanelLabel != null)
				EPanelLabel.alpha = 1f;
			
			if (MPanelBG != null)
				MPanelBG.alpha = 1f;
			if (MPanelLabel != null)
				MPanelLabel.alpha = 1f;
			
			if (MPanelBG2 != null)
				MPanelBG2.alpha = 1f;
			if (MPanelLabel2 != null)
				MPanelLabel2.alpha = 1f;
			
			if (eUIPanel != null) {
				eUIPanel.alpha = 1;
			}
		}
		else {
			if (eUIPanel != null) {
				eUIPanel.alpha = 0;
			}
			
			if (EPanelBG != null)
				EPanelBG.alpha = 0;
			if (EPanelLabel != null)
				EPanelLabel.alpha = 0;
			
			if (MPanelBG != null)
				MPanelBG.alpha = 0;
			if (MPanelLabel != null)
				MPanelLabel.alpha = 0;
			
			if (MPanelBG2 != null)
				MPanelBG2.alpha = 0;
			if (MPanelLabel2 != null)
				MPanelLabel2.alpha = 0;
		}
	}
}
