// Stands in for the game's server (MassPackCorridor login, store, daily reward, IAP verify, player result; MassPack patcher; story config file), on 127.0.0.1 only.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using System.Web;

public static class GameServer
{
	public class Request
	{
		public string Path;
		public Dictionary<string, string> Form;
	}

	static HttpListener listener_;
	static readonly List<Request> requests_ = new List<Request>();

	public static string Url { get; private set; }

	public static List<Request> Requests
	{
		get { lock (requests_) return new List<Request>(requests_); }
	}

	// Listens on the port of serverUrl_ in the game's settings file beside the assembly.
	public static void Start()
	{
		if (listener_ != null)
			return;
		string dir = AppContext.BaseDirectory;
		JsonNode config = JsonNode.Parse(File.ReadAllText(Path.Combine(dir, "Resources", "MassPack", "MassPackCorridorConfig.json")));
		Url = "http://127.0.0.1:" + new Uri((string)config["serverUrl_"]).Port + "/";
		lock (requests_) requests_.Clear();
		listener_ = new HttpListener();
		listener_.Prefixes.Add(Url);
		listener_.Start();
		Task.Run(() => Serve(listener_));
		Console.WriteLine("[server] listening on " + Url);
	}

	public static void Stop()
	{
		if (listener_ == null)
			return;
		listener_.Close();
		listener_ = null;
	}

	static async Task Serve(HttpListener listener)
	{
		while (true)
		{
			HttpListenerContext context;
			try { context = await listener.GetContextAsync(); }
			catch (Exception) { return; }
			try { Answer(context); }
			catch (Exception e) { Console.WriteLine("[server] " + e.Message); context.Response.Abort(); }
		}
	}

	static void Answer(HttpListenerContext context)
	{
		string path = context.Request.Url.AbsolutePath.Trim('/');
		var form = new Dictionary<string, string>();
		using (var reader = new StreamReader(context.Request.InputStream))
		{
			var fields = HttpUtility.ParseQueryString(reader.ReadToEnd());
			foreach (string key in fields.AllKeys)
				if (key != null)
					form[key] = fields[key];
		}
		lock (requests_) requests_.Add(new Request { Path = path, Form = form });

		string loginId;
		if (!form.TryGetValue("player_login_id", out loginId))
			loginId = "local-" + (form.TryGetValue("device_unique_id", out string id) ? id : "player");
		string player = "\"player\": {\"key_id\": \"" + loginId + "\"}";
		string body;
		switch (path)
		{
			case "login":
				body = "{" + player + "}";
				break;
			case "store":
				body = "{" + player + ", \"store\": " + ReadData("store.json") + "}";
				break;
			case "collect_daily_reward":
				// The next reward comes at the store's local_hour.
				DateTime now = DateTime.Now, next = now.Date.AddHours((int)JsonNode.Parse(ReadData("store.json"))["daily_reward"]["local_hour"]);
				if (next <= now) next = next.AddDays(1);
				body = "{" + player + ", \"collect_daily_reward\": {\"next_reward_in_seconds\": " + Math.Ceiling((next - now).TotalSeconds) + ", \"collect_success\": \"1\"}}";
				break;
			case "verify_iap_purchase":
				// Billing is unpaid here: no purchase is ever verified.
				body = "{" + player + ", \"error\": {\"code\": 402, \"message\": \"purchase not verified\"}}";
				break;
			case "send_player_result":
				body = "{\"result\": \"ok\"}";
				break;
			case "patcher":
				body = "{\"patcher\": " + ReadData("patcher.json") + "}";
				break;
			case "story_config.yaml":
				body = ReadData("story_config.yaml");
				break;
			default:
				context.Response.StatusCode = 404;
				body = "{\"error\": {\"code\": 404}}";
				break;
		}
		byte[] bytes = Encoding.UTF8.GetBytes(body);
		context.Response.ContentLength64 = bytes.Length;
		context.Response.OutputStream.Write(bytes, 0, bytes.Length);
		context.Response.Close();
	}

	// Server data files; "{server}" stands for this server's own address.
	static string ReadData(string name)
	{
		return File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "GameServer", name)).Replace("{server}", Url);
	}
}
