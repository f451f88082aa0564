// Stands in for the engine's WWW and WWWForm: a real url-encoded form POST over one shared HttpClient,
// started in the constructor and polled through isDone.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

		public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value));
		public void AddField(string fieldName, int i) => AddField(fieldName, i.ToString());
	}

	public class WWW
	{
		static readonly HttpClient http = new HttpClient();
		readonly Task<(byte[] body, string error)> task;

		public WWW(string url, WWWForm form)
		{
			task = Task.Run(async () =>
			{
				try
				{
					using var r = await http.PostAsync(url, new FormUrlEncodedContent(form.fields));
					var b = await r.Content.ReadAsByteArrayAsync();
					return (b, r.IsSuccessStatusCode ? null : $"{(int)r.StatusCode} {r.ReasonPhrase}");
				}
				catch (Exception e)
				{
					return (Array.Empty<byte>(), e.Message);
				}
			});
		}

		public bool isDone => task.IsCompleted;
		public string error => isDone ? task.Result.error : null;
		public byte[] bytes => isDone ? task.Result.body : Array.Empty<byte>();
		public string text => Encoding.UTF8.GetString(bytes);
		public string data => text;
	}
}
