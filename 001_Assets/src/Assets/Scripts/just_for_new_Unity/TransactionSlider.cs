/*
 * Forwards slider press, release and drag to Transaction.AddPanelSlider, keeping
 * mDragAddPanelSlider true while pressed so Update's label check pauses.
 */
using UnityEngine;

public class TransactionSlider : MonoBehaviour {
	public Transaction mTransaction;
	private void OnPress(bool pressed){
		if(pressed){
            mTransaction.mDragAddPanelSlider = true;
            mTransaction.AddPanelSlider();
		}else{
			mTransaction.AddPanelSlider();
            mTransaction.mDragAddPanelSlider = false;
        }
	}
	private void OnDrag(){
		mTransaction.AddPanelSlider();
	}
}
