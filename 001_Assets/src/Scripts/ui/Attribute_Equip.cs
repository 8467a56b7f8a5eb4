/*
 * Shows a popup panel beside one of ten fixed slot positions, hides it again on a later mouse
 * release, tweens dragged buttons back to their slots, and turns a click on the panel into a
 * message. showPanel stores the chosen slot in now_Click, and LabelClick reads it to decide
 * whether to send "uiTogame" to _GameMsgReceive.
 */
using UnityEngine;
using System.Collections.Generic;

public class Attribute_Equip : MonoBehaviour {

    public GameObject LabelPanel;
    public List<GameObject> buttonArr = new List<GameObject>();
    public GameMsgReceive _GameMsgReceive;

    /// <summary>
    /// Slot positions indexed like buttonArr; indices 2 to 9 all share one position.
    /// </summary>
    Vector3[] buttonPos = new Vector3[] {new Vector3(-368,134,-1),
										new Vector3(-368,54,-1),
										new Vector3(-279,-21.73f,-1),
										new Vector3(-279,-21.73f,-1),
										new Vector3(-279,-21.73f,-1),
										new Vector3(-279,-21.73f,-1),
										new Vector3(-279,-21.73f,-1),
										new Vector3(-279,-21.73f,-1),
										new Vector3(-279,-21.73f,-1),
										new Vector3(-279,-21.73f,-1) 
									   };

    /// <summary>
    /// 111 matches no case in LabelClick, so nothing is sent before showPanel has run.
    /// </summary>
    private int now_Click = 111;
    bool tmp = false;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

        if (LabelPanel.activeSelf)
        {
            // The first mouse-up only sets tmp; a later mouse-up closes the panel.
            if (Input.GetMouseButtonUp(0) && tmp == true)
            {
                LabelPanel.SetActive(false);
                tmp = false;
            }
            else if (tmp == false)
            {
                tmp = Input.GetMouseButtonUp(0) ? true : false;
            }
        }
    }

    private void showPanel(int obj) {
        Debug.Log("show");
        now_Click = obj;
        // Slot 0 at (-368,134,-1) puts the panel at (-284,53,-1).
        LabelPanel.transform.localPosition = buttonPos[obj]+new Vector3(84, -81, 0);
        LabelPanel.SetActive(true);
    }

    private void DragHandler(int obj) {
        // Tweens only when the button has left its slot, over 0.2 seconds in local space.
        if (buttonArr[obj].transform.localPosition != buttonPos[obj])
       iTween.MoveTo(buttonArr[obj], iTween.Hash("position", buttonPos[obj],"time",0.2f, "EaseType", iTween.EaseType.linear, "islocal", true));
    }

    private void LabelClick(int obj) {
        // Only obj 0 acts; any other value just logs.
        if (obj == 0)
        {
            Debug.Log("Down_Click");
            GarteRel.Msgparam param = new GarteRel.Msgparam();
            switch (now_Click)
            {
                case 0:
                    _GameMsgReceive.SendMessage("uiTogame", param);
                    break;
                case 1:
                    _GameMsgReceive.SendMessage("uiTogame", param);
                    break;
            }

        }
        else { Debug.Log("up_Click"); }
    
    
    
    }
}
