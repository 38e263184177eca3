// Stand-in for the Unity engine's WWW and WWWForm: real HTTP with HttpClient in the background, and coroutine yields.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class YieldInstruction { }

	public class WaitForEndOfFrame : YieldInstruction { }

	public class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		internal double until;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		internal readonly List<(string name, byte[] data, string fileName, string mimeType)> files = new List<(string, byte[], string, string)>();

		public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
		public void AddBinaryData(string fieldName, byte[] contents, string fileName = null, string mimeType = null) { files.Add((fieldName, contents, fileName ?? fieldName + ".png", mimeType ?? "application/octet-stream")); }

		internal HttpContent Content()
		{
			if (files.Count == 0)
				return new FormUrlEncodedContent(fields);
			var multi = new MultipartFormDataContent();
			foreach (var f in fields)
				multi.Add(new StringContent(f.Value), f.Key);
			foreach (var f in files)
				multi.Add(new ByteArrayContent(f.data), f.name, f.fileName);
			return multi;
		}
	}

	public class WWW : YieldInstruction, IDisposable
	{
		// The stand-in server's HttpListener closes a kept-alive connection after 15 s without a request,
		// so a connection idle for 10 s is dropped rather than sent on as the listener closes it.
		static readonly HttpClient client = new HttpClient(new SocketsHttpHandler { PooledConnectionIdleTimeout = TimeSpan.FromSeconds(10) }) { Timeout = TimeSpan.FromSeconds(30) };
		volatile bool done;

		public string url { get; private set; }
		public bool isDone { get { return done; } }
		public string text { get; private set; } = string.Empty;
		public byte[] bytes { get; private set; } = new byte[0];
		public string error { get; private set; }

		public WWW(string url) : this(url, (HttpContent)null) { }
		public WWW(string url, WWWForm form) : this(url, form.Content()) { }

		WWW(string url, HttpContent content)
		{
			this.url = url;
			Interlocked.Increment(ref EngineLoop.webRequestsInFlight);
			Task.Run(async () => {
				try {
					HttpResponseMessage res = content == null ? await client.GetAsync(url) : await client.PostAsync(url, content);
					bytes = await res.Content.ReadAsByteArrayAsync();
					text = System.Text.Encoding.UTF8.GetString(bytes);
					if (!res.IsSuccessStatusCode)
						error = (int)res.StatusCode + " " + res.ReasonPhrase;
				} catch (Exception e) {
					error = e.Message;
				} finally {
					done = true;
					Interlocked.Decrement(ref EngineLoop.webRequestsInFlight);
				}
			});
		}

		public void LoadImageIntoTexture(Texture2D tex) { tex.LoadImage(bytes); }

		// A new texture loaded from the bytes.
		public Texture2D texture { get { var tex = new Texture2D(2, 2); tex.LoadImage(bytes); return tex; } }

		public static string EscapeURL(string s) { return WebUtility.UrlEncode(s); }

		/// <summary>
		/// Does nothing here, so the request runs on, unlike Unity, where disposing a WWW aborts a
		/// request still in progress.
		/// </summary>
		public void Dispose() { }
	}
}
