/*
 * Keeps a tip fully visible for AliveTime, fades it linearly over disappearTime, and then sends
 * TSTIPS_OUT exactly once.
 */
using UnityEngine;
/// <summary>
/// 说明：飘字提示 (Global.Alert 等发来的 TSTIPS). 显示一段时间后淡出, 通知 UIMsgReceive 移除最早的一条
/// </summary>
public class TaskTips : MonoBehaviour
{
	public UILabel label;
	public UIPanel panel;
	public float AliveTime = 1.5f;		//显示时间
	public float disappearTime = 0.5f;	//淡出时间

	private float time = 0f;
	private bool closed = false;

	/// <summary>
	/// 显示提示内容
	/// </summary>
	public void AddTaskTips(object msg)
	{
		label.text = Global.TipStringFilter(msg as string);
		time = 0f;
		panel.alpha = 1f;
	}

	void Update()
	{
		if (closed)
		{
			return;
		}
		// Dividing by timeScale turns scaled delta time back into real time, so a slowed or sped
		// game does not change the tip's duration.
		time += Time.deltaTime / Time.timeScale;
		if (time > AliveTime)
		{
			// With the defaults 1.5 and 0.5, at time 1.75 the alpha is 1 - 0.25 / 0.5 = 0.5.
			panel.alpha = Mathf.Clamp01(1f - (time - AliveTime) / disappearTime);
			if (time > AliveTime + disappearTime)
			{
				// Setting closed stops Update, so TSTIPS_OUT is not sent again on later frames.
				closed = true;
				GarteRel.Msgparam msg = new GarteRel.Msgparam();
				msg.msgType = (int)UIMessage.TSTIPS_OUT;
				msg.param = true;
				Global.mUIReceive.SendMessage("uiToui", msg);
			}
		}
	}
}
