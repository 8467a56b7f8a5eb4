// Stand-in for the game server and its login web server, lets the project's code run here. One world, a TCP
// listener for InterClient's connections and an HTTP listener (WebServer), both on 127.0.0.1; the keys the
// web login hands out are the ones Authenticate accepts. Tests start it in-process on free ports.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using InterMsg;

namespace GameServer
{
	public class GameServerHost
	{
		public const string HOST = "127.0.0.1";

		public readonly World mWorld;
		public readonly string mWwwRoot;
		// false: pings go unanswered (the client's watchdog then reports the connection lost)
		public volatile bool AnswerPings = true;

		private TcpListener mTcp;
		private WebServer mWeb;
		private readonly List<GameSession> mSessions = new List<GameSession>();
		private readonly Dictionary<string, string> mKeys = new Dictionary<string, string>();	// key -> account
		private readonly Dictionary<int, int> mReceived = new Dictionary<int, int>();

		public int TcpPort { get; private set; }
		public int HttpPort { get; private set; }

		public static string DefaultWorldPath
		{
			get { return Path.Combine(AppContext.BaseDirectory, "data", "world.json"); }
		}

		public static string DefaultWwwRoot
		{
			get { return Path.Combine(AppContext.BaseDirectory, "www"); }
		}

		public GameServerHost() : this(World.Load(DefaultWorldPath), DefaultWwwRoot)
		{
		}

		public GameServerHost(World world, string wwwRoot)
		{
			mWorld = world;
			mWwwRoot = wwwRoot;
		}

		// 0: a free port
		public void Start(int tcpPort = 0, int httpPort = 0)
		{
			mTcp = new TcpListener(IPAddress.Parse(HOST), tcpPort);
			mTcp.Start();
			TcpPort = ((IPEndPoint)mTcp.LocalEndpoint).Port;
			HttpPort = httpPort != 0 ? httpPort : FreePort();
			mWeb = new WebServer(this, HttpPort);
			mWeb.Start();
			Thread t = new Thread(AcceptLoop);
			t.IsBackground = true;
			t.Name = "GameServer accept";
			t.Start();
		}

		public void Stop()
		{
			if (mTcp != null)
				mTcp.Stop();
			if (mWeb != null)
				mWeb.Stop();
			DropClients();
		}

		// closes every client connection, as a server going away would
		public void DropClients()
		{
			List<GameSession> all;
			lock (mSessions)
				all = new List<GameSession>(mSessions);
			foreach (GameSession s in all)
				s.Close();
		}

		// how many requests of this id the server decoded
		public int Received(MessageType id)
		{
			lock (mReceived)
			{
				int n;
				return mReceived.TryGetValue((int)id, out n) ? n : 0;
			}
		}

		public string LoginUrl
		{
			get { return "http://" + HOST + ":" + HttpPort + "/game_login2.php"; }
		}

		public string ResUrl
		{
			get { return "http://" + HOST + ":" + HttpPort + "/"; }
		}

		public static void Log(string msg)
		{
			Console.WriteLine("[GameServer] " + msg);
		}

		private static int FreePort()
		{
			TcpListener l = new TcpListener(IPAddress.Parse(HOST), 0);
			l.Start();
			int port = ((IPEndPoint)l.LocalEndpoint).Port;
			l.Stop();
			return port;
		}

		private void AcceptLoop()
		{
			while (true)
			{
				Socket sock;
				try
				{
					sock = mTcp.AcceptSocket();
				}
				catch (Exception)
				{
					return;		// stopped
				}
				GameSession s = new GameSession(this, sock);
				lock (mSessions)
					mSessions.Add(s);
				Log("client connected from " + sock.RemoteEndPoint);
				s.Start();
			}
		}

		// the sessions whose character is in the game (what the server relays between players goes to these)
		public List<GameSession> InGame()
		{
			lock (mSessions)
				return mSessions.FindAll(s => s.mChar != null);
		}

		internal void Remove(GameSession s)
		{
			lock (mSessions)
				mSessions.Remove(s);
		}

		internal void CountRequest(int id)
		{
			lock (mReceived)
			{
				int n;
				mReceived.TryGetValue(id, out n);
				mReceived[id] = n + 1;
			}
		}

		// ---- keys: the web login issues one per sign-in, Authenticate takes it ----

		public string IssueKey(string account)
		{
			string key = Guid.NewGuid().ToString("N");
			lock (mKeys)
				mKeys[key] = account;
			return key;
		}

		// InterResult of CM_AUTHENTICATE; on success the session belongs to the key's account, and the
		// account's other session (if any) is closed
		internal int Authenticate(GameSession session, string key)
		{
			string name;
			lock (mKeys)
			{
				if (key == null || !mKeys.TryGetValue(key, out name))
					return InterResult.AUTH_BAD_KEY;
			}
			WorldAccount account;
			lock (mWorld)
				account = mWorld.FindAccount(name);
			if (account == null)
				return InterResult.AUTH_BAD_KEY;

			GameSession other = null;
			lock (mSessions)
			{
				int online = 0;
				foreach (GameSession s in mSessions)
				{
					if (s == session || s.mAccount == null)
						continue;
					if (s.mAccount == account)
						other = s;
					else
						online++;
				}
				if (other == null && online >= mWorld.maxOnline)
					return InterResult.AUTH_SERVER_FULL;
				session.mAccount = account;
				session.mSessionID = Guid.NewGuid().ToString("N");
				if (other != null)
					other.mAccount = null;
			}
			lock (mKeys)
				mKeys.Remove(key);
			if (other != null)
				other.Kick("您的账号已在别处登录");
			return InterResult.SUCCESS;
		}
	}
}
