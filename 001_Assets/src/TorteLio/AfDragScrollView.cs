using UnityEngine;

/// <summary>
/// Attaching this script to an object will make it pass dragging events to the specified scroll view.
/// </summary>

public class AfDragScrollView : MonoBehaviour
{
       public AfScrollView scrollView;
	
	void OnPress (bool press)
    {
        scrollView.Press(press);
    }
	void OnDrag ()
    {
        scrollView.Drag();
    }
}
