// Stand-in for the Unity engine: the legacy WWW, fetching its URL for real with an HTTP GET in the background.
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : CustomYieldInstruction
	{
		static readonly HttpClient s_Client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };

		readonly object m_Lock = new object();
		bool m_Done;
		string m_Error;
		byte[] m_Bytes = new byte[0];

		public WWW(string url)
		{
			Uri uri;
			if (!Uri.TryCreate(url, UriKind.Absolute, out uri)) { Finish(null, "Malformed URL: " + url); return; }
			Task.Run(() => Fetch(uri));
		}

		async Task Fetch(Uri uri)
		{
			try
			{
				using (HttpResponseMessage response = await s_Client.GetAsync(uri).ConfigureAwait(false))
				{
					byte[] body = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
					Finish(body, response.IsSuccessStatusCode ? null : (int)response.StatusCode + " " + response.ReasonPhrase);
				}
			}
			catch (Exception e)
			{
				Finish(null, e is TaskCanceledException ? "Request timeout" : e.GetBaseException().Message);
			}
		}

		void Finish(byte[] body, string error)
		{
			lock (m_Lock)
			{
				m_Bytes = body ?? new byte[0];
				m_Error = error;
				m_Done = true;
			}
		}

		public bool isDone { get { lock (m_Lock) return m_Done; } }
		/// <summary>Null while running and after a success; the failure or the non-success status otherwise.</summary>
		public string error { get { lock (m_Lock) return m_Error; } }
		public byte[] bytes { get { lock (m_Lock) return m_Bytes; } }

		public string text
		{
			get
			{
				byte[] b = bytes;
				if (b.Length >= 3 && b[0] == 0xEF && b[1] == 0xBB && b[2] == 0xBF) return Encoding.UTF8.GetString(b, 3, b.Length - 3);
				return Encoding.UTF8.GetString(b);
			}
		}

		/// <summary>A new texture holding the downloaded bytes as plain data.</summary>
		public Texture2D texture
		{
			get
			{
				Texture2D t = new Texture2D(2, 2);
				t.LoadImage(bytes);
				return t;
			}
		}

		public override bool keepWaiting { get { return !isDone; } }
	}
}
