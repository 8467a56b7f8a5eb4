// 坐骑升级时属性旁的 "提升" 提示: 出现后向上飘并淡出
public class MountLevelUp : UnityEngine.MonoBehaviour
{
	public UIWidget mWidget;
	public float mShowTime = 1f;
	public float mMoveY = 30f;
	private UnityEngine.Vector3 mStartPos;
	private float mTime;
	private bool mPlaying;
	private bool mInit;
	/// <summary>
	/// The first call records the resting position; later calls restart from it, so a replay in
	/// mid-float doesn't begin from the drifted spot.
	/// </summary>
	public void AttribluteUpInit()
	{
		if (!mInit)
		{
			mStartPos = transform.localPosition;
			mInit = true;
		}
		transform.localPosition = mStartPos;
		mTime = 0f;
		mPlaying = true;
		if (mWidget != null)
		{
			mWidget.alpha = 1f;
		}
		gameObject.SetActive(true);
	}
	private void Update()
	{
		if (!mPlaying)
		{
			return;
		}
		// Dividing by timeScale keeps the float's pace independent of the game's time scale.
		mTime += UnityEngine.Time.deltaTime / UnityEngine.Time.timeScale;
		// With mShowTime 1 and mMoveY 30, after 0.5 s it sits 15 up at alpha 0.5.
		float t = UnityEngine.Mathf.Clamp01(mTime / mShowTime);
		transform.localPosition = mStartPos + new UnityEngine.Vector3(0f, mMoveY * t, 0f);
		if (mWidget != null)
		{
			mWidget.alpha = 1f - t;
		}
		if (t >= 1f)
		{
			mPlaying = false;
			transform.localPosition = mStartPos;
			gameObject.SetActive(false);
		}
	}
}
