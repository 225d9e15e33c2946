// Stand-in for BestHTTP: HTTPRequest (a request over System.Net.Http; also an IEnumerator that runs while the request does).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using UnityEngine.StandIn;

namespace BestHTTP
{
	public enum HTTPMethods { Get, Head, Post, Put, Delete, Patch }

	public enum HTTPRequestStates { Initial, Queued, Processing, Finished, Error, Aborted, ConnectionTimedOut, TimedOut }

	public delegate void OnRequestFinishedDelegate(HTTPRequest originalRequest, HTTPResponse response);

	public sealed class HTTPRequest : IEnumerator
	{
		static readonly HttpClient client = new HttpClient();
		readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		Task<HTTPResponse> task;
		int sentFrame;

		public HTTPRequest(Uri uri) : this(uri, HTTPMethods.Get, null) { }
		public HTTPRequest(Uri uri, OnRequestFinishedDelegate callback) : this(uri, HTTPMethods.Get, callback) { }
		public HTTPRequest(Uri uri, HTTPMethods methodType) : this(uri, methodType, null) { }

		public HTTPRequest(Uri uri, HTTPMethods methodType, OnRequestFinishedDelegate callback)
		{
			Uri = uri;
			MethodType = methodType;
			Callback = callback;
			State = HTTPRequestStates.Initial;
		}

		public Uri Uri { get; private set; }
		public HTTPMethods MethodType { get; set; }
		public OnRequestFinishedDelegate Callback { get; set; }
		public HTTPRequestStates State { get; private set; }
		public HTTPResponse Response { get; private set; }
		public Exception Exception { get; private set; }
		public bool IsDone { get { return State >= HTTPRequestStates.Finished; } }

		public void AddField(string fieldName, string value)
		{
			fields.Add(new KeyValuePair<string, string>(fieldName, value));
		}

		public HTTPRequest Send()
		{
			if (State != HTTPRequestStates.Initial)
			{
				return this;
			}
			State = HTTPRequestStates.Processing;
			sentFrame = UnityEngine.Time.frameCount;
			HttpRequestMessage message = new HttpRequestMessage(new HttpMethod(MethodType.ToString().ToUpperInvariant()), Uri);
			if (fields.Count > 0 && MethodType != HTTPMethods.Get && MethodType != HTTPMethods.Head)
			{
				message.Content = new FormUrlEncodedContent(fields);
			}
			task = Task.Run(() => Run(message));
			Player.TrackPending(task.ContinueWith(t => { }));
			HTTPUpdateDelegator.Watch(this);
			return this;
		}

		static async Task<HTTPResponse> Run(HttpRequestMessage message)
		{
			using (message)
			using (HttpResponseMessage r = await client.SendAsync(message).ConfigureAwait(false))
			{
				byte[] data = await r.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
				return new HTTPResponse((int)r.StatusCode, r.ReasonPhrase, data);
			}
		}

		// On the main thread: takes the result once the request is done and runs the callback; true when done.
		// As in the library, never in the frame that sent it.
		internal bool Poll()
		{
			if (IsDone)
			{
				return true;
			}
			if (task == null || !task.IsCompleted || UnityEngine.Time.frameCount <= sentFrame)
			{
				return false;
			}
			if (task.Status == TaskStatus.RanToCompletion)
			{
				Response = task.Result;
				State = HTTPRequestStates.Finished;
			}
			else
			{
				// Here any failure, a timeout included, ends as Error; BestHTTP reports timeouts
				// as TimedOut or ConnectionTimedOut.
				Exception = task.Exception != null ? task.Exception.GetBaseException() : new TaskCanceledException();
				State = HTTPRequestStates.Error;
			}
			if (Callback != null)
			{
				try
				{
					Callback(this, Response);
				}
				catch (Exception e)
				{
					UnityEngine.Debug.LogException(e);
				}
			}
			return true;
		}

		public object Current { get { return null; } }

		public bool MoveNext()
		{
			return !Poll();
		}

		public void Reset()
		{
			throw new NotSupportedException();
		}
	}
}
