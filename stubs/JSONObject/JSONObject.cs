// Stand-in for the JSONObject asset (a JSON reader and writer for Unity): a node of parsed JSON,
// parsed and written through Newtonsoft.Json, with the members the project uses.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public class JSONObject
{
    readonly JToken token;

    JSONObject(JToken token) { this.token = token; }

    /// <summary>Text that is not JSON gives a null node. The depth and strictness options are not used.</summary>
    public JSONObject(string str, int maxDepth = -2, bool storeExcessLevels = false, bool strict = false)
    {
        try { token = JsonConvert.DeserializeObject<JToken>(str, new JsonSerializerSettings { DateParseHandling = DateParseHandling.None }); }
        catch (JsonException) { }
        token = token ?? JValue.CreateNull();
    }

    /// <summary>An object with a text field for each entry of the map.</summary>
    public JSONObject(Dictionary<string, string> dic) { token = JObject.FromObject(dic); }

    public bool IsObject { get { return token.Type == JTokenType.Object; } }

    public bool isContainer { get { return token is JContainer; } }

    public int Count { get { return token is JContainer c ? c.Count : 0; } }

    /// <summary>An object's field names, in the order written; null for anything else.</summary>
    public List<string> keys { get { return token is JObject o ? o.Properties().Select(p => p.Name).ToList() : null; } }

    /// <summary>A string's text; null for anything else.</summary>
    public string str { get { return token.Type == JTokenType.String ? (string)token : null; } }

    /// <summary>A number as a whole number; 0 for anything else.</summary>
    public long i
    {
        get
        {
            if (token.Type == JTokenType.Integer) return (long)token;
            if (token.Type == JTokenType.Float) return (long)(double)token;
            return 0;
        }
    }

    public bool HasField(string name) { return token is JObject o && o.ContainsKey(name); }

    /// <summary>The field's node; null when there is none.</summary>
    public JSONObject GetField(string name) { return token is JObject o && o.TryGetValue(name, out JToken t) ? new JSONObject(t) : null; }

    public JSONObject this[string index] { get { return GetField(index); } }

    /// <summary>An object's string, number and true/false fields as text; others are left out.</summary>
    public Dictionary<string, string> ToDictionary()
    {
        if (!(token is JObject o)) return null;
        var result = new Dictionary<string, string>();
        foreach (JProperty p in o.Properties())
        {
            if (p.Value.Type == JTokenType.String) result[p.Name] = (string)p.Value;
            else if (p.Value is JValue v && v.Value != null && !(v.Value is string)) result[p.Name] = System.Convert.ToString(v.Value, CultureInfo.InvariantCulture);
        }
        return result;
    }

    /// <summary>Compact JSON of the node.</summary>
    public override string ToString() { return token.ToString(Formatting.None); }
}
