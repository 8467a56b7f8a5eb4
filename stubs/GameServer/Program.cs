// Stand-in for the game server, lets the project's code run here: starts GameServerHost on 127.0.0.1.
// Settings: --port N (TCP, default 7867, or GAMESERVER_PORT), --http-port N (default 7868, or
// GAMESERVER_HTTP_PORT), --world FILE (default data/world.json), --www DIR (default www/).
// Typed lines: "drop" closes every client connection, "pings off" / "pings on", "mail NAME TITLE CONTENT [ITEM [COUNT]]"
// (a mail from the system to the character), "logout NAME MINUTES" (the character's last logout that long ago: his
// offline exp), "level NAME LEVEL EXP EXPNEXT" (the character's level and exp bar), "activity WINDOW COUNT" (the activity runs with that count on its icon; 0 ends it), "say LV FLAGS TEXT" (a system message to everyone in the game; LV's
// digits say where it shows), "board [TEXT]" (the war's black board to everyone in the game; none: closes it), "quit".
using System;
using System.Threading;

namespace GameServer
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			int port = Setting(args, "--port", "GAMESERVER_PORT", 7867);
			int httpPort = Setting(args, "--http-port", "GAMESERVER_HTTP_PORT", 7868);
			string world = Arg(args, "--world") ?? GameServerHost.DefaultWorldPath;
			string www = Arg(args, "--www") ?? GameServerHost.DefaultWwwRoot;

			GameServerHost host = new GameServerHost(World.Load(world), www);
			host.Start(port, httpPort);
			GameServerHost.Log("tcp " + GameServerHost.HOST + ":" + host.TcpPort + ", http " + host.ResUrl + ", world " + world);

			ManualResetEventSlim quit = new ManualResetEventSlim();
			Console.CancelKeyPress += (s, e) => { e.Cancel = true; quit.Set(); };
			AppDomain.CurrentDomain.ProcessExit += (s, e) => quit.Set();
			Thread input = new Thread(() => ReadCommands(host, quit));
			input.IsBackground = true;
			input.Start();
			quit.Wait();
			host.Stop();
			GameServerHost.Log("stopped");
			return 0;
		}

		// without standard input (started in the background) the server runs until stopped
		private static void ReadCommands(GameServerHost host, ManualResetEventSlim quit)
		{
			string line;
			while ((line = Console.ReadLine()) != null)
			{
				if (line.StartsWith("mail "))
				{
					string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
					if (w.Length >= 4)
						GameSession.SendMail(host, w[1], w[2], w[3], w.Length > 4 ? int.Parse(w[4]) : 0, w.Length > 5 ? int.Parse(w[5]) : 1);
					continue;
				}
				if (line.StartsWith("logout "))
				{
					string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
					if (w.Length == 3)
						GameScripts.SetLogout(host, w[1], int.Parse(w[2]));
					continue;
				}
				if (line.StartsWith("level "))
				{
					string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
					if (w.Length == 5)
						GameSession.SetLevel(host, w[1], int.Parse(w[2]), uint.Parse(w[3]), uint.Parse(w[4]));
					continue;
				}
				if (line.StartsWith("activity "))
				{
					string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
					if (w.Length == 3)
						GameSession.SetActivity(host, int.Parse(w[1]), int.Parse(w[2]));
					continue;
				}
				if (line.StartsWith("say "))
				{
					string[] w = line.Split(' ', 4, StringSplitOptions.RemoveEmptyEntries);
					if (w.Length == 4)
						GameSession.SystemMsgAll(host, w[3], int.Parse(w[1]), int.Parse(w[2]));
					continue;
				}
				if (line.StartsWith("board"))
				{
					GameSession.BlackBoardAll(host, line.Length > 6 ? line.Substring(6) : string.Empty);
					continue;
				}
				switch (line.Trim())
				{
					case "drop":
						host.DropClients();
						GameServerHost.Log("connections closed");
						break;
					case "pings off":
						host.AnswerPings = false;
						GameServerHost.Log("pings not answered");
						break;
					case "pings on":
						host.AnswerPings = true;
						GameServerHost.Log("pings answered");
						break;
					case "quit":
						quit.Set();
						return;
				}
			}
		}

		private static string Arg(string[] args, string name)
		{
			for (int i = 0; i + 1 < args.Length; i++)
			{
				if (args[i] == name)
					return args[i + 1];
			}
			return null;
		}

		private static int Setting(string[] args, string name, string env, int fallback)
		{
			int v;
			string s = Arg(args, name) ?? Environment.GetEnvironmentVariable(env);
			return s != null && int.TryParse(s, out v) ? v : fallback;
		}
	}
}
