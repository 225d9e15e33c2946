// Part of the stand-in for the game's server: HTTP on 127.0.0.1, the payloads crypted with the game's Crypt.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using System.Xml.Linq;
using RenteNix;

namespace GameServer
{
	public class Server
	{
		// A blank (transparent) 1x1 PNG.
		static readonly byte[] blankPng = Convert.FromBase64String(
			"iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAAC0lEQVR42mNgAAIAAAUAAen63NgAAAAASUVORK5CYII=");

		HttpListener listener;

		public Server() : this(AppContext.BaseDirectory)
		{
		}

		public Server(string configFolder)
		{
			Game = new Game(TournamentConfig.Load(Path.Combine(configFolder, "tournaments.xml")),
				Product.Load(Path.Combine(configFolder, "products.xml")));
		}

		public Game Game { get; private set; }
		public int Port { get; private set; }

		// The form {server} takes in the game's URL settings (no trailing slash).
		public string Url { get { return "http://127.0.0.1:" + Port; } }

		public IReadOnlyDictionary<string, Player> Players { get { return Game.Players; } }
		public IReadOnlyList<Tournament> Tournaments { get { return Game.Tournaments; } }

		public void SetWantedVersion(string version)
		{
			Game.SetWantedVersion(version);
		}

		public void SetLeaguePoints(string uid, long points)
		{
			Game.SetLeaguePoints(uid, points);
		}

		public bool EndTournament(string tournamentId)
		{
			return Game.EndTournament(tournamentId);
		}

		public void Start(int port)
		{
			for (int attempt = 0; ; attempt++)
			{
				int p = port != 0 ? port : FreePort();
				var l = new HttpListener();
				l.Prefixes.Add("http://127.0.0.1:" + p + "/");
				try
				{
					l.Start();
				}
				catch (HttpListenerException)
				{
					l.Close();
					if (port != 0 || attempt >= 5)
					{
						throw;
					}
					continue;
				}
				listener = l;
				Port = p;
				break;
			}
			HttpListener current = listener;
			Task.Run(() => Loop(current));
		}

		public void Stop()
		{
			if (listener != null)
			{
				listener.Close();
				listener = null;
			}
		}

		static int FreePort()
		{
			var t = new TcpListener(IPAddress.Loopback, 0);
			t.Start();
			int port = ((IPEndPoint)t.LocalEndpoint).Port;
			t.Stop();
			return port;
		}

		async Task Loop(HttpListener l)
		{
			while (l.IsListening)
			{
				HttpListenerContext ctx;
				try
				{
					ctx = await l.GetContextAsync();
				}
				catch (Exception)
				{
					return;
				}
				_ = Task.Run(() => Handle(ctx));
			}
		}

		void Handle(HttpListenerContext ctx)
		{
			try
			{
				string path = "/" + string.Join("/", ctx.Request.Url.AbsolutePath.Split('/', StringSplitOptions.RemoveEmptyEntries));
				if (ctx.Request.HttpMethod == "POST")
				{
					Post(ctx, path);
				}
				else
				{
					Get(ctx, path);
				}
			}
			catch (Exception e)
			{
				try
				{
					Send(ctx, 500, "text/plain", Encoding.UTF8.GetBytes(e.Message));
				}
				catch (Exception)
				{
				}
			}
		}

		void Post(HttpListenerContext ctx, string path)
		{
			string body;
			using (var reader = new StreamReader(ctx.Request.InputStream, Encoding.UTF8))
			{
				body = reader.ReadToEnd();
			}
			string data = ParseQuery(body).GetValueOrDefault("data");
			string plain = data == null ? null : new Crypt().GetDecrypted(data);
			if (plain == null)
			{
				Send(ctx, 400, "text/plain", Encoding.UTF8.GetBytes("bad payload"));
				return;
			}
			XElement answer = Game.Answer(path, ParseQuery(plain)) ?? Game.Error("unknown request " + path);
			string crypted = new Crypt().GetCrypted(answer.ToString(SaveOptions.DisableFormatting));
			Send(ctx, 200, "text/plain; charset=utf-8", Encoding.UTF8.GetBytes(crypted));
		}

		void Get(HttpListenerContext ctx, string path)
		{
			if (path.StartsWith("/bundles/", StringComparison.Ordinal) && path.EndsWith(".unity3d", StringComparison.Ordinal))
			{
				string name = path.Substring("/bundles/".Length, path.Length - "/bundles/".Length - ".unity3d".Length);
				Send(ctx, 200, "application/octet-stream", Encoding.UTF8.GetBytes("RNXBUNDLE\n" + name + "\n"));
			}
			else if (path.StartsWith("/avatar/", StringComparison.Ordinal))
			{
				Send(ctx, 200, "image/png", blankPng);
			}
			else
			{
				string html = "<html><head><title>RenteNix</title></head><body><p>RenteNix: " + WebUtility.HtmlEncode(path) + "</p></body></html>";
				Send(ctx, 200, "text/html; charset=utf-8", Encoding.UTF8.GetBytes(html));
			}
		}

		static Dictionary<string, string> ParseQuery(string text)
		{
			var q = new Dictionary<string, string>();
			foreach (string pair in text.Split('&', StringSplitOptions.RemoveEmptyEntries))
			{
				int eq = pair.IndexOf('=');
				string key = WebUtility.UrlDecode(eq < 0 ? pair : pair.Substring(0, eq));
				q[key] = eq < 0 ? "" : WebUtility.UrlDecode(pair.Substring(eq + 1));
			}
			return q;
		}

		static void Send(HttpListenerContext ctx, int status, string contentType, byte[] bytes)
		{
			ctx.Response.StatusCode = status;
			ctx.Response.ContentType = contentType;
			ctx.Response.ContentLength64 = bytes.Length;
			ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
			ctx.Response.Close();
		}
	}
}
