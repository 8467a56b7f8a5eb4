/*
 * Holds the widgets of one leaderboard row and reports clicks on it. init stores the object that
 * receives RankingName_Click, and OnClick sends the row's name with the click's world position.
 */
using UnityEngine;

public class rankData : MonoBehaviour {

	public UILabel label1;
	public UILabel label2;
	public UILabel label3;
	public UILabel label4;
	//名次标记2015-1-6
	public UISprite Num;
	public UISprite Tip;
	public UISprite BG1;
	public UISprite BG2;
	//名次标记2015-1-6
	public GameObject FartherItem;
	private GameObject mtarget;
	private GameObject TargetItemBG;
	private float xPos;
	private float yPos;

	// Update is called once per frame
	void Update () {
		
		// Any UIPanel on the row is removed on the first frame it is found.
		if(GetComponent<UIPanel>() != null)
		{
			Destroy(gameObject.GetComponent<UIPanel>());// 标签到了显示位置，就加上遮盖用
		}
	}

	void OnClick()
	{
		// Requires init to have been called first, since mtarget is null until then.
		Vector3	tPos = UICamera.mainCamera.ScreenToWorldPoint(Input.mousePosition);
		xPos = tPos.x;
		yPos = tPos.y;
		Getnameandpos dorank = new Getnameandpos();
		dorank.name = label2.text;
		dorank.xpos = xPos;
		dorank.ypos = yPos;
		mtarget.SendMessage("RankingName_Click",dorank);
	}

	/// <summary>
	/// Inits the target for close.
	/// </summary>
	/// <param name='target'>
	/// Target.
	/// </param>
	public void init(GameObject target)
	{
		mtarget = target;
	}
	
	//设置操作面板背景
	public void setTargetBG(GameObject targetbg)
	{
		TargetItemBG = targetbg;
	}
}
