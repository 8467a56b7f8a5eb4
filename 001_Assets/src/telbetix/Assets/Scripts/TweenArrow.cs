/*
 * Ping-pongs this object's local x toward the x field, half a second each way.
 */
using UnityEngine;

public class TweenArrow : MonoBehaviour {

	public int x;
	// Use this for initialization
	void Start () {
		iTween.MoveTo(gameObject,iTween.Hash("x",x,
			"islocal",true,
			"easeType",iTween.EaseType.linear,
			"loopType","pingPong",
			"time",0.5f
			));
	
	}

}
