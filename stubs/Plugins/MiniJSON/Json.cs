// Stand-in for DeltaDNA.MiniJSON.Json (DeltaDNA SDK's MiniJSON): hands on to System.Text.Json. Deserialize gives
// Dictionary<string, object>, List<object>, string, bool, null, long (whole numbers) and double (numbers written with a
// fraction or exponent). Serialize writes whole numbers and enums as integers and float/double always with a fraction or
// exponent (2.0 stays 2.0), in the invariant culture, so every value reads back as the type it was written from.
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Collections.Generic;

namespace DeltaDNA.MiniJSON
{
    public static class Json
    {
        public static object Deserialize(string json)
        {
            if (json == null)
            {
                return null;
            }
            try
            {
                using (JsonDocument document = JsonDocument.Parse(json))
                {
                    return ToObject(document.RootElement);
                }
            }
            catch (JsonException)
            {
                return null;
            }
        }

        public static string Serialize(object obj)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                JsonWriterOptions options = new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping, SkipValidation = false };
                using (Utf8JsonWriter writer = new Utf8JsonWriter(stream, options))
                {
                    WriteValue(writer, obj);
                }
                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        private static object ToObject(JsonElement element)
        {
            switch (element.ValueKind)
            {
                case JsonValueKind.Object:
                    Dictionary<string, object> dict = new Dictionary<string, object>();
                    foreach (JsonProperty property in element.EnumerateObject())
                    {
                        dict[property.Name] = ToObject(property.Value);
                    }
                    return dict;
                case JsonValueKind.Array:
                    List<object> list = new List<object>();
                    foreach (JsonElement item in element.EnumerateArray())
                    {
                        list.Add(ToObject(item));
                    }
                    return list;
                case JsonValueKind.String:
                    return element.GetString();
                case JsonValueKind.Number:
                    string raw = element.GetRawText();
                    long whole;
                    if (raw.IndexOfAny(new[] { '.', 'e', 'E' }) < 0 && long.TryParse(raw, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out whole))
                    {
                        return whole;
                    }
                    return element.GetDouble();
                case JsonValueKind.True:
                    return true;
                case JsonValueKind.False:
                    return false;
                default:
                    return null;
            }
        }

        private static void WriteValue(Utf8JsonWriter writer, object value)
        {
            if (value == null)
            {
                writer.WriteNullValue();
            }
            else if (value is string)
            {
                writer.WriteStringValue((string)value);
            }
            else if (value is bool)
            {
                writer.WriteBooleanValue((bool)value);
            }
            else if (value is Enum)
            {
                writer.WriteNumberValue(Convert.ToInt64(value, CultureInfo.InvariantCulture));
            }
            else if (value is float || value is double)
            {
                WriteFloatingPoint(writer, Convert.ToDouble(value, CultureInfo.InvariantCulture), value is float);
            }
            else if (value is decimal)
            {
                writer.WriteNumberValue((decimal)value);
            }
            else if (value is ulong)
            {
                writer.WriteNumberValue((ulong)value);
            }
            else if (value is sbyte || value is byte || value is short || value is ushort || value is int || value is uint || value is long)
            {
                writer.WriteNumberValue(Convert.ToInt64(value, CultureInfo.InvariantCulture));
            }
            else if (value is IDictionary)
            {
                writer.WriteStartObject();
                foreach (DictionaryEntry entry in (IDictionary)value)
                {
                    writer.WritePropertyName(Convert.ToString(entry.Key, CultureInfo.InvariantCulture));
                    WriteValue(writer, entry.Value);
                }
                writer.WriteEndObject();
            }
            else if (value is IList)
            {
                writer.WriteStartArray();
                foreach (object item in (IList)value)
                {
                    WriteValue(writer, item);
                }
                writer.WriteEndArray();
            }
            else
            {
                // Anything else (char, DateTime, other objects) is written as its text, as MiniJSON does.
                writer.WriteStringValue(Convert.ToString(value, CultureInfo.InvariantCulture));
            }
        }

        // Written with a fraction or exponent so that it reads back as a double; NaN and infinities have no JSON form and are
        // written as null.
        private static void WriteFloatingPoint(Utf8JsonWriter writer, double number, bool isFloat)
        {
            if (double.IsNaN(number) || double.IsInfinity(number))
            {
                writer.WriteNullValue();
                return;
            }
            string text = isFloat
                ? ((float)number).ToString("R", CultureInfo.InvariantCulture)
                : number.ToString("R", CultureInfo.InvariantCulture);
            if (text.IndexOfAny(new[] { '.', 'E', 'e' }) < 0)
            {
                text += ".0";
            }
            writer.WriteRawValue(text);
        }
    }
}
