/*
 * Forwards an NGUI press event to a target object through SendMessage with the configured method
 * name, either on press down or on release, as trigger chooses.
 */
using UnityEngine;

public class LittleMapSendMsg : MonoBehaviour {
	public GameObject target;
	public string functionName;	
	public Trigger trigger;
	
	public enum Trigger {
		OnPressUp,
		OnPressDown
	}
	
	void OnPress (bool isPressed) {		
		if(isPressed) {
			if(trigger == Trigger.OnPressDown) {
				target.SendMessage (functionName);
			}
		}else {
			if(trigger == Trigger.OnPressUp) {
				target.SendMessage (functionName);
			}
		}
	}
}
