// Stand-in for the Unity player's settings, lets the project's code run here.
// What a device build would have baked in or asked the system for: where the game server and the
// login/resource web server are, the account the SDK signs in, and the folder the app's data lives in.
// From the command line (--server, --web, --user, --data, --streaming) or the environment
// (PLAYER_SERVER, PLAYER_WEB, AFSDK_USER_ID, PLAYER_DATA, PLAYER_STREAMING); defaults on 127.0.0.1.
using System;
using System.Collections;
using System.IO;

namespace Player
{
	public class PlayerSettings
	{
		public string ServerHost = "127.0.0.1";		// game server (TCP)
		public int ServerPort = 7867;
		public string WebUrl = "http://127.0.0.1:7868/";	// login / resource web server (HTTP)
		public string UserId = "test";				// the account the SDK stand-in signs in ("": sign-in fails)
		public string DataFolder = Path.Combine(Path.GetTempPath(), "game-player");	// persistentDataPath and PlayerPrefs under it
		// the app's packaged assets (streamingAssetsPath, read through WWW as on Android): a folder or a URL;
		// null: WebUrl + "streaming", where the web stand-in serves the project's data files and blank art
		public string Streaming;

		public string PersistentPath { get { return Path.Combine(Path.GetFullPath(DataFolder), "persistent"); } }
		public string PrefsFile { get { return Path.Combine(PersistentPath, "PlayerPrefs.json"); } }

		public string StreamingUrl
		{
			get
			{
				if (Streaming == null) return WebUrl + "streaming";
				if (Streaming.Contains("://")) return Streaming.TrimEnd('/');
				return new Uri(Path.GetFullPath(Streaming)).AbsoluteUri.TrimEnd('/');
			}
		}

		// the settings of this run: the environment, then the command line over it
		public static PlayerSettings From(string[] args, IDictionary env)
		{
			PlayerSettings s = new PlayerSettings();
			s.Set("--server", env["PLAYER_SERVER"] as string);
			s.Set("--web", env["PLAYER_WEB"] as string);
			s.Set("--user", env["AFSDK_USER_ID"] as string);
			s.Set("--data", env["PLAYER_DATA"] as string);
			s.Set("--streaming", env["PLAYER_STREAMING"] as string);
			for (int i = 0; i < args.Length; i++)
			{
				string name = args[i], value = null;
				int eq = name.IndexOf('=');
				if (eq > 0)
				{
					value = name.Substring(eq + 1);
					name = name.Substring(0, eq);
				}
				else if (i + 1 < args.Length)
					value = args[++i];
				if (value == null || !s.Set(name, value))
					throw new ArgumentException("unknown or incomplete option " + args[i] + "\n" + Usage);
			}
			return s;
		}

		public const string Usage = "options: --server HOST:PORT  --web URL  --user ID  --data FOLDER  --streaming FOLDER|URL";

		bool Set(string name, string value)
		{
			if (value == null) return true;
			switch (name)
			{
				case "--server":
					int colon = value.LastIndexOf(':');
					if (colon < 0)
						ServerHost = value;
					else
					{
						ServerHost = value.Substring(0, colon);
						ServerPort = int.Parse(value.Substring(colon + 1));
					}
					return true;
				case "--web":
					WebUrl = value.EndsWith("/") ? value : value + "/";
					new Uri(WebUrl);
					return true;
				case "--user": UserId = value; return true;
				case "--data": DataFolder = value; return true;
				case "--streaming": Streaming = value; return true;
			}
			return false;
		}

		// an http(s) address the code names, sent to the web setting instead (path and query kept):
		// "http://192.168.1.28:5001/game_login2.php" -> "http://127.0.0.1:7868/game_login2.php"
		public string MapUrl(string url)
		{
			Uri u;
			if (url == null || !Uri.TryCreate(url, UriKind.Absolute, out u) || (u.Scheme != "http" && u.Scheme != "https"))
				return url;
			return WebUrl.TrimEnd('/') + u.PathAndQuery;
		}
	}
}
