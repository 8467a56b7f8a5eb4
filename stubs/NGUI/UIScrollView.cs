// Stand-in for NGUI's UIScrollView, lets the project's code run here.
// Holds how its content moves and which scroll bar shows the position.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
	public enum Movement { Horizontal, Vertical }

	public Movement movement = Movement.Horizontal;
	public bool restrictWithinPanel = true;
	public UIProgressBar verticalScrollBar;

	// a finger went down on (true) or up from (false) the content: with no screen here no drag
	// follows, so there is nothing to move or spring back
	public void Press(bool pressed)
	{
	}
}
