// Stand-in for the program's online clip server (mainManager.urlServer): an HTTP server on a
// loopback port answering the forms (p, p2, p3, p4) that the share and media pages post. Started
// from the command line it keeps its users and clips in a file; made in a test, in memory only.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Threading;

public class ClipServer
{
	private class Clip
	{
		public int id;
		public int like;
		public string artist;
		public string name;
		public string data;
	}

	private readonly HttpListener listener = new HttpListener();
	private class Saved
	{
		public Dictionary<string, string> users;
		public List<Clip> clips;
	}

	private static readonly JsonSerializerOptions withFields = new JsonSerializerOptions { IncludeFields = true };
	private readonly string file;
	private Dictionary<string, string> users = new Dictionary<string, string>();
	private List<Clip> clips = new List<Clip>();
	private readonly object gate = new object();

	public string Url { get; }

	public ClipServer(int port, string file = null)
	{
		this.file = file;
		if (file != null && File.Exists(file))
		{
			Saved saved = JsonSerializer.Deserialize<Saved>(File.ReadAllText(file), withFields);
			users = saved.users;
			clips = saved.clips;
		}
		if (port == 0)
		{
			var probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
		}
		Url = "http://127.0.0.1:" + port + "/";
		listener.Prefixes.Add(Url);
	}

	public void Start()
	{
		listener.Start();
		new Thread(Serve) { IsBackground = true }.Start();
	}

	public void Stop()
	{
		listener.Close();
	}

	private void Serve()
	{
		while (listener.IsListening)
		{
			HttpListenerContext ctx;
			try
			{
				ctx = listener.GetContext();
			}
			catch (Exception)
			{
				return;
			}
			ThreadPool.QueueUserWorkItem(_ => Handle(ctx));
		}
	}

	private void Handle(HttpListenerContext ctx)
	{
		string body = new StreamReader(ctx.Request.InputStream, Encoding.UTF8).ReadToEnd();
		var form = new Dictionary<string, string>();
		foreach (string pair in (ctx.Request.HttpMethod == "POST" ? body : ctx.Request.Url.Query.TrimStart('?')).Split('&'))
		{
			int eq = pair.IndexOf('=');
			if (eq > 0)
			{
				form[WebUtility.UrlDecode(pair.Substring(0, eq))] = WebUtility.UrlDecode(pair.Substring(eq + 1));
			}
		}
		string Field(string key) => form.TryGetValue(key, out string v) ? v : "";
		int status = 200;
		string answer;
		lock (gate)
		{
			Clip clip = int.TryParse(Field("p2"), out int id) ? clips.Find(c => c.id == id) : null;
			switch (Field("p"))
			{
				case "Register":
					answer = Guid.NewGuid().ToString("N");
					users[answer] = Field("p2");
					break;
				case "UploadClip":
					if (!users.TryGetValue(Field("p2"), out string artist))
					{
						status = 403;
						answer = "unknown token";
						break;
					}
					clips.Add(new Clip { id = clips.Count + 1, artist = artist, data = Field("p3"), name = Field("p4") });
					answer = "OK";
					break;
				case "GetBestClips":
					answer = List(clips.OrderByDescending(c => c.like).ThenByDescending(c => c.id));
					break;
				case "GetNewClips":
					answer = List(clips.OrderByDescending(c => c.id));
					break;
				case "GetClipData":
					status = clip == null ? 404 : 200;
					answer = clip == null ? "unknown clip" : clip.data;
					break;
				case "SetLike":
					status = clip == null ? 404 : 200;
					answer = clip == null ? "unknown clip" : (++clip.like).ToString();
					break;
				default:
					status = 400;
					answer = "unknown request";
					break;
			}
			if (file != null && status == 200 && (Field("p") == "Register" || Field("p") == "UploadClip" || Field("p") == "SetLike"))
			{
				File.WriteAllText(file, JsonSerializer.Serialize(new Saved { users = users, clips = clips }, withFields));
			}
		}
		Console.WriteLine(ctx.Request.HttpMethod + " p=" + Field("p") + " p2=" + Field("p2") + " -> " + status);
		byte[] bytes = Encoding.UTF8.GetBytes(answer);
		ctx.Response.StatusCode = status;
		ctx.Response.ContentType = "text/plain; charset=utf-8";
		ctx.Response.ContentLength64 = bytes.Length;
		ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
		ctx.Response.Close();
	}

	private static string List(IEnumerable<Clip> list)
	{
		return JsonSerializer.Serialize(list.Select(c => new Dictionary<string, object> { ["id"] = c.id.ToString(), ["like"] = c.like, ["nameArtist"] = c.artist, ["name"] = c.name }));
	}

	public static void Main(string[] args)
	{
		var server = new ClipServer(args.Length > 0 ? int.Parse(args[0]) : 8642, args.Length > 1 ? args[1] : "clipserver.json");
		server.Start();
		Console.WriteLine("Clip server at " + server.Url + " (Ctrl+C to stop)");
		System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
	}
}
