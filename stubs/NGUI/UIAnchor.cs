// Stand-in for NGUI's UIAnchor, lets the project's code run here.
// Holds the screen side an object is pinned to and the offset from it (no screen here to pin to).
using UnityEngine;

public class UIAnchor : MonoBehaviour
{
	public enum Side { BottomLeft, Left, Top, Right, BottomRight, Bottom, Center }

	public Camera uiCamera;
	public Side side = Side.Center;
	public Vector2 relativeOffset = Vector2.zero;
}
