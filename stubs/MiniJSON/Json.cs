// Stands in for MiniJSON: JSON text to and from Dictionary<string, object>, List<object>, string, long, double, bool and null.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.Json;

namespace MiniJSON
{
	public static class Json
	{
		// objects → Dictionary<string, object>, arrays → List<object>, integers → long, other numbers → double;
		// null for text that is not JSON
		public static object Deserialize(string json)
		{
			if (string.IsNullOrEmpty(json))
				return null;
			try
			{
				using (JsonDocument doc = JsonDocument.Parse(json))
					return ToObject(doc.RootElement);
			}
			catch (JsonException)
			{
				return null;
			}
		}

		static object ToObject(JsonElement e)
		{
			switch (e.ValueKind)
			{
				case JsonValueKind.Object:
					var dict = new Dictionary<string, object>();
					foreach (JsonProperty p in e.EnumerateObject())
						dict[p.Name] = ToObject(p.Value);
					return dict;
				case JsonValueKind.Array:
					var list = new List<object>();
					foreach (JsonElement item in e.EnumerateArray())
						list.Add(ToObject(item));
					return list;
				case JsonValueKind.String:
					return e.GetString();
				case JsonValueKind.Number:
					long l;
					if (e.TryGetInt64(out l))
						return l;
					return e.GetDouble();
				case JsonValueKind.True:
					return true;
				case JsonValueKind.False:
					return false;
				default:
					return null;
			}
		}

		// dictionaries (keys by ToString) and lists, strings, bools, numbers; anything else as its ToString() text
		public static string Serialize(object obj)
		{
			var sb = new StringBuilder();
			Write(sb, obj);
			return sb.ToString();
		}

		static void Write(StringBuilder sb, object value)
		{
			if (value == null)
			{
				sb.Append("null");
				return;
			}
			if (value is string || value is char || value is Enum)
			{
				WriteString(sb, value.ToString());
				return;
			}
			if (value is bool)
			{
				sb.Append((bool)value ? "true" : "false");
				return;
			}
			var dict = value as IDictionary;
			if (dict != null)
			{
				sb.Append('{');
				bool first = true;
				foreach (DictionaryEntry entry in dict)
				{
					if (!first)
						sb.Append(',');
					first = false;
					WriteString(sb, entry.Key.ToString());
					sb.Append(':');
					Write(sb, entry.Value);
				}
				sb.Append('}');
				return;
			}
			var list = value as IList;
			if (list != null)
			{
				sb.Append('[');
				for (int i = 0; i < list.Count; i++)
				{
					if (i > 0)
						sb.Append(',');
					Write(sb, list[i]);
				}
				sb.Append(']');
				return;
			}
			switch (Type.GetTypeCode(value.GetType()))
			{
				case TypeCode.SByte: case TypeCode.Byte: case TypeCode.Int16: case TypeCode.UInt16:
				case TypeCode.Int32: case TypeCode.UInt32: case TypeCode.Int64: case TypeCode.UInt64:
				// Decimals keep all their digits here, where MiniJSON converts them to double
				// before writing.
				case TypeCode.Decimal:
					sb.Append(Convert.ToString(value, CultureInfo.InvariantCulture));
					return;
				case TypeCode.Single:
					sb.Append(((float)value).ToString("R", CultureInfo.InvariantCulture));
					return;
				case TypeCode.Double:
					sb.Append(((double)value).ToString("R", CultureInfo.InvariantCulture));
					return;
			}
			WriteString(sb, value.ToString());
		}

		static void WriteString(StringBuilder sb, string s)
		{
			sb.Append('"');
			foreach (char c in s)
			{
				switch (c)
				{
					case '"': sb.Append("\\\""); break;
					case '\\': sb.Append("\\\\"); break;
					case '\b': sb.Append("\\b"); break;
					case '\f': sb.Append("\\f"); break;
					case '\n': sb.Append("\\n"); break;
					case '\r': sb.Append("\\r"); break;
					case '\t': sb.Append("\\t"); break;
					default:
						if (c < ' ')
							sb.Append("\\u").Append(((int)c).ToString("x4"));
						else
							sb.Append(c);
						break;
				}
			}
			sb.Append('"');
		}
	}
}
