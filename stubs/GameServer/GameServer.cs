// Stand-in for the game's HTTP backend (the casino API server can't be had here): answers each request from <data folder>/<last part of the path>.json.
// It listens on 127.0.0.1 and answers whatever host name a request names (a run may point partner hosts at this machine).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

namespace GameServerStandIn
{
	public class ReceivedRequest
	{
		public string Path;
		public Dictionary<string, string> Form;
	}

	public class GameServer
	{
		private readonly WebApplication app;
		private readonly List<ReceivedRequest> requests = new List<ReceivedRequest>();

		public GameServer(string dataFolder, int port = 80)
		{
			DataFolder = dataFolder;
			Port = port;
			WebApplicationBuilder builder = WebApplication.CreateSlimBuilder();
			builder.Logging.ClearProviders();
			builder.WebHost.ConfigureKestrel(options => options.Listen(IPAddress.Loopback, port));
			app = builder.Build();
			app.Run(Answer);
		}

		public int Port { get; private set; }

		// The folder the answers are read from; may be changed while running.
		public string DataFolder { get; set; }

		// A copy of the requests received so far, oldest first.
		public List<ReceivedRequest> Requests
		{
			get { lock (requests) return new List<ReceivedRequest>(requests); }
		}

		public void Start()
		{
			app.StartAsync().Wait();
		}

		public void Stop()
		{
			app.StopAsync().Wait();
		}

		private async Task Answer(HttpContext context)
		{
			HttpRequest request = context.Request;
			string path = request.Path.Value ?? "/";
			Dictionary<string, string> form = await ReadForm(request);
			lock (requests) requests.Add(new ReceivedRequest { Path = path, Form = form });

			string name = path.Substring(path.LastIndexOf('/') + 1);
			string file = Path.Combine(DataFolder, name + ".json");
			bool found = name.Length > 0 && File.Exists(file);

			StringBuilder line = new StringBuilder("GameServer: " + request.Method + " " + request.Host + path + " -> " + (found ? "200" : "404"));
			foreach (KeyValuePair<string, string> field in form) line.Append("\n    " + field.Key + "=" + field.Value);
			Console.WriteLine(line.ToString());

			byte[] body = found ? File.ReadAllBytes(file) : Encoding.UTF8.GetBytes("no answer for " + name);
			context.Response.StatusCode = found ? 200 : 404;
			context.Response.ContentType = found ? "application/json; charset=utf-8" : "text/plain; charset=utf-8";
			await context.Response.Body.WriteAsync(body, 0, body.Length);
		}

		// The form as Unity's WWWForm posts it: urlencoded when it holds only fields, multipart/form-data otherwise.
		// Field names are kept as sent (PHP tells "platformId" from "platformID"; a repeated one keeps its last value).
		private static async Task<Dictionary<string, string>> ReadForm(HttpRequest request)
		{
			Dictionary<string, string> form = new Dictionary<string, string>();
			MemoryStream buffer = new MemoryStream();
			await request.Body.CopyToAsync(buffer);
			string text = Encoding.UTF8.GetString(buffer.ToArray());
			string contentType = request.ContentType ?? string.Empty;
			Match boundary = Regex.Match(contentType, "boundary=\"?([^\";]+)\"?");
			if (contentType.StartsWith("multipart/form-data") && boundary.Success)
			{
				foreach (string part in text.Split("--" + boundary.Groups[1].Value))
				{
					int split = part.IndexOf("\r\n\r\n");
					if (split < 0) continue;
					Match name = Regex.Match(part.Substring(0, split), "\\bname=\"([^\"]*)\"");
					if (!name.Success) continue;
					string value = part.Substring(split + 4);
					if (value.EndsWith("\r\n")) value = value.Substring(0, value.Length - 2);
					form[name.Groups[1].Value] = value;
				}
			}
			else
			{
				foreach (string pair in text.Split('&'))
				{
					if (pair.Length == 0) continue;
					string[] kv = pair.Split('=', 2);
					form[Unescape(kv[0])] = kv.Length > 1 ? Unescape(kv[1]) : string.Empty;
				}
			}
			return form;
		}

		private static string Unescape(string s)
		{
			return Uri.UnescapeDataString(s.Replace('+', ' '));
		}

		// GameServer [data folder] [port]: the folder defaults to the data/ copied beside the program, the port to 80. Runs until killed.
		public static void Main(string[] args)
		{
			string folder = args.Length > 0 && args[0].Length > 0 ? args[0] : Path.Combine(AppContext.BaseDirectory, "data");
			int port = args.Length > 1 ? int.Parse(args[1]) : 80;
			GameServer server = new GameServer(Path.GetFullPath(folder), port);
			server.Start();
			Console.WriteLine("GameServer: listening on http://127.0.0.1:" + port + "/, answers from " + server.DataFolder);
			// The web host's console lifetime stops it on Ctrl+C, SIGINT or SIGTERM.
			server.app.WaitForShutdown();
		}
	}
}
