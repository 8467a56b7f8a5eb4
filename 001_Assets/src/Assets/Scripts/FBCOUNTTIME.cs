/*
 * Runs a dungeon countdown. setData reads "limittime" and "msg" from a dictionary. A nonzero limit
 * starts the count; zero sends type_FBCountTime right away. Update refreshes the label every half
 * second as HH:MM:SS, or MM:SS under an hour. When time runs out it clears auto-fight and sends
 * the close messages. For the guess countdown it sends type_PKCountTimeStart at 00:08. On the
 * "神识之塔" map it also spawns a ShenShiZhiTaLevel label under a top anchor.
 */
using UnityEngine;
using System.Collections.Generic;
using GarteRel;

public class FBCOUNTTIME : MonoBehaviour {

	public UILabel time;
	public UILabel title;
	public GameObject Res_Time;
	public GameObject TimeAnchor;
	private int limittime = 0;
	private float counttime = 0;
	private int lefttime;
	private int hour =0;
	private int min = 0;
	private int sec = 0;
	private string displayhour;
	private string displaymin;
	private string displaysec;
	private float dealtime = 0;
	private bool initflag = false;
	private bool isPKType = false;
	private bool PKStart=false;
	public void setData(object data)
	{

		title.gameObject.SetActive(false);
		// data must be a Dictionary<object,object> with an int "limittime" and a string "msg", or
		// the casts throw.
		Dictionary<object , object> _data = (Dictionary<object , object>)data;
		limittime = (int)_data["limittime"];
	
			if(limittime != 0)
			{
				title.text = (string)_data["msg"];
			if((string)_data["msg"] == "竞猜倒计时" )
			{
				isPKType = true;
			}
				counttime = 0;
				dealtime = 0;
				initflag = true;
			if(Global.mInterClient.mMap.mName ==  "神识之塔")
			{
				if(TimeAnchor == null)
				{
				// The anchor is created once and reused on later calls. It sits 0.24 of the screen
				// height below the top edge.
				TimeAnchor = new GameObject();
				TimeAnchor.transform.parent = Global.mUIReceive.GetComponent<UIMsgReceive>().Windows.transform;
				TimeAnchor.transform.localScale = Vector3.one;
				UIAnchor anchor = TimeAnchor.AddComponent<UIAnchor>();
				anchor.uiCamera = UICamera.mainCamera;
				anchor.side = UIAnchor.Side.Top;
				anchor.relativeOffset = new Vector2(0,-0.24F);
				}
				string tempStr = title.text;
				if(!string.IsNullOrEmpty(tempStr))
				{
					// Replaces the characters 第 and 层 with D and L before the text is shown.
					tempStr = tempStr.Replace("第","D");
					tempStr = tempStr.Replace("层","L");
				}
				GameObject obj = (GameObject)Instantiate(Res_Time);
				obj.transform.parent = TimeAnchor.transform;
				obj.transform.localScale = Vector3.one;
				// ShenShiZhiTaLevel.Start later moves the label to 200 below the Anchor's y.
				obj.transform.localPosition = new Vector3(-Screen.width,0,0);
				ShenShiZhiTaLevel temp = obj.GetComponent<ShenShiZhiTaLevel>();
				temp._Label.fontSize = 24;
				temp._Label.text = tempStr;
				temp.Anchor = TimeAnchor.transform;
			}
			}else
			{
				Msgparam msg = new Msgparam();
				msg.msgType = (int)emMsgType.type_FBCountTime;
			Global.mUIReceive.SendMessage("uiToui",msg);
			}
		
	}
	// Update is called once per frame
	void Update () {
		if(!initflag) return;
		// Both timers use unscaled seconds, so the countdown ignores timeScale.
		counttime += Time.deltaTime/Time.timeScale;
		dealtime += Time.deltaTime/Time.timeScale;
		if(dealtime >= 0.5f)
		{
			dealtime = 0;
			if(limittime >= (int)counttime)
			{
				lefttime = limittime - (int)counttime;
				// For example, 3725 seconds left gives hour 1, min 2, sec 5 and shows "01:02:05".
				min = lefttime % 3600/60;
				hour = lefttime/3600;
			
				sec = lefttime % 60;
			
			if(hour < 10)
			{
				displayhour = "0"+hour.ToString();
			}else
			{
				displayhour = hour.ToString();
			}
			if(min < 10)
			{
				displaymin = "0" + min.ToString();
			}else
			{
				displaymin = min.ToString();
			}
			if(sec < 10)
			{
				displaysec = "0" + sec.ToString();
			}else
			{
				displaysec = sec.ToString();
			}
			if(displayhour != "00")
				time.text = displayhour+":"+displaymin+":"+displaysec;
			else
			{
				time.text = displaymin+":"+displaysec;
				if(isPKType && time.text == "00:08")
				{
					PKStart = true;
				}
			}
			}else     //到时间则直接关掉倒计时框
			{
				DisplayMap.mAutoFightState = 0;
				Msgparam msg = new Msgparam();
				msg.msgType = (int)emMsgType.type_FBCountTime;
				Global.mUIReceive.SendMessage("uiToui",msg);
				PKStart = false;
				msg.msgType = (int)emMsgType.type_PKChatClose;
				Global.mUIReceive.SendMessage("uiToui",msg);
			}
		}
		// The start message is sent in the same frame that PKStart is set, and the flag is cleared
		// first.
		if(PKStart)
		{
			PKStart = false;
			Msgparam msg = new Msgparam();
			msg.msgType = (int)emMsgType.type_PKCountTimeStart;
			Global.mUIReceive.SendMessage("uiToui",msg);
		}
	}
}
