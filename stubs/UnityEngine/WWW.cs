// Stand-in for UnityEngine.WWW: a real GET over HttpClient (file:// read from disk), started at construction.
// Yielded from a coroutine it waits while keepWaiting (as Unity's CustomYieldInstruction).
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public sealed class WWW
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
		byte[] data = new byte[0];
		string failure;
		volatile bool done;

		public WWW(string url)
		{
			this.url = url ?? "";
			if (Application.internetReachability == NetworkReachability.NotReachable && !this.url.StartsWith("file:", StringComparison.OrdinalIgnoreCase)) {
				failure = "Cannot connect to destination host"; done = true; return;
			}
			Task.Run(async () => {
				try {
					if (this.url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
						data = File.ReadAllBytes(new Uri(this.url).LocalPath);
					else using (var response = await client.GetAsync(this.url)) {
						data = await response.Content.ReadAsByteArrayAsync();
						if (!response.IsSuccessStatusCode) failure = (int)response.StatusCode + " " + response.ReasonPhrase;
					}
				} catch (Exception e) {
					failure = e.GetBaseException().Message;
				}
				done = true;
			});
		}

		/// <summary>The text with every character that is not URL-safe percent-escaped (UTF-8).</summary>
		public static string EscapeURL(string s) => Uri.EscapeDataString(s);

		public string url { get; }
		public bool isDone => done;
		public bool keepWaiting => !done;
		/// <summary>Null while loading or on success; the failure text otherwise.</summary>
		public string error => done ? failure : null;
		public byte[] bytes => done ? data : new byte[0];
		public string text => Encoding.UTF8.GetString(bytes);
		/// <summary>A new texture holding the downloaded bytes.</summary>
		public Texture2D texture { get { var t = new Texture2D(2, 2); t.LoadImage(bytes); return t; } }
	}
}
