/*
 * Animates mTarget toward the offset position with iTween. By default one tween ping-pongs back
 * and forth. With mLoopMoveBack set, the target moves there one way, snaps back to its local
 * origin, and repeats.
 */
using UnityEngine;

public class TaskTipsController : MonoBehaviour {
	public GameObject mTarget;
	public float mOffsetX ;
	public float mOffsetY ;
	public float mOffsetZ ;
	public bool mLoopMoveBack = false;
	// Use this for initialization
	void Start () {
		if (mTarget != null) {
			if(mLoopMoveBack) {
				SetTargetMove(new Vector3(mOffsetX, mOffsetY, mOffsetZ));
			}
			else {
				iTween.MoveTo(
					mTarget,
					iTween.Hash("position",new Vector3(mOffsetX, mOffsetY, mOffsetZ), "time",0.5f, "EaseType", iTween.EaseType.linear,
					            "loopType", iTween.LoopType.pingPong, "islocal",true));
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
	  
	}

	public void SetTargetMove(Vector3 position) {
		if (mTarget != null) {
			LoopMove(position);
		}
	}

	/// <summary>
	/// Stops any running tween first so tweens do not stack; when it completes, MoveOver is called
	/// on this object with the same position.
	/// </summary>
	public void LoopMove(Vector3 position) {
		iTween.Stop(mTarget);
		iTween.MoveTo(
			mTarget,
			iTween.Hash("position",position, "time",0.8f, "EaseType", iTween.EaseType.linear,
			            "islocal",true, "oncomplete", "MoveOver", "oncompleteparams", position, "oncompletetarget", this.gameObject));
	}

	/// <summary>
	/// Resetting to local zero makes every pass start from the origin.
	/// </summary>
	void MoveOver(Vector3 position) {
		mTarget.transform.localPosition = Vector3.zero;
		LoopMove(position);
	}
}
