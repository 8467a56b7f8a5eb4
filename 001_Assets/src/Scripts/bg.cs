/*
 * Builds a window frame from separate sprites: a background of width by height, a corner sprite at
 * each of its corners, and edge strips stretched between the corners so that each overlaps them by
 * a fixed 10 or 15. localScale serves as the pixel size, and y grows downward from a top-left
 * origin at 0. Start lays out the frame only when isLarge is set, keeping the pivots and edge
 * thickness the sprites already have. It then places the optional close button and title and trims
 * 10 off the top of the background. Init sets every pivot first and fixes the edge thickness at 5.
 */
using UnityEngine;

public class bg : MonoBehaviour {
    public float width;
    public float height;
    public UISprite bgSprite;
    public UISprite BSprite;
    public UISprite LBSprite;
    public UISprite LSprite;
    public UISprite LTSprite;
    public UISprite RBSprite;
    public UISprite RSprite;
    public UISprite RTSprite;
    public UISprite TSprite;
    public UISprite title;
    public UISprite Close;
    public bool isLarge = true;
    // Use this for initialization
    void Start()
    {
        if (isLarge)
        {
            bgSprite.transform.localScale = new Vector3(width, height, 1);
            bgSprite.transform.localPosition = Vector3.zero;
            LTSprite.transform.localPosition = Vector3.zero;
            // The left edge starts 10 above the bottom of the top-left corner so the two overlap:
            // a corner 30 tall puts it at y -20.
            LSprite.transform.localPosition = new Vector3(0, -(LTSprite.transform.localScale.y - 10), 0);
            // The height minus both corner heights, plus 20 for the two overlaps: height 200 with
            // corners 30 tall gives 160.
            LSprite.transform.localScale = new Vector3(LSprite.transform.localScale.x, bgSprite.transform.localScale.y - LTSprite.transform.localScale.y - LBSprite.transform.localScale.y + 20);
            LBSprite.transform.localPosition = new Vector3(0, -bgSprite.transform.localScale.y, 1);
            // The bottom edge starts 10 inside the right side of the bottom-left corner.
            BSprite.transform.localPosition = new Vector3(LBSprite.transform.localScale.x - 10, -bgSprite.transform.localScale.y, 0);
            // The width minus both bottom corner widths, plus 20 for the two overlaps.
            BSprite.transform.localScale = new Vector3(bgSprite.transform.localScale.x - LBSprite.transform.localScale.x - RBSprite.transform.localScale.x + 20, BSprite.transform.localScale.y, 1);
            RBSprite.transform.localPosition = new Vector3(bgSprite.transform.localScale.x, -bgSprite.transform.localScale.y, 0);
            // Placed 10 below the top of the bottom-right corner; from there the right edge spans
            // the same length as the left one.
            RSprite.transform.localPosition = new Vector3(bgSprite.transform.localScale.x, -bgSprite.transform.localScale.y + RBSprite.transform.localScale.y - 10, 0);
            RSprite.transform.localScale = new Vector3(RSprite.transform.localScale.x, LSprite.transform.localScale.y, LSprite.transform.localScale.z);
            RTSprite.transform.localPosition = new Vector3(bgSprite.transform.localScale.x, 0, 0);
            // The top edge ends 15 inside the top-right corner; the +30 below covers the two 15
            // overlaps.
            TSprite.transform.localPosition = new Vector3(RTSprite.transform.localPosition.x - RTSprite.transform.localScale.x + 15, 0, 0);
            TSprite.transform.localScale = new Vector3(bgSprite.transform.localScale.x - RTSprite.transform.localScale.x - LTSprite.transform.localScale.x + 30, TSprite.transform.localScale.y, 1);
            // Close and title are optional and skipped when unset.
            if (Close != null)
            {
                Close.transform.localPosition = new Vector3(bgSprite.transform.localScale.x - 4, -6, 0);
            }
            if (title != null)
            {
                // Centres the title across the width.
                title.transform.localPosition = new Vector3(bgSprite.transform.localScale.x / 2, -10, 0);
            }
            // Must stay last, because every line above reads the untrimmed size. A background 200
            // tall becomes 190 at y -10, so its bottom stays at -200 and only the top 10 is moved
            // under the top strip.
            bgSprite.transform.localScale = new Vector3(bgSprite.transform.localScale.x, bgSprite.transform.localScale.y - 10, 1);
            bgSprite.transform.localPosition = new Vector3(0, -10, 0);
        }
    }

    /// <summary>
    /// Same layout as Start, but it ignores isLarge, sets the pivots first, forces every edge to a
    /// thickness of 5, leaves the background untrimmed and does not move the close button or the
    /// title.
    /// </summary>
    public void Init()
    {
        //pivot
        bgSprite.pivot = UIWidget.Pivot.TopLeft;
        BSprite.pivot = UIWidget.Pivot.BottomLeft;
        LBSprite.pivot = UIWidget.Pivot.BottomLeft;
        LSprite.pivot = UIWidget.Pivot.TopRight;
        LTSprite.pivot = UIWidget.Pivot.TopLeft;
        RBSprite.pivot = UIWidget.Pivot.BottomRight;
        RSprite.pivot = UIWidget.Pivot.BottomLeft;
        RTSprite.pivot = UIWidget.Pivot.TopRight;
        TSprite.pivot = UIWidget.Pivot.TopRight;
        //////////////w==width///h==height
        bgSprite.transform.localScale = new Vector3(width, height, 1);
        bgSprite.transform.localPosition = Vector3.zero;
        LTSprite.transform.localPosition = Vector3.zero;
        LSprite.transform.localPosition = new Vector3(0, -(LTSprite.transform.localScale.y - 10), 0);
        // The left edge is 5 wide; its length uses the same formula as in Start.
        LSprite.transform.localScale = new Vector3(5, bgSprite.transform.localScale.y - LTSprite.transform.localScale.y - LBSprite.transform.localScale.y + 20, 1);
        LBSprite.transform.localPosition = new Vector3(0, -bgSprite.transform.localScale.y, 1);
        BSprite.transform.localPosition = new Vector3(LBSprite.transform.localScale.x - 10, -bgSprite.transform.localScale.y, 0);
        BSprite.transform.localScale = new Vector3(bgSprite.transform.localScale.x - LBSprite.transform.localScale.x - RBSprite.transform.localScale.x + 20, 5, 1);
        RBSprite.transform.localPosition = new Vector3(bgSprite.transform.localScale.x, -bgSprite.transform.localScale.y, 0);
        RSprite.transform.localPosition = new Vector3(bgSprite.transform.localScale.x, -bgSprite.transform.localScale.y + RBSprite.transform.localScale.y - 10, 0);
        // Copies the whole scale, so the right edge matches the left edge in both width and
        // length.
        RSprite.transform.localScale = LSprite.transform.localScale;
        RTSprite.transform.localPosition = new Vector3(bgSprite.transform.localScale.x, 0, 0);
        TSprite.transform.localPosition = new Vector3(RTSprite.transform.localPosition.x - RTSprite.transform.localScale.x + 15, 0, 0);
        TSprite.transform.localScale = new Vector3(bgSprite.transform.localScale.x - RTSprite.transform.localScale.x - LTSprite.transform.localScale.x + 30, 5, 1);
    }

    // Update is called once per frame
    void Update()
    {

    }
}
