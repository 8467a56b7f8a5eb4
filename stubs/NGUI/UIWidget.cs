// Stand-in for NGUI's UIWidget, lets the project's code run here.
// A widget holds its colour, depth and size; nothing is drawn.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

	public int depth;
	public bool autoResizeBoxCollider;

	protected Color mColor = Color.white;
	protected Pivot mPivot = Pivot.Center;
	protected int mWidth = 100;
	protected int mHeight = 100;

	public Color color
	{
		get { return mColor; }
		set { mColor = value; }
	}

	public float alpha
	{
		get { return mColor.a; }
		set { mColor.a = value; }
	}

	public Pivot pivot
	{
		get { return mPivot; }
		set { mPivot = value; OnSizeChanged(); }
	}

	public int width
	{
		get { return mWidth; }
		set { mWidth = Mathf.Max(value, 2); OnSizeChanged(); }
	}

	public int height
	{
		get { return mHeight; }
		set { mHeight = Mathf.Max(value, 2); OnSizeChanged(); }
	}

	public Vector2 localSize { get { return new Vector2(width, height); } }

	public Vector2 pivotOffset { get { return PivotOffset(mPivot); } }

	// the pivot as fractions of the size: x 0 left .. 1 right, y 0 bottom .. 1 top
	internal static Vector2 PivotOffset(Pivot p)
	{
		float x = (p == Pivot.TopLeft || p == Pivot.Left || p == Pivot.BottomLeft) ? 0f
			: (p == Pivot.TopRight || p == Pivot.Right || p == Pivot.BottomRight) ? 1f : 0.5f;
		float y = (p == Pivot.TopLeft || p == Pivot.Top || p == Pivot.TopRight) ? 1f
			: (p == Pivot.BottomLeft || p == Pivot.Bottom || p == Pivot.BottomRight) ? 0f : 0.5f;
		return new Vector2(x, y);
	}

	protected void OnSizeChanged()
	{
		if (autoResizeBoxCollider) ResizeCollider();
	}

	// fits the object's BoxCollider to the widget's rectangle
	public void ResizeCollider()
	{
		BoxCollider box = gameObject.GetComponent<BoxCollider>();
		if (box == null) return;
		Vector2 po = PivotOffset(mPivot);
		box.center = new Vector3((0.5f - po.x) * width, (0.5f - po.y) * height, box.center.z);
		box.size = new Vector3(width, height, box.size.z);
	}

	// whole-pixel position; sized widgets also take their art's size
	public virtual void MakePixelPerfect()
	{
		Vector3 pos = transform.localPosition;
		transform.localPosition = new Vector3(Mathf.Round(pos.x), Mathf.Round(pos.y), pos.z);
	}
}
