// Stand-in for UnityEngine's WWW and WWWForm: real HTTP GET/POST through HttpClient and real reads for file: URLs, yieldable in coroutines.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> m_Fields = new List<KeyValuePair<string, string>>();
		public void AddField(string fieldName, string value) { m_Fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
		public byte[] data { get { return new FormUrlEncodedContent(m_Fields).ReadAsByteArrayAsync().Result; } }
	}

	public class WWW : CustomYieldInstruction, IDisposable
	{
		static readonly HttpClient s_Http = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
		readonly Task m_Task;
		volatile bool m_Done;
		byte[] m_Bytes = new byte[0];
		string m_Error;
		Texture2D m_Texture;

		/// <summary>Setting WWW_HOST_MAP: "host=host2[:port];..." sends requests for a named host to another one (such as 127.0.0.1).</summary>
		public static string MapUrl(string url)
		{
			string map = Environment.GetEnvironmentVariable("WWW_HOST_MAP");
			if (string.IsNullOrEmpty(map) || !Uri.TryCreate(url, UriKind.Absolute, out var uri)) return url;
			foreach (var entry in map.Split(';'))
			{
				var kv = entry.Split('=');
				if (kv.Length != 2 || !string.Equals(kv[0].Trim(), uri.Host, StringComparison.OrdinalIgnoreCase)) continue;
				var b = new UriBuilder(uri);
				var hp = kv[1].Trim().Split(':');
				b.Host = hp[0];
				if (hp.Length > 1) b.Port = int.Parse(hp[1]);
				return b.Uri.ToString();
			}
			return url;
		}

		public WWW(string url) : this(url, (WWWForm)null) { }
		public WWW(string url, WWWForm form)
		{
			this.url = url;
			if (url.StartsWith("file:", StringComparison.OrdinalIgnoreCase))
			{
				string path = Uri.UnescapeDataString(url.Substring(5)).TrimStart('/');
				path = path.Length > 1 && path[1] == ':' ? path : "/" + path;
				try { m_Bytes = File.ReadAllBytes(path); }
				catch (Exception e) { m_Error = "Couldn't open file " + path + ": " + e.Message; }
				m_Done = true;
				return;
			}
			string target = MapUrl(url);
			m_Task = Task.Run(async () =>
			{
				try
				{
					HttpResponseMessage r = form == null ? await s_Http.GetAsync(target) : await s_Http.PostAsync(target, new FormUrlEncodedContent(form.m_Fields));
					m_Bytes = await r.Content.ReadAsByteArrayAsync();
					if (!r.IsSuccessStatusCode) m_Error = (int)r.StatusCode + " " + r.ReasonPhrase;
				}
				catch (Exception e) { m_Error = e.GetBaseException().Message; }
				finally { m_Done = true; }
			});
		}

		public string url { get; }
		public bool isDone { get { return m_Done; } }
		/// <summary>
		/// Only 0 or 1 here; Unity's progress rises through fractions while the download runs.
		/// </summary>
		public float progress { get { return m_Done ? 1f : 0f; } }
		public string error { get { return m_Done ? m_Error : null; } }
		public byte[] bytes { get { return m_Done ? m_Bytes : new byte[0]; } }
		public string text { get { return m_Done ? Encoding.UTF8.GetString(m_Bytes) : ""; } }
		public Texture2D texture
		{
			get
			{
				if (m_Texture == null && m_Done) { m_Texture = new Texture2D(2, 2); if (!m_Texture.LoadImage(m_Bytes)) m_Texture = null; }
				return m_Texture;
			}
		}
		public override bool keepWaiting { get { return !m_Done; } }
		/// <summary>
		/// Does nothing here, so a running request goes on; Unity's Dispose aborts it.
		/// </summary>
		public void Dispose() { }
		public static string EscapeURL(string s) { return Uri.EscapeDataString(s); }
		/// <summary>
		/// The Encoding argument is ignored here; Unity escapes with it.
		/// </summary>
		public static string EscapeURL(string s, Encoding e) { return Uri.EscapeDataString(s); }
		public static string UnEscapeURL(string s) { return Uri.UnescapeDataString(s.Replace('+', ' ')); }
		public static string UnEscapeURL(string s, Encoding e) { return UnEscapeURL(s); }
	}
}
