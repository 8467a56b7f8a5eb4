/*
 * Shows a team invitation built from server data and answers it; setData must run first, since
 * AgreeJoinGroup sends the stored leader name and group ID.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using GarteRel;

public class TeamInvite : MonoBehaviour {
	
	public UILabel NAME;
	string name = string.Empty;
	int InviteId = 0;
	public void setData(object data)
	{
		// The casts throw unless data is this dictionary type holding a string leader_name and a
		// boxed Int32 group_id.
		Dictionary<object,object> d = (Dictionary<object,object>)data;
			
		name = (String)d["leader_name"];
		NAME.text = "[ff9600]玩家[-] [00ff00]" + name +"[-] \n[ff9600]邀请你加入队伍[-]";
		InviteId = (Int32)d["group_id"];
	}
	
	private void AgreeJoinGroup()
	{
		Global.mInterClient.AgreeInviteGroup(name,InviteId);
		Msgparam msg = new Msgparam();
		msg.msgType = UIMsgType.AGREEJOINTEAM;
		Global.mUIReceive.SendMessage("uiToui",msg);
				
	}
	private void CancelJoinGroup()
	{
		Msgparam msg = new Msgparam();
		msg.msgType = UIMsgType.AGREEJOINTEAM;
		Global.mUIReceive.SendMessage("uiToui",msg);
	}
	private void PlaySound()
	{
		Global.OpenCloseSound();
	}
}
