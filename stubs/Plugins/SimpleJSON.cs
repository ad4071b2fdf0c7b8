// Stand-in for SimpleJSON: JSON.Parse hands the parsing to System.Text.Json; nodes read as the scripts read them.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace SimpleJSON
{
    public class JSONNode : IEnumerable
    {
        protected readonly JsonElement element;
        internal JSONNode(JsonElement e) { element = e; }
        internal static JSONNode Wrap(JsonElement e) => e.ValueKind == JsonValueKind.Array ? new JSONArray(e) : e.ValueKind == JsonValueKind.Object ? new JSONObject(e) : new JSONNode(e);
        /// <summary>
        /// Both indexers only read: SimpleJSON's also assign, and a missing key there gives a node
        /// that creates the key when it is set.
        /// </summary>
        public virtual JSONNode this[string key] => element.ValueKind == JsonValueKind.Object && element.TryGetProperty(key, out JsonElement v) ? Wrap(v) : new JSONNode(default(JsonElement));
        public virtual JSONNode this[int i] => element.ValueKind == JsonValueKind.Array && i < element.GetArrayLength() ? Wrap(element[i]) : new JSONNode(default(JsonElement));
        public int Count => element.ValueKind == JsonValueKind.Array ? element.GetArrayLength() : element.ValueKind == JsonValueKind.Object ? element.EnumerateObject().Count() : 0;
        public string Value => element.ValueKind == JsonValueKind.String ? element.GetString() : element.ValueKind == JsonValueKind.Undefined || element.ValueKind == JsonValueKind.Null ? "" : element.GetRawText();
        public int AsInt => int.TryParse(Value, out int i) ? i : (int)AsFloat;
        public float AsFloat => float.TryParse(Value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out float f) ? f : 0;
        public IEnumerator GetEnumerator()
        {
            if (element.ValueKind == JsonValueKind.Array) return element.EnumerateArray().Select(Wrap).GetEnumerator();
            if (element.ValueKind == JsonValueKind.Object) return element.EnumerateObject().Select(p => Wrap(p.Value)).GetEnumerator();
            return Enumerable.Empty<JSONNode>().GetEnumerator();
        }
        public override string ToString() => element.ValueKind == JsonValueKind.Undefined ? "" : element.GetRawText();
    }

    public class JSONArray : JSONNode { internal JSONArray(JsonElement e) : base(e) { } }
    public class JSONObject : JSONNode { internal JSONObject(JsonElement e) : base(e) { } }

    public static class JSON
    {
        public static JSONNode Parse(string json) => JSONNode.Wrap(JsonDocument.Parse(json).RootElement.Clone());
    }
}
