/*
 * Holds one team member's UI widgets and reports clicks to mtarget: Player_Click passes this
 * component itself, while Mem_Click passes the name, state and cursor world position.
 */
using UnityEngine; 

public class teamData : MonoBehaviour {
	public UISprite ICON;
	public UISprite HP;
	public UISprite MP;
	public UILabel NAME;
	public UILabel LEVEL;
	public UILabel JOB;
	public UILabel SEX;
	public UILabel STATE;
	public UILabel mHP;
	public UILabel mMP ;
	public bool OnLine;
	public GameObject Leader;
	public GameObject Selected;
	public GameObject VIP;
	public GameObject mtarget;
	private	float xPos;
	private	float yPos;
	private void Player_Click()
	{
		mtarget.SendMessage("TeamMember_Click", this);	
	}
	private	void Mem_Click()
    {
		// The mouse's screen position is converted to world space through the UI camera before it
		// is stored.
		Vector3 vec = UICamera.mainCamera.ScreenToWorldPoint(Input.mousePosition);
		xPos = vec.x;
		yPos = vec.y;	
		Getnameandpos tan =  new Getnameandpos();
		tan.name = NAME.text;
		tan.xpos = xPos;
		tan.ypos = yPos;	
		tan.state = STATE.text;
		mtarget.SendMessage("Pitch_On", tan);	
	}

}
