// Stand-in for NGUI's UIDragObject, lets the project's code run here.
// While pressed, drags move the target. Karl_iSDiy and mTouchID are the project's own members
// (its NGUI was modified): with Karl_iSDiy set the object is not dragged.
using UnityEngine;

public class UIDragObject : MonoBehaviour
{
	public Transform target;
	public bool Karl_iSDiy;
	public int mTouchID = -1;

	bool mPressed;

	public void OnPress(bool pressed)
	{
		if (!enabled) return;
		mPressed = pressed;
	}

	void OnDrag(Vector2 delta)
	{
		if (!enabled || !mPressed || Karl_iSDiy || target == null) return;
		target.localPosition += new Vector3(delta.x, delta.y, 0f);
	}
}
