// Stands in for MiniJSON (Json.Deserialize / Json.Serialize); the parsing and writing are done by System.Text.Json.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace MiniJSON
{
	public static class Json
	{
		private static readonly JsonWriterOptions _writerOptions = new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

		/// <summary>
		/// Objects become Dictionary&lt;string,object&gt;, arrays List&lt;object&gt;, integers long, other numbers double.
		/// Text that is not JSON gives null.
		/// </summary>
		public static object Deserialize(string json)
		{
			if (json == null)
				return null;
			try
			{
				using (var document = JsonDocument.Parse(json))
					return ToObject(document.RootElement);
			}
			catch (JsonException)
			{
				return null;
			}
		}

		/// <summary>
		/// IDictionary → object, IList → array, numbers, bool, null; anything else is written as its string.
		/// </summary>
		public static string Serialize(object obj)
		{
			using (var stream = new MemoryStream())
			{
				using (var writer = new Utf8JsonWriter(stream, _writerOptions))
					Write(writer, obj);
				return Encoding.UTF8.GetString(stream.ToArray());
			}
		}

		private static object ToObject(JsonElement element)
		{
			switch (element.ValueKind)
			{
				case JsonValueKind.Object:
					var dictionary = new Dictionary<string, object>();
					foreach (var property in element.EnumerateObject())
						dictionary[property.Name] = ToObject(property.Value);
					return dictionary;
				case JsonValueKind.Array:
					var list = new List<object>();
					foreach (var item in element.EnumerateArray())
						list.Add(ToObject(item));
					return list;
				case JsonValueKind.String:
					return element.GetString();
				case JsonValueKind.Number:
					if (element.TryGetInt64(out long integer))
						return integer;
					return element.GetDouble();
				case JsonValueKind.True:
					return true;
				case JsonValueKind.False:
					return false;
				default:
					return null;
			}
		}

		private static void Write(Utf8JsonWriter writer, object value)
		{
			switch (value)
			{
				case null:
					writer.WriteNullValue();
					break;
				case string text:
					writer.WriteStringValue(text);
					break;
				case bool flag:
					writer.WriteBooleanValue(flag);
					break;
				case IDictionary dictionary:
					writer.WriteStartObject();
					foreach (DictionaryEntry entry in dictionary)
					{
						writer.WritePropertyName(entry.Key.ToString());
						Write(writer, entry.Value);
					}
					writer.WriteEndObject();
					break;
				case IList list:
					writer.WriteStartArray();
					foreach (var item in list)
						Write(writer, item);
					writer.WriteEndArray();
					break;
				case char character:
					writer.WriteStringValue(character.ToString());
					break;
				// A NaN or infinite float or double makes Utf8JsonWriter throw an
				// ArgumentException out of Serialize, whereas MiniJSON writes the number's text.
				case float single:
					writer.WriteNumberValue(single);
					break;
				case double number:
					writer.WriteNumberValue(number);
					break;
				case decimal number:
					writer.WriteNumberValue(number);
					break;
				case ulong number:
					writer.WriteNumberValue(number);
					break;
				case int or uint or long or short or ushort or byte or sbyte:
					writer.WriteNumberValue(Convert.ToInt64(value));
					break;
				default:
					writer.WriteStringValue(value.ToString());
					break;
			}
		}
	}
}
