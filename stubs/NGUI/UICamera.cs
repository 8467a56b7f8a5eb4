// Stand-in for NGUI's UICamera, lets the project's code run here.
// Sits on the UI camera. There is no touch screen: a tap is what the Player or a test makes of
// Notify (OnPress true, OnPress false, OnClick ...); handlers read the event's context here
// (current, currentCamera, currentTouch, lastTouchPosition, lastWorldPosition).
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
	public enum ClickNotification { Always, BasedOnDelta }

	// one finger (or the mouse) on the screen
	public class MouseOrTouch
	{
		public Vector2 pos;
		public ClickNotification clickNotification = ClickNotification.Always;
	}

	static readonly List<UICamera> sList = new List<UICamera>();

	public static UICamera current;			// the UI camera handling the event
	public static Camera currentCamera;
	public static MouseOrTouch currentTouch;
	public static Vector2 lastTouchPosition;	// screen position of the last touch
	public static Vector3 lastWorldPosition;	// the same point in the world

	public int eventReceiverMask = -1;		// layers that get events

	// the camera of the first UI camera
	public static Camera mainCamera
	{
		get
		{
			foreach (UICamera c in sList)
				if (c != null && c.enabled) return c.GetComponent<Camera>();
			return null;
		}
	}

	void OnEnable() { sList.Add(this); }
	void OnDisable() { sList.Remove(this); }

	// sends an event (OnClick, OnPress ...) to the object as a touch would, with its context set
	public static void Notify(GameObject go, string funcName, object obj)
	{
		if (go == null || !go.activeInHierarchy) return;
		UICamera oldCurrent = current;
		Camera oldCamera = currentCamera;
		MouseOrTouch oldTouch = currentTouch;
		if (current == null)
		{
			foreach (UICamera c in sList)
				if (c != null && c.enabled) { current = c; break; }
		}
		if (currentCamera == null) currentCamera = mainCamera;
		if (currentTouch == null)
		{
			currentTouch = new MouseOrTouch();
			currentTouch.pos = lastTouchPosition;
		}
		try
		{
			go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
		}
		finally
		{
			current = oldCurrent;
			currentCamera = oldCamera;
			currentTouch = oldTouch;
		}
	}
}
