// Stands in for the JSONObject library: a JSON tree; parsing is done by System.Text.Json.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.Json;

// Strings and keys keep the raw text sent between the quotes (escapes included) and are written back as they are.
// str holds that raw text for STRING, and the number's text for NUMBER.
public class JSONObject {
	public enum Type { NULL, STRING, NUMBER, OBJECT, ARRAY, BOOL }

	public Type type = Type.NULL;
	public List<JSONObject> list = new List<JSONObject>();
	public List<string> keys = new List<string>();
	public string str;
	public double n;
	public bool b;

	public JSONObject() {}

	public JSONObject(Type t) {
		type = t;
	}

	public JSONObject(Dictionary<string, string> dic) {
		type = Type.OBJECT;
		foreach (KeyValuePair<string, string> pair in dic)
			AddField(pair.Key, pair.Value);
	}

	public JSONObject(string text) {
		Parse(text);
	}

	// maxDepth, storeExcessLevels and strict are not needed here.
	public JSONObject(string text, int maxDepth, bool storeExcessLevels, bool strict) {
		Parse(text);
	}

	// Text that is not JSON leaves the tree NULL.
	void Parse(string text) {
		if (string.IsNullOrEmpty(text))
			return;
		try {
			Utf8JsonReader reader = new Utf8JsonReader(Encoding.UTF8.GetBytes(text));
			reader.Read();
			JSONObject root = Read(ref reader);
			if (reader.Read())
				return;
			CopyFrom(root);
		} catch (JsonException) {
		}
	}

	static JSONObject Read(ref Utf8JsonReader reader) {
		JSONObject obj = new JSONObject();
		switch (reader.TokenType) {
		case JsonTokenType.StartObject:
			obj.type = Type.OBJECT;
			while (reader.Read() && reader.TokenType == JsonTokenType.PropertyName) {
				string key = Encoding.UTF8.GetString(reader.ValueSpan);
				reader.Read();
				obj.keys.Add(key);
				obj.list.Add(Read(ref reader));
			}
			break;
		case JsonTokenType.StartArray:
			obj.type = Type.ARRAY;
			while (reader.Read() && reader.TokenType != JsonTokenType.EndArray)
				obj.list.Add(Read(ref reader));
			break;
		case JsonTokenType.String:
			obj.type = Type.STRING;
			obj.str = Encoding.UTF8.GetString(reader.ValueSpan);
			break;
		case JsonTokenType.Number:
			obj.type = Type.NUMBER;
			obj.str = Encoding.UTF8.GetString(reader.ValueSpan);
			double.TryParse(obj.str, NumberStyles.Float, CultureInfo.InvariantCulture, out obj.n);
			break;
		case JsonTokenType.True:
		case JsonTokenType.False:
			obj.type = Type.BOOL;
			obj.b = reader.TokenType == JsonTokenType.True;
			break;
		}
		return obj;
	}

	void CopyFrom(JSONObject o) {
		type = o.type;
		list = o.list;
		keys = o.keys;
		str = o.str;
		n = o.n;
		b = o.b;
	}

	public bool IsNull {
		get { return type == Type.NULL; }
	}

	public bool HasField(string name) {
		return keys.Contains(name);
	}

	// null when absent
	public JSONObject GetField(string name) {
		int i = keys.IndexOf(name);
		return i < 0 ? null : list[i];
	}

	public JSONObject this[string name] {
		get { return GetField(name); }
	}

	public JSONObject this[int index] {
		get { return list[index]; }
	}

	public void AddField(string name, JSONObject obj) {
		// Here a tree that is not an object is emptied, and a null obj is still added as an entry;
		// the JSONObject library skips a null obj and keeps an array's items, keying them by
		// index.
		if (type != Type.OBJECT) {
			type = Type.OBJECT;
			list.Clear();
			keys.Clear();
		}
		keys.Add(name);
		list.Add(obj);
	}

	public void AddField(string name, string val) {
		AddField(name, new JSONObject(Type.STRING) { str = val });
	}

	public void AddField(string name, int val) {
		AddField(name, Number(val));
	}

	// Adding to a tree that is not an array turns it into one.
	public void Add(JSONObject obj) {
		// Here the existing items are dropped and a null obj is added; the JSONObject library
		// skips a null obj and keeps the list it has.
		if (type != Type.ARRAY) {
			type = Type.ARRAY;
			list.Clear();
			keys.Clear();
		}
		list.Add(obj);
	}

	public void Add(int val) {
		Add(Number(val));
	}

	static JSONObject Number(int val) {
		return new JSONObject(Type.NUMBER) { n = val, str = val.ToString(CultureInfo.InvariantCulture) };
	}

	public void Clear() {
		list.Clear();
		keys.Clear();
	}

	public JSONObject Copy() {
		JSONObject c = new JSONObject(type) { str = str, n = n, b = b };
		c.keys.AddRange(keys);
		foreach (JSONObject o in list)
			c.list.Add(o == null ? null : o.Copy());
		return c;
	}

	public override string ToString() {
		StringBuilder sb = new StringBuilder();
		Write(sb);
		return sb.ToString();
	}

	void Write(StringBuilder sb) {
		switch (type) {
		case Type.STRING:
			sb.Append('"').Append(str).Append('"');
			break;
		case Type.NUMBER:
			sb.Append(str ?? n.ToString("R", CultureInfo.InvariantCulture));
			break;
		case Type.BOOL:
			sb.Append(b ? "true" : "false");
			break;
		case Type.OBJECT:
			sb.Append('{');
			for (int i = 0; i < list.Count; i++) {
				if (i > 0) sb.Append(',');
				sb.Append('"').Append(keys[i]).Append("\":");
				WriteItem(sb, list[i]);
			}
			sb.Append('}');
			break;
		case Type.ARRAY:
			sb.Append('[');
			for (int i = 0; i < list.Count; i++) {
				if (i > 0) sb.Append(',');
				WriteItem(sb, list[i]);
			}
			sb.Append(']');
			break;
		default:
			sb.Append("null");
			break;
		}
	}

	static void WriteItem(StringBuilder sb, JSONObject o) {
		if (o == null)
			sb.Append("null");
		else
			o.Write(sb);
	}

	// false for a null reference
	public static implicit operator bool(JSONObject o) {
		return o != null;
	}
}
