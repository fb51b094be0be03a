// Stands in for UnityEngine.PlayerPrefs: kept in playerprefs.json under Application.persistentDataPath, written on each change.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		sealed class Store
		{
			public Dictionary<string, int> Int { get; set; } = new Dictionary<string, int>();
			public Dictionary<string, float> Float { get; set; } = new Dictionary<string, float>();
			public Dictionary<string, string> String { get; set; } = new Dictionary<string, string>();
		}

		static readonly JsonSerializerOptions s_options = new JsonSerializerOptions { WriteIndented = true, NumberHandling = JsonNumberHandling.AllowNamedFloatingPointLiterals };
		static Store s_store;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playerprefs.json"); } }

		static Store Data
		{
			get
			{
				if (s_store == null)
					s_store = File.Exists(FilePath) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath), s_options) : new Store();
				return s_store;
			}
		}

		internal static void Reload() { s_store = null; }

		public static void Save() { File.WriteAllText(FilePath, JsonSerializer.Serialize(Data, s_options)); }

		static void Remove(string key)
		{
			Data.Int.Remove(key);
			Data.Float.Remove(key);
			Data.String.Remove(key);
		}

		public static bool HasKey(string key) { return Data.Int.ContainsKey(key) || Data.Float.ContainsKey(key) || Data.String.ContainsKey(key); }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { return Data.Int.TryGetValue(key, out int value) ? value : defaultValue; }
		public static float GetFloat(string key, float defaultValue) { return Data.Float.TryGetValue(key, out float value) ? value : defaultValue; }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { return Data.String.TryGetValue(key, out string value) ? value : defaultValue; }

		/// <summary>
		/// Each setter writes the file at once, unlike Unity, which writes prefs to disk only on
		/// Save or when the application quits.
		/// </summary>
		public static void SetInt(string key, int value) { Remove(key); Data.Int[key] = value; Save(); }
		public static void SetFloat(string key, float value) { Remove(key); Data.Float[key] = value; Save(); }
		public static void SetString(string key, string value) { Remove(key); Data.String[key] = value; Save(); }
		public static void DeleteKey(string key) { Remove(key); Save(); }
		public static void DeleteAll() { s_store = new Store(); Save(); }
	}
}
