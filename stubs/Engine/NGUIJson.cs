// Stand-in for NGUI's NGUIJson: real JSON handed on to System.Text.Json (objects as Hashtable, arrays as ArrayList, numbers as double).
using System.Collections;
using System.IO;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

public static class NGUIJson
{
    /// <summary>Null where the text isn't JSON.</summary>
    public static object jsonDecode(string json)
    {
        try
        {
            using (JsonDocument doc = JsonDocument.Parse(json))
                return Decode(doc.RootElement);
        }
        catch (JsonException)
        {
            return null;
        }
    }

    static object Decode(JsonElement e)
    {
        switch (e.ValueKind)
        {
            case JsonValueKind.Object:
                Hashtable table = new Hashtable();
                foreach (JsonProperty p in e.EnumerateObject())
                    table[p.Name] = Decode(p.Value);
                return table;
            case JsonValueKind.Array:
                ArrayList list = new ArrayList();
                foreach (JsonElement item in e.EnumerateArray())
                    list.Add(Decode(item));
                return list;
            case JsonValueKind.String:
                return e.GetString();
            case JsonValueKind.Number:
                return e.GetDouble();
            case JsonValueKind.True:
                return true;
            case JsonValueKind.False:
                return false;
        }
        return null;
    }

    public static string jsonEncode(object json)
    {
        MemoryStream stream = new MemoryStream();
        using (Utf8JsonWriter writer = new Utf8JsonWriter(stream, new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
            Encode(writer, json);
        return Encoding.UTF8.GetString(stream.ToArray());
    }

    static void Encode(Utf8JsonWriter w, object o)
    {
        if (o == null)
            w.WriteNullValue();
        else if (o is string)
            w.WriteStringValue((string)o);
        else if (o is bool)
            w.WriteBooleanValue((bool)o);
        else if (o is IDictionary)
        {
            w.WriteStartObject();
            foreach (DictionaryEntry entry in (IDictionary)o)
            {
                w.WritePropertyName(entry.Key.ToString());
                Encode(w, entry.Value);
            }
            w.WriteEndObject();
        }
        else if (o is IEnumerable)
        {
            w.WriteStartArray();
            foreach (object item in (IEnumerable)o)
                Encode(w, item);
            w.WriteEndArray();
        }
        else
            w.WriteNumberValue(System.Convert.ToDouble(o));
    }
}
