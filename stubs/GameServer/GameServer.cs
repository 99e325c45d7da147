// Stand-in for the game's HTTP backend (the casino API server can't be had here): answers each request from <data folder>/<last part of the path>.json.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;

namespace GameServerStandIn
{
	public class ReceivedRequest
	{
		public string Path;
		public Dictionary<string, string> Form;
	}

	public class GameServer
	{
		private readonly HttpListener listener = new HttpListener();
		private readonly List<ReceivedRequest> requests = new List<ReceivedRequest>();
		private Task loop;

		public GameServer(string dataFolder, int port = 80)
		{
			DataFolder = dataFolder;
			Port = port;
			listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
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
			listener.Start();
			loop = Task.Run(Serve);
		}

		public void Stop()
		{
			listener.Close();
			if (loop != null) loop.Wait();
		}

		private async Task Serve()
		{
			while (true)
			{
				HttpListenerContext context;
				try { context = await listener.GetContextAsync(); }
				catch (Exception) { return; } // listener closed
				try { Answer(context); }
				catch (Exception e) { Console.WriteLine("GameServer: " + e.Message); }
			}
		}

		private void Answer(HttpListenerContext context)
		{
			HttpListenerRequest request = context.Request;
			string path = request.Url.AbsolutePath;
			Dictionary<string, string> form = ReadForm(request);
			lock (requests) requests.Add(new ReceivedRequest { Path = path, Form = form });

			string name = path.Substring(path.LastIndexOf('/') + 1);
			string file = Path.Combine(DataFolder, name + ".json");
			bool found = name.Length > 0 && File.Exists(file);

			StringBuilder line = new StringBuilder("GameServer: " + request.HttpMethod + " " + path + " -> " + (found ? "200" : "404"));
			foreach (KeyValuePair<string, string> field in form) line.Append("\n    " + field.Key + "=" + field.Value);
			Console.WriteLine(line.ToString());

			byte[] body = found ? File.ReadAllBytes(file) : Encoding.UTF8.GetBytes("no answer for " + name);
			context.Response.StatusCode = found ? 200 : 404;
			context.Response.ContentType = found ? "application/json; charset=utf-8" : "text/plain; charset=utf-8";
			context.Response.ContentLength64 = body.Length;
			context.Response.OutputStream.Write(body, 0, body.Length);
			context.Response.Close();
		}

		// The form as Unity's WWWForm posts it: urlencoded when it holds only fields, multipart/form-data otherwise.
		private static Dictionary<string, string> ReadForm(HttpListenerRequest request)
		{
			Dictionary<string, string> form = new Dictionary<string, string>();
			if (!request.HasEntityBody) return form;
			byte[] body;
			using (MemoryStream buffer = new MemoryStream())
			{
				request.InputStream.CopyTo(buffer);
				body = buffer.ToArray();
			}
			string contentType = request.ContentType ?? string.Empty;
			Match boundary = Regex.Match(contentType, "boundary=\"?([^\";]+)\"?");
			if (contentType.StartsWith("multipart/form-data") && boundary.Success)
			{
				string text = Encoding.UTF8.GetString(body);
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
				foreach (string pair in Encoding.UTF8.GetString(body).Split('&'))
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
			ManualResetEvent stop = new ManualResetEvent(false);
			Console.CancelKeyPress += (sender, e) => { e.Cancel = true; stop.Set(); };
			stop.WaitOne();
			server.Stop();
		}
	}
}
