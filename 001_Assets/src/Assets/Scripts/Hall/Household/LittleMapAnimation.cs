/*
 * Slides the shop and battery objects 350 units right off screen and back in with NGUI
 * TweenPosition components, replacing each object's tween on every move. Other code drives it only
 * through the static SendMsg, which reaches the most recently enabled instance and ignores calls
 * while none is enabled. Each move sets a flag that a coroutine clears 0.6 s later, just after the
 * 0.5 s tween ends. ResetPosition cancels everything and snaps both objects back.
 */
using UnityEngine;
using System.Collections;

public class LittleMapAnimation : MonoBehaviour {
	public const int RightOutScreen = 0;
	public const int RightTopIdle = 1;
	public const int Reset = 2;
	
	/// <summary>
	/// Callback that AfterOut runs once a slide out has finished; a null callback is skipped.
	/// </summary>
	public delegate void MoveCompleted();
	
	public GameObject shop;
    public GameObject battery;
	
	private bool start_moveout = false;
	private bool start_movein = false;
	/// <summary>
	/// Horizontal slide distance: the shop tweens between x 6.68 and 356.68.
	/// </summary>
	private const float offset = 350;
	private const float shop_startx = 6.68f;
    private const float battery_startx = -175.74f;
	
	/// <summary>
	/// Set in OnEnable and cleared in OnDisable.
	/// </summary>
	private static LittleMapAnimation instance = null;
	
	void OnEnable() {
		instance = this;
	}
	
	void OnDisable() {
		instance = null;	
	}
	
	//将地图归位
	public void ResetPosition() {	
		TweenPosition shopPos = shop.GetComponent<TweenPosition>();	
        TweenPosition batteryPos = battery.GetComponent<TweenPosition>();			
		Destroy(shopPos);
		Destroy(batteryPos);
		
		StopCoroutine("AfterIn");
		StopCoroutine("AfterOut");
		
		StopCoroutine("MoveOutScreen");	
		StopCoroutine("MoveIntoScreen");
		StopCoroutine("MoveOutScreenDelay");
		// StopAllCoroutines also ends a pending delayed move-out or AfterOut, so that completion
		// callback never runs. Both flags are cleared by hand because the coroutines that would
		// clear them are gone.
		StopAllCoroutines();
		start_moveout = false;
		start_movein = false;
			
		shop.transform.localPosition = new Vector3(shop_startx, shop.transform.localPosition.y, shop.transform.localPosition.z);
        battery.transform.localPosition = new Vector3(battery_startx, battery.transform.localPosition.y, battery.transform.localPosition.z);
	}
	
	//向右滑出屏幕------a
	void MoveOutScreen(MoveCompleted completed) {
		if(start_moveout) return;
		
		if(start_movein) {
			// Waits 0.7 s, longer than the 0.6 s after which AfterIn clears start_movein, so the
			// retry finds the slide in finished.
			StartCoroutine(MoveOutScreenDelay(0.7f, completed));	
			return;
		}		
		start_moveout = true;
		
		//商店
		TweenPosition shopPos = shop.GetComponent<TweenPosition>();
		// Any previous tween is destroyed before a fresh one is added with new from/to values.
		if(shopPos != null) 
			Destroy(shopPos);
				
		shopPos = shop.AddComponent<TweenPosition>();
		shopPos.from = new Vector3(shop_startx, shop.transform.localPosition.y, shop.transform.localPosition.z);
		shopPos.to = new Vector3(shop_startx + offset, shop.transform.localPosition.y, shop.transform.localPosition.z);
		shopPos.duration = 0.5f;
        //电池房
        TweenPosition batteryPos = battery.GetComponent<TweenPosition>();
        if (batteryPos != null) 
            Destroy(batteryPos);

        batteryPos = battery.AddComponent<TweenPosition>();
        batteryPos.from = new Vector3(battery_startx, battery.transform.localPosition.y, battery.transform.localPosition.z);
        batteryPos.to = new Vector3(battery_startx + offset, battery.transform.localPosition.y, battery.transform.localPosition.z);
        batteryPos.duration = 0.5f;
		
		StartCoroutine(AfterOut(completed));	
	}
	
	IEnumerator MoveOutScreenDelay(float delaySec, MoveCompleted completed) {
		yield return new WaitForSeconds(delaySec);
		MoveOutScreen(completed);
	}
	
	IEnumerator AfterOut(MoveCompleted completed) {		
		// 0.6 s outlasts the 0.5 s tween, so the flag clears and the callback runs only after the
		// objects arrive.
		yield return new WaitForSeconds(0.6f);
		start_moveout = false;
		if(completed != null) {
			completed();	
		}
	}
	
	IEnumerator  AfterIn() {
		yield return new WaitForSeconds(0.6f);
		start_movein = false;
	}
	
	//从右侧滑入屏幕-------b
	void MoveIntoScreen() {
		// A repeated call while sliding in is dropped; unlike MoveOutScreen there is no callback
		// and no retry.
		if(start_movein) return;
		start_movein = true;
		
		//商店
		TweenPosition shopPos = shop.GetComponent<TweenPosition>();
		if(shopPos != null) 
			Destroy(shopPos);
				
		shopPos = shop.AddComponent<TweenPosition>();
		shopPos.from = new Vector3(shop_startx + offset, shop.transform.localPosition.y, shop.transform.localPosition.z);
		shopPos.to = new Vector3(shop_startx, shop.transform.localPosition.y, shop.transform.localPosition.z);
		shopPos.duration = 0.5f;
        //电池房
        TweenPosition batteryPos = battery.GetComponent<TweenPosition>();
        if (batteryPos != null) 
            Destroy(batteryPos);

        batteryPos = battery.AddComponent<TweenPosition>();
        batteryPos.from = new Vector3(battery_startx + offset, battery.transform.localPosition.y, battery.transform.localPosition.z);
        batteryPos.to = new Vector3(battery_startx, battery.transform.localPosition.y, battery.transform.localPosition.z);
        batteryPos.duration = 0.5f;
        StartCoroutine(AfterIn());
	}
	
	//发送消息
	public static void SendMsg(int msgtype, MoveCompleted completed = null) {
		if(instance == null) return;
		switch(msgtype) {
		case RightOutScreen:
			instance.MoveOutScreen(completed);
			break;
		case RightTopIdle:
			instance.MoveIntoScreen();
			break;
		case Reset:
			instance.ResetPosition();
			break;
		default:
			break;
		}
	}
}
