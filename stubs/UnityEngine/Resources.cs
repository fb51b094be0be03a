// Stands in for UnityEngine.Resources, TextAsset and AssetBundle: text files under Resources, blank prefabs and art, no bundles.
// A popup prefab (under MR/Popup/) whose name is no class of its own carries the plain PopupUI, as the game's art-only popups do.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		readonly byte[] m_bytes;

		internal TextAsset(byte[] bytes) { m_bytes = bytes; }

		public string text { get { return Encoding.UTF8.GetString(m_bytes).TrimStart('\uFEFF'); } }
	}

	public static class Resources
	{
		internal static readonly Dictionary<string, Object> s_cache = new Dictionary<string, Object>();
		static readonly Dictionary<string, Type> s_classes = new Dictionary<string, Type>();
		static readonly string[] s_textExtensions = { ".txt", ".csv", ".json", ".bytes" };

		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

		// a text file gives a TextAsset; a MonoBehaviour class name a prefab carrying it; an art type a blank one; else null
		public static Object Load(string path, Type systemTypeInstance)
		{
			Type type = systemTypeInstance;
			string name = path.Substring(path.LastIndexOf('/') + 1);
			if (type.IsAssignableFrom(typeof(TextAsset)))
			{
				string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
				foreach (string extension in s_textExtensions)
					if (File.Exists(file + extension))
						return new TextAsset(File.ReadAllBytes(file + extension)) { name = name };
			}
			if (type == typeof(GameObject) || type == typeof(Object) || typeof(Component).IsAssignableFrom(type))
			{
				// a prefab carrying the class its name gives, or (asked for a component type) that component
				Type carried = FindClass(name) ?? (path.StartsWith("MR/Popup/") ? FindClass("PopupUI") : null)
					?? (type.IsAbstract || !typeof(Component).IsAssignableFrom(type) ? null : type);
				if (carried == null)
					return null;
				if (!s_cache.TryGetValue(path, out Object prefab) || !prefab)
					s_cache[path] = prefab = StandIn.CreatePrefab(carried, name);
				return type.IsInstanceOfType(prefab) ? prefab : ((GameObject)prefab).GetComponent(type);
			}
			if (type.IsAbstract || type == typeof(TextAsset) || !type.IsSubclassOf(typeof(Object)))
				return null;
			string key = path + "|" + type.FullName;
			if (!s_cache.TryGetValue(key, out Object art) || !art)
			{
				bool plain = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null;
				art = (Object)(plain ? Activator.CreateInstance(type, true) : RuntimeHelpers.GetUninitializedObject(type));
				art.name = name;
				s_cache[key] = art;
			}
			return art;
		}

		static Type FindClass(string name)
		{
			if (s_classes.TryGetValue(name, out Type found))
				return found;
			foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type[] types;
				try
				{
					types = assembly.GetTypes();
				}
				catch (ReflectionTypeLoadException e)
				{
					types = e.Types;
				}
				foreach (Type t in types)
					if (t != null && t.Name == name && !t.IsAbstract && !t.IsGenericTypeDefinition && t.IsSubclassOf(typeof(MonoBehaviour)))
						found = found ?? t;
			}
			return s_classes[name] = found;
		}

		public static void UnloadAsset(Object assetToUnload)
		{
			foreach (KeyValuePair<string, Object> pair in new List<KeyValuePair<string, Object>>(s_cache))
				if (ReferenceEquals(pair.Value, assetToUnload))
					s_cache.Remove(pair.Key);
		}

		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
	}

	// no bundles exist here: LoadFromMemory gives null
	public class AssetBundle : Object
	{
		AssetBundle() { }

		public static AssetBundle LoadFromMemory(byte[] binary) { return null; }
		public string[] GetAllAssetNames() { return new string[0]; }
		public Object LoadAsset(string name) { return null; }
		public Object LoadAsset(string name, Type type) { return null; }
		public void Unload(bool unloadAllLoadedObjects) { }
	}
}
