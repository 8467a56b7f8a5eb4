// Stand-in for NGUI's UISprite, lets the project's code run here.
// Holds which sprite of which atlas it shows, and how much of it (fillAmount).
using UnityEngine;

public class UISprite : UIWidget
{
	public UIAtlas atlas;
	public string spriteName;

	float mFillAmount = 1f;

	public float fillAmount
	{
		get { return mFillAmount; }
		set { mFillAmount = Mathf.Clamp01(value); }
	}
}
