/*
 * Starts a second Player process, sends it typed lines on its standard input and gathers its
 * standard output in a buffer that all readers lock. Show sends a show line followed by a unique
 * marker line, then polls the buffer until the marker's echo appears and returns the text from the
 * show line's echo up to it. Shows repeats Show until a pattern matches, and EnterGame chains such
 * waits through login and character choice. Until polls every 20 ms and fails the test, quoting
 * the whole output, after 20 s or once the process has exited.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using GameServer;
using Xunit;

namespace Game.Tests.InGame
{
	// Another player: a second process of the built Player, signed in with another account on the same server
	// stand-in, driven by typed lines on its standard input; what it prints is read back (show lines).
	public sealed class OtherPlayer : IDisposable
	{
		const string LOGIN = "UI/Camera/Center/Login/";

		readonly Process mProcess;
		readonly StringBuilder mOut = new StringBuilder();
		/// <summary>
		/// A fresh Guid per instance keeps each player's data directory apart; Dispose deletes it.
		/// </summary>
		readonly string mData = Path.Combine(Path.GetTempPath(), "other-player-" + Guid.NewGuid().ToString("N"));

		public OtherPlayer(GameServerHost host, string user)
		{
			string dotnet = Environment.GetEnvironmentVariable("DOTNET_HOST_PATH");
			// Uses DOTNET_HOST_PATH when it is set, otherwise "dotnet" found on the path.
			ProcessStartInfo si = new ProcessStartInfo(string.IsNullOrEmpty(dotnet) ? "dotnet" : dotnet);
			si.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "Player.dll"));
			foreach (string a in new[] { "--server", GameServerHost.HOST + ":" + host.TcpPort, "--web", host.ResUrl, "--user", user, "--data", mData })
				si.ArgumentList.Add(a);
			si.RedirectStandardInput = true;
			si.RedirectStandardOutput = true;
			si.UseShellExecute = false;
			si.StandardOutputEncoding = Encoding.UTF8;
			mProcess = Process.Start(si);
			// The handler runs on another thread, hence the lock; a null Data marks the end of the
			// stream and is skipped.
			mProcess.OutputDataReceived += (s, e) => { if (e.Data != null) lock (mOut) mOut.AppendLine(e.Data); };
			mProcess.BeginOutputReadLine();
		}

		// logged in and in the game with the account's first character
		public void EnterGame(GameServerHost host, string name)
		{
			Shows(LOGIN + "loginpanel(Clone)/mServerName", "mServerName  \"[^\"]+\"");
			Type("send " + LOGIN + "loginpanel(Clone) EnterGame_Click");
			Shows(LOGIN + "selectcharacter(Clone)/CharName", "CharName  \"" + name + "\"");
			Type("send " + LOGIN + "selectcharacter(Clone) StartGame");
			// Also waits on the server side, so the character is known to be in the world, not
			// only showing the game screen.
			Until(() => host.InGame().Exists(s => s.mChar.name == name), name + " in the game");
			Shows("UI/Camera/GameCon", "(?m)^GameCon");
		}

		public void Type(string line)
		{
			mProcess.StandardInput.WriteLine(line);
			mProcess.StandardInput.Flush();
		}

		// asks for the tree under path until what it prints matches the pattern (at most 20 s)
		public string Shows(string path, string pattern)
		{
			Regex re = new Regex(pattern);
			string found = null;
			Until(() =>
			{
				string shown = Show(path);
				if (re.IsMatch(shown)) found = shown;
				return found != null;
			}, path + " showing " + pattern);
			return found;
		}

		// what show prints for path now
		public string Show(string path)
		{
			string mark = "# " + Guid.NewGuid().ToString("N");
			Type("show " + path);
			Type(mark);
			string text = null;
			Until(() =>
			{
				lock (mOut)
				{
					string all = mOut.ToString();
					int end = all.IndexOf("> " + mark);
					// Searching backward from the marker takes the latest echo of this show line,
					// so output from earlier shows of the same path is passed over.
					int start = all.LastIndexOf("> show " + path, end < 0 ? all.Length - 1 : end);
					if (end < 0 || start < 0) return false;
					text = all.Substring(start, end - start);
					return true;
				}
			}, "the output of show " + path);
			return text;
		}

		void Until(Func<bool> done, string what)
		{
			DateTime end = DateTime.Now.AddSeconds(20);
			while (!done())
			{
				Assert.True(!mProcess.HasExited && DateTime.Now < end, "the other player: timed out waiting for " + what + "\n" + Output);
				Thread.Sleep(20);
			}
		}

		public string Output
		{
			get { lock (mOut) return mOut.ToString(); }
		}

		public void Dispose()
		{
			try
			{
				if (!mProcess.HasExited)
				{
					Type("quit");
					// If quit is not obeyed within 5 s the process is killed.
					if (!mProcess.WaitForExit(5000))
						mProcess.Kill();
				}
			}
			catch (InvalidOperationException)
			{
			}
			mProcess.Dispose();
			if (Directory.Exists(mData))
				Directory.Delete(mData, true);
		}
	}
}
