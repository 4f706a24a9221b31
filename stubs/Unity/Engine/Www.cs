// Stand-in for the Unity engine (UnityEngine): WWW (a real HTTP POST of a WWWForm) and WWWForm.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public sealed class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> _fields = new List<KeyValuePair<string, string>>();

		public void AddField(string fieldName, string value)
		{
			_fields.Add(new KeyValuePair<string, string>(fieldName, value));
		}
	}

	// The request runs in the background; a coroutine that yields it resumes the next frame, once it is done.
	public sealed class WWW
	{
		static readonly HttpClient _client = new HttpClient { Timeout = TimeSpan.FromSeconds(20) };
		readonly Task _task;

		public string text { get; private set; }
		public string error { get; private set; }
		public bool isDone { get { return _task.IsCompleted; } }

		public WWW(string url, WWWForm form)
		{
			_task = Send(url, form);
		}

		async Task Send(string url, WWWForm form)
		{
			try
			{
				using (var response = await _client.PostAsync(url, new FormUrlEncodedContent(form._fields)))
				{
					text = await response.Content.ReadAsStringAsync();
					if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			}
			catch (Exception e)
			{
				text = "";
				error = e.Message;
			}
		}

		internal void Wait()
		{
			_task.Wait();
		}
	}
}
