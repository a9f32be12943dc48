// Stand-in for the Boomlagoon JSON library (Boomlagoon.JSON): JSONObject, JSONArray and JSONValue
// as the scripts use them. Reading and writing are handed to System.Text.Json.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.Json;

namespace Boomlagoon.JSON
{
	public class JSONValue
	{
		// A string, double, bool, JSONObject, JSONArray, or null for a JSON null.
		internal readonly object value;

		internal JSONValue(object value)
		{
			this.value = value;
		}

		public string Str
		{
			get { return value as string; }
		}

		public static implicit operator JSONValue(string value)
		{
			return new JSONValue(value);
		}

		public static implicit operator JSONValue(double value)
		{
			return new JSONValue(value);
		}

		public static implicit operator JSONValue(bool value)
		{
			return new JSONValue(value);
		}

		public static implicit operator JSONValue(JSONObject value)
		{
			return new JSONValue(value);
		}

		public static implicit operator JSONValue(JSONArray value)
		{
			return new JSONValue(value);
		}

		internal static JSONValue Read(JsonElement element)
		{
			switch (element.ValueKind)
			{
			case JsonValueKind.Object:
				JSONObject obj = new JSONObject();
				foreach (JsonProperty property in element.EnumerateObject())
				{
					obj.Add(property.Name, Read(property.Value));
				}
				return obj;
			case JsonValueKind.Array:
				JSONArray array = new JSONArray();
				foreach (JsonElement item in element.EnumerateArray())
				{
					array.Add(Read(item));
				}
				return array;
			case JsonValueKind.String:
				return element.GetString();
			case JsonValueKind.Number:
				return element.GetDouble();
			case JsonValueKind.True:
				return true;
			case JsonValueKind.False:
				return false;
			default:
				return new JSONValue(null);
			}
		}

		internal void Write(Utf8JsonWriter writer)
		{
			if (value is string)
			{
				writer.WriteStringValue((string)value);
			}
			else if (value is double)
			{
				writer.WriteNumberValue((double)value);
			}
			else if (value is bool)
			{
				writer.WriteBooleanValue((bool)value);
			}
			else if (value is JSONObject)
			{
				((JSONObject)value).Write(writer);
			}
			else if (value is JSONArray)
			{
				((JSONArray)value).Write(writer);
			}
			else
			{
				writer.WriteNullValue();
			}
		}
	}

	public class JSONObject : IEnumerable<KeyValuePair<string, JSONValue>>
	{
		private readonly List<KeyValuePair<string, JSONValue>> entries = new List<KeyValuePair<string, JSONValue>>();

		// Adding a key that is already there replaces its value in place.
		public void Add(string key, JSONValue value)
		{
			KeyValuePair<string, JSONValue> added = new KeyValuePair<string, JSONValue>(key, value ?? new JSONValue(null));
			int index = entries.FindIndex(entry => entry.Key == key);
			if (index >= 0)
			{
				entries[index] = added;
			}
			else
			{
				entries.Add(added);
			}
		}

		// Null when the text is not a JSON object.
		public static JSONObject Parse(string text)
		{
			if (text == null)
			{
				return null;
			}
			try
			{
				using (JsonDocument document = JsonDocument.Parse(text))
				{
					return JSONValue.Read(document.RootElement).value as JSONObject;
				}
			}
			catch (JsonException)
			{
				return null;
			}
		}

		private object Get(string key)
		{
			foreach (KeyValuePair<string, JSONValue> entry in entries)
			{
				if (entry.Key == key)
				{
					return entry.Value.value;
				}
			}
			return null;
		}

		public JSONObject GetObject(string key)
		{
			return Get(key) as JSONObject;
		}

		public JSONArray GetArray(string key)
		{
			return Get(key) as JSONArray;
		}

		public bool GetBoolean(string key)
		{
			object value = Get(key);
			return value is bool ? (bool)value : false;
		}

		public double GetNumber(string key)
		{
			object value = Get(key);
			return value is double ? (double)value : 0;
		}

		public string GetString(string key)
		{
			return Get(key) as string;
		}

		public IEnumerator<KeyValuePair<string, JSONValue>> GetEnumerator()
		{
			return entries.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		internal void Write(Utf8JsonWriter writer)
		{
			writer.WriteStartObject();
			foreach (KeyValuePair<string, JSONValue> entry in entries)
			{
				writer.WritePropertyName(entry.Key);
				entry.Value.Write(writer);
			}
			writer.WriteEndObject();
		}

		// Compact JSON; characters outside ASCII are written as \u escapes.
		public override string ToString()
		{
			using (MemoryStream stream = new MemoryStream())
			{
				using (Utf8JsonWriter writer = new Utf8JsonWriter(stream))
				{
					Write(writer);
				}
				return Encoding.UTF8.GetString(stream.ToArray());
			}
		}
	}

	public class JSONArray
	{
		private readonly List<JSONValue> values = new List<JSONValue>();

		public void Add(JSONValue value)
		{
			values.Add(value ?? new JSONValue(null));
		}

		public int Length
		{
			get { return values.Count; }
		}

		public JSONValue this[int index]
		{
			get { return values[index]; }
		}

		internal void Write(Utf8JsonWriter writer)
		{
			writer.WriteStartArray();
			foreach (JSONValue value in values)
			{
				value.Write(writer);
			}
			writer.WriteEndArray();
		}
	}
}
