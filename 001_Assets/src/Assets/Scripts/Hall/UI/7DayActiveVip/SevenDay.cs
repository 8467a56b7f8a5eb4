/*
 * Builds a seven-row daily reward list from the text in mmsg and marks each day as claimed,
 * claimable or locked. SetData expects seven '#'-separated row strings, then '?', then a claimed
 * count and flag pair such as "3_1" before any '|'. ButtonSet later switches a single row to
 * claimed, and ClosePanel asks the global UI receiver to close the panel.
 */
using UnityEngine;
using System.Collections.Generic;

public class SevenDay : MonoBehaviour {
		
	public UnityEngine.GameObject ListItem;		
	public UIMsgReceive _UIMsgReceive;

	public string mmsg = string.Empty;			//消息内容
	public int mFromID = -1;					//消息来源
	
	public UnityEngine.GameObject Item;
	
	public List<UnityEngine.GameObject> buttonlist = new List<UnityEngine.GameObject>();
	public List<UnityEngine.GameObject> yilingqu = new List<UnityEngine.GameObject>();
	
	public List<SevenDayObj> mObjList = new List<SevenDayObj>();
	
	private int LQDays = -1;
	private int nextDays = -1;
		
	public void SetData() {
		string[] title = mmsg.Split('?');
		string msg = title[0];
		if(title[1].Split('|')[0].Split('_')[0] != string.Empty && title[1].Split('|')[0].Split('_')[1] != string.Empty) {
			int LQ = -1;
			int next = -1;
			int.TryParse(title[1].Split('|')[0].Split('_')[0], out LQ);
			int.TryParse(title[1].Split('|')[0].Split('_')[1], out next);	
			// int.TryParse sets its output to 0 on failure, so an unreadable count becomes 0
			// claimed days rather than -1.
			LQDays = LQ;
			nextDays = next;
		}
		
		mObjList.Clear();	
		buttonlist.Clear();
        yilingqu.Clear();
		for(int i=0; i<7; i++) {	
			GameObject node = Instantiate(Item) as GameObject;
			node.transform.parent = ListItem.transform;
			node.transform.localScale = Vector3.one;
			// Rows sit 162 units apart: day 1 at y 162, day 7 at -810.
			node.transform.localPosition = new Vector3(0.0f, 162 - i * 162, -1.0f);
			SevenDayObj ico = node.GetComponent<SevenDayObj>();
			
			ico.Day.spriteName = "day" + (i + 1);
			ico._UIMsgReceive = _UIMsgReceive;
			ico.SetData(msg.Split('#')[i]);
			mObjList.Add(ico);
			buttonlist.Add(ico.LQButton);
			yilingqu.Add(ico.LQ);
			
			
			// With "3_1", days 1 to 3 show as claimed and day 4 (i == 3) gets the active lingqu_a
			// button with its collider on; later days stay disabled.
			if(i < LQDays) {
				ico.LQButton.SetActive(false);
				ico.LQ.SetActive(true);	
			}else {
				if(i == LQDays && nextDays == 1) {
					ico.LQButtonBG.spriteName = "lingqu_a";
					ico.LQButton.GetComponent<Collider>().enabled = true;
				}else {
					ico.LQButtonBG.spriteName = "lingqu_b";
					ico.LQButton.GetComponent<Collider>().enabled = false;
				}
				ico.LQButton.SetActive(true);
				ico.LQ.SetActive(false);	
			}
		}
	}
	
	public void ButtonSet(string msg) {
		int day = -1;	
		int.TryParse(msg.Split('?')[0], out day);
		// A leading "4" hides day 4's button and shows its claimed mark; a missing or non-numeric
		// day parses as 0 and is ignored.
		if(day > 0) {
			buttonlist[day - 1].SetActive(false);	
			yilingqu[day - 1].transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
			yilingqu[day - 1].SetActive(true);
		}
	}
	
	void ClosePanel() {
		PlaySound();
		GarteRel.Msgparam msg = new GarteRel.Msgparam();		
		msg.msgType = UIMsgType.QUIT7DAYPANEL;		
		Global.mUIReceive.SendMessage("uiToui", msg);	
	}
	
	void PlaySound() {
		Global.OpenCloseSound();
	}
}
