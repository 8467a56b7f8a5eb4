/*
 * Rolls a power value from the old number to the new one over RollTime seconds, shows the signed
 * change, holds the final value for StayTime, then destroys its GameObject on the frame after
 * mRemove is set.
 */
using UnityEngine;

/// <summary>
/// 战斗力变化动画: 数字从旧值滚到新值, 显示增减, 停留后消失.
/// 新的动画出来时旧的置 mRemove, 下一帧自己销毁
/// </summary>
public class PowerAnimation : MonoBehaviour
{
	public UILabel mPowerLabel;			//战斗力
	public UILabel mChangeLabel;		//增减值
	public float RollTime = 1.0f;		//滚动时间
	public float StayTime = 1.5f;		//滚完后停留时间

	public bool mRemove = false;

	private int mBefore;
	private int mAfter;
	private float mTime;

	public void Init(int before, int after)
	{
		mBefore = before;
		mAfter = after;
		mTime = 0;
		mRemove = false;
		mPowerLabel.text = before.ToString();
		int change = after - before;
		if (change >= 0)
		{
			mChangeLabel.text = "[00ff00]+" + change + "[-]";
		}
		else
		{
			mChangeLabel.text = "[ff0000]" + change + "[-]";
		}
	}

	void Update()
	{
		if (mRemove)
		{
			Destroy(gameObject);
			return;
		}
		mTime += Time.deltaTime / Time.timeScale;
		if (mTime < RollTime)
		{
			// Lerp and truncation: going from 100 to 200, halfway through RollTime shows 150.
			mPowerLabel.text = ((int)Mathf.Lerp(mBefore, mAfter, mTime / RollTime)).ToString();
		}
		else
		{
			mPowerLabel.text = mAfter.ToString();
			if (mTime >= RollTime + StayTime)
			{
				mRemove = true;
			}
		}
	}
}
