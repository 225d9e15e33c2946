// Stand-in for the Unity engine (UnityEngine): WWW, an HTTP request over System.Net.Http (file:// reads a local file).
// The request is tracked by the player loop: it is done in the frame after the one that made it, never earlier.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using UnityEngine.StandIn;

namespace UnityEngine
{
	public sealed class WWW : CustomYieldInstruction, IDisposable
	{
		sealed class Response
		{
			internal string error;
			internal byte[] bytes = new byte[0];
			internal Dictionary<string, string> headers = new Dictionary<string, string>();
		}

		static readonly HttpClient client = new HttpClient(new HttpClientHandler { UseCookies = false });

		readonly string m_Url;
		readonly Task<Response> task;
		readonly int startFrame;
		Texture2D m_Texture;
		AssetBundle m_Bundle;

		public WWW(string url) : this(url, null, null)
		{
		}

		public WWW(string url, WWWForm form) : this(url, form.data, form.headers)
		{
		}

		public WWW(string url, byte[] postData) : this(url, postData, null)
		{
		}

		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			m_Url = url;
			startFrame = Time.frameCount;
			task = Task.Run(() => Fetch(url, postData, headers));
			Player.TrackPending(task);
		}

		static async Task<Response> Fetch(string url, byte[] postData, Dictionary<string, string> headers)
		{
			var r = new Response();
			try
			{
				var uri = new Uri(url);
				if (uri.IsFile)
				{
					r.bytes = File.ReadAllBytes(uri.LocalPath);
					r.headers["CONTENT-LENGTH"] = r.bytes.Length.ToString();
					return r;
				}
				var request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, uri);
				if (postData != null)
				{
					request.Content = new ByteArrayContent(postData);
					request.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
				}
				if (headers != null)
					foreach (KeyValuePair<string, string> h in headers)
					{
						if (request.Content != null && h.Key.StartsWith("Content-", StringComparison.OrdinalIgnoreCase))
						{
							request.Content.Headers.Remove(h.Key);
							request.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
						}
						else
							request.Headers.TryAddWithoutValidation(h.Key, h.Value);
					}
				using (HttpResponseMessage response = await client.SendAsync(request).ConfigureAwait(false))
				{
					r.bytes = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
					int code = (int)response.StatusCode;
					r.headers["STATUS"] = "HTTP/" + response.Version + " " + code + " " + response.ReasonPhrase;
					foreach (KeyValuePair<string, IEnumerable<string>> h in response.Headers)
						r.headers[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
					foreach (KeyValuePair<string, IEnumerable<string>> h in response.Content.Headers)
						r.headers[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
					if (code >= 400)
						r.error = code + " " + response.ReasonPhrase;
				}
			}
			catch (Exception e)
			{
				r.error = e.Message;
			}
			return r;
		}

		// The result, once the player loop has moved past the frame of the request.
		Response Result
		{
			get { return Time.frameCount > startFrame && task.IsCompleted ? task.Result : null; }
		}

		public string url { get { return m_Url; } }
		public bool isDone { get { return Result != null; } }
		public override bool keepWaiting { get { return !isDone; } }
		/// <summary>
		/// This is only 0 or 1 here, while Unity reports partial progress during a download.
		/// </summary>
		public float progress { get { return isDone ? 1f : 0f; } }
		public string error { get { return Result?.error; } }
		public byte[] bytes { get { return Result?.bytes ?? new byte[0]; } }
		/// <summary>
		/// This stays 0 until the request is done, while in Unity it grows as data arrives.
		/// </summary>
		public int bytesDownloaded { get { return Result?.bytes.Length ?? 0; } }

		public string text
		{
			get { return Result == null ? "" : new StreamReader(new MemoryStream(Result.bytes), Encoding.UTF8, true).ReadToEnd(); }
		}

		public Dictionary<string, string> responseHeaders
		{
			get { return Result == null ? new Dictionary<string, string>() : new Dictionary<string, string>(Result.headers); }
		}

		public Texture2D texture
		{
			get
			{
				if (m_Texture == null && isDone)
				{
					m_Texture = new Texture2D(2, 2);
					m_Texture.LoadImage(bytes);
				}
				return m_Texture;
			}
		}

		public AssetBundle assetBundle
		{
			get
			{
				if (m_Bundle == null && isDone)
					m_Bundle = AssetBundle.FromBytes(bytes, m_Url);
				return m_Bundle;
			}
		}

		/// <summary>
		/// This does nothing here, while in Unity disposing aborts a running request and releases
		/// it.
		/// </summary>
		public void Dispose()
		{
		}

		// As Unity's: spaces become '+'.
		public static string EscapeURL(string s)
		{
			return s == null ? null : Uri.EscapeDataString(s).Replace("%20", "+");
		}

		public static string UnEscapeURL(string s)
		{
			return s == null ? null : WebUtility.UrlDecode(s);
		}
	}
}
