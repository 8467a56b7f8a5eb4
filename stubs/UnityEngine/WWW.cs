// Stand-in for UnityEngine.WWW, lets the project's code run here.
// Real HTTP (HttpClient) to the address given, or a file read for file:// addresses, on a worker thread;
// a coroutine that yields it resumes once isDone. UrlMap (set by the Player) may rewrite an address
// before use, so that no run calls an address the code names.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : CustomYieldInstruction, IDisposable
	{
		/// <summary>
		/// Requests here give up after 30 seconds and report "Request timeout"; Unity's WWW sets no
		/// such time limit.
		/// </summary>
		static readonly HttpClient sClient = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };

		// the Player's address rewrite (null: addresses as given)
		public static Func<string, string> UrlMap;

		readonly string mUrl;
		readonly CancellationTokenSource mCancel = new CancellationTokenSource();
		volatile bool mDone;
		byte[] mBytes;
		string mError;
		AssetBundle mBundle;

		public WWW(string url) : this(url, null, null) { }

		public WWW(string url, WWWForm form) : this(url, form.data, form.headers) { }

		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			mUrl = url;
			Func<string, string> map = UrlMap;
			string target = map != null ? map(url) : url;
			Task.Run(() => Fetch(target, postData, headers));
		}

		async Task Fetch(string target, byte[] postData, Dictionary<string, string> headers)
		{
			try
			{
				if (target.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
				{
					string path = Uri.UnescapeDataString(target.Substring(7));
					if (File.Exists(path)) mBytes = File.ReadAllBytes(path);
					else mError = "Couldn't open file " + path;
					return;
				}
				using (var req = new HttpRequestMessage(postData != null ? HttpMethod.Post : HttpMethod.Get, target))
				{
					if (postData != null) req.Content = new ByteArrayContent(postData);
					if (headers != null)
						foreach (var kv in headers)
						{
							if (req.Content != null && kv.Key.Equals("Content-Type", StringComparison.OrdinalIgnoreCase))
								req.Content.Headers.TryAddWithoutValidation(kv.Key, kv.Value);
							else
								req.Headers.TryAddWithoutValidation(kv.Key, kv.Value);
						}
					using (HttpResponseMessage res = await sClient.SendAsync(req, mCancel.Token))
					{
						mBytes = await res.Content.ReadAsByteArrayAsync(mCancel.Token);
						if ((int)res.StatusCode >= 400) mError = (int)res.StatusCode + " " + res.ReasonPhrase;
					}
				}
			}
			catch (Exception e)
			{
				mError = e is TaskCanceledException ? "Request timeout" : e.Message;
			}
			finally
			{
				mDone = true;
			}
		}

		public override bool keepWaiting { get { return !mDone; } }

		// null when the request succeeded
		public string error { get { return mDone ? mError : null; } }

		// a new copy each time, as Unity gives (AfDecode.decryptData decodes the array it is given in place)
		public byte[] bytes { get { return mDone && mBytes != null ? (byte[])mBytes.Clone() : new byte[0]; } }

		public string text
		{
			get
			{
				byte[] b = bytes;
				// UTF-8, without a byte order mark
				int skip = b.Length >= 3 && b[0] == 0xEF && b[1] == 0xBB && b[2] == 0xBF ? 3 : 0;
				return Encoding.UTF8.GetString(b, skip, b.Length - skip);
			}
		}

		// a placeholder bundle named after the file the address names
		public AssetBundle assetBundle
		{
			get
			{
				if (!mDone || mError != null) return null;
				if (mBundle == null)
					mBundle = AssetBundle.FromUrl(mUrl);
				return mBundle;
			}
		}

		public void Dispose()
		{
			if (!mDone) mCancel.Cancel();
		}
	}
}
