// Stand-in for the MiniJSON plug-in (`MiniJSON.Json`, `Facebook.MiniJSON.Json`, `MiniJSONDecode.Json`); see README.
// One implementation on System.Text.Json serves the three names. Deserialize gives Dictionary<string, object>,
// List<object>, long (whole numbers), double, string, bool or null; text that is not JSON gives null.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

internal static class JsonCore
{
    private static readonly JsonDocumentOptions readOptions = new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip };
    private static readonly JsonWriterOptions writeOptions = new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

    public static object Deserialize(string json)
    {
        if (json == null) return null;
        try
        {
            using (JsonDocument document = JsonDocument.Parse(json, readOptions))
            {
                return Read(document.RootElement);
            }
        }
        catch (JsonException)
        {
            return null;
        }
    }

    private static object Read(JsonElement element)
    {
        switch (element.ValueKind)
        {
            case JsonValueKind.Object:
                var dictionary = new Dictionary<string, object>();
                foreach (JsonProperty property in element.EnumerateObject()) dictionary[property.Name] = Read(property.Value);
                return dictionary;
            case JsonValueKind.Array:
                var list = new List<object>();
                foreach (JsonElement item in element.EnumerateArray()) list.Add(Read(item));
                return list;
            case JsonValueKind.String:
                return element.GetString();
            case JsonValueKind.Number:
                long whole;
                string raw = element.GetRawText();
                if (raw.IndexOfAny(new[] { '.', 'e', 'E' }) < 0 && element.TryGetInt64(out whole)) return whole;
                return element.GetDouble();
            case JsonValueKind.True:
                return true;
            case JsonValueKind.False:
                return false;
            default:
                return null;
        }
    }

    /// <summary>
    /// Dictionaries become objects, other collections arrays; numbers stay numbers; enums and any other
    /// value are written as their ToString() text.
    /// </summary>
    public static string Serialize(object value)
    {
        using (var stream = new MemoryStream())
        {
            using (var writer = new Utf8JsonWriter(stream, writeOptions))
            {
                Write(writer, value);
            }
            return Encoding.UTF8.GetString(stream.ToArray());
        }
    }

    private static void Write(Utf8JsonWriter writer, object value)
    {
        if (value == null) { writer.WriteNullValue(); return; }
        if (value is string) { writer.WriteStringValue((string)value); return; }
        if (value is bool) { writer.WriteBooleanValue((bool)value); return; }
        if (value is char) { writer.WriteStringValue(value.ToString()); return; }
        var dictionary = value as IDictionary;
        if (dictionary != null)
        {
            writer.WriteStartObject();
            foreach (DictionaryEntry entry in dictionary)
            {
                writer.WritePropertyName(Convert.ToString(entry.Key, CultureInfo.InvariantCulture));
                Write(writer, entry.Value);
            }
            writer.WriteEndObject();
            return;
        }
        var items = value as IEnumerable;
        if (items != null)
        {
            writer.WriteStartArray();
            foreach (object item in items) Write(writer, item);
            writer.WriteEndArray();
            return;
        }
        if (value is float || value is double)
        {
            double number = Convert.ToDouble(value, CultureInfo.InvariantCulture);
            // NaN and the infinities are written as JSON null here, while MiniJSON appends the
            // number's "R" text, which is not valid JSON.
            if (double.IsNaN(number) || double.IsInfinity(number)) writer.WriteNullValue();
            else if (value is float) writer.WriteNumberValue((float)value);
            else writer.WriteNumberValue(number);
            return;
        }
        if (value is decimal) { writer.WriteNumberValue((decimal)value); return; }
        if (value is ulong) { writer.WriteNumberValue((ulong)value); return; }
        if (value is int || value is long || value is short || value is byte || value is sbyte || value is uint || value is ushort)
        {
            writer.WriteNumberValue(Convert.ToInt64(value, CultureInfo.InvariantCulture));
            return;
        }
        writer.WriteStringValue(Convert.ToString(value, CultureInfo.InvariantCulture));
    }
}

namespace MiniJSON
{
    public static class Json
    {
        public static object Deserialize(string json) { return JsonCore.Deserialize(json); }
        public static string Serialize(object obj) { return JsonCore.Serialize(obj); }
    }
}

namespace Facebook.MiniJSON
{
    public static class Json
    {
        public static object Deserialize(string json) { return JsonCore.Deserialize(json); }
        public static string Serialize(object obj) { return JsonCore.Serialize(obj); }
    }
}

namespace MiniJSONDecode
{
    public static class Json
    {
        public static object Deserialize(string json) { return JsonCore.Deserialize(json); }
        public static string Serialize(object obj) { return JsonCore.Serialize(obj); }
    }
}
