// Stand-in for the login and resource web server, lets the project's code run here: game_login2.php (the
// authentication key), check.html, the address list, the server list and notice board (server/getjson.php),
// update.php, role.php/player.php, newgetgift.php, and the files under the www folder; art it does not
// have is answered with a blank picture, a panel bundle with a placeholder bundle named after it, a map's
// data file (.vdm) with an open map of the world's size (blocked where the world's map says), an actor's
// animation (data.inf: blank frames for each direction; its _data.af: a placeholder bundle named after it,
// holding a sprite for each frame; vda/<set>.vda: the order of the frames of each action).
// HttpListener on 127.0.0.1 only.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;

namespace GameServer
{
	public class WebServer
	{
		// a 1x1 transparent PNG
		private static readonly byte[] sBlankPng = Convert.FromBase64String(
			"iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNkYPhfDwAChwGA60e6kgAAAABJRU5ErkJggg==");
		private static readonly string[] sArt = { ".png", ".jpg", ".jpeg", ".tga", ".bmp", ".gif", ".unity3d", ".assetbundle", ".mp3", ".ogg", ".wav" };
		// an actor's animation (VDD.TheInitAF): 5 directions of 10 frames (the code mirrors the other 3), each a blank 1x1 picture
		private static readonly byte[] sAnimInfo = AnimInfo(5 * 10, 1, 1);
		// the sprite names of its bundle: the frame numbers (DisplayGameObject.DrawPart shows frame id as sprite "id")
		private static readonly string sAnimSprites = string.Join("\n", System.Linq.Enumerable.Range(0, 5 * 10));
		// the frame order (NetLoaderAnimVDA.loadvda: id,action,directions,key frames,ticks of each): 8 directions
		// (DisplayAnim.GetIndex draws 5 to 7 as 3 to 1), every
		// action of each thousand of ids (getAnimVDA falls back on id / 1000 * 1000) plays its 8 key frames a tick each
		private static readonly byte[] sAnimOrder = AnimOrder(8);
		private static readonly JsonSerializerOptions sJson = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

		private readonly GameServerHost mHost;
		private readonly HttpListener mListener = new HttpListener();

		public WebServer(GameServerHost host, int port)
		{
			mHost = host;
			mListener.Prefixes.Add("http://" + GameServerHost.HOST + ":" + port + "/");
			mListener.Prefixes.Add("http://localhost:" + port + "/");
		}

		public void Start()
		{
			mListener.Start();
			Thread t = new Thread(Loop);
			t.IsBackground = true;
			t.Name = "GameServer web";
			t.Start();
		}

		public void Stop()
		{
			try
			{
				mListener.Stop();
				mListener.Close();
			}
			catch (ObjectDisposedException)
			{
			}
		}

		private void Loop()
		{
			while (mListener.IsListening)
			{
				HttpListenerContext ctx;
				try
				{
					ctx = mListener.GetContext();
				}
				catch (Exception)
				{
					return;		// stopped
				}
				Task.Run(() => Serve(ctx));
			}
		}

		private void Serve(HttpListenerContext ctx)
		{
			try
			{
				string path = ctx.Request.Url.AbsolutePath;
				Dictionary<string, string> form = ReadForm(ctx.Request);
				GameServerHost.Log("http " + ctx.Request.HttpMethod + " " + path);
				byte[] answer = Answer(path, form);
				if (answer == null)
				{
					ctx.Response.StatusCode = 404;
					answer = Encoding.UTF8.GetBytes("not found");
				}
				ctx.Response.ContentLength64 = answer.Length;
				ctx.Response.OutputStream.Write(answer, 0, answer.Length);
			}
			catch (Exception ex)
			{
				GameServerHost.Log("http: " + ex.Message);
				ctx.Response.StatusCode = 500;
			}
			finally
			{
				ctx.Response.Close();
			}
		}

		// the body of the address, null when there is none
		private byte[] Answer(string path, Dictionary<string, string> form)
		{
			string p = path.ToLowerInvariant();
			if (p.EndsWith("/game_login2.php"))
				return Text(Login(form));
			if (p.EndsWith("/check.html"))
				return Text("ok");
			if (p.EndsWith("/address_new.json"))
				return Json(new Dictionary<string, object> { { "info", new Dictionary<string, object> { { "ip",
					new Dictionary<string, string> { { "#text", GameServerHost.HOST }, { "-port", mHost.HttpPort.ToString() } } } } } });
			if (p.EndsWith("/server/getjson.php"))
				return GetJson(form);
			if (p.EndsWith("/update/update.php"))
				return Json(new Dictionary<string, object> { { "info", new Dictionary<string, object> { { "resversion",
					new Dictionary<string, string> { { "ver", mHost.mWorld.resVersion } } } } } });
			if (p.EndsWith("/role/role.php") || p.EndsWith("/player/player.php"))
				return Text("ok");
			if (p.EndsWith("/newgetgift.php"))
			{
				bool ok;
				lock (mHost.mWorld)
					ok = mHost.mWorld.TakeGift(Field(form, "name"), Field(form, "code"));
				return Json(new Dictionary<string, object> { { "code", ok ? 1 : 0 }, { "msg", ok ? "领取成功" : "礼包码无效或已领取" } });
			}
			if (p.EndsWith("/pay.php"))
				return PayOrder(form);
			if (p.EndsWith(".vdm"))
				return MapData(Path.GetFileNameWithoutExtension(p));
			return StaticFile(path);
		}

		// the SDK's payment asks for an order (operation GET_CPID: account, character, 元宝): a new, unpaid order
		private byte[] PayOrder(Dictionary<string, string> form)
		{
			if (Field(form, "operation") != "GET_CPID")
				return Json(new Dictionary<string, object> { { "cpid", "" } });
			WorldPayOrder order = new WorldPayOrder();
			order.account = Field(form, "paytouser");
			order.name = Field(form, "chrname");
			int.TryParse(Field(form, "coinNum"), out order.coinNum);
			lock (mHost.mWorld)
			{
				order.cpid = "P" + (mHost.mWorld.payOrders.Count + 1);
				mHost.mWorld.payOrders.Add(order);
			}
			GameServerHost.Log("pay order " + order.cpid + ": " + order.name + " " + order.coinNum + " 元宝");
			return Json(new Dictionary<string, object> { { "cpid", order.cpid } });
		}

		// the data file of a world map (NetLoaderMapData reads it): its size in cells and pixels, then the
		// zlib-packed cells, 16 bytes each (open ground but the map's blocked cells; no cover)
		private byte[] MapData(string file)
		{
			WorldMap map;
			lock (mHost.mWorld)
				map = mHost.mWorld.maps.Find(m => m.file.ToLowerInvariant() == file);
			if (map == null)
				return null;
			MemoryStream packed = new MemoryStream();
			byte[] cells = new byte[map.width * map.height * 16];
			foreach (int[] b in map.blocks)		// a blocked cell: bit 0x8000 of its second short (read natively)
				cells[(b[0] * map.height + b[1]) * 16 + 3] |= 0x80;
			using (ZLibStream z = new ZLibStream(packed, CompressionLevel.Optimal, true))
				z.Write(cells);
			byte[] head = new byte[56];
			BitConverter.GetBytes((ushort)map.width).CopyTo(head, 20);
			BitConverter.GetBytes((ushort)map.height).CopyTo(head, 22);
			BitConverter.GetBytes((int)packed.Length).CopyTo(head, 32);
			BitConverter.GetBytes(map.width * 48).CopyTo(head, 36);
			BitConverter.GetBytes(map.height * 32).CopyTo(head, 40);
			MemoryStream all = new MemoryStream();
			all.Write(head);
			packed.WriteTo(all);
			return all.ToArray();
		}

		// the frame count, max width, max height, then per frame x, y (shorts), width, height (ints); the code
		// asks ByteArray for big-endian, which reads natively
		// (ByteArray.ReadData), so the numbers go as BitConverter writes them
		private static byte[] AnimInfo(int count, int width, int height)
		{
			MemoryStream m = new MemoryStream();
			BinaryWriter w = new BinaryWriter(m);
			foreach (int v in new[] { count, width, height })
				w.Write(v);
			for (int i = 0; i < count; i++)
			{
				w.Write((int)0);		// x, y: 0
				w.Write(width);
				w.Write(height);
			}
			return m.ToArray();
		}

		private static byte[] AnimOrder(int keyFrames)
		{
			StringBuilder b = new StringBuilder("#id,action,directions,key frames,ticks\r\n");
			for (int id = 0; id < 100000; id += 1000)
				for (int action = 0; action < 10; action++)
					b.Append(id + "," + action + ",8," + keyFrames + string.Concat(System.Linq.Enumerable.Repeat(",1", keyFrames)) + "\r\n");
			return Encoding.UTF8.GetBytes(b.ToString().TrimEnd());
		}

		// the authentication key for a known user whose sign checks, a short error otherwise
		// (LoginController.GET: sign = md5(username + unionid + servernum + serverkey))
		private string Login(Dictionary<string, string> form)
		{
			string user = Field(form, "username");
			string sign = Md5Hex(user + Field(form, "unionid") + Field(form, "servernum") + mHost.mWorld.serverKey);
			bool known;
			lock (mHost.mWorld)
				known = mHost.mWorld.FindAccount(user) != null;
			if (!known)
			{
				GameServerHost.Log("login: unknown user \"" + user + "\"");
				return "-1";
			}
			if (sign != Field(form, "sign"))
			{
				GameServerHost.Log("login: bad sign for \"" + user + "\"");
				return "-2";
			}
			return mHost.IssueKey(user);
		}

		// LoginController.GetMD5HashHex: the md5 of the utf-8 bytes, in lower case hex
		public static string Md5Hex(string input)
		{
			byte[] data = MD5.HashData(Encoding.UTF8.GetBytes(input));
			return Convert.ToHexString(data).ToLowerInvariant();
		}

		// func: getServerList, getNoticeList, getNoticeContent (ggid)
		private byte[] GetJson(Dictionary<string, string> form)
		{
			switch (Field(form, "func"))
			{
				case "getServerList":
					{
						List<Dictionary<string, string>> list = new List<Dictionary<string, string>>();
						foreach (Dictionary<string, string> s in mHost.mWorld.servers)
						{
							Dictionary<string, string> d = new Dictionary<string, string>(s);
							Default(d, "ip", GameServerHost.HOST);
							Default(d, "port", mHost.TcpPort.ToString());
							Default(d, "server", mHost.LoginUrl);
							Default(d, "res", mHost.ResUrl);
							Default(d, "serverhost", GameServerHost.HOST);
							list.Add(d);
						}
						return Json(list);
					}
				case "getNoticeList":
					{
						List<Dictionary<string, string>> list = new List<Dictionary<string, string>>();
						foreach (WorldNotice n in mHost.mWorld.notices)
						{
							list.Add(new Dictionary<string, string> { { "type", n.type }, { "ggid", n.ggid }, { "ver", n.ver }, { "title", n.title },
								{ "starttime", n.starttime }, { "endtime", n.endtime }, { "url", n.url } });
						}
						return Json(list);
					}
				case "getNoticeContent":
					{
						WorldNotice n = mHost.mWorld.notices.Find(x => x.ggid == Field(form, "ggid"));
						return Text(n == null ? "" : n.content);
					}
			}
			return Text("null");
		}

		private static void Default(Dictionary<string, string> d, string key, string value)
		{
			string v;
			if (!d.TryGetValue(key, out v) || string.IsNullOrEmpty(v))
				d[key] = value;
		}

		// a file under the www folder; a blank picture for art that is not there
		private byte[] StaticFile(string path)
		{
			string root = Path.GetFullPath(mHost.mWwwRoot);
			string full = Path.GetFullPath(Path.Combine(root, Uri.UnescapeDataString(path).TrimStart('/')));
			if (!full.StartsWith(root, StringComparison.Ordinal))
				return null;
			if (System.IO.File.Exists(full))
				return System.IO.File.ReadAllBytes(full);
			if (Path.GetFileName(full) == "data.inf")
				return sAnimInfo;
			if (full.EndsWith("_data.af", StringComparison.Ordinal))     // the animation's sprites: a bundle named after it
				return Bundle(Encoding.UTF8.GetBytes(Path.GetFileNameWithoutExtension(full) + "\n" + sAnimSprites));
			if (Path.GetExtension(full).ToLowerInvariant() == ".vda")
				return sAnimOrder;
			if (Path.GetExtension(full).ToLowerInvariant() == ".assetbundle")
				return Bundle(Encoding.UTF8.GetBytes(Path.GetFileNameWithoutExtension(full)));
			if (Path.GetExtension(full).ToLowerInvariant() == ".af")
				return Bundle((byte[])sBlankPng.Clone());     // a map tile: a bundle holding a blank picture
			if (Array.IndexOf(sArt, Path.GetExtension(full).ToLowerInvariant()) >= 0)
				return sBlankPng;
			return null;
		}

		// a placeholder bundle: its name (or picture), coded as AfDecode.decryptData undoes (byte i less (i >> 9) + 1)
		private static byte[] Bundle(byte[] b)
		{
			for (int i = 0; i < b.Length; i++)
				b[i] = (byte)(b[i] + (i >> 9) + 1);
			return b;
		}

		private static Dictionary<string, string> ReadForm(HttpListenerRequest req)
		{
			Dictionary<string, string> form = new Dictionary<string, string>();
			Parse(req.Url.Query.TrimStart('?'), form);
			if (req.HasEntityBody && req.ContentType != null && req.ContentType.StartsWith("application/x-www-form-urlencoded"))
			{
				using (StreamReader r = new StreamReader(req.InputStream, Encoding.UTF8))
					Parse(r.ReadToEnd(), form);
			}
			return form;
		}

		private static void Parse(string query, Dictionary<string, string> form)
		{
			foreach (string pair in query.Split('&', StringSplitOptions.RemoveEmptyEntries))
			{
				int eq = pair.IndexOf('=');
				string key = Uri.UnescapeDataString((eq < 0 ? pair : pair.Substring(0, eq)).Replace('+', ' '));
				form[key] = eq < 0 ? "" : Uri.UnescapeDataString(pair.Substring(eq + 1).Replace('+', ' '));
			}
		}

		private static string Field(Dictionary<string, string> form, string key)
		{
			string v;
			return form.TryGetValue(key, out v) ? v : "";
		}

		private static byte[] Text(string s)
		{
			return Encoding.UTF8.GetBytes(s);
		}

		private static byte[] Json(object o)
		{
			return Encoding.UTF8.GetBytes(JsonSerializer.Serialize(o, sJson));
		}
	}
}
