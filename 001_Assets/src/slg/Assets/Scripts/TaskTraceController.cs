using UnityEngine;

public class TaskTraceController : MonoBehaviour {
	public GameObject mIndicate;
	// Use this for initialization
	void Start () {

		iTween.MoveTo(mIndicate,
		              iTween.Hash("position",new Vector3(0, 78, 0), "time",0.5f, "EaseType", iTween.EaseType.linear, "loopType"
		            , iTween.LoopType.pingPong, "islocal",true));
		
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
