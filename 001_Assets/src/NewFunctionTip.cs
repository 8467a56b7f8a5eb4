/*
 * Slides the tip to mOutPosition over mOutTime and then deactivates it; an inactive tip is left
 * alone.
 */
using UnityEngine;

// 快捷栏旁的新功能提示条: 退回登录或断线时滑出屏幕并藏起来
public class NewFunctionTip : MonoBehaviour
{
	public Vector3 mOutPosition = new Vector3(0, -200, 0);	//滑出后的位置
	public float mOutTime = 0.3f;

	public void OutTip()
	{
		if(!gameObject.activeSelf) return;
		TweenPosition tp = TweenPosition.Begin(gameObject, mOutTime, mOutPosition);
		// Clearing onFinished stops earlier callbacks from piling up.
		tp.onFinished.Clear();
		tp.onFinished.Add(new EventDelegate(HideTip));
	}

	void HideTip()
	{
		gameObject.SetActive(false);
	}
}
