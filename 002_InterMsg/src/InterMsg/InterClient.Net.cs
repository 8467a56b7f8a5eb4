using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net.Sockets;
using System.Threading;

namespace InterMsg
{
	// InterClient: connection life cycle, the receive dispatcher and the requests no other piece declares
	// (the login replies are read in InterClient.Login).
	public partial class InterClient
	{
		private const int CONNECT_TIMEOUT = 5000;
		private const int DELAY_TICK = 50;
		private static readonly Stopwatch sClock = Stopwatch.StartNew();

		// connects, then starts the receive thread, the ping timer and the delay timer
		public void TheInit(string ip, int port)
		{
			try
			{
				mSock = new Socket(SocketType.Stream, ProtocolType.Tcp);
				IAsyncResult ar = mSock.BeginConnect(ip, port, null, null);
				if (!ar.AsyncWaitHandle.WaitOne(CONNECT_TIMEOUT))
					throw new SocketException((int)SocketError.TimedOut);
				mSock.EndConnect(ar);
			}
			catch (Exception ex)
			{
				InterClientEvent.debug(ex);
				if (mSock != null)
					mSock.Close();
				mSock = null;
				SocketException se = ex as SocketException;
				InterClientEvent.Call_CONNECT(se != null && se.ErrorCode != 0 ? se.ErrorCode : -1);
				return;
			}

			mMsg = NewMsg();
			mMsgLengthReaded = false;
			mPingWatchDog = 0;
			threadRecflag = true;
			mRecvThread = new Thread(processRecv);
			mRecvThread.IsBackground = true;
			mRecvThread.Start();

			pingTimer = new System.Timers.Timer(mPingInterval);
			pingTimer.Elapsed += Ping;
			pingTimer.Start();
			delayTimer = new System.Timers.Timer(DELAY_TICK);
			delayTimer.Elapsed += processDelayTimerSafe;
			delayTimer.Start();
			InterClientEvent.Call_CONNECT(0);
		}

		// stops the timers and the receive thread, closes the connection
		public void DestroyTheEnd()
		{
			threadRecflag = false;
			if (pingTimer != null)
				pingTimer.Stop();
			if (delayTimer != null)
				delayTimer.Stop();
			if (mRecvThread != null && mRecvThread != Thread.CurrentThread)
				mRecvThread.Join(2000);
			mRecvThread = null;

			sendMutex.WaitOne();
			try
			{
				if (mSock != null)
				{
					try
					{
						mSock.Shutdown(SocketShutdown.Both);
					}
					catch (SocketException)
					{
					}
					mSock.Close();
					mSock = null;
				}
			}
			finally
			{
				sendMutex.ReleaseMutex();
			}
		}

		// reads one server message from mMsg; processRecv calls it for each message of a frame
		private void ParseMsg()
		{
			int msgtype = mMsg.readShort();
			switch (msgtype)
			{
				case (int)MessageType.SM_PING:
					mMsg.readInt(); // server time
					mPingWatchDog = 0;
					break;
				case (int)MessageType.SM_INJURY:
					{
						Dictionary<object, object> msg = new Dictionary<object, object>();
						msg["msgid"] = msgtype;
						msg["srcid"] = mMsg.readUnsignedInt();
						msg["newhp"] = mMsg.readInt();
						msg["change"] = mMsg.readInt();
						msg["tttime"] = (int)(getcurtime() + mMsg.readInt());
						AddDelayMsg(msg);
						break;
					}
				case (int)MessageType.SM_DIE:
					{
						Dictionary<object, object> msg = new Dictionary<object, object>();
						msg["msgid"] = msgtype;
						msg["srcid"] = mMsg.readUnsignedInt();
						msg["tttime"] = (int)(getcurtime() + mMsg.readInt());
						AddDelayMsg(msg);
						break;
					}
				case (int)MessageType.SM_WASH_RESULT:
					netWashResult(mMsg);
					break;
				case (int)MessageType.SM_ITEM_STRONG_INFO:
					netNotifyItemStrongInfo(mMsg);
					break;
				case (int)MessageType.SM_AUTHENTICATE:
					netAuthenticate(mMsg);
					break;
				case (int)MessageType.SM_SESSION_CLOSED:
					netSessionClosed(mMsg);
					break;
				case (int)MessageType.SM_LIST_CHARACTER:
					netListCharacter(mMsg);
					break;
				case (int)MessageType.SM_CREATE_CHARACTER:
					netCreateCharacter(mMsg);
					break;
				case (int)MessageType.SM_DELETE_CHARACTER:
					netDeleteCharacter(mMsg);
					break;
				case (int)MessageType.SM_MAIN_CHARACTER:
					netMainCharacter(mMsg);
					break;
				case (int)MessageType.SM_MAP_ENTER:
					netMapEnter(mMsg);
					break;
				case (int)MessageType.SM_ITEM_LIST:
					netItemList(mMsg);
					break;
				case (int)MessageType.SM_SKILL_LIST:
					netSkillList(mMsg);
					break;
				case (int)MessageType.SM_NPC_TALK:
					netNpcTalk(mMsg);
					break;
				case (int)MessageType.SM_ICON_TALK:
					netIconTalk(mMsg);
					break;
				case (int)MessageType.SM_PLAYER_TALK:
					netPlayerTalk(mMsg);
					break;
				case (int)MessageType.SM_TASK:
					netTask(mMsg);
					break;
				case (int)MessageType.SM_BLACKBOARD:
					netBlackBoard(mMsg);
					break;
				case (int)MessageType.SM_SENDNAMES:
					netSendNames(mMsg);
					break;
				case (int)MessageType.SM_GUILD_LIST:
					netGuildList(mMsg);
					break;
				case (int)MessageType.SM_GUILD_INFO:
					netGuildInfo(mMsg);
					break;
				case (int)MessageType.SM_MY_GUILD:
					netMyGuild(mMsg);
					break;
				case (int)MessageType.SM_GUILD_MEMBERS:
					netGuildMembers(mMsg);
					break;
				case (int)MessageType.SM_TRADE_INVITE:
					netTradeInvite(mMsg);
					break;
				case (int)MessageType.SM_TRADE:
					netTrade(mMsg);
					break;
				case (int)MessageType.SM_GUILD_SHOP:
					netGuildShop(mMsg);
					break;
				case (int)MessageType.SM_GUILD_BUY:
					netGuildBuy(mMsg);
					break;
				case (int)MessageType.SM_ITEM_DESP:
					netItemDesp(mMsg);
					break;
				case (int)MessageType.SM_ITEM_REMOVE:
					netItemRemove(mMsg);
					break;
				case (int)MessageType.SM_HPMP_UPDATE:
					netHpMpUpdate(mMsg);
					break;
				case (int)MessageType.SM_MAIN_POWER:
					netMainPower(mMsg);
					break;
				case (int)MessageType.SM_SYNC_NPC:
					netSyncNpc(mMsg);
					break;
				case (int)MessageType.SM_DEPOT_SLOT_ADD:
					netDepotSlotAdd(mMsg);
					break;
				case (int)MessageType.SM_ITEM_ADD:
					netItemAdd(mMsg);
					break;
				case (int)MessageType.SM_MONEY_UPDATE:
					netMoneyUpdate(mMsg);
					break;
				case (int)MessageType.SM_FBCOUNT_TIME:
					netFBCountTime(mMsg);
					break;
				case (int)MessageType.SM_CHINA_LIMIT:
					netChinaLimit(mMsg);
					break;
				case (int)MessageType.SM_NEWFUNCTION_INFO:
					netNewFunctionInfo(mMsg);
					break;
				case (int)MessageType.SM_OFFLINE_TIPS:
					netOfflineTips(mMsg);
					break;
				case (int)MessageType.SM_CLIENT_WINDOW:
					netClientWindow(mMsg);
					break;
				case (int)MessageType.SM_ATTR_UPDATE:
					netAttrUpdate(mMsg);
					break;
				case (int)MessageType.SM_VCOIN_SHOP_LIST:
					netVcoinShopList(mMsg);
					break;
				case (int)MessageType.SM_NPC_SHOP:
					netNpcShop(mMsg);
					break;
				case (int)MessageType.SM_MOUNT_DESP:
					netMountDesp(mMsg);
					break;
				case (int)MessageType.SM_MOUNT:
					netMount(mMsg);
					break;
				case (int)MessageType.SM_SKILL_DESP:
					netSkillDesp(mMsg);
					break;
				case (int)MessageType.SM_SKILL_ACTIVE:
					netSkillActive(mMsg);
					break;
				case (int)MessageType.SM_VIP_STAMP:
					InterClientEvent.Call_VIP_RECEIVE_STAMP(netVip(mMsg, "level"));
					break;
				case (int)MessageType.SM_VIP_DRAW:
					InterClientEvent.Call_VIP_RECEIVE_DRAW(netVip(mMsg, "draw"));
					break;
				case (int)MessageType.SM_VIP_ONLINE:
					InterClientEvent.Call_VIP_ONLINE(netVip(mMsg, "level"));
					break;
				case (int)MessageType.SM_MAP_MEET:
					netMapMeet(mMsg);
					break;
				case (int)MessageType.SM_MAP_BYE:
					netMapBye(mMsg);
					break;
				case (int)MessageType.SM_WALK:
					netMove(mMsg, false);
					break;
				case (int)MessageType.SM_RUN:
					netMove(mMsg, true);
					break;
				case (int)MessageType.SM_TURN:
					netTurn(mMsg);
					break;
				case (int)MessageType.SM_MAP_CHANGE:
					netMapChange(mMsg);
					break;
				case (int)MessageType.SM_RELIVE:
					netRelive(mMsg);
					break;
				case (int)MessageType.SM_ATTACK_MODE:
					netAttackMode(mMsg);
					break;
				case (int)MessageType.SM_KILLED:
					netKilled(mMsg);
					break;
				case (int)MessageType.SM_USE_SKILL:
					netUseSkill(mMsg);
					break;
				case (int)MessageType.SM_EXP_UPDATE:
					netExpUpdate(mMsg);
					break;
				case (int)MessageType.SM_SKILL_CD:
					netSkillCD(mMsg);
					break;
				case (int)MessageType.SM_ENTER_GAME:
					netEnterGame(mMsg);
					break;
				case (int)MessageType.SM_FRIEND_LIST:
					netFriendList(mMsg);
					break;
				case (int)MessageType.SM_CHART_INFO:
					netChartInfo(mMsg);
					break;
				case (int)MessageType.SM_GROUP_INFO:
					netGroupInfo(mMsg);
					break;
				case (int)MessageType.SM_GROUP_STATE:
					netGroupState(mMsg);
					break;
				case (int)MessageType.SM_GROUP_JOIN:
					netGroupJoin(mMsg);
					break;
				case (int)MessageType.SM_GROUP_INVITE:
					netGroupInvite(mMsg);
					break;
				case (int)MessageType.SM_PLAYER_INFO:
					netPlayerInfo(mMsg);
					break;
				case (int)MessageType.SM_NORMAL_CHAT:
				case (int)MessageType.SM_PRIVATE_CHAT:
				case (int)MessageType.SM_GUILD_CHAT:
				case (int)MessageType.SM_GROUP_CHAT:
				case (int)MessageType.SM_HORN_CHAT:
				case (int)MessageType.SM_WORLD_CHAT:
					netChat(msgtype, mMsg);
					break;
				case (int)MessageType.SM_NORMAL_CHAT_SENT:
				case (int)MessageType.SM_PRIVATE_CHAT_SENT:
				case (int)MessageType.SM_GUILD_CHAT_SENT:
				case (int)MessageType.SM_GROUP_CHAT_SENT:
				case (int)MessageType.SM_HORN_CHAT_SENT:
				case (int)MessageType.SM_WORLD_CHAT_SENT:
					netChatSent(msgtype, mMsg);
					break;
				case (int)MessageType.SM_SYSTEM_MSG:
					netSystemMsg(mMsg);
					break;
				case (int)MessageType.SM_ACTIVITY_LIST:
					netActivityList(mMsg);
					break;
				case (int)MessageType.SM_ACTIVITY_FLAG:
					netActivityFlag(mMsg);
					break;
				case (int)MessageType.SM_COUNTDOWN:
					netCountDown(mMsg);
					break;
				case (int)MessageType.SM_GIFT_PACK:
					netGiftPack(mMsg);
					break;
				case (int)MessageType.SM_GIFT_GOT:
					netGiftGot(mMsg);
					break;
				case (int)MessageType.SM_LIVENESS:
					netLiveness(mMsg);
					break;
				case (int)MessageType.SM_MAIL_LIST:
					netMailList(mMsg);
					break;
				case (int)MessageType.SM_MAIL_TITLE:
				case (int)MessageType.SM_MAIL_DATA:
				case (int)MessageType.SM_MAIL_ITEM:
				case (int)MessageType.SM_MAIL_NEW:
				case (int)MessageType.SM_MAIL_DELETE:
					netMail(msgtype, mMsg);
					break;
				default:
					// unknown: its length is unknown too, drop the rest of the frame
					InterClientEvent.debug("ParseMsg: unknown message " + msgtype);
					mMsg.position = mMsg.length;
					break;
			}
		}

		private void AddDelayMsg(Dictionary<object, object> msg)
		{
			lock (mDelayMsg)
				mDelayMsg.Add(msg);
		}

		private static ByteArray NewMsg()
		{
			ByteArray ba = new ByteArray();
			ba.endian = Endian.LITTLE_ENDIAN;
			return ba;
		}

		// milliseconds since the library started
		private uint getcurtime()
		{
			return (uint)sClock.ElapsedMilliseconds;
		}

		private byte[] readByteBySocket(Socket sock, int count)
		{
			byte[] buf = new byte[count];
			int read = 0;
			while (read < count)
			{
				int n = sock.Receive(buf, read, count - read, SocketFlags.None);
				if (n <= 0)
					throw new SocketException((int)SocketError.ConnectionReset);
				read += n;
			}
			return buf;
		}

		private void sendCallback(IAsyncResult ar)
		{
			try
			{
				((Socket)ar.AsyncState).EndSend(ar);
			}
			catch (Exception ex)
			{
				InterClientEvent.debug(ex);
				if (threadRecflag)
					InterClientEvent.Call_NOTIFY_DISCONNECT("sendCallback");
			}
		}

		public string SessionID()
		{
			return mSessionID;
		}

		// ---- requests ----

		public void Authenticate(int auth_type, string auth_key, int version, int flags)
		{
			ByteArray ba = BuildBA((int)MessageType.CM_AUTHENTICATE);
			ba.writeInt(auth_type);
			writeString(ba, auth_key);
			ba.writeInt(version);
			ba.writeInt(flags);
			SendMsg(ba);
		}

		public void ListCharacter(int game_area)
		{
			ByteArray ba = BuildBA((int)MessageType.CM_LIST_CHARACTER);
			ba.writeInt(game_area);
			SendMsg(ba);
		}

		public void CreateCharacter(string name, int job, int gender, int area, string param)
		{
			ByteArray ba = BuildBA((int)MessageType.CM_CREATE_CHARACTER);
			writeString(ba, name);
			ba.writeInt(job);
			ba.writeInt(gender);
			ba.writeInt(area);
			writeString(ba, param);
			SendMsg(ba);
		}

		public void DeleteCharacter(string name)
		{
			ByteArray ba = BuildBA((int)MessageType.CM_DELETE_CHARACTER);
			writeString(ba, name);
			SendMsg(ba);
		}

		public void NormalChat(string msg, int pos)
		{
			ByteArray ba = BuildBA((int)MessageType.CM_NORMAL_CHAT);
			if (msg.Length > 511) msg = msg.Substring(0, 511);
			writeString(ba, msg); ba.writeInt(pos); SendMsg(ba);
		}

		public void PlayerTalk(int seed, string param)
		{
			ByteArray ba = BuildBA((int)MessageType.CM_PLAYER_TALK);
			ba.writeInt(seed); writeString(ba, param); SendMsg(ba);
		}

		public void GroupKickMember(string player_name)
		{
			ByteArray ba = BuildBA((int)MessageType.CM_GROUP_KICK_MEMBER); writeString(ba, player_name); SendMsg(ba);
		}

		public void ShowPanel(int panel)
		{
			ByteArray ba = BuildBA((int)MessageType.CM_SHOW_PANEL);
			ba.writeInt(panel);
			SendMsg(ba);
		}

		public void GetGift(int type)
		{
			ByteArray ba = BuildBA((int)MessageType.CM_GET_GIFT);
			ba.writeInt(type);
			SendMsg(ba);
		}

		public void GetItemDesp(int item_id)
		{
			GetItemDesp(item_id, string.Empty);
		}

		// the 元宝 shop with flags alone (PortableShop's buy page: 1, as Equip.JiFenDuiHuan asks 2)
		public void VcoinShopList(int flags)
		{
			VcoinShopList(0, flags);
		}
	}
}
