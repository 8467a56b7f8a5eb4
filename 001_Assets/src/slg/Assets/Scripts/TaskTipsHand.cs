using UnityEngine;

public class TaskTipsHand : MonoBehaviour {
	
	public GameObject mHandPoint;
	// Use this for initialization
	void Start () {
		iTween.MoveTo(mHandPoint,
		              iTween.Hash("position",new Vector3(-140, 0, 0), "time",0.7f, "EaseType", iTween.EaseType.linear, "loopType"
		            , iTween.LoopType.pingPong, "islocal",true));

	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
