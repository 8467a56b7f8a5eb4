using UnityEngine;

// 聊天窗口保存的一条聊天记录
public class MessObj
{
	public ChatText chatText;		//记录的脚本
	public GameObject oj;			//记录的对象
	public int type;				//频道
}
