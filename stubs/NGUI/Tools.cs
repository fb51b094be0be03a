// Stands in for NGUI: NGUITools, NGUIText (text size by a plain per-character estimate) and Localization.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public static class NGUITools
{
	public static Vector2 screenSize { get { return new Vector2(Screen.width, Screen.height); } }

	// A random int from min to max, both included.
	public static int RandomRange (int min, int max)
	{
		if (min == max) return min;
		return Random.Range(min, max + 1);
	}

	// A new child of parent: a copy of the prefab, or an empty object without one.
	public static GameObject AddChild (GameObject parent, GameObject prefab)
	{
		GameObject go = prefab != null ? Object.Instantiate(prefab) : new GameObject();
		if (parent != null)
		{
			Transform t = go.transform;
			t.parent = parent.transform;
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
			go.layer = parent.layer;
		}
		return go;
	}

	public static void Destroy (Object obj)
	{
		if (obj != null) Object.Destroy(obj);
	}

	public static T FindInParents<T> (GameObject go) where T : Component
	{
		if (go == null) return null;
		for (Transform t = go.transform; t != null; t = t.parent)
		{
			T comp = t.GetComponent<T>();
			if (comp != null) return comp;
		}
		return null;
	}

	// The first camera whose object sits on the layer.
	public static Camera FindCameraForLayer (int layer)
	{
		foreach (Object obj in Object.FindObjectsOfType(typeof(Camera)))
		{
			Camera cam = obj as Camera;
			if (cam != null && cam.gameObject.layer == layer) return cam;
		}
		return null;
	}
}

// Every character is taken as one square glyph of GlyphSize pixels; lines are GlyphSize high.
public static class NGUIText
{
	const int GlyphSize = 16;

	public static int rectWidth;
	public static int rectHeight;

	public static Vector2 CalculatePrintedSize (string text)
	{
		if (string.IsNullOrEmpty(text)) return Vector2.zero;
		string[] lines = text.Split('\n');
		int longest = 0;
		foreach (string line in lines) longest = Mathf.Max(longest, line.Length);
		return new Vector2(longest * GlyphSize, lines.Length * GlyphSize);
	}

	// Breaks the text into lines of rectWidth and keeps as many lines as fit in rectHeight; true when all of it fits.
	public static bool WrapText (string text, out string finalText, bool keepCharCount)
	{
		int perLine = Mathf.Max(1, rectWidth / GlyphSize);
		int maxLines = rectHeight / GlyphSize;
		StringBuilder sb = new StringBuilder();
		int line = 1, col = 0;
		if (text == null) text = "";
		bool fits = text.Length == 0 || maxLines >= 1;
		for (int i = 0; fits && i < text.Length; ++i)
		{
			char c = text[i];
			if (c == '\n' || col == perLine)
			{
				if (++line > maxLines) { fits = false; break; }
				sb.Append('\n');
				col = 0;
				if (c == '\n') continue;
			}
			sb.Append(c);
			++col;
		}
		finalText = sb.ToString();
		return fits;
	}
}

// Reads the "Localization" text table under Resources when there is one: a header "KEY,Lang1,Lang2..." then "key,value1,value2..." rows.
public static class Localization
{
	static Dictionary<string, string[]> s_dictionary;
	static string[] s_languages;
	static string s_language;

	public static string[] knownLanguages { get { Load(); return s_languages; } }

	public static string language
	{
		get { Load(); return s_language; }
		set
		{
			Load();
			if (s_language == value) return;
			s_language = value;
			UIRoot.Broadcast("OnLocalize");
		}
	}

	// The text of the key in the current language, or the key itself when there is none.
	public static string Get (string key, bool warnIfMissing)
	{
		Load();
		string[] values;
		int index = s_languages == null ? -1 : System.Array.IndexOf(s_languages, s_language);
		if (key != null && index >= 0 && s_dictionary.TryGetValue(key, out values) && index < values.Length) return values[index];
		if (warnIfMissing) Debug.LogWarning("Localization key not found: '" + key + "'");
		return key;
	}

	static void Load ()
	{
		if (s_dictionary != null) return;
		s_dictionary = new Dictionary<string, string[]>();
		TextAsset asset = Resources.Load("Localization", typeof(TextAsset)) as TextAsset;
		if (asset == null) return;
		string[] rows = asset.text.Replace("\r", "").Split('\n');
		string[] header = rows[0].Split(',');
		s_languages = new string[header.Length - 1];
		System.Array.Copy(header, 1, s_languages, 0, s_languages.Length);
		if (s_languages.Length > 0) s_language = s_languages[0];
		for (int i = 1; i < rows.Length; ++i)
		{
			string[] cells = rows[i].Split(',');
			if (cells.Length < 2) continue;
			string[] values = new string[cells.Length - 1];
			System.Array.Copy(cells, 1, values, 0, values.Length);
			s_dictionary[cells[0]] = values;
		}
	}
}
