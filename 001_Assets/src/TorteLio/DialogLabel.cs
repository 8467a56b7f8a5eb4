/*
 * Sets up a dialog text label from init arguments and reports clicks to the handler with its event
 * link and itself.
 */
using UnityEngine;

public class DialogLabel : MonoBehaviour {

	private const int letftop = 11;
	public	UILabel	Label;
	
	private string text;
	private int depth;
	private int width;
	private int height;
	private int	align;
	public	DialogEventHandler handler;
	private string event_link;
	
	public	void	init(string text, int depth, int width, int height, int align, DialogEventHandler handler, string event_link, int collider)
	{
		this.text = text;
		this.depth = depth;
		this.width = width;
		this.height = height;
		this.align	=	align;
		this.handler = handler;
		this.event_link = event_link;
		this.collider = collider;

		LabelInit();
	}
	
	private	void	LabelInit()
	{
		// Empty text keeps whatever the label already shows.
		if(!string.IsNullOrEmpty(text))
		{
			Label.text	=	text;
		}

		// An align value of 11 pins the label top-left; other values keep the current pivot.
		if (align == letftop)
		{
			Label.pivot = UIWidget.Pivot.TopLeft;
		}

		Label.depth	=	depth;
		Label.width	=	width;
		Label.height	=	height;
		Label.gameObject.SetActive(true);
		
		Label.ResizeCollider();
		// A positive collider value enables this object's BoxCollider and resizes it to this
		// object's UILabel.
		if (collider > 0)
		{
			UILabel box = gameObject.GetComponent<UILabel>();
			BoxCollider boxcol = gameObject.GetComponent<BoxCollider>();
			boxcol.enabled = true;
			
			box.ResizeCollider();	
		}
	}
	
	private	int	collider;
	
	public	void	OnClick()
	{
		handler.handle(event_link, this);
	}
}
