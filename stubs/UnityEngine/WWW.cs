// Stands in for UnityEngine.WWW and WWWForm: file paths are read, any http(s) request fails at once (no network here).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;

namespace UnityEngine
{
	public class WWW : IDisposable
	{
		readonly byte[] m_bytes = new byte[0];

		public WWW(string url) : this(url, null, null) { }

		// nothing is sent: a device without network fails to resolve the host
		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			if (url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || url.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
			{
				error = "Cannot resolve destination host";
				return;
			}
			string path = url.StartsWith("file://", StringComparison.OrdinalIgnoreCase) ? Uri.UnescapeDataString(url.Substring(7)) : url;
			if (File.Exists(path))
				m_bytes = File.ReadAllBytes(path);
			else
				error = "Couldn't open file " + path;
		}

		/// <summary>
		/// Always true, since the constructor finishes the whole request, unlike Unity's WWW, which
		/// loads in the background and reports false until done.
		/// </summary>
		public bool isDone { get { return true; } }
		public float progress { get { return 1f; } }
		public string error { get; }
		public byte[] bytes { get { return m_bytes; } }
		public string text { get { return Encoding.UTF8.GetString(m_bytes); } }
		public AssetBundle assetBundle { get { return null; } }
		public Dictionary<string, string> responseHeaders { get; } = new Dictionary<string, string>();

		public Texture2D texture
		{
			get
			{
				var texture = new Texture2D(2, 2);
				texture.LoadImage(m_bytes);
				return texture;
			}
		}

		public void Dispose() { }

		public static string EscapeURL(string s) { return Uri.EscapeDataString(s).Replace("%20", "+"); }
	}

	public class WWWForm
	{
		readonly List<KeyValuePair<string, byte[]>> m_fields = new List<KeyValuePair<string, byte[]>>();

		public void AddField(string fieldName, string value) { m_fields.Add(new KeyValuePair<string, byte[]>(fieldName, Encoding.UTF8.GetBytes(value ?? ""))); }
		public void AddBinaryData(string fieldName, byte[] contents) { m_fields.Add(new KeyValuePair<string, byte[]>(fieldName, contents)); }

		// url-encoded: name=value&name=value
		public byte[] data
		{
			get
			{
				var stream = new MemoryStream();
				foreach (KeyValuePair<string, byte[]> entry in m_fields)
				{
					if (stream.Length > 0)
						stream.WriteByte((byte)'&');
					byte[] name = Encoding.UTF8.GetBytes(WebUtility.UrlEncode(entry.Key));
					byte[] value = WebUtility.UrlEncodeToBytes(entry.Value, 0, entry.Value.Length);
					stream.Write(name, 0, name.Length);
					stream.WriteByte((byte)'=');
					stream.Write(value, 0, value.Length);
				}
				return stream.ToArray();
			}
		}

		/// <summary>
		/// Always url-encoded, even after AddBinaryData, unlike Unity, which sends a form with
		/// binary data as multipart/form-data.
		/// </summary>
		public Dictionary<string, string> headers
		{
			get { return new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } }; }
		}
	}
}
