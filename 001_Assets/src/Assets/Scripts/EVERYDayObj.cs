/*
 * A clickable item cell. Setting Pos forwards the value to equipStar.Init. Update spins the
 * Loading indicator while ItemTex has no texture. It shows ItemEffect with the EffectColor sprite
 * while OpenEffect, the atlas and the colour are all set, and hides it otherwise. OnClick sends
 * Item_Click with this object to mTarget.
 */
using UnityEngine;
using System.Collections.Generic;

public class EVERYDayObj : MonoBehaviour
{
	private int _pos;
	public int Pos {
		set {
			_pos = value;
			SetTypeID (_pos);
		}
		get {
			return _pos;
		}
	}
	public EquipStar equipStar;
	public UITexture ItemTex;
	public GameObject IsVip;
	public GameObject ZheZhao;
	public GameObject Loading;
	public GameObject mTarget;
	public UISprite State;
	public UISprite ItemEffect;
	public UILabel Num;
	public UILabel Day;
	public int mEffectID = 0;
	public List<UISprite> mItemSprite = new List<UISprite> ();
	public bool StartLoading = false;
	public bool OpenEffect = false;
	private float LoadingTime = 0;
	public string EffectColor = string.Empty;
	private float mSpeed = 0.25f;			// 闪动间隔
	private float mItemEffectTime;
	private int typeID;
	public void SetTypeID (int typeID)
	{
		this.typeID = typeID;
		equipStar.Init(typeID);
	}
	void Awake(){
		// The spinner is armed from the first frame and runs until a texture arrives.
		StartLoading = true;
	}
	void Start ()
	{
		foreach(var mItem in mItemSprite)
		{
			if(mItem != null )
			{
				// Null entries are skipped; every other sprite is switched to the shared item
				// atlas.
				mItem.atlas = Global.ItemAtlas;
			}
		}
	}
	void Update ()
	{
		if (Loading != null) {
			if( !ItemTex.gameObject.activeSelf)
			{
				Loading.SetActive(false);
			}
		}
		if (Loading != null) {
			if( StartLoading && ItemTex.mainTexture == null)
			{
				// Dividing by timeScale keeps the spin rate independent of game speed. The 0.01 s
				// threshold lets it turn -8 degrees at most once per frame.
				LoadingTime += Time.deltaTime/Time.timeScale;
				if (LoadingTime >= 0.01f) {
					if( !Loading.activeSelf)
					{
						Loading.SetActive(true);
					}
					LoadingTime = 0f;
					Loading.transform.Rotate (new Vector3 (0f, 0f, -8f));
				}
			}else
			{
				if(Loading.activeSelf)
				{
					Loading.SetActive(false);
				}
			}
		}
		if(OpenEffect && ItemEffect != null && ItemEffect.atlas != null && EffectColor != string.Empty){
			if( !ItemEffect.gameObject.activeSelf)
			{
				ItemEffect.gameObject.SetActive(true);
			}
			mItemEffectTime+=Time.deltaTime/Time.timeScale;
			// The effect sprite is reapplied every mSpeed seconds (0.25).
			if(mItemEffectTime >= mSpeed){
				mItemEffectTime=0;
				ItemEffect.spriteName = EffectColor;
				if(ItemEffect.color.a < 98 || ItemEffect.color.a > 102){
					ItemEffect.color = Color.white;
				}
			}
		}
		
		// This is the exact opposite of the show condition, so the effect is hidden whenever any
		// requirement is missing.
		if(!OpenEffect || ItemEffect == null || ItemEffect.atlas == null || EffectColor == string.Empty)
		{
			if(ItemEffect!=null && ItemEffect.gameObject.activeSelf)
			{
				ItemEffect.gameObject.SetActive(false);
			}
		}
	}
	public void OnClick ()
	{
		mTarget.SendMessage("Item_Click",gameObject);
	}
}
