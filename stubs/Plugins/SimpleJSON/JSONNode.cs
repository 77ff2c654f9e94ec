// Stand-in for SimpleJSON's JSONNode: a parsed JSON value read by key or index, as text or number; parsing is done by System.Text.Json.
using System;
using System.Globalization;
using System.Text;
using System.Text.Json;

namespace SimpleJSON
{
	public class JSONNode
	{
		// A node with nothing in it: what a missing key or index returns. It reads as null, 0 and
		// an empty list, and indexing it gives another one.
		public virtual JSONNode this[string aKey]
		{
			get { return new JSONNode(); }
		}

		public virtual JSONNode this[int aIndex]
		{
			get { return new JSONNode(); }
		}

		public virtual int Count
		{
			get { return 0; }
		}

		// The text of a string or number; null for a missing node, "" for an object or array.
		public virtual string Value
		{
			get { return null; }
		}

		public int AsInt
		{
			get
			{
				int v;
				if (int.TryParse(Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out v))
				{
					return v;
				}
				double d;
				return double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? (int)d : 0;
			}
		}

		public float AsFloat
		{
			get
			{
				float v;
				return float.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? v : 0f;
			}
		}

		public static implicit operator string(JSONNode node)
		{
			return ReferenceEquals(node, null) ? null : node.Value;
		}

		// JSON text of a missing node; a value's is its own (objects and arrays are not written: nothing asks).
		public override string ToString()
		{
			return "null";
		}

		// Text that is not JSON gives null, as text that is not an object or array does in SimpleJSON.
		public static JSONNode Parse(string aJSON)
		{
			if (string.IsNullOrEmpty(aJSON))
			{
				return null;
			}
			try
			{
				using (JsonDocument doc = JsonDocument.Parse(aJSON))
				{
					JSONNode node = From(doc.RootElement);
					return (node is JSONClass || node is JSONArray) ? node : null;
				}
			}
			catch (JsonException)
			{
				return null;
			}
		}

		static JSONNode From(JsonElement e)
		{
			switch (e.ValueKind)
			{
			case JsonValueKind.Object:
				JSONClass c = new JSONClass();
				foreach (JsonProperty p in e.EnumerateObject())
				{
					c.Add(p.Name, From(p.Value));
				}
				return c;
			case JsonValueKind.Array:
				JSONArray a = new JSONArray();
				foreach (JsonElement item in e.EnumerateArray())
				{
					a.Add(From(item));
				}
				return a;
			case JsonValueKind.String:
				return new JSONData(e.GetString(), true);
			default:
				return new JSONData(e.GetRawText(), false);
			}
		}

		internal static string Quote(string s)
		{
			StringBuilder sb = new StringBuilder();
			sb.Append('"');
			foreach (char ch in s ?? "")
			{
				switch (ch)
				{
				case '\\': sb.Append("\\\\"); break;
				case '"': sb.Append("\\\""); break;
				case '\n': sb.Append("\\n"); break;
				case '\r': sb.Append("\\r"); break;
				case '\t': sb.Append("\\t"); break;
				case '\b': sb.Append("\\b"); break;
				case '\f': sb.Append("\\f"); break;
				default:
					if (ch < ' ')
					{
						sb.Append("\\u").Append(((int)ch).ToString("x4"));
					}
					else
					{
						sb.Append(ch);
					}
					break;
				}
			}
			sb.Append('"');
			return sb.ToString();
		}
	}
}
