/*
 * Fades the Bg sprite from fully opaque to transparent over _Time seconds, using deltaTime divided
 * by timeScale, then destroys its own object.
 */
using UnityEngine;

public class TransactionWaitAnim : MonoBehaviour {
	public UISprite Bg;
	public float _Time = 5;
	private float u_Time = 0.1f;
	private float O_Time = 0;
	private float cutAlpha;
	void Start () {
		// With _Time 5: cutAlpha = 100/(5/0.1)/100 = 0.02, so alpha = 1 - O_Time/5.
		cutAlpha = 100/(_Time/u_Time)/100;
	}
	
	// Update is called once per frame
	void Update () {
		O_Time += Time.deltaTime/Time.timeScale;
		
		Bg.alpha = 1 - O_Time/u_Time*cutAlpha;
		
		if(Bg.alpha <= 0){
			Destroy(this.gameObject);
		}
	}
}
