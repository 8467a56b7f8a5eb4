/*
 * Shows the requester's name and forwards the accept and decline clicks to the OtherPlayerStatus
 * target; ClickSound plays the UI sound.
 */
using UnityEngine;

public class TransactionRequest : MonoBehaviour {
	public OtherPlayerStatus Target;
	public UIButtonMessage Enter;
	public UIButtonMessage Cancel;
	public UILabel name;
    public void Init(string _name){
		name.text = _name;
	}
	public void ClickSound(){
		Global.OpenCloseSound();
	}
	public void EnterRequest(){
		Target.EnterRequest();
	}
	public void CancelRequest(){
		Target.CancelRequest();
	}
}
