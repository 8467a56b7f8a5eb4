// Stand-in for NGUI's TweenAlpha, lets the project's code run here: fades the object's widget
// (or its panel).
using UnityEngine;

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	UIWidget mWidget;
	UIPanel mPanel;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		float a = from + (to - from) * factor;
		if (mWidget == null && mPanel == null)
		{
			mWidget = GetComponent<UIWidget>();
			if (mWidget == null) mPanel = GetComponent<UIPanel>();
		}
		if (mWidget != null) mWidget.alpha = a;
		else if (mPanel != null) mPanel.alpha = a;
	}
}
