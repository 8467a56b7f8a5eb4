/*
 * Flips the Title sprite between "zhanshen1" and "zhanshen2" every 0.2 seconds of real time, with
 * status holding which image is shown.
 */
using UnityEngine;

public class ZhanShenTitle : MonoBehaviour {

    public UISprite Title;
    float _time;
    int status;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
        // Dividing by timeScale keeps the flip rate the same when the game speed changes.
        _time += Time.deltaTime / Time.timeScale;
        if (_time >= 0.2f)
        {
            if (status == 0)
            {
                Title.spriteName = "zhanshen2";
                status = 1;
            }
            else
            {
                Title.spriteName = "zhanshen1";
                status = 0;
            }
            _time = 0;
        }
	}
}
