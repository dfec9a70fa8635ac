// Stand-in for UnityEngine.WWW: a real GET or POST with HttpClient (http://, https://) or a file read (file:// or a plain path).
using System;
using System.Collections;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	// A coroutine that yields it resumes once the request has finished (the runner steps it like a nested IEnumerator)
	public class WWW : IEnumerator, IDisposable
	{
		private static readonly HttpClient _client = new HttpClient();

		private readonly Task _task;
		private byte[] _bytes = new byte[0];
		private string _error;
		private readonly int _frame = Time.frameCount;

		public WWW(string url)
		{
			_task = Task.Run(() => Fetch(url, null));
		}

		// With post data the request is a POST of those bytes, as a form body like Unity sends it
		public WWW(string url, byte[] postData)
		{
			_task = Task.Run(() => Fetch(url, postData));
		}

		public object Current => null;
		public void Reset() { }
		public bool MoveNext()
		{
			if (Time.frameCount <= _frame)
				return true;
			_task.Wait();
			return false;
		}

		// Unity's WWW blocks on these until the request is done
		public byte[] bytes { get { _task.Wait(); return _bytes; } }
		public string error { get { _task.Wait(); return _error; } }

		public string text
		{
			get
			{
				string s = Encoding.UTF8.GetString(bytes);
				return s.Length > 0 && s[0] == '\uFEFF' ? s.Substring(1) : s;
			}
		}

		// The bundle the bytes hold (see AssetBundle.cs for the format), null when they hold none
		public AssetBundle assetBundle => AssetBundle.FromBytes(bytes);

		public void Dispose() { }

		private async Task Fetch(string address, byte[] postData)
		{
			try
			{
				if (address.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || address.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
				{
					var request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, address);
					if (postData != null)
					{
						request.Content = new ByteArrayContent(postData);
						request.Content.Headers.ContentType = new MediaTypeHeaderValue("application/x-www-form-urlencoded");
					}
					using (var response = await _client.SendAsync(request))
					{
						_bytes = await response.Content.ReadAsByteArrayAsync();
						if (!response.IsSuccessStatusCode)
							_error = (int)response.StatusCode + " " + response.ReasonPhrase;
					}
				}
				else
				{
					string path = address.StartsWith("file://", StringComparison.OrdinalIgnoreCase) ? address.Substring(7) : address;
					_bytes = File.ReadAllBytes(path);
				}
			}
			catch (Exception e)
			{
				_error = e is IOException || e is UnauthorizedAccessException ? "Couldn't open file " + address : e.Message;
			}
		}
	}
}
