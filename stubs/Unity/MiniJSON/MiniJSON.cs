// Stand-in for MiniJSON: JSON text to and from Hashtable, ArrayList, double, string, bool and null, through System.Text.Json.
using System.Collections;
using System.IO;
using System.Text;
using System.Text.Json;

public class MiniJSON
{
	// The value of the JSON text, or null when it is not valid JSON.
	public static object jsonDecode(string json)
	{
		try
		{
			// Only JsonException is caught, so a null json throws ArgumentNullException here,
			// whereas MiniJSON's own jsonDecode returns null for null input.
			using (var doc = JsonDocument.Parse(json))
			{
				return Decode(doc.RootElement);
			}
		}
		catch (JsonException)
		{
			return null;
		}
	}

	public static string jsonEncode(object json)
	{
		using (var stream = new MemoryStream())
		{
			using (var writer = new Utf8JsonWriter(stream))
			{
				Encode(writer, json);
			}
			return Encoding.UTF8.GetString(stream.ToArray());
		}
	}

	private static object Decode(JsonElement e)
	{
		switch (e.ValueKind)
		{
			case JsonValueKind.Object:
				var table = new Hashtable();
				foreach (var p in e.EnumerateObject())
				{
					table[p.Name] = Decode(p.Value);
				}
				return table;
			case JsonValueKind.Array:
				var list = new ArrayList();
				foreach (var item in e.EnumerateArray())
				{
					list.Add(Decode(item));
				}
				return list;
			case JsonValueKind.String:
				return e.GetString();
			case JsonValueKind.Number:
				return e.GetDouble();
			case JsonValueKind.True:
				return true;
			case JsonValueKind.False:
				return false;
			default:
				return null;
		}
	}

	private static void Encode(Utf8JsonWriter w, object value)
	{
		if (value == null)
		{
			w.WriteNullValue();
		}
		else if (value is string)
		{
			w.WriteStringValue((string)value);
		}
		else if (value is bool)
		{
			w.WriteBooleanValue((bool)value);
		}
		else if (value is IDictionary)
		{
			w.WriteStartObject();
			foreach (DictionaryEntry entry in (IDictionary)value)
			{
				w.WritePropertyName(entry.Key.ToString());
				Encode(w, entry.Value);
			}
			w.WriteEndObject();
		}
		else if (value is IEnumerable)
		{
			w.WriteStartArray();
			foreach (var item in (IEnumerable)value)
			{
				Encode(w, item);
			}
			w.WriteEndArray();
		}
		else if (value is char)
		{
			w.WriteStringValue(value.ToString());
		}
		else
		{
			w.WriteNumberValue(System.Convert.ToDouble(value));
		}
	}
}
