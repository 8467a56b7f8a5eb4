// Stand-in for NGUI's UILabel, lets the project's code run here.
// Holds its text and style; with ResizeFreely its size follows the text (NGUIText's plain model),
// and GetUrlAtPosition finds the [url=...] link under a point.
using UnityEngine;

public class UILabel : UIWidget
{
	public enum Effect { None, Shadow, Outline }
	public enum Overflow { ShrinkContent, ResizeFreely }
	public enum Crispness { Never, OnDesktop }

	public UIFont bitmapFont;
	public NGUIText.Alignment alignment = NGUIText.Alignment.Automatic;
	public Effect effectStyle = Effect.None;
	public Color effectColor = Color.black;
	public Vector2 effectDistance = Vector2.one;
	public Crispness keepCrispWhenShrunk = Crispness.OnDesktop;
	public bool applyGradient;
	public bool useFloatSpacing;

	string mText = "";
	int mFontSize = 16;
	int mSpacingX;
	int mSpacingY;
	int mMaxLineCount;
	Overflow mOverflow = Overflow.ShrinkContent;

	public string text
	{
		get { return mText; }
		set { mText = value ?? ""; UpdateNGUIText(); }
	}

	public UIFont font
	{
		get { return bitmapFont; }
		set { bitmapFont = value; }
	}

	public int fontSize
	{
		get { return mFontSize; }
		set { mFontSize = value; UpdateNGUIText(); }
	}

	public int spacingX
	{
		get { return mSpacingX; }
		set { mSpacingX = value; UpdateNGUIText(); }
	}

	public int spacingY
	{
		get { return mSpacingY; }
		set { mSpacingY = value; UpdateNGUIText(); }
	}

	public int maxLineCount
	{
		get { return mMaxLineCount; }
		set { mMaxLineCount = value; UpdateNGUIText(); }
	}

	public Overflow overflowMethod
	{
		get { return mOverflow; }
		set { mOverflow = value; UpdateNGUIText(); }
	}

	NGUIText.Layout Print()
	{
		float maxWidth = mOverflow == Overflow.ResizeFreely ? 0f : mWidth;
		return NGUIText.Print(mText, mFontSize, mSpacingX, mSpacingY, maxWidth, mMaxLineCount);
	}

	// lays the text out again; a freely resizing label takes the text's size
	public void UpdateNGUIText()
	{
		if (mOverflow != Overflow.ResizeFreely) return;
		NGUIText.Layout lay = Print();
		mWidth = Mathf.Max(Mathf.CeilToInt(lay.width), 2);
		mHeight = Mathf.Max(Mathf.CeilToInt(lay.height), 2);
		OnSizeChanged();
	}

	// the link ([url=...]) printed at that world position, or null
	public string GetUrlAtPosition(Vector3 worldPos)
	{
		NGUIText.Layout lay = Print();
		Vector3 local = transform.InverseTransformPoint(worldPos);
		Vector2 po = PivotOffset(mPivot);
		float tx = local.x + po.x * mWidth;
		float ty = (1f - po.y) * mHeight - local.y;
		if (ty < 0f || lay.lineHeight <= 0f) return null;
		int line = (int)(ty / lay.lineHeight);
		if (line >= lay.lineWidths.Count) return null;

		// where the line starts: by alignment, Automatic follows the pivot
		float align = alignment == NGUIText.Alignment.Left ? 0f
			: alignment == NGUIText.Alignment.Center ? 0.5f
			: alignment == NGUIText.Alignment.Right ? 1f : po.x;
		float box = mOverflow == Overflow.ResizeFreely ? lay.width : mWidth;
		tx -= (box - lay.lineWidths[line]) * align;

		foreach (NGUIText.Glyph g in lay.glyphs)
			if (g.line == line && tx >= g.x && tx < g.x + g.advance)
				return g.url;
		return null;
	}
}
