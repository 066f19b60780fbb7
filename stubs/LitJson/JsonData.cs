// Stand-in for the LitJson library's JsonData: a JSON value (object, array, string, int, long, double, bool) as LitJson keeps it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace LitJson
{
    public class JsonData
    {
        enum Kind { None, Object, Array, String, Int, Long, Double, Boolean }

        // A number written with one of these is a double.
        static readonly char[] FractionMarks = { '.', 'E', 'e' };

        Kind kind;
        object value;
        List<JsonData> list;
        OrderedDictionary<string, JsonData> dict;

        // A fresh instance becomes an object on its first key, an array on its first Add.
        public JsonData()
        {
        }

        JsonData(Kind kind, object value)
        {
            this.kind = kind;
            this.value = value;
        }

        public bool IsObject { get { return kind == Kind.Object; } }
        public bool IsArray { get { return kind == Kind.Array; } }
        public bool IsString { get { return kind == Kind.String; } }
        public bool IsInt { get { return kind == Kind.Int; } }
        public bool IsLong { get { return kind == Kind.Long; } }
        public bool IsDouble { get { return kind == Kind.Double; } }
        public bool IsBoolean { get { return kind == Kind.Boolean; } }

        public int Count
        {
            get
            {
                if (kind == Kind.Array) return list.Count;
                if (kind == Kind.Object) return dict.Count;
                throw new InvalidOperationException("The JsonData instance has to be initialized first");
            }
        }

        public bool ContainsKey(string key)
        {
            return Dict().ContainsKey(key);
        }

        // A missing key throws KeyNotFoundException, as in LitJson.
        public JsonData this[string key]
        {
            get { return Dict()[key]; }
            set { Dict()[key] = value; }
        }

        /// <summary>
        /// This stub reads only an array by position; LitJson's indexer also reads an object's
        /// values in key order, where List() here throws InvalidOperationException.
        /// </summary>
        public JsonData this[int index]
        {
            get { return List()[index]; }
        }

        public int Add(object item)
        {
            List<JsonData> l = List();
            l.Add(Wrap(item));
            return l.Count - 1;
        }

        OrderedDictionary<string, JsonData> Dict()
        {
            if (kind == Kind.None)
            {
                kind = Kind.Object;
                dict = new OrderedDictionary<string, JsonData>();
            }
            if (kind != Kind.Object) throw new InvalidOperationException("Instance of JsonData is not a dictionary");
            return dict;
        }

        List<JsonData> List()
        {
            if (kind == Kind.None)
            {
                kind = Kind.Array;
                list = new List<JsonData>();
            }
            if (kind != Kind.Array) throw new InvalidOperationException("Instance of JsonData is not a list");
            return list;
        }

        static JsonData Wrap(object item)
        {
            switch (item)
            {
                case null: return null;
                case JsonData d: return d;
                case bool b: return b;
                case int i: return i;
                case long l: return l;
                case double d: return d;
                case string s: return s;
            }
            throw new ArgumentException("Unable to wrap the given object with JsonData");
        }

        public static implicit operator JsonData(bool v) { return new JsonData(Kind.Boolean, v); }
        public static implicit operator JsonData(int v) { return new JsonData(Kind.Int, v); }
        public static implicit operator JsonData(long v) { return new JsonData(Kind.Long, v); }
        public static implicit operator JsonData(double v) { return new JsonData(Kind.Double, v); }
        /// <summary>
        /// A null string gives null in this stub, where LitJson gives a string-kind JsonData
        /// holding null.
        /// </summary>
        public static implicit operator JsonData(string v) { return v == null ? null : new JsonData(Kind.String, v); }

        public static explicit operator bool(JsonData d) { return (bool)d.Expect(Kind.Boolean, Kind.Boolean, "a boolean"); }
        public static explicit operator double(JsonData d) { return (double)d.Expect(Kind.Double, Kind.Double, "a double"); }
        public static explicit operator string(JsonData d) { return (string)d.Expect(Kind.String, Kind.String, "a string"); }
        // int and long read each other, as LitJson does; a double is not read as either.
        public static explicit operator int(JsonData d) { return Convert.ToInt32(d.Expect(Kind.Int, Kind.Long, "an int")); }
        public static explicit operator long(JsonData d) { return Convert.ToInt64(d.Expect(Kind.Int, Kind.Long, "a long")); }

        object Expect(Kind a, Kind b, string what)
        {
            if (kind != a && kind != b) throw new InvalidCastException("Instance of JsonData doesn't hold " + what);
            return value;
        }

        public string ToJson()
        {
            using (MemoryStream stream = new MemoryStream())
            {
                using (Utf8JsonWriter writer = new Utf8JsonWriter(stream))
                {
                    Write(writer, this);
                }
                return System.Text.Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        static void Write(Utf8JsonWriter writer, JsonData d)
        {
            switch (d == null ? Kind.None : d.kind)
            {
                case Kind.Object:
                    writer.WriteStartObject();
                    foreach (KeyValuePair<string, JsonData> pair in d.dict)
                    {
                        writer.WritePropertyName(pair.Key);
                        Write(writer, pair.Value);
                    }
                    writer.WriteEndObject();
                    break;
                case Kind.Array:
                    writer.WriteStartArray();
                    foreach (JsonData item in d.list) Write(writer, item);
                    writer.WriteEndArray();
                    break;
                case Kind.String: writer.WriteStringValue((string)d.value); break;
                case Kind.Int: writer.WriteNumberValue((int)d.value); break;
                case Kind.Long: writer.WriteNumberValue((long)d.value); break;
                case Kind.Boolean: writer.WriteBooleanValue((bool)d.value); break;
                case Kind.Double:
                    // LitJson keeps a decimal point so that a double reads back as a double
                    string s = ((double)d.value).ToString("R", CultureInfo.InvariantCulture);
                    writer.WriteRawValue(s.IndexOfAny(FractionMarks) < 0 ? s + ".0" : s);
                    break;
                default: writer.WriteNullValue(); break;
            }
        }

        internal static JsonData From(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    JsonData obj = new JsonData();
                    obj.Dict();
                    foreach (JsonProperty p in e.EnumerateObject()) obj.dict[p.Name] = From(p.Value);
                    return obj;
                case JsonValueKind.Array:
                    JsonData arr = new JsonData();
                    arr.List();
                    foreach (JsonElement item in e.EnumerateArray()) arr.list.Add(From(item));
                    return arr;
                case JsonValueKind.String: return e.GetString();
                case JsonValueKind.True: return true;
                case JsonValueKind.False: return false;
                case JsonValueKind.Number:
                    string raw = e.GetRawText();
                    if (raw.IndexOfAny(FractionMarks) < 0)
                    {
                        if (int.TryParse(raw, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i)) return i;
                        if (long.TryParse(raw, NumberStyles.Integer, CultureInfo.InvariantCulture, out long l)) return l;
                    }
                    return e.GetDouble();
            }
            return null;
        }

        public override string ToString()
        {
            switch (kind)
            {
                case Kind.Object: return "JsonData object";
                case Kind.Array: return "JsonData array";
                case Kind.None: return "Uninitialized JsonData";
                // In this stub a double prints with the invariant culture; LitJson's ToString uses
                // the current culture, so on a comma-decimal locale the two differ.
                case Kind.Double: return ((double)value).ToString(CultureInfo.InvariantCulture);
            }
            return value.ToString();
        }
    }
}
