/*
 * Builds a resizable frame from nine sprites once, in Start. The background gets width by height,
 * with its top-left corner at BgSprite's position. Corners go to its corners and edges to the side
 * midpoints, each stretched along its side. Scales are reset to one first, so sizes are in the
 * parent's local units.
 */
using UnityEngine;

public class PieceBG : MonoBehaviour {
	
	public int width;
	public int height;
	public UISprite BgSprite;
	public UISprite LSprite;
	public UISprite LDSprite;
	public UISprite LTSprite;
	public UISprite RSprite;
	public UISprite RDSprite;
	public UISprite RTSprite;
	public UISprite TSprite;
	public UISprite DSprite;
	// Use this for initialization
	void Start () {
		Transform PSprite = BgSprite.transform;
		BgSprite.transform.localScale= Vector3.one;
		LSprite.transform.localScale= Vector3.one;
		LDSprite.transform.localScale= Vector3.one;
		LTSprite.transform.localScale= Vector3.one;
		RSprite.transform.localScale= Vector3.one;
		RDSprite.transform.localScale= Vector3.one;
		RTSprite.transform.localScale= Vector3.one;
		TSprite.transform.localScale= Vector3.one;
		DSprite.transform.localScale= Vector3.one;
		
		// height/2 and width/2 are integer divisions; for width 300 and height 200, the left edge
		// lands at y-100 and the bottom edge at (x+150, y-200).
		LSprite.transform.localPosition = new Vector3 ((PSprite .localPosition .x ), PSprite .localPosition .y - height /2,0);
		LDSprite.transform.localPosition = new Vector3 ((PSprite .localPosition .x ), PSprite .localPosition .y - height ,0);
		LTSprite.transform.localPosition = new Vector3 ( (PSprite.localPosition.x), PSprite.localPosition.y,0);

		RSprite.transform.localPosition = new Vector3 ((PSprite .localPosition .x ) + width ,  PSprite .localPosition .y - height /2,1);
		RDSprite.transform.localPosition = new Vector3 ((PSprite .localPosition .x ) + width , PSprite.localPosition.y - height ,0);
		RTSprite.transform.localPosition = new Vector3 ((PSprite.localPosition.x) + width, PSprite.localPosition.y,0);
		
		TSprite.transform.localPosition = new Vector3 (( PSprite .localPosition .x) + width /2, PSprite.localPosition.y,0);
		DSprite.transform.localPosition = new Vector3 (( PSprite .localPosition .x ) + width /2, PSprite.localPosition.y - height ,0);
		
		BgSprite.width= width;
		BgSprite.height = height;
		
		// Edge pieces take width or height minus 50 along one side and 50 across, so both are
		// expected to be at least 50; 300 by 200 gives sides of 150 and top and bottom of 250.
		int a = height - 50;
		LSprite.width = a;
		RSprite.width = a;
		a = 50;
		LSprite.height = a;
		RSprite.height = a;
		a = width - 50;
		TSprite.width = a;
		DSprite.width = a;
		a = 50;
		TSprite.height = a;
		DSprite.height = a;
		
		RDSprite.MakePixelPerfect();
		LDSprite.MakePixelPerfect();
		RTSprite.MakePixelPerfect();
		LTSprite.MakePixelPerfect();
	}
}
