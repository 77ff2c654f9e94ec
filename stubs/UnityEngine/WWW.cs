// Stand-in for the engine's WWW and WWWForm: real HTTP on a background task, sent only to the host that the WWW_HOST setting names.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

		public void AddField(string fieldName, string value)
		{
			fields.Add(new KeyValuePair<string, string>(fieldName, value ?? ""));
		}

		public void AddField(string fieldName, int i)
		{
			AddField(fieldName, i.ToString());
		}
	}

	/// <summary>
	/// WWW_HOST (for example http://127.0.0.1:8080) takes the place of the scheme, host and port of
	/// every address; without it, or with GAME_NETWORK=off, nothing is sent and the request fails
	/// as it does offline. A WWW is done once its answer is in: the first time a script or a
	/// coroutine asks, it waits up to Timeout for that answer, so a reply from this machine is
	/// there by the next frame whatever the machine's speed.
	/// </summary>
	public class WWW : IWaitable, IDisposable
	{
		class Result
		{
			public byte[] bytes = new byte[0];
			public string error;
		}

		static readonly TimeSpan Timeout = TimeSpan.FromSeconds(10);
		static readonly HttpClient client = MakeClient();

		readonly Task<Result> task;
		readonly CancellationTokenSource cancel = new CancellationTokenSource();

		public WWW(string url) : this(url, null)
		{
		}

		public WWW(string url, WWWForm form)
		{
			string host = Environment.GetEnvironmentVariable("WWW_HOST");
			string address = null;
			string failure = null;
			Uri given;
			if (!Uri.TryCreate(url, UriKind.Absolute, out given))
			{
				failure = "<url> malformed";
			}
			else if (string.IsNullOrEmpty(host) || Environment.GetEnvironmentVariable("GAME_NETWORK") == "off")
			{
				failure = "Could not resolve host: " + given.Host;
			}
			else
			{
				address = host.TrimEnd('/') + given.PathAndQuery;
			}
			if (failure != null)
			{
				Result r = new Result();
				r.error = failure;
				task = Task.FromResult(r);
				return;
			}
			HttpContent content = (form != null) ? new FormUrlEncodedContent(form.fields) : null;
			CancellationToken token = cancel.Token;
			task = Task.Run(() => Send(address, content, token));
		}

		static HttpClient MakeClient()
		{
			HttpClientHandler handler = new HttpClientHandler();
			// Only the WWW_HOST address is ever contacted: no proxy, no redirect elsewhere.
			handler.UseProxy = false;
			handler.AllowAutoRedirect = false;
			HttpClient c = new HttpClient(handler);
			c.Timeout = Timeout;
			return c;
		}

		static async Task<Result> Send(string address, HttpContent content, CancellationToken token)
		{
			Result r = new Result();
			try
			{
				HttpResponseMessage response = (content != null)
					? await client.PostAsync(address, content, token)
					: await client.GetAsync(address, token);
				using (response)
				{
					r.bytes = await response.Content.ReadAsByteArrayAsync(token);
					int status = (int)response.StatusCode;
					if (status >= 400)
					{
						r.error = status + " " + response.ReasonPhrase;
					}
				}
			}
			catch (Exception e)
			{
				r.bytes = new byte[0];
				r.error = (e is TaskCanceledException) ? "Request timeout" : e.Message;
			}
			return r;
		}

		public bool isDone
		{
			get
			{
				if (!task.IsCompleted)
				{
					task.Wait(Timeout);
				}
				return task.IsCompleted;
			}
		}

		public bool keepWaiting
		{
			get { return !isDone; }
		}

		// Null when the request succeeded.
		public string error
		{
			get { return isDone ? task.Result.error : null; }
		}

		public byte[] bytes
		{
			get { return isDone ? task.Result.bytes : new byte[0]; }
		}

		public string text
		{
			get { return Encoding.UTF8.GetString(bytes); }
		}

		// A new texture, read from the answer's PNG bytes.
		public Texture2D texture
		{
			get
			{
				Texture2D t = new Texture2D(2, 2);
				t.LoadImage(bytes);
				return t;
			}
		}

		public void Dispose()
		{
			cancel.Cancel();
		}
	}
}
