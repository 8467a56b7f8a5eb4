/*
 * Plays a one-shot sprite animation through sprite names "0" to "6", one frame per 0.1 s of
 * unscaled time. It then hides its object until Init shows it again.
 */
using UnityEngine;

public class TargetPointer : MonoBehaviour {
	public UISprite _TargetPointer;
	int PointerSprStatus;
	float _time;
	
	public void Init() {
		PointerSprStatus = 0;
		gameObject.SetActive(true);
	}
	
	void Update() {
		_time += Time.deltaTime / Time.timeScale;
		if(_time > 0.1f) {
			_time = 0.0f;
			_TargetPointer.spriteName = PointerSprStatus.ToString();
			PointerSprStatus++;
			if(PointerSprStatus > 6) {
				PointerSprStatus = 0;
				gameObject.SetActive(false);
			}
		}
	}
}
