/*
 * Wraps a string-keyed dictionary parsed by MiniJSON and reads typed values from it. It also
 * converts CSV or TSV text into a JSON array of objects. The converters split the text into lines,
 * break each line into fields with SplitQuotedLine, check every row against the header and write
 * one object per row, leaving numbers and booleans unquoted. Every typed getter goes through Get,
 * which returns null for a missing key, and then through GetValue or GetList, which convert the
 * long and double values MiniJSON produces into the requested numeric type. Nested objects and
 * object lists come back as new JSONObject wrappers around the same dictionaries.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;

public class JSONObject {
	
	/// <summary>
	/// Null when the string constructor was given JSON whose top level is not an object; every
	/// getter then returns its default.
	/// </summary>
	Dictionary<string, object> mData = new Dictionary<string, object>();
	public Dictionary<string, object> Data { get { return mData; } }
	
	public JSONObject () {
	}
	
	public JSONObject (string jsonString) {
		mData = MiniJSON.Json.Deserialize(jsonString) as Dictionary<string, object>;
	}
	
	public JSONObject (Dictionary<string, object> data) {
		// Keeps the caller's dictionary itself, so later changes made through either side show in
		// both.
		mData = data;
	}
	
	public static string CsvToJson(string value)
	{
		if (value == null) {
			return null;
		}
		// Blank lines are dropped. Lines may end in CR LF or a bare line feed, and SplitQuotedLine
		// strips any stray carriage return.
		string[] lines = value.Split (new string[] { "\r\n", "\n" }, System.StringSplitOptions.RemoveEmptyEntries);

		// A header and at least one data row are required, and every row must have exactly the
		// header's field count.
		if (lines.Length < 2) {
			throw new System.Exception ("Must have header line.");
		}

		var headers = SplitQuotedLine (lines [0], ',');
		var sb = new System.Text.StringBuilder ();
		sb.Append ("[");

		for (int i = 1; i < lines.Length; ++i) {
			var values = SplitQuotedLine (lines [i], ',');

			if (values.Length != headers.Length) {
				throw new System.Exception ("Field count must match header count.");
			}

			sb.Append ("{");
			for (int j = 0; j < values.Length; ++j) {
				sb.Append ("\"" + headers [j] + "\":");
				int intVal = 0;
				float floatVal = 0.0f;
				bool boolVal = false;
				// Example: header id,name and row 3,Sword give {"id":3,"name":"Sword"}. The tests
				// decide whether a value is quoted, and a bool is written in lower case.
				if (int.TryParse(values[j], out intVal) || (float.TryParse(values[j], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out floatVal) && !float.IsNaN(floatVal) && !float.IsInfinity(floatVal)) || bool.TryParse(values[j], out boolVal)) {
					// Numbers or bools don't need the double quotes
					sb.Append(bool.TryParse(values[j], out boolVal) ? (boolVal ? "true" : "false") : values[j]);
				} else {
					sb.Append(CsvFieldToJson(values[j]));
				}
				if (j < values.Length - 1) {
					sb.Append (",");
				}
			}
			sb.Append ("}");

			// Rows are joined by a comma and line feed, and the closing bracket is followed by a
			// newline.
			if (i < lines.Length - 1) {
				sb.Append (",\n");
			}
		}
		sb.AppendLine ("]");



		return sb.ToString ();
	}

	public static string TsvToJson(string value)
	{
		if (value == null) {
			return null;
		}
		string[] lines = value.Split (new string[] { "\r\n", "\n" }, System.StringSplitOptions.RemoveEmptyEntries);

		if (lines.Length < 2) {
			throw new System.Exception ("Must have header line.");
		}

		var headers = SplitQuotedLine (lines [0], '\t');
		var sb = new System.Text.StringBuilder ();
		sb.Append ("[");

		for (int i = 1; i < lines.Length; ++i) {
			var values = SplitQuotedLine (lines [i], '\t');

			if (values.Length != headers.Length) {
				throw new System.Exception ("Field count must match header count.");
			}

			sb.Append ("{");
			for (int j = 0; j < values.Length; ++j) {
				sb.Append ("\"" + headers [j] + "\":");
				int intVal = 0;
				float floatVal = 0.0f;
				bool boolVal = false;
				if (int.TryParse(values[j], out intVal) || (float.TryParse(values[j], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out floatVal) && !float.IsNaN(floatVal) && !float.IsInfinity(floatVal)) || bool.TryParse(values[j], out boolVal)) {
					// Numbers or bools don't need the double quotes
					sb.Append(bool.TryParse(values[j], out boolVal) ? (boolVal ? "true" : "false") : values[j]);
				} else {
					// Escapes each double quote once, first collapsing an already escaped one so
					// it is not escaped twice: both 2"x and 2\"x become "2\"x".
					sb.Append(string.Format("\"{0}\"", values[j].Replace(@"\""", @"""").Replace(@"""", @"\""")));
				}
				if (j < values.Length - 1) {
					sb.Append (",");
				}
			}
			sb.Append ("}");

			if (i < lines.Length - 1) {
				sb.Append (",\n");
			}
		}
		sb.AppendLine ("]");

		return sb.ToString ();
	}

	public static string[] SplitQuotedLine(string value, char separator)
	{
		var elements = new List<string>();

		// Each match starts at the line start or right after a separator. It is either a
		// double-quoted run, in which a doubled quote stands for one quote, or a run without
		// separators. Example with ',': a,"b,c",d gives a, "b,c" and d, and a trailing separator
		// yields a final empty field.
		var quotedCommaRegex = new Regex(string.Format(@"(?<=^|{0})(""(?:[^""]|"""")*""|[^{0}]*)", separator));
		foreach (Match m in quotedCommaRegex.Matches(value))
		{
			// The quotes around a quoted field stay in the value; only carriage returns are
			// removed.
			elements.Add(m.Value.Replace("\r", string.Empty));
		}
		return elements.ToArray();
	}

	private static string CsvFieldToJson(string field)
	{
		if (field.Length >= 2 && field[0] == '"' && field[field.Length - 1] == '"') {
			field = field.Substring(1, field.Length - 2).Replace("\"\"", "\"");
		}
		return "\"" + field.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"";
	}



	/// <summary>Deserialize a JSON string into an array or object</summary>
	public static object Deserialize (string jsonString) {
		return jsonString == null ? null : MiniJSON.Json.Deserialize (jsonString);
	}

	/// <summary>Serialize an array or object into a JSON string</summary>
	public static string Serialize (System.Object obj) {
		return MiniJSON.Json.Serialize(obj);
	}

	public override string ToString () {
		// Empty when mData is null; otherwise the current dictionary is serialised, so changes
		// made through Data are included.
		return mData == null ? string.Empty : MiniJSON.Json.Serialize(mData);
	}

	public object Get (string name) {
		// A missing key and a stored JSON null both give null, so callers cannot tell them apart.
		if (mData == null || mData.ContainsKey(name) == false) {
			return null;
		}
		return mData[name];
	}

	/// <summary>
	/// A missing or null value gives default(T). Numbers are converted only between int, long,
	/// float and double, or formatted when T is string. Any other value is returned only if it
	/// already is a T, so a number requested as bool gives false.
	/// </summary>
	T GetValue<T>(string name) {
		object val = Get(name);
		if (val == null) {
			return default(T);
		}

		// 배열이 비어 있으면 빈배열 생성
		if (typeof(System.Array).IsAssignableFrom(typeof(T)) && ((System.Array)val).Length <= 0) {
			// An empty array value for an array type T becomes a new zero-length array of T's
			// element type.
			return (T) (System.Object) new System.Collections.ArrayList().ToArray(typeof(T).GetElementType());
		}

		// Json 파싱 후에는 float 이 double 로 파싱되는것을 보정
		if (val is float || val is double || val is int || val is long) {
			// Example: JSON 3 arrives as long 3, and GetInt returns it through Convert.ToInt32. A
			// value outside int's range makes Convert throw, and a double such as 2.5 rounds to
			// the even 2.
			if (typeof(T) == typeof(int) || typeof(T) == typeof(long)) {
				if (val is T) return (T)val;
				
				if (typeof(T) == typeof(int))
					return (T) (System.Object) System.Convert.ToInt32(val);
				if (typeof(T) == typeof(long))
					return (T) (System.Object) System.Convert.ToInt64(val);
			} else if (typeof(T) == typeof(float) || typeof(T) == typeof(double)) {
				if (val is T) return (T)val;
				
				if (typeof(T) == typeof(float))
					return (T) (System.Object) System.Convert.ToSingle(val);
				if (typeof(T) == typeof(double))
					return (T) (System.Object) System.Convert.ToDouble(val);
			} else if (typeof(T) == typeof(string)) {
				// A number requested as a string is formatted, so 3 gives "3".
				return (T) (System.Object) string.Format("{0}", val);
			}
		} else {
			if (val is T) return (T)val;
		}

		return default(T);
	}

	/// <summary>
	/// Applies the same conversions, with one difference: a number requested as a string is not
	/// formatted, so GetString(name, fallback) on a numeric value returns the fallback. Any other
	/// unmatched type also gives the fallback.
	/// </summary>
	T GetValue<T>(string name, T defaultValue) {
		object val = Get(name);
		if (val == null) {
			return defaultValue;
		}

		// 배열이 비어 있으면 빈배열 생성
		if (typeof(System.Array).IsAssignableFrom(typeof(T)) && ((System.Array)val).Length <= 0) {
			return (T) (System.Object) new System.Collections.ArrayList().ToArray(typeof(T).GetElementType());
		}

		if (val is float || val is double || val is int || val is long) {
			// Json 파싱 후에는 float 이 double 로 파싱되는것을 보정
			if (typeof(T) == typeof(int) || typeof(T) == typeof(long)) {
				if (val is T) return (T)val;
				
				if (typeof(T) == typeof(int))
					return (T) (System.Object) System.Convert.ToInt32(val);
				if (typeof(T) == typeof(long))
					return (T) (System.Object) System.Convert.ToInt64(val);
			} else if (typeof(T) == typeof(float) || typeof(T) == typeof(double)) {
				if (val is T) return (T)val;
				
				if (typeof(T) == typeof(float))
					return (T) (System.Object) System.Convert.ToSingle(val);
				if (typeof(T) == typeof(double))
					return (T) (System.Object) System.Convert.ToDouble(val);
			}
		} else {
			if (val is T) return (T)val;
		}

		return defaultValue;
	}

	public bool GetBoolean (string name) {
		return GetValue<bool>(name);
	}
	
	public bool GetBoolean (string name, bool defaultValue) {
		return GetValue<bool>(name, defaultValue);
	}

	public double GetDouble (string name) {
		return GetValue<double>(name);
	}
	
	public float GetFloat (string name) {
		return GetValue<float>(name);
	}

	public float GetFloat (string name, float defaultValue) {
		return GetValue<float>(name, defaultValue);
	}

	public int GetInt (string name) {
		return GetValue<int>(name);
	}

	public int GetInt (string name, int defaultValue) {
		return GetValue<int>(name, defaultValue);
	}

	public long GetLong (string name) {
		var val = Get (name);
		// Only integer values count; a stored double such as 2.0 gives 0, and so does a missing
		// key.
		return val is int || val is long ? System.Convert.ToInt64(val) : 0;
	}

	public string GetString (string name) {
		return GetValue<string>(name);
	}

	public string GetString (string name, string defaultValue) {
		return GetValue<string>(name, defaultValue);
	}

    public System.DateTime GetDataTime(string name)
    {
        // Returns a value only when the stored object already is a DateTime; anything else gives
        // DateTime's default.
        return GetValue<System.DateTime>(name);
    }

    public System.DateTime GetDataTime(string name, System.DateTime defaultValue)
    {
        return GetValue<System.DateTime>(name, defaultValue);
    }

	public JSONObject GetJSONObject (string name) {
		var v = GetValue<Dictionary<string, object>>(name);
		// The result wraps the nested dictionary itself rather than a copy.
		return v == null ? null : new JSONObject(v);
	}

	/// <summary>
	/// Elements that cannot become T are silently dropped: asking for ints from [1, 2.5] gives [1],
	/// because a double is converted only to float or double.
	/// </summary>
	List<T> GetList<T> (string name) {
		var list = GetValue<List<object>>(name);
		if (list != null) {
			var res = new List<T>();
			foreach (var e in list) {
				if (e is int || e is long) {
					if (e is T)
						res.Add ((T) e);
					else if (typeof(T) == typeof(int))
						res.Add ((T) (object) System.Convert.ToInt32(e));
					else if (typeof(T) == typeof(long))
						res.Add ((T) (object) System.Convert.ToInt64(e));
				} else if (e is float || e is double) {
					if (e is T)
						res.Add ((T) e);
					else if (typeof(T) == typeof(float))
						res.Add ((T) (object) System.Convert.ToSingle(e));
					else if (typeof(T) == typeof(double))
						res.Add ((T) (object) System.Convert.ToDouble(e));
				} else {
					if (e is T)
						res.Add ((T) e);
				}
			}
			return res;
		}
		// Null when the key is missing or its value is not a List<object>.
		return null;
	}

	public List<JSONObject> GetJSONList (string name) {
		// Elements that are not objects are left out, so the result can be shorter than the JSON
		// array.
		var list = GetList<Dictionary<string, object>>(name);

		if (list == null) {
			return null;
		}

		List<JSONObject> foo = new List<JSONObject> ();
		int i = 0;
		while (i < list.Count) {
			foo.Add (new JSONObject (list [i]));
			i++;
		}
		return foo;
	}

	public List<bool> GetBooleanList (string name) {
		return GetList<bool>(name);
	}

	public List<double> GetDoubleList (string name) {
		return GetList<double>(name);
	}
    public List<int> GetIntList(string name)
    {
        return GetList<int>(name);
    }
	public List<long> GetLongList (string name) {
		return GetList<long>(name);
	}

	public List<string> GetStringList (string name) {
		return GetList<string>(name);
	}
}
