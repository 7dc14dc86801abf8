// Stand-in for SimpleJSON (Bunny83): JSONNode, JSONArray and JSON.Parse, read over System.Text.Json.
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.Json;

namespace SimpleJSON
{
    public static class JSON
    {
        public static JSONNode Parse(string aJSON)
        {
            return JSONNode.Parse(aJSON);
        }
    }

    /// <summary>
    /// A JSON value. A key or index that is missing reads as a node that equals null, with Value ""
    /// and Count 0, and yields further such nodes when indexed; the JSON null equals null too.
    /// </summary>
    public abstract class JSONNode
    {
        /// <summary>
        /// These indexers, like Value and Count below, have only getters here; SimpleJSON's also
        /// have setters, and there assigning through a missing key or index adds the node to its
        /// parent.
        /// </summary>
        public virtual JSONNode this[int aIndex] { get { return null; } }

        public virtual JSONNode this[string aKey] { get { return null; } }

        public virtual string Value { get { return ""; } }

        public virtual int Count { get { return 0; } }

        /// <summary>
        /// AsDouble is internal here, while SimpleJSON exposes it as a public member, along with
        /// AsBool, AsArray and AsObject.
        /// </summary>
        internal virtual double AsDouble
        {
            get
            {
                double v;
                return double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? v : 0.0;
            }
        }

        public int AsInt { get { return (int)AsDouble; } }

        public float AsFloat { get { return (float)AsDouble; } }

        internal abstract void Write(StringBuilder sb);

        /// <summary>The node as JSON text.</summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            Write(sb);
            return sb.ToString();
        }

        public static implicit operator JSONNode(string s)
        {
            return s == null ? new JSONNull() : new JSONString(s);
        }

        public static implicit operator string(JSONNode d)
        {
            return d == null ? null : d.Value;
        }

        static bool IsNull(object o)
        {
            return o == null || o is JSONNull || o is JSONLazyCreator;
        }

        public static bool operator ==(JSONNode a, object b)
        {
            if (ReferenceEquals(a, b)) return true;
            bool aIsNull = IsNull(a);
            if (aIsNull && IsNull(b)) return true;
            return !aIsNull && a.Equals(b);
        }

        public static bool operator !=(JSONNode a, object b)
        {
            return !(a == b);
        }

        public override bool Equals(object obj)
        {
            return ReferenceEquals(this, obj);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public static JSONNode Parse(string aJSON)
        {
            if (aJSON.Trim().Length == 0) return new JSONString("");
            // Text goes through System.Text.Json here, so malformed input such as unquoted keys or
            // values throws JsonException, whereas SimpleJSON's own tokenizer accepts much such
            // text.
            JsonDocumentOptions options = new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip };
            using (JsonDocument doc = JsonDocument.Parse(aJSON, options))
            {
                return From(doc.RootElement);
            }
        }

        static JSONNode From(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    JSONObject obj = new JSONObject();
                    foreach (JsonProperty p in e.EnumerateObject()) obj.m_Dict[p.Name] = From(p.Value);
                    return obj;
                case JsonValueKind.Array:
                    JSONArray arr = new JSONArray();
                    foreach (JsonElement item in e.EnumerateArray()) arr.m_List.Add(From(item));
                    return arr;
                case JsonValueKind.String: return new JSONString(e.GetString());
                case JsonValueKind.Number: return new JSONNumber(e.GetDouble());
                case JsonValueKind.True: return new JSONBool(true);
                case JsonValueKind.False: return new JSONBool(false);
                default: return new JSONNull();
            }
        }

        internal static void WriteString(StringBuilder sb, string s)
        {
            sb.Append('"');
            foreach (char c in s)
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
                    default:
                        if (c < ' ') sb.Append("\\u").Append(((int)c).ToString("X4"));
                        else sb.Append(c);
                        break;
                }
            }
            sb.Append('"');
        }
    }

    public class JSONArray : JSONNode
    {
        internal readonly List<JSONNode> m_List = new List<JSONNode>();

        public override JSONNode this[int aIndex]
        {
            get { return aIndex < 0 || aIndex >= m_List.Count ? new JSONLazyCreator() : m_List[aIndex]; }
        }

        public override int Count { get { return m_List.Count; } }

        internal override void Write(StringBuilder sb)
        {
            sb.Append('[');
            for (int i = 0; i < m_List.Count; i++)
            {
                if (i > 0) sb.Append(',');
                m_List[i].Write(sb);
            }
            sb.Append(']');
        }
    }

    /// <summary>
    /// JSONObject and the value classes below are internal here, so callers can neither name nor
    /// construct them; in SimpleJSON they are public.
    /// </summary>
    internal sealed class JSONObject : JSONNode
    {
        internal readonly Dictionary<string, JSONNode> m_Dict = new Dictionary<string, JSONNode>();

        public override JSONNode this[string aKey]
        {
            get
            {
                JSONNode node;
                return m_Dict.TryGetValue(aKey, out node) ? node : new JSONLazyCreator();
            }
        }

        public override int Count { get { return m_Dict.Count; } }

        internal override void Write(StringBuilder sb)
        {
            sb.Append('{');
            bool first = true;
            foreach (KeyValuePair<string, JSONNode> kv in m_Dict)
            {
                if (!first) sb.Append(',');
                first = false;
                WriteString(sb, kv.Key);
                sb.Append(':');
                kv.Value.Write(sb);
            }
            sb.Append('}');
        }
    }

    internal sealed class JSONString : JSONNode
    {
        readonly string m_Data;

        public JSONString(string aData)
        {
            m_Data = aData;
        }

        public override string Value { get { return m_Data; } }

        internal override void Write(StringBuilder sb)
        {
            WriteString(sb, m_Data);
        }

        public override bool Equals(object obj)
        {
            if (base.Equals(obj)) return true;
            if (obj is string) return m_Data == (string)obj;
            JSONString other = obj as JSONString;
            return !ReferenceEquals(other, null) && m_Data == other.m_Data;
        }

        public override int GetHashCode()
        {
            return m_Data.GetHashCode();
        }
    }

    internal sealed class JSONNumber : JSONNode
    {
        readonly double m_Data;

        public JSONNumber(double aData)
        {
            m_Data = aData;
        }

        public override string Value { get { return m_Data.ToString(CultureInfo.InvariantCulture); } }

        internal override double AsDouble { get { return m_Data; } }

        internal override void Write(StringBuilder sb)
        {
            sb.Append(Value);
        }
    }

    internal sealed class JSONBool : JSONNode
    {
        readonly bool m_Data;

        public JSONBool(bool aData)
        {
            m_Data = aData;
        }

        public override string Value { get { return m_Data ? "true" : "false"; } }

        internal override void Write(StringBuilder sb)
        {
            sb.Append(Value);
        }
    }

    internal sealed class JSONNull : JSONNode
    {
        public override string Value { get { return "null"; } }

        internal override void Write(StringBuilder sb)
        {
            sb.Append("null");
        }
    }

    /// <summary>What a missing key or index reads as.</summary>
    internal sealed class JSONLazyCreator : JSONNode
    {
        /// <summary>
        /// Reading through a missing node only chains further empty nodes; unlike SimpleJSON's lazy
        /// creator, nothing assigned here can reach the parent, since this stub has no setters.
        /// </summary>
        public override JSONNode this[int aIndex] { get { return new JSONLazyCreator(); } }

        public override JSONNode this[string aKey] { get { return new JSONLazyCreator(); } }

        internal override void Write(StringBuilder sb)
        {
            sb.Append("null");
        }
    }
}
