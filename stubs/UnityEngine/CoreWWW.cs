// Stand-in for Unity (UnityEngine): WWW — file:// and plain paths (StreamingAssets included) read from disk, http(s)
// fetched in the background through System.Net.Http; the first look at isDone waits for the answer, so a coroutine
// yielding it resumes on the next frame.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : IDisposable
	{
		private static readonly HttpClient s_http = new HttpClient();

		private volatile bool m_isDone;
		private byte[] m_bytes;
		private string m_error;
		private string m_text;
		private Task m_task;

		public WWW(string url) : this(url, (byte[])null, null)
		{
		}

		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			if (string.IsNullOrEmpty(url)) {
				Finish(null, "Empty URL");
				return;
			}
			if (url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || url.StartsWith("https://", StringComparison.OrdinalIgnoreCase)) {
				m_task = Task.Run(() => Fetch(url, postData, headers));
			} else {
				ReadFile(url);
			}
		}

		private void ReadFile(string url)
		{
			string path = url;
			if (path.StartsWith("file://", StringComparison.OrdinalIgnoreCase)) {
				path = Uri.UnescapeDataString(path.Substring("file://".Length));
			}
			int assets = path.IndexOf("!/assets/", StringComparison.Ordinal);
			if (assets >= 0) {
				path = Path.Combine(Application.streamingAssetsPath, path.Substring(assets + "!/assets/".Length));
			}
			try {
				Finish(File.ReadAllBytes(path), null);
			} catch (Exception e) {
				Finish(null, "Couldn't open file " + path + ": " + e.Message);
			}
		}

		private async Task Fetch(string url, byte[] postData, Dictionary<string, string> headers)
		{
			try {
				using (HttpRequestMessage req = new HttpRequestMessage(postData != null ? HttpMethod.Post : HttpMethod.Get, url)) {
					if (postData != null) {
						req.Content = new ByteArrayContent(postData);
					}
					if (headers != null) {
						foreach (KeyValuePair<string, string> h in headers) {
							if (!req.Headers.TryAddWithoutValidation(h.Key, h.Value) && req.Content != null) {
								req.Content.Headers.Remove(h.Key);
								req.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
							}
						}
					}
					if (postData != null && (headers == null || !headers.ContainsKey("Content-Type"))) {
						req.Content.Headers.Remove("Content-Type");
						req.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
					}
					using (HttpResponseMessage resp = await s_http.SendAsync(req).ConfigureAwait(false)) {
						byte[] body = await resp.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
						string err = resp.IsSuccessStatusCode ? null : ((int)resp.StatusCode + " " + resp.ReasonPhrase);
						Finish(body, err);
					}
				}
			} catch (Exception e) {
				Finish(null, e.Message);
			}
		}

		private void Finish(byte[] data, string error)
		{
			m_bytes = data ?? new byte[0];
			m_error = error;
			m_isDone = true;
		}

		/// <summary>
		/// Frames run far faster than a network answers, so the first look at the request waits for its answer:
		/// to the code, a request is done by the time it checks, which keeps runs deterministic.
		/// </summary>
		private void Settle()
		{
			if (!m_isDone && m_task != null) {
				try {
					m_task.Wait(TimeSpan.FromSeconds(120));
				} catch (AggregateException) {
				}
			}
		}

		public bool isDone
		{
			get {
				Settle();
				return m_isDone;
			}
		}

		public float progress
		{
			get { return isDone ? 1f : 0f; }
		}

		public string error
		{
			get { return isDone ? m_error : null; }
		}

		public byte[] bytes
		{
			get { return isDone ? m_bytes : new byte[0]; }
		}

		public string text
		{
			get {
				if (!isDone) {
					return "";
				}
				if (m_text == null) {
					m_text = TextAsset.DecodeText(m_bytes);
				}
				return m_text;
			}
		}

		public void Dispose()
		{
		}
	}
}
