// Stand-in for the game server's side of one client connection, lets the project's code run here: reads
// InterClient's request frames (InterFrame), answers the login requests from the world's state with the
// messages InterClient.ParseMsg reads (payloads: InterPayload) and the pings. The in-game requests are
// answered by the [Request] methods of the other pieces of this partial class (GameSession.*.cs), and the
// server's scripts (IconTalk, NpcTalk, ItemTalk, ServerScript) by GameScripts.
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using InterMsg;

namespace GameServer
{
	public partial class GameSession
	{
		private const int FRAME_LIMIT = 8192;	// the header's length is a short: keep frames well below it
		private const int JOIN = 0x303;		// between two messages of one frame

		private readonly GameServerHost mHost;
		private readonly Socket mSock;
		private readonly object mSendLock = new object();
		private volatile bool mClosed;

		public WorldAccount mAccount;
		public string mSessionID = "";
		public WorldCharacter mChar;		// the character in the game, once entered

		public GameSession(GameServerHost host, Socket sock)
		{
			mHost = host;
			mSock = sock;
		}

		public void Start()
		{
			Thread t = new Thread(Run);
			t.IsBackground = true;
			t.Name = "GameSession";
			t.Start();
		}

		public void Close()
		{
			if (mClosed)
				return;
			mClosed = true;
			try
			{
				mSock.Shutdown(SocketShutdown.Both);
			}
			catch (SocketException)
			{
			}
			catch (ObjectDisposedException)
			{
			}
			mSock.Close();
		}

		// the account signed in on another connection
		public void Kick(string reason)
		{
			InterPayload p = Msg(MessageType.SM_SESSION_CLOSED);
			p.String(reason);
			Send(p);
			Close();
		}

		private void Run()
		{
			try
			{
				while (!mClosed)
				{
					byte[] head = Read(InterFrame.HEAD_Length);
					if (head == null)
						break;
					int len = InterFrame.DecodeHead(head);
					if (len < InterFrame.HEAD_Length + 2)
					{
						GameServerHost.Log("bad frame header, closing");
						break;
					}
					byte[] body = Read(len - InterFrame.HEAD_Length);
					if (body == null)
						break;
					ByteArray msg = InterFrame.DecodeRequestBody(body);
					int id = msg.readShort();
					mHost.CountRequest(id);
					Handle(id, msg);
				}
			}
			catch (Exception ex)
			{
				if (!mClosed)
					GameServerHost.Log("connection: " + ex.Message);
			}
			Close();
			LeaveMap();
			if (mChar != null)
				lock (mHost.mWorld)
				{
					mChar.online = OnlineSeconds();
					mChar.logout = DateTime.UtcNow.Ticks;
				}
			mHost.Remove(this);
			if (mChar != null)
				LeftTheGame();
		}

		private byte[] Read(int count)
		{
			byte[] buf = new byte[count];
			int read = 0;
			while (read < count)
			{
				int n = mSock.Receive(buf, read, count - read, SocketFlags.None);
				if (n <= 0)
					return null;
				read += n;
			}
			return buf;
		}

		private void Handle(int id, ByteArray msg)
		{
			switch (id)
			{
				case (int)MessageType.CM_PING:
					if (mHost.AnswerPings)
					{
						ByteArray ba = InterClient.BuildBA((int)MessageType.SM_PING);
						ba.writeInt(Environment.TickCount);
						Send(ba);
					}
					break;
				case (int)MessageType.CM_AUTHENTICATE:
					{
						int type = msg.readInt();
						string key = InterFrame.ReadRequestString(msg);
						int version = msg.readInt();
						msg.readInt();
						int result = mHost.Authenticate(this, key);
						GameServerHost.Log("Authenticate type " + type + " version " + version + ": " + result);
						InterPayload p = Msg(MessageType.SM_AUTHENTICATE);
						p.Int(result);
						p.String(result == InterResult.SUCCESS ? mSessionID : "");
						Send(p);
						break;
					}
				case (int)MessageType.CM_LIST_CHARACTER:
					{
						msg.readInt();
						if (!Authenticated("ListCharacter"))
							break;
						List<InterChar> chars = new List<InterChar>();
						lock (mHost.mWorld)
						{
							foreach (WorldCharacter c in mAccount.characters)
								chars.Add(mHost.mWorld.ToChar(c));
						}
						InterPayload p = Msg(MessageType.SM_LIST_CHARACTER);
						p.List(chars, p.Char);
						Send(p);
						GameServerHost.Log("ListCharacter: " + chars.Count);
						break;
					}
				case (int)MessageType.CM_CREATE_CHARACTER:
					{
						string name = InterFrame.ReadRequestString(msg);
						int job = msg.readInt();
						int gender = msg.readInt();
						int result = InterResult.CREATE_REFUSED;
						InterChar made = new InterChar { mName = name, mJob = job, mGender = gender };
						if (mAccount != null)
						{
							lock (mHost.mWorld)
							{
								WorldCharacter c;
								result = mHost.mWorld.CreateCharacter(mAccount, name, job, gender, out c);
								if (c != null)
									made = mHost.mWorld.ToChar(c);
							}
						}
						GameServerHost.Log("CreateCharacter \"" + name + "\" job " + job + " gender " + gender + ": " + result);
						InterPayload p = Msg(MessageType.SM_CREATE_CHARACTER);
						p.Int(result);
						p.Char(made);
						Send(p);
						break;
					}
				case (int)MessageType.CM_DELETE_CHARACTER:
					{
						string name = InterFrame.ReadRequestString(msg);
						int result = InterResult.NO_CHARACTER;
						if (mAccount != null)
						{
							lock (mHost.mWorld)
								result = mHost.mWorld.DeleteCharacter(mAccount, name);
						}
						GameServerHost.Log("DeleteCharacter \"" + name + "\": " + result);
						InterPayload p = Msg(MessageType.SM_DELETE_CHARACTER);
						p.Int(result);
						p.String(name);
						Send(p);
						break;
					}
				case (int)MessageType.CM_ENTER_GAME:
					EnterGame(InterFrame.ReadRequestString(msg));
					break;
				case (int)MessageType.CM_GET_ITEM_DESP:
					{
						int type_id = msg.readInt();
						string name = InterFrame.ReadRequestString(msg);
						InterItemDef d;
						lock (mHost.mWorld)
							d = mHost.mWorld.FindItemDef(type_id, name);
						GameServerHost.Log("GetItemDesp " + type_id + " \"" + name + "\": " + (d == null ? "unknown" : d.mName));
						if (d != null)
							Send(ItemDesp(d));
						break;
					}
				default:
					MethodInfo m;
					if (!sRequests.TryGetValue(id, out m))
						GameServerHost.Log("request " + Name(id) + " (" + msg.length + " bytes): not answered here");
					else if (mChar == null)
						GameServerHost.Log("request " + Name(id) + " before EnterGame: ignored");
					else
					{
						// the world is the one state of the server: one request at a time changes it
						lock (mHost.mWorld)
							m.Invoke(this, new object[] { msg });
					}
					break;
			}
		}

		private bool Authenticated(string what)
		{
			if (mAccount == null)
				GameServerHost.Log(what + " before Authenticate: ignored");
			return mAccount != null;
		}

		// the main character, its map, bag, skills, the definitions of its items, then the result
		private void EnterGame(string name)
		{
			List<ByteArray> msgs = new List<ByteArray>();
			int result = InterResult.NO_CHARACTER;
			lock (mHost.mWorld)
			{
				World w = mHost.mWorld;
				WorldCharacter c = mAccount == null ? null : mAccount.Find(name);
				WorldMap map = c == null ? null : w.FindMap(c.map);
				if (c != null && map != null)
				{
					result = InterResult.SUCCESS;
					mChar = c;
					mEnteredAt = DateTime.UtcNow;
					InterPayload p = Msg(MessageType.SM_MAIN_CHARACTER);
					InterCharacter main = w.ToMainCharacter(c);
					main.mLoadtime = LoadTime();
					p.MainCharacter(main);
					msgs.Add(p.Buffer);
					WorldFunction mounts = w.functions.Find(f => f.icon == "坐骑系统");
					if (c.mount == null && mounts != null && c.level >= mounts.level)	// past it: what reaching it gives (FunctionsReached)
						c.mount = w.FirstMount();
					if (c.mount != null)
						msgs.Add(GameScripts.MountMsg(w, c));
					p = Msg(MessageType.SM_MAP_ENTER);
					p.Map(w.ToMap(map));
					msgs.Add(p.Buffer);
					p = Msg(MessageType.SM_ITEM_LIST);
					p.List(c.items.ConvertAll(w.ToItem), p.Item);
					msgs.Add(p.Buffer);
					foreach (WorldTask t in c.tasks)
						msgs.Add(TaskMsg(w.ToTask(t)));
					msgs.Add(SkillList());
					HashSet<int> sent = new HashSet<int>();
					foreach (WorldItem it in c.items)
					{
						InterItemDef d = w.FindItemDef(it.type, null);
						if (d != null && sent.Add(d.mTypeID))
							msgs.Add(ItemDesp(d));
					}
				}
			}
			InterPayload done = Msg(MessageType.SM_ENTER_GAME);
			done.Int(result);
			msgs.Add(done.Buffer);
			GameServerHost.Log("EnterGame \"" + name + "\": " + result);
			Send(msgs.ToArray());
			if (result == InterResult.SUCCESS)
			{
				ArriveOnMap();
				lock (mHost.mWorld)
					Send(MailList(), MyGuild());
				lock (mHost.mWorld)
					Send(ActivityList());
				InterPayload npc = Msg(MessageType.SM_SYNC_NPC);
				npc.Uint(mHost.mWorld.vcoinShopNpc);
				Send(npc);
			}
		}

		private ByteArray ItemDesp(InterItemDef d)
		{
			InterPayload p = Msg(MessageType.SM_ITEM_DESP);
			p.ItemDef(d);
			return p.Buffer;
		}

		// ---- building and sending messages (built as the client builds its requests) ----

		// the in-game request handlers: a method of this class marked [Request(id)] takes the request's
		// ByteArray (after the id), called under the world's lock once a character is in the game
		private static readonly Dictionary<int, MethodInfo> sRequests = FindRequests();

		private static Dictionary<int, MethodInfo> FindRequests()
		{
			Dictionary<int, MethodInfo> found = new Dictionary<int, MethodInfo>();
			foreach (MethodInfo m in typeof(GameSession).GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				foreach (RequestAttribute r in m.GetCustomAttributes<RequestAttribute>())
					found.Add((int)r.Id, m);
			return found;
		}

		public World World
		{
			get { return mHost.mWorld; }
		}

		public GameServerHost Host
		{
			get { return mHost; }
		}

		public static InterPayload Msg(MessageType id)
		{
			return InterPayload.Writer(InterClient.BuildBA((int)id));
		}

		public void Send(InterPayload p)
		{
			Send(p.Buffer);
		}

		public void Send(params ByteArray[] msgs)
		{
			// messages joined by 0x303, a new frame when one would grow past the limit
			List<byte[]> frames = new List<byte[]>();
			List<byte> frame = null;
			foreach (ByteArray m in msgs)
			{
				if (frame != null && frame.Count + sJoin.Length + m.length > FRAME_LIMIT)
				{
					frames.Add(Encode(frame));
					frame = null;
				}
				if (frame == null)
					frame = new List<byte>();
				else
					frame.AddRange(sJoin);
				frame.AddRange(m.bytes);
			}
			if (frame != null)
				frames.Add(Encode(frame));
			lock (mSendLock)
			{
				if (mClosed)
					return;
				try
				{
					foreach (byte[] f in frames)
						mSock.Send(f);
				}
				catch (Exception ex) when (ex is SocketException || ex is ObjectDisposedException)
				{
					GameServerHost.Log("send: " + ex.Message);
					Close();
				}
			}
		}

		private static byte[] Encode(List<byte> body)
		{
			ByteArray ba = new ByteArray();
			ba.endian = Endian.LITTLE_ENDIAN;
			ba.bytes = body.ToArray();
			return InterFrame.EncodeReply(ba);
		}

		private static readonly byte[] sJoin = InterClient.BuildBA(JOIN).bytes;

		public static string Name(int id)
		{
			return Enum.IsDefined(typeof(MessageType), id) ? ((MessageType)id).ToString() : id.ToString();
		}
	}

	// marks a GameSession method that answers the request of this id
	[AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
	public class RequestAttribute : Attribute
	{
		public readonly MessageType Id;

		public RequestAttribute(MessageType id)
		{
			Id = id;
		}
	}
}
