// Stand-in for NGUI's UIPanel, lets the project's code run here.
// Holds its depth, alpha, render queue and clipping values (nothing is drawn or clipped).
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	public enum RenderQueue { Automatic, StartAt }

	public int depth;
	public RenderQueue renderQueue = RenderQueue.Automatic;
	public int startingRenderQueue = 3000;
	public string sortingLayerName;
	public UIDrawCall.Clipping clipping = UIDrawCall.Clipping.None;
	public Vector4 baseClipRegion;	// centre x, y and size z, w
	public Vector2 clipOffset;		// how far the content was scrolled

	float mAlpha = 1f;

	public float alpha
	{
		get { return mAlpha; }
		set { mAlpha = Mathf.Clamp01(value); }
	}

	// the NGUI 2 name of the clip region
	public Vector4 clipRange
	{
		get { return baseClipRegion; }
		set { baseClipRegion = value; }
	}
}
