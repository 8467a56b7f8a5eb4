/*
 * Displays an activity notice in yellow on a panel placed at y 210, then fades and closes it.
 * ShowAcitivityTips sets the filtered text and restarts the timer. Update keeps the panel for
 * AliveTime real seconds, lowers its alpha over disappearTime, then sends the close message over
 * "uiToui". AddAcitivityTips shows a message at once only when isFirst is true and otherwise
 * queues it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// 说明：活动提示
/// </summary>
public class ActivityTips : MonoBehaviour
{
	private float time = 0f;

	public UIPanel panel;
	public UILabel label;
	public UITexture BG;
	public float disappearTime = 0.5f;
	public float AliveTime; //活动提示存在时间
	private Queue<string> messages; // 提示信息队列
	// Use this for initialization
	void Start ()
	{
		messages = new Queue<string> ();
		panel.transform.localPosition = new Vector3 (0, 210, 0);
	}
	
	// Update is called once per frame
	void Update ()
	{
		time += Time.deltaTime / Time.timeScale;
		if (time > AliveTime) {
			// Alpha falls at 1/disappearTime per scaled second; with 0.5 it drops 2 per second,
			// reaching 0 in 0.5 s.
			panel.alpha -= (1f / disappearTime) * Time.deltaTime;
			if (time > AliveTime + disappearTime) {
				CloseActivity();
			}
		}
	}

	/// <summary>
	/// 添加活动提示信息
	/// </summary>
	/// <param name="msg"> 显示的内容</param>
	/// <param name="isFirst"> 是否第一个显示</param>
	public void AddAcitivityTips (string msg,bool isFirst = false)
	{

		if (isFirst) {

			ShowAcitivityTips (msg);
		} else {

			messages.Enqueue (msg);
		}
	}

	/// <summary>
	/// 显示活动提示消息
	/// </summary>
	public void ShowAcitivityTips (string msg)
	{
		label.text = TipStringFilter(msg);
		// Labels taller than 25 are left-aligned and shorter ones are centred.
		if (label.height > 25) {
			label.alignment = NGUIText.Alignment.Left;
		} else {
			label.alignment = NGUIText.Alignment.Center;
		}
		// Restarting the timer gives each new message the full AliveTime.
		time = 0f;
	}

	public void CloseActivity(bool gc_clean = true)
	{
		GarteRel.Msgparam msg = new GarteRel.Msgparam();
		msg.param = gc_clean;
		msg.msgType = (int)Global.EMessageType.EMT_CloseActivityTip;
		Global.mUIReceive.SendMessage("uiToui", msg);
		msg = null;
	}

	/// <summary>
	/// 过滤描述内容
	/// </summary>
	/// <param name="desp"></param>
	/// <returns></returns>
	private string TipStringFilter (string desp)
	{
		// Converts HTML-like markup to NGUI colour tags, e.g. "<font color='#ff0000'>x</font>"
		// becomes "[ff0000]x[-]" and "<br>" becomes a newline.
		if((!string.IsNullOrEmpty(desp))){
			desp = desp.Replace ("<br>","\n");
			desp = desp.Replace ("</br>", string.Empty);
			desp = desp.Replace ("<font color='#","[");
			desp = desp.Replace ("'>","]");
			desp = desp.Replace ("' >","]");
			desp = desp.Replace ("</font>","[-]");
		}
		// The whole text, even when null or empty, is wrapped in the f9ee1c colour tag.
		return "[f9ee1c]" + desp + "[-]";
	}
}
