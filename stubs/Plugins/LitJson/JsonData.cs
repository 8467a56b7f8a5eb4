// Stand-in for LitJson's JsonData, lets the project's code run here.
// One JSON value: an object (members in their order), an array, a string, a number, a bool.
// JSON null is held as a null JsonData, as LitJson does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.Json;

namespace LitJson
{
	internal enum JsonType
	{
		None,
		Object,
		Array,
		String,
		Int,
		Long,
		Double,
		Boolean
	}

	public class JsonData : IDictionary
	{
		private JsonType mType;
		private OrderedDictionary mObject;
		private List<JsonData> mArray;
		private object mValue;

		public JsonData() { }

		internal JsonData(JsonType type, object value)
		{
			mType = type;
			mValue = value;
		}

		public bool IsArray { get { return mType == JsonType.Array; } }
		public bool IsObject { get { return mType == JsonType.Object; } }

		public int Count
		{
			get
			{
				if (mType == JsonType.Array) return mArray.Count;
				if (mType == JsonType.Object) return mObject.Count;
				throw new InvalidOperationException("JsonData is neither an object nor an array");
			}
		}

		// Member of an object; a missing member throws, as LitJson does.
		public JsonData this[string key]
		{
			get
			{
				OrderedDictionary obj = AsObject();
				if (!obj.Contains(key)) throw new KeyNotFoundException(key);
				return (JsonData)obj[key];
			}
			set { AsObject()[key] = value; }
		}

		// Element of an array, or the n-th member of an object.
		public JsonData this[int index]
		{
			get
			{
				if (mType == JsonType.Object) return (JsonData)mObject[index];
				return AsArray()[index];
			}
			set
			{
				if (mType == JsonType.Object) mObject[index] = value;
				else AsArray()[index] = value;
			}
		}

		/// <summary>
		/// A null JsonData gives null in this stub, while LitJson's cast reads the instance and so
		/// throws on null.
		/// </summary>
		public static explicit operator string(JsonData data)
		{
			if (data == null) return null;
			if (data.mType != JsonType.String) throw new InvalidCastException("JsonData is not a string");
			return (string)data.mValue;
		}

		public static explicit operator int(JsonData data)
		{
			if (data == null || data.mType != JsonType.Int) throw new InvalidCastException("JsonData is not an int");
			return (int)data.mValue;
		}

		// A string or number gives its value; an object or array gives its JSON text.
		public override string ToString()
		{
			// LitJson's own ToString gives fixed text for objects, arrays and an unset value, and
			// "True"/"False" for booleans; this stub gives JSON text, an empty string, and
			// lowercase "true"/"false" with invariant culture.
			switch (mType)
			{
				case JsonType.String: return (string)mValue;
				case JsonType.Object:
				case JsonType.Array: return ToJson();
				case JsonType.None: return string.Empty;
				default: return Convert.ToString(mValue, CultureInfo.InvariantCulture).ToLowerInvariant();
			}
		}

		public string ToJson()
		{
			using (MemoryStream ms = new MemoryStream())
			{
				using (Utf8JsonWriter w = new Utf8JsonWriter(ms))
				{
					Write(this, w);
				}
				return Encoding.UTF8.GetString(ms.ToArray());
			}
		}

		private static void Write(JsonData d, Utf8JsonWriter w)
		{
			if (d == null) { w.WriteNullValue(); return; }
			switch (d.mType)
			{
				case JsonType.Object:
					w.WriteStartObject();
					foreach (DictionaryEntry e in d.mObject)
					{
						w.WritePropertyName((string)e.Key);
						Write((JsonData)e.Value, w);
					}
					w.WriteEndObject();
					break;
				case JsonType.Array:
					w.WriteStartArray();
					foreach (JsonData item in d.mArray) Write(item, w);
					w.WriteEndArray();
					break;
				case JsonType.String: w.WriteStringValue((string)d.mValue); break;
				case JsonType.Int: w.WriteNumberValue((int)d.mValue); break;
				case JsonType.Long: w.WriteNumberValue((long)d.mValue); break;
				case JsonType.Double: w.WriteNumberValue((double)d.mValue); break;
				case JsonType.Boolean: w.WriteBooleanValue((bool)d.mValue); break;
				default: w.WriteNullValue(); break;
			}
		}

		// Built from System.Text.Json's reading of the text (JsonMapper.ToObject).
		internal static JsonData From(JsonElement e)
		{
			switch (e.ValueKind)
			{
				case JsonValueKind.Object:
					JsonData obj = new JsonData();
					OrderedDictionary members = obj.AsObject();
					foreach (JsonProperty p in e.EnumerateObject()) members[p.Name] = From(p.Value);
					return obj;
				case JsonValueKind.Array:
					JsonData arr = new JsonData();
					List<JsonData> items = arr.AsArray();
					foreach (JsonElement item in e.EnumerateArray()) items.Add(From(item));
					return arr;
				case JsonValueKind.String: return new JsonData(JsonType.String, e.GetString());
				case JsonValueKind.Number:
					int i;
					long l;
					if (e.TryGetInt32(out i)) return new JsonData(JsonType.Int, i);
					if (e.TryGetInt64(out l)) return new JsonData(JsonType.Long, l);
					return new JsonData(JsonType.Double, e.GetDouble());
				case JsonValueKind.True: return new JsonData(JsonType.Boolean, true);
				case JsonValueKind.False: return new JsonData(JsonType.Boolean, false);
				default: return null;
			}
		}

		private OrderedDictionary AsObject()
		{
			if (mType == JsonType.None)
			{
				mType = JsonType.Object;
				mObject = new OrderedDictionary(StringComparer.Ordinal);
			}
			if (mType != JsonType.Object) throw new InvalidOperationException("JsonData is not an object");
			return mObject;
		}

		private List<JsonData> AsArray()
		{
			if (mType == JsonType.None)
			{
				mType = JsonType.Array;
				mArray = new List<JsonData>();
			}
			if (mType != JsonType.Array) throw new InvalidOperationException("JsonData is not an array");
			return mArray;
		}

		// IDictionary: the members of an object (callers cast to IDictionary and ask Contains(key)).
		bool IDictionary.Contains(object key) { return AsObject().Contains(key); }
		object IDictionary.this[object key] { get { return AsObject()[key]; } set { AsObject()[key] = value; } }
		ICollection IDictionary.Keys { get { return AsObject().Keys; } }
		ICollection IDictionary.Values { get { return AsObject().Values; } }
		bool IDictionary.IsFixedSize { get { return false; } }
		bool IDictionary.IsReadOnly { get { return false; } }
		void IDictionary.Add(object key, object value) { AsObject().Add(key, value); }
		void IDictionary.Clear() { AsObject().Clear(); }
		void IDictionary.Remove(object key) { AsObject().Remove(key); }
		IDictionaryEnumerator IDictionary.GetEnumerator() { return AsObject().GetEnumerator(); }
		/// <summary>
		/// This enumerator and ICollection.Count below serve objects only. An array throws here and
		/// an unset value turns into an empty object, while LitJson enumerates and counts array
		/// elements too.
		/// </summary>
		IEnumerator IEnumerable.GetEnumerator() { return AsObject().GetEnumerator(); }
		int ICollection.Count { get { return AsObject().Count; } }
		bool ICollection.IsSynchronized { get { return false; } }
		object ICollection.SyncRoot { get { return this; } }
		void ICollection.CopyTo(Array array, int index) { AsObject().CopyTo(array, index); }
	}
}
