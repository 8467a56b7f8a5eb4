using UnityEngine;

public class RebirthButton : MonoBehaviour {
    public GameObject Target;
    public int ButtonID;
    public string Trigger;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnClick()
    {
        // Trigger names a method on Target, which receives ButtonID.
        Target.SendMessage(Trigger, ButtonID);
    }
}
