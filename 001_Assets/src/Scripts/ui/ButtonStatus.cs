/*
 * Swaps ChangeTarget's sprite between DownName while pressed and UpName on release; with no
 * ChangeTarget assigned, presses do nothing.
 */
using UnityEngine;

public class ButtonStatus : MonoBehaviour {
    public UISprite ChangeTarget;

    public string DownName;
    public string UpName;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnPress(bool IsDown)
    {
        if (ChangeTarget == null)
        {
            return;
        }

        if (IsDown)
        {
            ChangeTarget.spriteName = DownName;
        }
        else
        {
            ChangeTarget.spriteName = UpName;
        }
    }
}
