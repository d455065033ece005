using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

/// <summary>
/// Small JSON helpers: writes lists and maps as `[a, b]` and `{"k":v, "k2":v2}` (floats as Unity prints
/// them, Hashtable keys sorted so the text is stable), and reads JSON back with every number as double,
/// arrays as List&lt;object&gt; (ArrayList) and objects as Dictionary&lt;string, object&gt; (Hashtable).
/// </summary>
public static class MiniJsonExtensions
{
	public static string to_json(this IList obj)
	{
		return serialize(obj);
	}

	public static string to_json(this IDictionary obj)
	{
		return serialize(obj);
	}

	public static Dictionary<string, object> dictionary_from_json(this string json)
	{
		return parse(json, true) as Dictionary<string, object>;
	}

	public static List<object> list_from_json(this string json)
	{
		return parse(json, true) as List<object>;
	}

	public static ArrayList array_list_from_json(this string json)
	{
		return parse(json, false) as ArrayList;
	}

	public static Hashtable hash_table_from_json(this string json)
	{
		return parse(json, false) as Hashtable;
	}

	public static bool is_numeric_type(this object obj)
	{
		return obj is sbyte || obj is byte || obj is short || obj is ushort || obj is int || obj is uint
			|| obj is long || obj is ulong || obj is float || obj is double || obj is decimal;
	}

	/// <summary> The JSON text of any value; what is no container, number, bool or string is written as its ToString() text. </summary>
	public static string serialize(object obj)
	{
		StringBuilder builder = new StringBuilder();
		write_value(builder, obj);
		return builder.ToString();
	}

	/// <summary> Parses JSON text; null when it does not parse. </summary>
	public static object parse(string json, bool generic)
	{
		if (string.IsNullOrEmpty(json))
		{
			return null;
		}
		try
		{
			JsonTextReader reader = new JsonTextReader(new StringReader(json)) { DateParseHandling = DateParseHandling.None, FloatParseHandling = FloatParseHandling.Double };
			JToken token = JToken.ReadFrom(reader);
			return reader.Read() ? null : from_token(token, generic);
		}
		catch (JsonException)
		{
			return null;
		}
	}

	static object from_token(JToken token, bool generic)
	{
		switch (token.Type)
		{
			case JTokenType.Object:
				IDictionary map = generic ? (IDictionary)new Dictionary<string, object>() : new Hashtable();
				foreach (JProperty property in ((JObject)token).Properties())
				{
					map[property.Name] = from_token(property.Value, generic);
				}
				return map;
			case JTokenType.Array:
				IList list = generic ? (IList)new List<object>() : new ArrayList();
				foreach (JToken item in (JArray)token)
				{
					list.Add(from_token(item, generic));
				}
				return list;
			case JTokenType.Integer:
				// Parsed from the text: past long the reader holds a BigInteger, whose own conversion rounds differently.
				return double.Parse(((JValue)token).ToString(CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
			case JTokenType.Float:
				return (double)token;
			case JTokenType.Boolean:
				return (bool)token;
			case JTokenType.Null:
			case JTokenType.Undefined:
				return null;
			default:
				return token.ToString();
		}
	}

	static void write_value(StringBuilder builder, object value)
	{
		if (value == null)
		{
			builder.Append("null");
		}
		else if (value is string || value is char || value is Enum)
		{
			write_string(builder, value.ToString());
		}
		else if (value is bool)
		{
			builder.Append((bool)value ? "true" : "false");
		}
		else if (value is float)
		{
			builder.Append(((float)value).ToString("G7", CultureInfo.InvariantCulture));
		}
		else if (value is double || value is decimal)
		{
			builder.Append(Convert.ToDouble(value).ToString("R", CultureInfo.InvariantCulture));
		}
		else if (value.is_numeric_type())
		{
			builder.Append(Convert.ToString(value, CultureInfo.InvariantCulture));
		}
		else if (value is IDictionary)
		{
			write_object(builder, (IDictionary)value);
		}
		else if (value is IEnumerable)
		{
			builder.Append('[');
			bool first = true;
			foreach (object item in (IEnumerable)value)
			{
				builder.Append(first ? "" : ", ");
				write_value(builder, item);
				first = false;
			}
			builder.Append(']');
		}
		else
		{
			write_string(builder, value.ToString());
		}
	}

	static void write_object(StringBuilder builder, IDictionary map)
	{
		IEnumerable<object> keys = map.Keys.Cast<object>();
		if (map is Hashtable)
		{
			// A Hashtable enumerates in an order that changes between processes: sort for stable text.
			keys = keys.OrderBy(key => key.ToString(), StringComparer.Ordinal);
		}
		builder.Append('{');
		bool first = true;
		foreach (object key in keys)
		{
			builder.Append(first ? "" : ", ");
			write_string(builder, key.ToString());
			builder.Append(':');
			write_value(builder, map[key]);
			first = false;
		}
		builder.Append('}');
	}

	static void write_string(StringBuilder builder, string text)
	{
		builder.Append('"');
		foreach (char c in text)
		{
			switch (c)
			{
				case '"': builder.Append("\\\""); break;
				case '\\': builder.Append("\\\\"); break;
				case '\b': builder.Append("\\b"); break;
				case '\f': builder.Append("\\f"); break;
				case '\n': builder.Append("\\n"); break;
				case '\r': builder.Append("\\r"); break;
				case '\t': builder.Append("\\t"); break;
				default:
					if (c < ' ' || c > '~')
					{
						builder.Append("\\u").Append(((int)c).ToString("x4"));
					}
					else
					{
						builder.Append(c);
					}
					break;
			}
		}
		builder.Append('"');
	}
}
