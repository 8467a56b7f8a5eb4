// Stand-in for NGUI's UIRoot, lets the project's code run here.
// The UI's root: the screen height the interface is laid out for.
using UnityEngine;

public class UIRoot : MonoBehaviour
{
	public int manualHeight = 720;
}
