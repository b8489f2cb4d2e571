// Stand-in for the SimpleJSON library (Bunny83), not available here: hands on to System.Text.Json.
using System.Globalization;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace SimpleJSON
{
    public static class JSON
    {
        public static JSONNode Parse(string aJSON)
        {
            try { return JSONNode.Wrap(JsonNode.Parse(aJSON)); }
            catch (JsonException) { return aJSON; }
        }
    }

    public class JSONNode
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
        internal JsonNode node;

        internal static JSONNode Wrap(JsonNode n) => n is JsonArray ? new JSONArray { node = n } : new JSONNode { node = n };
        /// <summary>
        /// A node that already sits in a tree is stored as a deep copy, so later edits to the
        /// original do not show up in the copy; SimpleJSON stores the same node object by
        /// reference.
        /// </summary>
        static JsonNode Own(JSONNode v) => v?.node?.Parent == null ? v?.node : v.node.DeepClone();

        public JSONNode this[string aKey]
        {
            get => Wrap(node is JsonObject o && o.TryGetPropertyValue(aKey, out var v) ? v : null);
            set { if (node is JsonObject o) o[aKey] = Own(value); }
        }

        public JSONNode this[int aIndex]
        {
            get => Wrap(node is JsonArray a && aIndex >= 0 && aIndex < a.Count ? a[aIndex] : null);
            set
            {
                if (node is not JsonArray a) return;
                if (aIndex >= 0 && aIndex < a.Count) a[aIndex] = Own(value);
                else a.Add(Own(value));
            }
        }

        public void Add(JSONNode aItem)
        {
            if (node is JsonArray a) a.Add(Own(aItem));
        }

        public int AsInt => double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out var d) ? (int)d : 0;
        public int Count => node is JsonArray a ? a.Count : node is JsonObject o ? o.Count : 0;
        public JSONArray AsArray => node == null ? new JSONArray { node = new JsonArray() } : this as JSONArray;

        string Value => node == null ? null
            : node is not JsonValue v ? ""
            : v.GetValueKind() == JsonValueKind.String ? v.GetValue<string>() : v.ToJsonString(options);

        public override string ToString() => node == null ? "null" : node.ToJsonString(options);

        public static implicit operator string(JSONNode d) => d?.Value;
        public static implicit operator JSONNode(string s) => new JSONNode { node = s == null ? null : JsonValue.Create(s) };
        public static implicit operator JSONNode(int n) => new JSONNode { node = JsonValue.Create(n) };
    }

    public class JSONArray : JSONNode
    {
    }

    public class JSONObject : JSONNode
    {
        public JSONObject() { node = new JsonObject(); }
    }
}
