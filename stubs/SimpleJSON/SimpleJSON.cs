// Stand-in for SimpleJSON (the old JSONNode/JSONClass/JSONData API): a working replacement that
// parses JSON text into nodes, indexes them (a missing key gives a node equal to null), converts them
// to strings and ints, and writes them back.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace SimpleJSON
{
    public class JSONNode
    {
        /// <summary>
        /// The base setters ignore what they are given, and a missing key's node never attaches
        /// itself to its parent, so node["a"]["b"] = x with "a" missing is lost here. In SimpleJSON
        /// the lazy creator builds and links the missing objects.
        /// </summary>
        public virtual JSONNode this[string aKey] { get { return new JSONLazyCreator(); } set { } }
        public virtual JSONNode this[int aIndex] { get { return new JSONLazyCreator(); } set { } }
        public virtual string Value { get { return ""; } set { } }
        public virtual int Count { get { return 0; } }
        public virtual void Add(string aKey, JSONNode aItem) { }
        public virtual void Add(JSONNode aItem) { Add("", aItem); }

        public int AsInt
        {
            // A value that is not an integer but parses as a double is truncated, so "3.7" gives 3
            // and "1e3" gives 1000, where SimpleJSON's AsInt gives 0 for both.
            get { int v; double d; return int.TryParse(Value, out v) ? v : double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? (int)d : 0; }
            set { Value = value.ToString(CultureInfo.InvariantCulture); }
        }

        public static implicit operator string(JSONNode d) { return d == null ? null : d.Value; }
        public static implicit operator JSONNode(string s) { return new JSONData(s); }
        public static bool operator ==(JSONNode a, object b)
        {
            if (b == null && (ReferenceEquals(a, null) || a is JSONLazyCreator)) return true;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(JSONNode a, object b) { return !(a == b); }
        public override bool Equals(object obj) { return ReferenceEquals(this, obj); }
        public override int GetHashCode() { return base.GetHashCode(); }

        internal static string Escape(string s)
        {
            var sb = new StringBuilder();
            foreach (var c in s)
            {
                switch (c)
                {
                    case '\\': sb.Append("\\\\"); break;
                    case '"': sb.Append("\\\""); break;
                    case '\n': sb.Append("\\n"); break;
                    case '\r': sb.Append("\\r"); break;
                    case '\t': sb.Append("\\t"); break;
                    case '\b': sb.Append("\\b"); break;
                    case '\f': sb.Append("\\f"); break;
                    default: sb.Append(c); break;
                }
            }
            return sb.ToString();
        }

        /// <summary>Parses the outermost object or array; null when the text holds none.</summary>
        public static JSONNode Parse(string aJSON)
        {
            int i = 0;
            while (i < aJSON.Length && aJSON[i] != '{' && aJSON[i] != '[') i++;
            if (i == aJSON.Length) return null;
            var node = ParseValue(aJSON, ref i);
            return node;
        }

        static void SkipSpace(string s, ref int i) { while (i < s.Length && char.IsWhiteSpace(s[i])) i++; }

        static JSONNode ParseValue(string s, ref int i)
        {
            SkipSpace(s, ref i);
            if (i >= s.Length) throw new Exception("JSON Parse: unexpected end");
            char c = s[i];
            if (c == '{')
            {
                var obj = new JSONClass();
                i++;
                SkipSpace(s, ref i);
                if (i < s.Length && s[i] == '}') { i++; return obj; }
                while (true)
                {
                    SkipSpace(s, ref i);
                    var key = ParseString(s, ref i);
                    SkipSpace(s, ref i);
                    if (i >= s.Length || s[i] != ':') throw new Exception("JSON Parse: ':' expected");
                    i++;
                    obj.Add(key, ParseValue(s, ref i));
                    SkipSpace(s, ref i);
                    if (i < s.Length && s[i] == ',') { i++; continue; }
                    if (i < s.Length && s[i] == '}') { i++; return obj; }
                    throw new Exception("JSON Parse: '}' expected");
                }
            }
            if (c == '[')
            {
                var arr = new JSONArray();
                i++;
                SkipSpace(s, ref i);
                if (i < s.Length && s[i] == ']') { i++; return arr; }
                while (true)
                {
                    arr.Add(ParseValue(s, ref i));
                    SkipSpace(s, ref i);
                    if (i < s.Length && s[i] == ',') { i++; continue; }
                    if (i < s.Length && s[i] == ']') { i++; return arr; }
                    throw new Exception("JSON Parse: ']' expected");
                }
            }
            if (c == '"') return new JSONData(ParseString(s, ref i));
            int start = i;
            while (i < s.Length && ",}] \t\r\n".IndexOf(s[i]) < 0) i++;
            var token = s.Substring(start, i - start);
            if (token == "null") return new JSONLazyCreator();
            return new JSONData(token);
        }

        static string ParseString(string s, ref int i)
        {
            if (i >= s.Length || s[i] != '"') throw new Exception("JSON Parse: string expected");
            i++;
            var sb = new StringBuilder();
            while (i < s.Length && s[i] != '"')
            {
                if (s[i] == '\\' && i + 1 < s.Length)
                {
                    i++;
                    switch (s[i])
                    {
                        case 'n': sb.Append('\n'); break;
                        case 'r': sb.Append('\r'); break;
                        case 't': sb.Append('\t'); break;
                        case 'b': sb.Append('\b'); break;
                        case 'f': sb.Append('\f'); break;
                        case 'u': sb.Append((char)int.Parse(s.Substring(i + 1, 4), NumberStyles.HexNumber)); i += 4; break;
                        default: sb.Append(s[i]); break;
                    }
                }
                else sb.Append(s[i]);
                i++;
            }
            if (i >= s.Length) throw new Exception("JSON Parse: quotation marks seems to be messed up.");
            i++;
            return sb.ToString();
        }
    }

    public class JSONClass : JSONNode, IEnumerable
    {
        readonly List<KeyValuePair<string, JSONNode>> items = new List<KeyValuePair<string, JSONNode>>();
        public override JSONNode this[string aKey]
        {
            get { foreach (var p in items) if (p.Key == aKey) return p.Value; return new JSONLazyCreator(); }
            set { items.RemoveAll(p => p.Key == aKey); items.Add(new KeyValuePair<string, JSONNode>(aKey, value)); }
        }
        public override JSONNode this[int aIndex]
        {
            get { return aIndex >= 0 && aIndex < items.Count ? items[aIndex].Value : new JSONLazyCreator(); }
            set { }
        }
        public override int Count { get { return items.Count; } }
        public override void Add(string aKey, JSONNode aItem) { this[aKey] = aItem; }
        public IEnumerator GetEnumerator() { return items.GetEnumerator(); }
        public override string ToString() { return "{" + string.Join(", ", items.Select(p => "\"" + Escape(p.Key) + "\":" + p.Value)) + "}"; }
    }

    public class JSONArray : JSONNode, IEnumerable
    {
        readonly List<JSONNode> items = new List<JSONNode>();
        public override JSONNode this[int aIndex]
        {
            get { return aIndex >= 0 && aIndex < items.Count ? items[aIndex] : new JSONLazyCreator(); }
            set { if (aIndex >= 0 && aIndex < items.Count) items[aIndex] = value; else items.Add(value); }
        }
        public override int Count { get { return items.Count; } }
        public override void Add(string aKey, JSONNode aItem) { items.Add(aItem); }
        public IEnumerator GetEnumerator() { return items.GetEnumerator(); }
        public override string ToString() { return "[" + string.Join(", ", items) + "]"; }
    }

    public class JSONData : JSONNode
    {
        string data;
        public JSONData(string aData) { data = aData; }
        public override string Value { get { return data; } set { data = value; } }
        public override string ToString() { return "\"" + Escape(data) + "\""; }
    }

    /// <summary>What a missing key or index gives: equal to null, empty, and lazy to further indexing.</summary>
    public class JSONLazyCreator : JSONNode
    {
        public override string Value { get { return null; } set { } }
        public override string ToString() { return "null"; }
    }
}
