// Stand-in for NGUI's TweenRotation, lets the project's code run here: turns localRotation
// through the Euler angles from .. to (so a turn of many degrees spins).
using UnityEngine;

public class TweenRotation : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		transform.localRotation = Quaternion.Euler(from + (to - from) * factor);
	}
}
