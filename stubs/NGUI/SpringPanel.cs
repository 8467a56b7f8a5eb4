// Stand-in for NGUI's SpringPanel, lets the project's code run here.
// Once given a target, eases its panel's content there frame by frame (the panel's clip offset
// follows), then turns itself off.
using UnityEngine;

public class SpringPanel : MonoBehaviour
{
	const float Strength = 10f;

	Vector3 mTarget;
	bool mHasTarget;	// a spring added without a target stays put

	public Vector3 target
	{
		get { return mTarget; }
		set { mTarget = value; mHasTarget = true; }
	}

	void Update()
	{
		if (!mHasTarget) return;
		Vector3 before = transform.localPosition;
		Vector3 after = Vector3.Lerp(before, mTarget, Mathf.Clamp01(Strength * Time.deltaTime));
		if ((after - mTarget).sqrMagnitude < 0.01f) after = mTarget;
		transform.localPosition = after;

		UIPanel panel = GetComponent<UIPanel>();
		if (panel != null)
		{
			Vector3 moved = after - before;
			panel.clipOffset = new Vector2(panel.clipOffset.x - moved.x, panel.clipOffset.y - moved.y);
		}
		if (after == mTarget) enabled = false;
	}
}
