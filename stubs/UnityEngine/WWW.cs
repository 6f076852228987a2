// Stand-in for the Unity engine (UnityEngine): WWW (synchronous transfer in the constructor: http(s) or file://).
using System;
using System.IO;
using System.Net.Http;
using System.Text;

namespace UnityEngine
{
	public class WWW : IDisposable
	{
		static readonly HttpClient s_client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

		/// <summary>
		/// Always true, because the constructor finishes the transfer before it returns, unlike
		/// Unity's WWW, which loads in the background and reports false until done.
		/// </summary>
		public bool isDone { get { return true; } }
		public string error { get; private set; }
		public byte[] bytes { get; private set; }

		public WWW(string url)
		{
			bytes = new byte[0];
			try
			{
				if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
				{
					string path = url.Substring(7);
					if (!File.Exists(path)) path = Uri.UnescapeDataString(path);
					if (!File.Exists(path)) { error = "Couldn't open file " + path; return; }
					bytes = File.ReadAllBytes(path);
				}
				else if (url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || url.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
				{
					using (HttpResponseMessage response = s_client.Send(new HttpRequestMessage(HttpMethod.Get, url)))
					{
						MemoryStream body = new MemoryStream();
						response.Content.ReadAsStream().CopyTo(body);
						bytes = body.ToArray();
						if (!response.IsSuccessStatusCode)
							error = (int)response.StatusCode + " " + response.ReasonPhrase;
					}
				}
				else
					error = "unsupported URL";
			}
			catch (Exception e)
			{
				error = e is OperationCanceledException ? "timed out" : e.Message;
			}
		}

		public string text
		{
			get
			{
				string s = Encoding.UTF8.GetString(bytes);
				return s.Length > 0 && s[0] == '\uFEFF' ? s.Substring(1) : s;
			}
		}

		public Texture2D texture
		{
			get
			{
				Texture2D t = new Texture2D(8, 8);
				t.LoadImage(bytes);
				return t;
			}
		}

		public void Dispose() { }
	}
}
