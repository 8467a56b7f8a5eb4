/*
 * Shows an incoming request to join the player's team and answers it. setData stores the
 * applicant's name and builds an NGUI colour-tagged prompt. Accepting calls AgreeJoinGroup with
 * that name, and both answers then post REFUSEJOININ through uiToui.
 */
using UnityEngine;
using System;
using GarteRel;

public class TeamReq : MonoBehaviour {
	
	public UILabel NAME;
	string name = string.Empty;
	public void setData(object data)
	{
		name = (String)data;
		NAME.text = "[ff9600]玩家[-] [00ff00]" + name +"[-] \n[ff9600]申请加入你的队伍[-]";
	}
	
	private void AgreeJoinGroup()
	{
		Global.mInterClient.AgreeJoinGroup(name);
		Msgparam msg = new Msgparam();
		msg.msgType = UIMsgType.REFUSEJOININ;
		Global.mUIReceive.SendMessage("uiToui",msg);
				
	}
	private void CancelJoinGroup()
	{
		Msgparam msg = new Msgparam();
		msg.msgType = UIMsgType.REFUSEJOININ;
		Global.mUIReceive.SendMessage("uiToui",msg);
	}
	private void PlaySound()
	{
		Global.OpenCloseSound();
	}
}
