// Stands in for the game server: a loopback HTTP listener that answers each request from answers/<Class>.<event>.json.
//
// Answer files: the file's content is the reply's "data", with each {name} replaced by the request's
// parameter of that name, else by a value the server remembers (JSON-escaped); {name|text} falls back to text;
// {server_url} is this server's address (for pictures that the game loads by their full address).
// When a {name} can't be filled, <Class>.<event>.unknown.json answers instead, if it exists.
// An answer's "remember" object holds values the server keeps for later answers, in the file that
// GAME_SERVER_MEMORY names (else server_memory.json beside the program), so a second start finds them;
// a remembered null forgets that value.
// A file whose top level is an object with the key "data" is the whole reply instead: its keys
// (data, header_stats, alerts, response, tutorial_info, ...) are sent as written, and "response" ("OK"),
// "alerts" ([]) and "header_stats" (answers/header_stats.json, filled likewise) are added when missing.
// A file that is not JSON is the whole reply as it stands.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.RegularExpressions;
using System.Threading;

public class GameServer
{
	public class Request
	{
		public string Class;
		public string Event;
		public Dictionary<string, string> Parameters;
	}

	// ServerManager's character tables: requests come encoded frm -> to, replies go out the same way.
	const string Frm = "+={|}0123456789()ABCDEFGHIJKLMNOPQRSTUVWXYZ[]abcdefghijklmnopqrstuvwxyz";
	const string To = "ABCDEFGHIJKLMNOP[]0123456789QRST()abcdefghijklmnopqrstuvwxyzUVWXYZ{|}+=";
	// Parameters the game adds to every request, left out of the log line.
	static readonly HashSet<string> Fixed = new HashSet<string> { "module", "class", "event", "app_ver", "platform", "unity", "device_type", "on_live", "device_generation", "uuid", "key1", "key2", "build" };

	readonly string answersDir;
	readonly bool encoded;
	readonly string uploadsDir = Path.Combine(Path.GetTempPath(), "GameServerUploads");
	readonly List<Request> requests = new List<Request>();
	readonly string memoryFile;
	readonly Dictionary<string, string> memory;
	HttpListener listener;
	int uploads;

	public string Url { get; private set; }

	public GameServer(string answersDir = null, string encoding = "both")
	{
		this.answersDir = answersDir ?? Path.Combine(AppContext.BaseDirectory, "answers");
		encoded = encoding == "both";
		memoryFile = Environment.GetEnvironmentVariable("GAME_SERVER_MEMORY") ?? Path.Combine(AppContext.BaseDirectory, "server_memory.json");
		memory = File.Exists(memoryFile) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(memoryFile)) : new Dictionary<string, string>();
	}

	public List<Request> Requests
	{
		get { lock (requests) return new List<Request>(requests); }
	}

	public void Clear()
	{
		lock (requests) requests.Clear();
	}

	public void Start()
	{
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		Url = "http://127.0.0.1:" + port + "/";
		listener = new HttpListener();
		listener.Prefixes.Add(Url);
		listener.Start();
		new Thread(Serve) { IsBackground = true }.Start();
	}

	public void Stop()
	{
		if (listener != null)
			listener.Close();
		listener = null;
	}

	void Serve()
	{
		HttpListener l = listener;
		while (l != null && l.IsListening) {
			HttpListenerContext ctx;
			try {
				ctx = l.GetContext();
			} catch (Exception) {
				return;
			}
			ThreadPool.QueueUserWorkItem(_ => Handle(ctx));
		}
	}

	void Handle(HttpListenerContext ctx)
	{
		HttpListenerResponse res = ctx.Response;
		try {
			HttpListenerRequest req = ctx.Request;
			byte[] body;
			using (MemoryStream ms = new MemoryStream()) {
				req.InputStream.CopyTo(ms);
				body = ms.ToArray();
			}
			Dictionary<string, string> query = new Dictionary<string, string>();
			foreach (string k in req.QueryString.AllKeys)
				if (k != null)
					query[k] = req.QueryString.GetValues(k)[0];

			if (req.HttpMethod == "GET") {
				Record(query);
				Send(res, new UnityEngine.Texture2D(1, 1).EncodeToPNG(), "image/png");
			} else if ((req.ContentType ?? "").StartsWith("multipart/form-data")) {
				string name = StoreUpload(body, req.ContentType, query.GetValueOrDefault("class", "upload"));
				query["upload"] = name;
				Record(query);
				string path = JsonEncodedText.Encode(Url + "?module=controls&class=MImages&event=get_image&name=" + name, JavaScriptEncoder.UnsafeRelaxedJsonEscaping).Value;
				Send(res, Encoding.UTF8.GetBytes("{\"response\":\"OK\",\"data\":{\"Avatar Path\":\"" + path + "\"}}"), "application/json");
			} else {
				string raw = null;
				foreach (string pair in Encoding.UTF8.GetString(body).Split('&')) {
					int eq = pair.IndexOf('=');
					if (eq > 0 && WebUtility.UrlDecode(pair.Substring(0, eq)) == "RAW_POST")
						raw = WebUtility.UrlDecode(pair.Substring(eq + 1));
				}
				if (raw == null)
					throw new FormatException("no RAW_POST");
				string json = Encoding.UTF8.GetString(Convert.FromBase64String(Tr(raw, To, Frm)));
				Dictionary<string, string> p = new Dictionary<string, string>();
				using (JsonDocument doc = JsonDocument.Parse(json))
					foreach (JsonProperty prop in doc.RootElement.EnumerateObject())
						p[prop.Name] = WebUtility.UrlDecode(prop.Value.ValueKind == JsonValueKind.String ? prop.Value.GetString() : prop.Value.GetRawText());
				Request r = Record(p);
				string reply = Reply(r);
				Send(res, Encoding.UTF8.GetBytes(encoded ? Tr(Convert.ToBase64String(Encoding.UTF8.GetBytes(reply)), Frm, To) : reply), "text/plain");
			}
		} catch (Exception e) {
			Console.WriteLine("SERVER error, replied 400: " + e.Message);
			try {
				res.StatusCode = 400;
				res.Close();
			} catch (Exception) {
			}
		}
	}

	Request Record(Dictionary<string, string> p)
	{
		Request r = new Request { Class = p.GetValueOrDefault("class", ""), Event = p.GetValueOrDefault("event", ""), Parameters = p };
		lock (requests) requests.Add(r);
		IEnumerable<string> shown = p.Keys.Where(k => !Fixed.Contains(k) && k != "user_id").Append("user_id").Where(p.ContainsKey).Select(k => k + "=" + p[k]);
		Console.WriteLine(("SERVER " + r.Class + "/" + r.Event + " " + string.Join(" ", shown)).TrimEnd());
		return r;
	}

	string Reply(Request r)
	{
		string file = Path.Combine(answersDir, r.Class + "." + r.Event + ".json");
		string text = "{}";
		bool missing = false;
		if (File.Exists(file))
			text = Fill(File.ReadAllText(file), r, ref missing);
		else
			Console.WriteLine("SERVER no answer for " + r.Class + "/" + r.Event + ": empty data");
		string unknown = Path.ChangeExtension(file, ".unknown.json");
		if (missing && File.Exists(unknown))
			text = Fill(File.ReadAllText(unknown), r, ref missing);

		// Built from the raw texts so the escapes stay as written.
		Dictionary<string, string> parts = new Dictionary<string, string>();
		JsonDocument doc;
		try {
			doc = JsonDocument.Parse(text);
		} catch (JsonException) {
			return text;
		}
		using (doc) {
			JsonElement root = doc.RootElement;
			if (root.ValueKind == JsonValueKind.Object && root.TryGetProperty("data", out _))
				foreach (JsonProperty prop in root.EnumerateObject())
					parts[prop.Name] = prop.Value.GetRawText();
			else
				parts["data"] = root.GetRawText();
		}
		if (parts.Remove("remember", out string remember)) {
			lock (memory) {
				using (JsonDocument remembered = JsonDocument.Parse(remember))
					foreach (JsonProperty prop in remembered.RootElement.EnumerateObject())
						if (prop.Value.ValueKind == JsonValueKind.Null)
							memory.Remove(prop.Name);
						else
							memory[prop.Name] = prop.Value.GetString();
				File.WriteAllText(memoryFile, JsonSerializer.Serialize(memory));
			}
		}
		parts.TryAdd("response", "\"OK\"");
		parts.TryAdd("alerts", "[]");
		if (!parts.ContainsKey("header_stats")) {
			string stats = Path.Combine(answersDir, "header_stats.json");
			parts["header_stats"] = File.Exists(stats) ? Fill(File.ReadAllText(stats).Trim(), r, ref missing) : "{}";
		}
		return "{" + string.Join(",", parts.Select(kv => JsonSerializer.Serialize(kv.Key) + ":" + kv.Value)) + "}";
	}

	string Fill(string text, Request r, ref bool missing)
	{
		bool unfilled = false;
		text = Regex.Replace(text, @"\{([A-Za-z_][A-Za-z0-9_]*)(\|[^{}""]*)?\}", m => {
			string name = m.Groups[1].Value, v;
			lock (memory)
				if (!r.Parameters.TryGetValue(name, out v) && !memory.TryGetValue(name, out v))
					v = name == "server_url" ? Url : m.Groups[2].Success ? m.Groups[2].Value.Substring(1) : null;
			if (v == null) {
				unfilled = true;
				return m.Value;
			}
			return JsonEncodedText.Encode(v, JavaScriptEncoder.UnsafeRelaxedJsonEscaping).Value;
		});
		missing = unfilled;
		return text;
	}

	// ServerManager.MyStrTr: each character of frm becomes the one at the same index in to.
	static string Tr(string s, string frm, string to)
	{
		char[] c = s.ToCharArray();
		for (int j = 0; j < c.Length; j++) {
			int i = frm.IndexOf(c[j]);
			if (i >= 0)
				c[j] = to[i];
		}
		return new string(c);
	}

	// Stores the "upload" part of a multipart body and returns the stored file's name.
	string StoreUpload(byte[] body, string contentType, string prefix)
	{
		string boundary = contentType.Substring(contentType.IndexOf("boundary=") + 9).Split(';')[0].Trim('"', ' ');
		string all = Encoding.Latin1.GetString(body);
		foreach (string part in all.Split("--" + boundary)) {
			int end = part.IndexOf("\r\n\r\n");
			if (end < 0 || !Regex.IsMatch(part.Substring(0, end), "name=\"?upload\"?(;|\\s|$)"))
				continue;
			string data = part.Substring(end + 4);
			if (data.EndsWith("\r\n"))
				data = data.Substring(0, data.Length - 2);
			Directory.CreateDirectory(uploadsDir);
			string name = prefix + "_" + Interlocked.Increment(ref uploads) + "_" + Guid.NewGuid().ToString("N").Substring(0, 8) + ".png";
			File.WriteAllBytes(Path.Combine(uploadsDir, name), Encoding.Latin1.GetBytes(data));
			return name;
		}
		throw new FormatException("no upload part");
	}

	static void Send(HttpListenerResponse res, byte[] bytes, string type)
	{
		res.ContentType = type;
		res.ContentLength64 = bytes.Length;
		res.OutputStream.Write(bytes, 0, bytes.Length);
		res.Close();
	}
}
