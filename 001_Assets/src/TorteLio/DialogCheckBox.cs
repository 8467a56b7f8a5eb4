/*
 * Shows a check box sized to width and height, with a label, but only when it gets non-empty text.
 * On click it sends its stored event link to the assigned NewDialogButton through receiveEvent.
 */
using UnityEngine;

public class DialogCheckBox : MonoBehaviour {

	public	DialogEventHandler handler;
	public	GameObject	CheckBox;
	public	UILabel	Label;
	
	private string event_link;
	private string text;
	private int width;
	private int height;
	
	public	NewDialogButton	Button;
	
	public	void	init(DialogEventHandler handler, string event_link, int width, int height, string text)
	{
		this.event_link = event_link;
		this.width = width;
		this.height = height;
		this.text = text;

		CheckBoxInit();
	}
	
	public	void	GetBtton(NewDialogButton Button)
	{
		this.Button = Button;
	}
	
	private	void	CheckBoxInit()
	{
		if(!string.IsNullOrEmpty(text))
		{
			Label.text	=	text;
			
			UIWidget widget	=	CheckBox.GetComponent<UIWidget>();
			widget.width	=	width;
			widget.height	=	height;
			
			CheckBox.SetActive(true);
		}
	}
	
	public	void	OnClick()
	{
		// Button must be set, in the inspector or through GetBtton, before any click.
		Button.receiveEvent(event_link);
	}
}
