// Stand-in of the SimpleJSON parser: JSON.Parse gives a JSONNode tree (arrays, objects, strings,
// numbers, true/false/null). Not the real library: only what the game's lists read.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace SimpleJSON
{
	public abstract class JSONNode
	{
		public virtual JSONNode this[int index] { get { return null; } }
		public virtual JSONNode this[string key] { get { return null; } }
		public virtual int Count { get { return 0; } }
		public virtual string Value { get { return ""; } }
		public int AsInt { get { double d; return double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? (int)d : 0; } }
		public float AsFloat { get { float f; return float.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out f) ? f : 0f; } }
		public bool AsBool { get { return Value == "true" || AsInt != 0; } }

		internal static string Quote(string s)
		{
			StringBuilder sb = new StringBuilder("\"");
			foreach (char c in s)
			{
				switch (c)
				{
					case '"': sb.Append("\\\""); break;
					case '\\': sb.Append("\\\\"); break;
					case '\n': sb.Append("\\n"); break;
					case '\r': sb.Append("\\r"); break;
					case '\t': sb.Append("\\t"); break;
					default: sb.Append(c); break;
				}
			}
			return sb.Append('"').ToString();
		}
	}

	public sealed class JSONArray : JSONNode
	{
		internal readonly List<JSONNode> items = new List<JSONNode>();
		/// <summary>
		/// An index outside the list gives null here, while SimpleJSON gives a lazy-creator node
		/// that only compares equal to null, so chaining another index or reading AsInt on the
		/// result throws here but not in the library.
		/// </summary>
		public override JSONNode this[int index] { get { return index >= 0 && index < items.Count ? items[index] : null; } }
		public override int Count { get { return items.Count; } }
		public override string ToString()
		{
			StringBuilder sb = new StringBuilder("[");
			for (int i = 0; i < items.Count; i++) { if (i > 0) sb.Append(','); sb.Append(items[i] == null ? "null" : items[i].ToString()); }
			return sb.Append(']').ToString();
		}
	}

	public sealed class JSONClass : JSONNode
	{
		internal readonly List<KeyValuePair<string, JSONNode>> members = new List<KeyValuePair<string, JSONNode>>();
		/// <summary>
		/// A missing key gives null here rather than SimpleJSON's lazy-creator node, so reading
		/// Value or AsInt from it throws; with a repeated key the first member wins, whereas the
		/// library's dictionary keeps the last one parsed.
		/// </summary>
		public override JSONNode this[string key] { get { foreach (var kv in members) if (kv.Key == key) return kv.Value; return null; } }
		public override JSONNode this[int index] { get { return index >= 0 && index < members.Count ? members[index].Value : null; } }
		public override int Count { get { return members.Count; } }
		public override string ToString()
		{
			StringBuilder sb = new StringBuilder("{");
			for (int i = 0; i < members.Count; i++)
			{
				if (i > 0) sb.Append(',');
				sb.Append(Quote(members[i].Key)).Append(':').Append(members[i].Value == null ? "null" : members[i].Value.ToString());
			}
			return sb.Append('}').ToString();
		}
	}

	// A string, number, true, false or null.
	public sealed class JSONData : JSONNode
	{
		readonly string data;
		readonly bool isString;
		internal JSONData(string data, bool isString) { this.data = data; this.isString = isString; }
		public override string Value { get { return data; } }
		public override string ToString() { return isString ? Quote(data) : data; }
	}

	public static class JSON
	{
		public static JSONNode Parse(string text)
		{
			int pos = 0;
			JSONNode node = ParseValue(text, ref pos);
			SkipSpace(text, ref pos);
			if (pos != text.Length) throw new FormatException("JSON: unexpected text at " + pos);
			return node;
		}

		static void SkipSpace(string s, ref int p) { while (p < s.Length && char.IsWhiteSpace(s[p])) p++; }

		static JSONNode ParseValue(string s, ref int p)
		{
			SkipSpace(s, ref p);
			if (p >= s.Length) throw new FormatException("JSON: unexpected end");
			char c = s[p];
			if (c == '[')
			{
				JSONArray arr = new JSONArray(); p++;
				SkipSpace(s, ref p);
				if (p < s.Length && s[p] == ']') { p++; return arr; }
				while (true)
				{
					arr.items.Add(ParseValue(s, ref p));
					SkipSpace(s, ref p);
					if (p >= s.Length) throw new FormatException("JSON: unterminated array");
					if (s[p] == ',') { p++; continue; }
					if (s[p] == ']') { p++; return arr; }
					throw new FormatException("JSON: expected , or ] at " + p);
				}
			}
			if (c == '{')
			{
				JSONClass obj = new JSONClass(); p++;
				SkipSpace(s, ref p);
				if (p < s.Length && s[p] == '}') { p++; return obj; }
				while (true)
				{
					SkipSpace(s, ref p);
					if (p >= s.Length || s[p] != '"') throw new FormatException("JSON: expected a key at " + p);
					string key = ParseString(s, ref p);
					SkipSpace(s, ref p);
					if (p >= s.Length || s[p] != ':') throw new FormatException("JSON: expected : at " + p);
					p++;
					obj.members.Add(new KeyValuePair<string, JSONNode>(key, ParseValue(s, ref p)));
					SkipSpace(s, ref p);
					if (p >= s.Length) throw new FormatException("JSON: unterminated object");
					if (s[p] == ',') { p++; continue; }
					if (s[p] == '}') { p++; return obj; }
					throw new FormatException("JSON: expected , or } at " + p);
				}
			}
			if (c == '"') return new JSONData(ParseString(s, ref p), true);
			int start = p;
			while (p < s.Length && (char.IsLetterOrDigit(s[p]) || s[p] == '-' || s[p] == '+' || s[p] == '.')) p++;
			string word = s.Substring(start, p - start);
			double d;
			if (word == "true" || word == "false" || word == "null" || double.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out d))
				return new JSONData(word, false);
			throw new FormatException("JSON: unexpected '" + word + "' at " + start);
		}

		static string ParseString(string s, ref int p)
		{
			StringBuilder sb = new StringBuilder();
			p++;
			while (p < s.Length && s[p] != '"')
			{
				char c = s[p++];
				if (c != '\\') { sb.Append(c); continue; }
				if (p >= s.Length) break;
				char e = s[p++];
				switch (e)
				{
					case 'n': sb.Append('\n'); break;
					case 'r': sb.Append('\r'); break;
					case 't': sb.Append('\t'); break;
					case 'b': sb.Append('\b'); break;
					case 'f': sb.Append('\f'); break;
					case 'u':
						sb.Append((char)int.Parse(s.Substring(p, 4), NumberStyles.HexNumber, CultureInfo.InvariantCulture)); p += 4; break;
					default: sb.Append(e); break;
				}
			}
			if (p >= s.Length) throw new FormatException("JSON: unterminated string");
			p++;
			return sb.ToString();
		}
	}
}
