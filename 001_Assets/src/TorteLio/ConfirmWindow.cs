/*
 * Shows a confirmation window with a message, an optional extra object shown alongside it, and a
 * callback that gets true for OK and false for cancel. Init fills the label, stores the callback
 * and shows the window. PressOK and PressCancle call the callback first, then hide the extra
 * object and the window.
 */
using UnityEngine;

public class ConfirmWindow : MonoBehaviour
{
	public UILabel label  = null;
	public GameObject JFSprite;

	public BoxCollider  BGCollider = null;
	
	private GameObject attach = null;
	
	public UIMsgReceive _UIMsgReceive;

	
	private OKorCancle clickbutton = null;
	
	private bool ClickOKClose = true;
	
	void  Start ()
	{
		// The collider covers three times the span between the anchors on each axis. For example,
		// side anchors 600 apart give a width of 1800.
		BGCollider.size = new Vector3( (_UIMsgReceive.rightAnchor.transform.localPosition.x - _UIMsgReceive.leftAnchor.transform.localPosition.x)*3, (_UIMsgReceive.TopAnchor.transform.localPosition.y - _UIMsgReceive.DownAnchor.transform.localPosition.y)*3, 1);
	}

	public GameObject Init(string text , OKorCancle clickbutton , GameObject attach = null, bool okclose = true )
	{
        // Text of the form 宝藏回收_X shows a fixed notice that includes the segment after the first
        // underscore, with the label left-pivoted at a fixed position.
        if(text.Contains("宝藏回收_"))
        {
            label.alignment = NGUIText.Alignment.Automatic;
            label.spacingX = 0;
            label.spacingY = 20;
            label.pivot = UIWidget.Pivot.Left;

            label.transform.localPosition = new Vector3(-323f, 35, 0f);

            label.text = "请注意！宝藏仓库内的所有物品都会被兑换成积分\n本次兑换可获得：" + text.Split('_')[1];

            JFSprite.SetActive(false);
            JFSprite.transform.localPosition = new Vector3(490, -11, 0);
        }
        else
        {
            label.text = text;
            if (text.Contains("宝藏仓库"))
            {
                label.transform.localPosition = new Vector3(-284, 35, 0);
            }
            JFSprite.SetActive(false);
        }
        
		// When okclose is false, OK leaves the window open, while cancel always closes it.
		ClickOKClose = okclose;

		this.clickbutton = clickbutton;
		gameObject.SetActive(true);
		
		this.attach = attach;
		if(attach != null)
		{
			attach.SetActive(true);
		}
		
		return this.gameObject;
	}

	public void PressOK()
	{
		if(clickbutton != null)
		{
			clickbutton(true);
		}
		
		if(attach != null)
		{
			attach.SetActive(false);
		}
		
		if(ClickOKClose)	
			gameObject.SetActive(false);
	}
	
	public void PressCancle()
	{
		if(clickbutton != null)
		{
			clickbutton(false);
		}
		
		if(attach != null)
		{
			attach.SetActive(false);
		}
		gameObject.SetActive(false);
		
	}
	
	public delegate void OKorCancle(bool result);
	
	
	private void OnDisabel()
	{
		if(attach!= null)
		{
			attach.SetActive(false);
			attach = null;
		}
	}
}
