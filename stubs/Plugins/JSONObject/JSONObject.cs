// Stand-in for the JSONObject plug-in (JSONObject, JSONArray, JSONValue; global namespace); see README.
// Parsing and writing go through the MiniJSON stand-in's JsonCore (System.Text.Json). Numbers are doubles.
// A missing key reads as null (GetNumber: NaN); a value of another kind reads as null/NaN/false.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// Holds JSON data as a tree: each JSONValue wraps a string, double, bool, JSONObject, JSONArray or
/// null, and its typed getters give null, NaN or false when the value is of another kind. Parse and
/// ToString go through plain Dictionary&lt;string, object&gt; and List&lt;object&gt; trees that
/// JsonCore reads and writes; FromPlain and ToPlain convert between those trees and these classes,
/// recursing into nested objects and arrays. FromPlain turns a long into a double, so Number reads
/// every parsed number. A null entry in an object or array is written as JSON null.
/// </summary>
public class JSONValue
{
    // string, double, bool, JSONObject, JSONArray, or null for JSON null.
    private readonly object value;

    private JSONValue(object value) { this.value = value; }
    public JSONValue(string str) : this((object)str) { }
    public JSONValue(double number) : this((object)number) { }
    public JSONValue(bool boolean) : this((object)boolean) { }
    public JSONValue(JSONObject obj) : this((object)obj) { }
    public JSONValue(JSONArray array) : this((object)array) { }

    public string Str { get { return value as string; } }
    public double Number { get { return value is double ? (double)value : double.NaN; } }
    public bool Boolean { get { return value is bool && (bool)value; } }
    public JSONObject Obj { get { return value as JSONObject; } }
    public JSONArray Array { get { return value as JSONArray; } }

    public static implicit operator JSONValue(string str) { return new JSONValue(str); }
    public static implicit operator JSONValue(double number) { return new JSONValue(number); }
    public static implicit operator JSONValue(bool boolean) { return new JSONValue(boolean); }
    public static implicit operator JSONValue(JSONObject obj) { return new JSONValue(obj); }
    public static implicit operator JSONValue(JSONArray array) { return new JSONValue(array); }

    /// <summary>The value as JSON text: strings keep their quotes, numbers use the invariant culture.</summary>
    public override string ToString() { return JsonCore.Serialize(ToPlain()); }

    internal object ToPlain()
    {
        if (value is JSONObject) return ((JSONObject)value).ToPlain();
        if (value is JSONArray) return ((JSONArray)value).ToPlain();
        return value;
    }

    internal static JSONValue FromPlain(object plain)
    {
        var dictionary = plain as Dictionary<string, object>;
        if (dictionary != null) return new JSONValue(JSONObject.FromPlain(dictionary));
        var list = plain as List<object>;
        if (list != null) return new JSONValue(JSONArray.FromPlain(list));
        if (plain is long) return new JSONValue((double)(long)plain);
        return new JSONValue(plain);
    }
}

public class JSONObject : IEnumerable<KeyValuePair<string, JSONValue>>
{
    private readonly Dictionary<string, JSONValue> values = new Dictionary<string, JSONValue>();

    /// <summary>Null when the text is not a JSON object.</summary>
    public static JSONObject Parse(string text)
    {
        var dictionary = JsonCore.Deserialize(text) as Dictionary<string, object>;
        return dictionary == null ? null : FromPlain(dictionary);
    }

    public JSONValue this[string key]
    {
        get { return GetValue(key); }
        set { values[key] = value; }
    }

    /// <summary>Adds the pair, or replaces the value already under the key.</summary>
    public void Add(string key, JSONValue value) { values[key] = value; }
    public void Remove(string key) { values.Remove(key); }
    public bool ContainsKey(string key) { return values.ContainsKey(key); }

    public JSONValue GetValue(string key)
    {
        JSONValue value;
        return key != null && values.TryGetValue(key, out value) ? value : null;
    }

    public string GetString(string key) { JSONValue v = GetValue(key); return v == null ? null : v.Str; }
    public double GetNumber(string key) { JSONValue v = GetValue(key); return v == null ? double.NaN : v.Number; }
    public bool GetBoolean(string key) { JSONValue v = GetValue(key); return v != null && v.Boolean; }
    public JSONObject GetObject(string key) { JSONValue v = GetValue(key); return v == null ? null : v.Obj; }
    public JSONArray GetArray(string key) { JSONValue v = GetValue(key); return v == null ? null : v.Array; }

    public IEnumerator<KeyValuePair<string, JSONValue>> GetEnumerator() { return values.GetEnumerator(); }
    IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }

    public override string ToString() { return JsonCore.Serialize(ToPlain()); }

    internal Dictionary<string, object> ToPlain()
    {
        var plain = new Dictionary<string, object>();
        foreach (var pair in values) plain[pair.Key] = pair.Value == null ? null : pair.Value.ToPlain();
        return plain;
    }

    internal static JSONObject FromPlain(Dictionary<string, object> plain)
    {
        var obj = new JSONObject();
        foreach (var pair in plain) obj.values[pair.Key] = JSONValue.FromPlain(pair.Value);
        return obj;
    }
}

public class JSONArray
{
    private readonly List<JSONValue> values = new List<JSONValue>();

    /// <summary>Null when the text is not a JSON array.</summary>
    public static JSONArray Parse(string text)
    {
        var list = JsonCore.Deserialize(text) as List<object>;
        return list == null ? null : FromPlain(list);
    }

    public JSONValue this[int index] { get { return values[index]; } }
    public int Length { get { return values.Count; } }
    public void Add(JSONValue value) { values.Add(value); }

    public override string ToString() { return JsonCore.Serialize(ToPlain()); }

    internal List<object> ToPlain()
    {
        var plain = new List<object>();
        foreach (JSONValue value in values) plain.Add(value == null ? null : value.ToPlain());
        return plain;
    }

    internal static JSONArray FromPlain(List<object> plain)
    {
        var array = new JSONArray();
        foreach (object item in plain) array.values.Add(JSONValue.FromPlain(item));
        return array;
    }
}
