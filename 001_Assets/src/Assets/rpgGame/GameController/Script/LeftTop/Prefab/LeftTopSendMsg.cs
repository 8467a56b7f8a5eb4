/*
 * Forwards a UI click or press on this object to Target via SendMessage, calling FunctionName with
 * SendNumber, this object's name or the object itself depending on sendMode.
 */
using UnityEngine;

public class LeftTopSendMsg : MonoBehaviour {
    
    public GameObject Target;
    public string FunctionName = "";
    /// <summary>
    /// By default a click sends SendNumber, which is 0 unless set.
    /// </summary>
    public SendMode sendMode = SendMode.Number;
    public float SendNumber = 0;
    public Trigger trigger = Trigger.OnClick;

    
	void Start () {
	}
	
	void Update () {
	}
	
	///	<summary>
	///	单击事件
	///	</summary>
	void OnClick() {
		
		// Only the OnClick trigger sends here: the two press triggers pass this outer test but
		// return at the next check, and they are handled by OnPress instead.
		if(trigger == Trigger.OnClick
			||trigger == Trigger.OnPressDown
			||trigger == Trigger.OnPressUp)
		{
            if (trigger != Trigger.OnClick)
                return;
            if (sendMode == SendMode.Name)
                Target.SendMessage(FunctionName, gameObject.name);
			else if (sendMode == SendMode.gameObject)
                Target.SendMessage(FunctionName, gameObject);
			else if (sendMode == SendMode.Number)
				Target.SendMessage(FunctionName, SendNumber);
		}
	}

    
	///	<summary>
	///	按下或松开事件
	///	</summary>
	void OnPress(bool isDown) {
		// OnPressUp sends on release and OnPressDown on press; an OnClick trigger ignores press
		// events entirely.
		if(trigger != Trigger.OnPressUp && trigger != Trigger.OnPressDown)
		{
			return;
		}
		
		if(trigger == Trigger.OnPressUp && !isDown)
		{
            if (sendMode == SendMode.Name)
                Target.SendMessage(FunctionName, gameObject.name);
			else if (sendMode == SendMode.gameObject)
                Target.SendMessage(FunctionName, gameObject);
			else if (sendMode == SendMode.Number)
				Target.SendMessage(FunctionName, SendNumber);
		}else if(trigger == Trigger.OnPressDown && isDown) 
		{
            if (sendMode == SendMode.Name)
                Target.SendMessage(FunctionName, gameObject.name);
			else if (sendMode == SendMode.gameObject)
                Target.SendMessage(FunctionName, gameObject);
			else if (sendMode == SendMode.Number)
				Target.SendMessage(FunctionName, SendNumber);
		}
	}
	
	///	<summary>
	///	发送什么类型(数字,物体名,物体本身)
	///	</summary>
	public enum SendMode
	{
		Number,
		Name,
		gameObject
	}
	
	///	<summary>
	///	什么时候发送
	///	</summary>
	public enum Trigger 
	{
		OnClick,
		OnPressUp,
		OnPressDown
	}
}
