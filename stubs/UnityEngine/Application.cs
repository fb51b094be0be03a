// Stands in for Unity's Application, SystemInfo, Screen, Input (no input), Event (a frame's repaint) and Time (advanced by StandIn.Step).
using System;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		// GAME_DATA_DIR if set, else <temp>/game-data; the other paths are folders in it
		public static string persistentDataPath
		{
			get
			{
				string dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
				return Folder(string.IsNullOrEmpty(dir) ? Path.Combine(Path.GetTempPath(), "game-data") : dir);
			}
		}

		public static string temporaryCachePath { get { return Folder(Path.Combine(persistentDataPath, "cache")); } }
		public static string dataPath { get { return Folder(Path.Combine(persistentDataPath, "data")); } }
		public static string streamingAssetsPath { get { return Folder(Path.Combine(persistentDataPath, "streaming")); } }
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
		public static bool isEditor { get { return false; } }
		public static NetworkReachability internetReachability { get { return NetworkReachability.NotReachable; } }
		public static int targetFrameRate { get; set; } = -1;
		public static string unityVersion { get { return "5.6.0f3"; } }

		// the OS culture's language (English when the enum has no such name)
		public static SystemLanguage systemLanguage
		{
			get
			{
				CultureInfo culture = CultureInfo.CurrentUICulture;
				while (!culture.IsNeutralCulture && !culture.Parent.Equals(CultureInfo.InvariantCulture))
					culture = culture.Parent;
				string name = culture.EnglishName.Split(" (")[0];
				return Enum.TryParse(name, out SystemLanguage language) ? language : SystemLanguage.English;
			}
		}

		// the Host ends after the frame in which this was called
		public static void Quit() { StandIn.QuitRequested = true; }

		static string Folder(string path)
		{
			Directory.CreateDirectory(path);
			return path;
		}
	}

	public static class SystemInfo
	{
		// a GUID kept in a file of its own under persistentDataPath
		public static string deviceUniqueIdentifier
		{
			get
			{
				string file = Path.Combine(Application.persistentDataPath, "device-id");
				if (!File.Exists(file))
					File.WriteAllText(file, Guid.NewGuid().ToString("N"));
				return File.ReadAllText(file).Trim();
			}
		}
	}

	public static class Screen
	{
		public static int width { get; set; } = 720;
		public static int height { get; set; } = 1280;
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
	}

	// a device nobody touches
	public static class Input
	{
		public static int touchCount { get { return 0; } }
		public static Touch[] touches { get { return new Touch[0]; } }
		public static Vector3 mousePosition { get { return Vector3.zero; } }
		public static bool GetKeyDown(KeyCode key) { return false; }
		public static bool GetMouseButton(int button) { return false; }
		public static bool GetMouseButtonUp(int button) { return false; }
		public static Touch GetTouch(int index) { throw new ArgumentException("Index out of bounds."); }
	}

	// nothing draws here: the one GUI event a frame would see is its repaint
	public class Event
	{
		public static Event current { get; } = new Event();
		public EventType type { get { return EventType.Repaint; } }
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static float timeScale { get; set; } = 1f;
		public static float unscaledDeltaTime { get; internal set; }
		public static float unscaledTime { get; internal set; }
	}
}
