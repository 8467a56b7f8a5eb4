// Stand-in for the game server's answers to the HUD, lets the project's code run here: UpdateChinaLimit,
// the client's first request once in the game, is answered with the character's money (the left top's
// labels) and, for an account under the anti-addiction limit, the tip of its time played today.
using System.Collections.Generic;
using InterMsg;

namespace GameServer
{
	public partial class GameSession
	{
		const int CHINA_LIMIT_MINUTES = 180;	// the earnings halve after 3 hours a day

		[Request(MessageType.CM_UPDATE_CHINA_LIMIT)]
		private void UpdateChinaLimit(ByteArray msg)
		{
			string id = InterFrame.ReadRequestString(msg);
			string name = InterFrame.ReadRequestString(msg);
			int type = msg.readInt();
			List<ByteArray> msgs = new List<ByteArray> { MoneyUpdate() };
			string tip = null;
			if (mAccount.chinaLimit)
			{
				int played = mAccount.onlineMinutes;
				tip = played < CHINA_LIMIT_MINUTES
					? "您是防沉迷用户，今日已累计在线" + played + "分钟，累计在线满3小时后游戏收益减半"
					: "您今日已累计在线满3小时，进入疲劳游戏时间，游戏收益减半，请下线休息";
				InterPayload p = Msg(MessageType.SM_CHINA_LIMIT);
				p.String(tip);
				msgs.Add(p.Buffer);
			}
			GameServerHost.Log("UpdateChinaLimit \"" + id + "\" \"" + name + "\" " + type + ": " + (tip ?? "no limit"));
			Send(msgs.ToArray());
		}
	}
}
