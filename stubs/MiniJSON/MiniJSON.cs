// Stand-in for the MiniJSON helper (class MiniJSON: JsonEncode / JsonDecode), handing the work on to
// System.Text.Json. Objects decode as Hashtable, arrays as ArrayList, numbers as double, plus
// strings, booleans and null; text that is not JSON (or empty) decodes as null.
using System;
using System.Collections;
using System.IO;
using System.Text;
using System.Text.Json;

/// <summary>
/// Decoding and encoding both walk the value tree recursively; encoding checks for string before
/// IEnumerable so text is not written as an array of characters, writes dictionary keys by
/// ToString, and writes any unlisted type as its ToString text.
/// </summary>
public class MiniJSON
{
	public static object JsonDecode(string json)
	{
		try
		{
			using (JsonDocument doc = JsonDocument.Parse(json))
				return FromElement(doc.RootElement);
		}
		catch (JsonException)
		{
			return null;
		}
	}

	public static string JsonEncode(object json)
	{
		using (MemoryStream stream = new MemoryStream())
		{
			using (Utf8JsonWriter writer = new Utf8JsonWriter(stream))
				Write(writer, json);
			return Encoding.UTF8.GetString(stream.ToArray());
		}
	}

	static object FromElement(JsonElement e)
	{
		switch (e.ValueKind)
		{
			case JsonValueKind.Object:
				Hashtable table = new Hashtable();
				foreach (JsonProperty p in e.EnumerateObject())
					table[p.Name] = FromElement(p.Value);
				return table;
			case JsonValueKind.Array:
				ArrayList list = new ArrayList();
				foreach (JsonElement item in e.EnumerateArray())
					list.Add(FromElement(item));
				return list;
			case JsonValueKind.String: return e.GetString();
			case JsonValueKind.Number: return e.GetDouble();
			case JsonValueKind.True: return true;
			case JsonValueKind.False: return false;
			default: return null;
		}
	}

	static void Write(Utf8JsonWriter writer, object value)
	{
		switch (value)
		{
			case null: writer.WriteNullValue(); break;
			case string s: writer.WriteStringValue(s); break;
			case bool b: writer.WriteBooleanValue(b); break;
			case IDictionary dict:
				writer.WriteStartObject();
				foreach (DictionaryEntry entry in dict)
				{
					writer.WritePropertyName(entry.Key.ToString());
					Write(writer, entry.Value);
				}
				writer.WriteEndObject();
				break;
			case IEnumerable items:
				writer.WriteStartArray();
				foreach (object item in items)
					Write(writer, item);
				writer.WriteEndArray();
				break;
			case float or double or decimal: writer.WriteNumberValue(Convert.ToDouble(value)); break;
			case sbyte or byte or short or ushort or int or uint or long: writer.WriteNumberValue(Convert.ToInt64(value)); break;
			default: writer.WriteStringValue(value.ToString()); break;
		}
	}
}
