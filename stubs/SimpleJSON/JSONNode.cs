// Stand-in for SimpleJSON's JSONNode and its kinds (object, array, value). A missing key or index reads as a node that
// equals null, with Value "", AsInt 0 and AsBool false. Numbers and bools read from their text, so "123" gives AsInt 123.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace SimpleJSON
{
	public abstract class JSONNode
	{
		/// <summary>
		/// A missing node ignores assignment here, so root["a"]["b"] = 1 adds nothing when "a" is
		/// absent; SimpleJSON's lazy creator would add "a" as a new object.
		/// </summary>
		public virtual JSONNode this[string key] { get { return new JSONData(null, JSONData.Missing); } set { } }
		public virtual JSONNode this[int index] { get { return new JSONData(null, JSONData.Missing); } set { } }
		public virtual int Count { get { return 0; } }
		public virtual string Value { get { return ""; } }
		internal virtual bool IsNull { get { return false; } }
		public virtual void Add(string key, JSONNode item) { }
		public void Add(JSONNode item) { Add(null, item); }
		internal abstract void Write(StringBuilder sb);

		public double AsDouble
		{
			get { double d; return double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? d : 0; }
		}
		public float AsFloat { get { return (float)AsDouble; } }
		/// <summary>
		/// Truncates the parsed double, so "2.7" gives 2, where SimpleJSON parses the text as an
		/// int and gives 0.
		/// </summary>
		public int AsInt { get { return (int)AsDouble; } }
		// "true"/"false" in any case, else a number other than 0.
		public bool AsBool { get { bool b; return bool.TryParse(Value, out b) ? b : AsDouble != 0; } }

		public override string ToString() { StringBuilder sb = new StringBuilder(); Write(sb); return sb.ToString(); }

		public static implicit operator JSONNode(string s) { return new JSONData(s, s == null ? JSONData.Null : JSONData.Text); }
		public static implicit operator string(JSONNode n) { return n == null ? null : n.Value; }
		public static implicit operator JSONNode(int v) { return new JSONData(v.ToString(CultureInfo.InvariantCulture), JSONData.Number); }
		public static implicit operator JSONNode(double v) { return JSONData.Num(v.ToString("R", CultureInfo.InvariantCulture), v); }
		public static implicit operator JSONNode(float v) { return JSONData.Num(v.ToString("R", CultureInfo.InvariantCulture), v); }
		public static implicit operator JSONNode(bool v) { return new JSONData(v ? "true" : "false", JSONData.Bool); }

		// Equal to null when missing or a JSON null; equal to a string when it is a value with that text.
		public static bool operator ==(JSONNode a, object b)
		{
			// SimpleJSON's own == compares references, apart from a missing node against null, so
			// there node == "abc" is false even when the value is "abc".
			bool an = a is null || a.IsNull, bn = b is null || b is JSONNode n && n.IsNull;
			if (an || bn) return an == bn;
			return b is string s ? a is JSONData && a.Value == s : ReferenceEquals(a, b);
		}
		public static bool operator !=(JSONNode a, object b) { return !(a == b); }
		public override bool Equals(object o) { return this == o; }
		public override int GetHashCode() { return base.GetHashCode(); }

		internal static void Quote(StringBuilder sb, string s)
		{
			sb.Append('"');
			foreach (char c in s)
			{
				if (c == '"' || c == '\\') sb.Append('\\').Append(c);
				else if (c < ' ') sb.Append("\\u").Append(((int)c).ToString("x4"));
				else sb.Append(c);
			}
			sb.Append('"');
		}
	}

	public class JSONClass : JSONNode
	{
		readonly Dictionary<string, JSONNode> items = new Dictionary<string, JSONNode>();
		public override JSONNode this[string key]
		{
			get { JSONNode n; return items.TryGetValue(key, out n) ? n : base[key]; }
			set { items[key] = JSONData.OrNull(value); }
		}
		public override JSONNode this[int index]
		{
			get { return index >= 0 && index < items.Count ? new List<JSONNode>(items.Values)[index] : base[index]; }
		}
		public override int Count { get { return items.Count; } }
		/// <summary>
		/// A null key becomes the current count, so an unkeyed add into a two-entry map gets key
		/// "2"; SimpleJSON stores such items under a new GUID.
		/// </summary>
		public override void Add(string key, JSONNode item) { items[key ?? items.Count.ToString()] = JSONData.OrNull(item); }
		internal override void Write(StringBuilder sb)
		{
			sb.Append('{');
			foreach (KeyValuePair<string, JSONNode> p in items)
			{
				if (sb[sb.Length - 1] != '{') sb.Append(',');
				Quote(sb, p.Key);
				sb.Append(':');
				p.Value.Write(sb);
			}
			sb.Append('}');
		}
	}

	public class JSONArray : JSONNode
	{
		readonly List<JSONNode> items = new List<JSONNode>();
		/// <summary>
		/// There is no setter, so arr[i] = x is ignored; SimpleJSON's array replaces item i, or
		/// appends when i is out of range.
		/// </summary>
		public override JSONNode this[int index]
		{
			get { return index >= 0 && index < items.Count ? items[index] : base[index]; }
		}
		public override int Count { get { return items.Count; } }
		public override void Add(string key, JSONNode item) { items.Add(JSONData.OrNull(item)); }
		internal override void Write(StringBuilder sb)
		{
			sb.Append('[');
			for (int i = 0; i < items.Count; i++)
			{
				if (i > 0) sb.Append(',');
				items[i].Write(sb);
			}
			sb.Append(']');
		}
	}

	// A string, number, bool or null; also the missing node returned for absent keys.
	public class JSONData : JSONNode
	{
		internal const int Text = 0, Number = 1, Bool = 2, Null = 3, Missing = 4;
		readonly string text;
		readonly int kind;
		internal JSONData(string text, int kind = Text) { this.text = text ?? ""; this.kind = kind; }
		// NaN and infinities are no JSON numbers: they are kept as strings (which still parse back).
		internal static JSONData Num(string text, double v) { return new JSONData(text, double.IsFinite(v) ? Number : Text); }
		internal static JSONNode OrNull(JSONNode n) { return n ?? new JSONData(null, Null); }
		public override string Value { get { return text; } }
		internal override bool IsNull { get { return kind >= Null; } }
		internal override void Write(StringBuilder sb)
		{
			if (kind == Text) Quote(sb, text);
			else sb.Append(kind >= Null ? "null" : text);
		}
	}
}
