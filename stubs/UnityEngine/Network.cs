// Stands in for Unity's WWW and WWWForm: real HTTP (System.Net.Http) running beside the frame loop; with post data it is
// a POST. Requests for a host other than this machine go to the host's loopback server (Host.SetServer), keeping path
// and query; without one they fail, so no run reaches a host that the code names.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : CustomYieldInstruction, IDisposable
	{
		static readonly HttpClient client = new HttpClient { Timeout = System.Threading.Timeout.InfiniteTimeSpan };
		internal static string server;
		internal static int inFlight;
		readonly CancellationTokenSource cancel = new CancellationTokenSource();
		volatile bool done;
		volatile float m_progress;
		byte[] m_bytes = new byte[0];
		string m_error;
		readonly Dictionary<string, string> m_headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

		public WWW(string url) : this(url, null, null) { }
		public WWW(string url, byte[] postData, Dictionary<string, string> headers) {
			this.url = url;
			Interlocked.Increment(ref inFlight);
			Task.Run(() => Fetch(url, postData, headers));
		}

		public string url { get; private set; }
		public bool isDone { get { return done; } }
		public float progress { get { return done ? 1f : m_progress; } }
		public string error { get { return done ? m_error : null; } }
		public byte[] bytes { get { return done ? m_bytes : new byte[0]; } }
		public string text { get { return done ? Encoding.UTF8.GetString(m_bytes) : ""; } }
		public Dictionary<string, string> responseHeaders { get { return done ? m_headers : new Dictionary<string, string>(); } }
		public Texture2D texture { get { var t = new Texture2D(2, 2); t.LoadImage(bytes); return t; } }
		/// <summary>
		/// The stub does not read the downloaded bytes as a bundle, as Unity does. It only keeps
		/// them, names the bundle after the url's file name without its extension, and takes its
		/// assets from Resources.BundlePrefab.
		/// </summary>
		public AssetBundle assetBundle { get { return done && m_error == null ? new AssetBundle { data = m_bytes, m_name = Path.GetFileNameWithoutExtension(new Uri(url).AbsolutePath), path = new Uri(url).AbsolutePath } : null; } }
		public override bool keepWaiting { get { return !done; } }
		public void Dispose() { if (!done) cancel.Cancel(); }

		public static string EscapeURL(string s) { return WebUtility.UrlEncode(s); }

		/// <summary>
		/// Unity sends the request to the host the url names. Here, an http or https url whose host
		/// is not loopback is rewritten onto the server, and other schemes and loopback urls pass
		/// unchanged.
		/// </summary>
		internal static Uri Redirect(Uri uri) {
			if (uri.Scheme != "http" && uri.Scheme != "https" || uri.IsLoopback) return uri;
			if (server == null) throw new HttpRequestException("Cannot resolve destination host (no loopback server set)");
			return new Uri(server.TrimEnd('/') + uri.PathAndQuery);
		}

		async Task Fetch(string url, byte[] postData, Dictionary<string, string> headers) {
			bool file = false;
			try {
				var uri = new Uri(url);
				if (file = uri.IsFile) {
					m_bytes = await File.ReadAllBytesAsync(uri.LocalPath, cancel.Token);
					return;
				}
				var req = new HttpRequestMessage(postData != null ? HttpMethod.Post : HttpMethod.Get, Redirect(uri));
				if (postData != null) {
					req.Content = new ByteArrayContent(postData);
					req.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
				}
				if (headers != null)
					foreach (var h in headers) {
						if (req.Content != null && h.Key.StartsWith("Content-", StringComparison.OrdinalIgnoreCase)) {
							req.Content.Headers.Remove(h.Key);
							req.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
						} else req.Headers.TryAddWithoutValidation(h.Key, h.Value);
					}
				using (var res = await client.SendAsync(req, HttpCompletionOption.ResponseHeadersRead, cancel.Token)) {
					m_headers["STATUS"] = "HTTP/" + res.Version + " " + (int)res.StatusCode + " " + res.ReasonPhrase;
					foreach (var h in res.Headers) m_headers[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
					foreach (var h in res.Content.Headers) m_headers[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
					long total = res.Content.Headers.ContentLength ?? -1;
					var body = new MemoryStream();
					using (var s = await res.Content.ReadAsStreamAsync(cancel.Token)) {
						var buf = new byte[16384];
						int n;
						while ((n = await s.ReadAsync(buf, 0, buf.Length, cancel.Token)) > 0) {
							body.Write(buf, 0, n);
							if (total > 0) m_progress = Math.Min(0.99f, (float)body.Length / total);
						}
					}
					m_bytes = body.ToArray();
					if ((int)res.StatusCode >= 400) m_error = (int)res.StatusCode + " " + res.ReasonPhrase;
				}
			} catch (Exception e) {
				m_error = e is OperationCanceledException ? "Request aborted" : file ? "Couldn't open file " + url
					: "Cannot connect to destination host" + (e.Message.Contains("loopback") ? " (" + e.Message + ")" : "");
			} finally { done = true; Interlocked.Decrement(ref inFlight); }
		}
	}

	public class WWWForm
	{
		readonly StringBuilder fields = new StringBuilder();
		public void AddField(string fieldName, string value) {
			if (fields.Length > 0) fields.Append('&');
			fields.Append(WWW.EscapeURL(fieldName)).Append('=').Append(WWW.EscapeURL(value));
		}
		public byte[] data { get { return Encoding.UTF8.GetBytes(fields.ToString()); } }
		public Dictionary<string, string> headers {
			get { return new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } }; }
		}
	}
}
