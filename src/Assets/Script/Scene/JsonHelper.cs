/*
 * Each getter finds the value through Get, which gives null when data is null, is not an object or
 * lacks the key. It then converts by the value's JSON kind: numbers are widened or range-checked,
 * and strings are parsed with the invariant culture so a device locale cannot change the result.
 */
using System.Globalization;
using LitJson;

// Reads values of a JSON object; a missing key, a null value, a value of
// another kind or a number out of the int's range (GetInt) gives the default
public static class JsonHelper
{
    public static bool ContainsKey(JsonData data, string key)
    {
        // True only when Get finds a non-null value for the key.
        return Get(data, key) != null;
    }

    public static string GetString(JsonData data, string key, string def = null)
    {
        JsonData v = Get(data, key);
        if (v == null)
        {
            return def;
        }
        // A value that is not a string comes back as its JSON text, so the number 5 gives "5" and
        // an object gives its serialized form.
        return v.IsString ? (string)v : v.ToJson();
    }

    public static int GetInt(JsonData data, string key, int def = 0)
    {
        JsonData v = Get(data, key);
        int i;
        if (v == null)
        {
            return def;
        }
        if (v.IsInt || v.IsLong)
        {
            long l = (long)v;
            // A long outside the int range gives def, so 3000000000 returns def and is not
            // wrapped.
            return l < int.MinValue || l > int.MaxValue ? def : (int)l;
        }
        if (v.IsDouble)
        {
            // The cast truncates toward zero: 2.9 gives 2 and -2.9 gives -2.
            return (int)(double)v;
        }
        // Only whole-number text parses: "42" gives 42, while "4.5" fails and falls through to
        // def.
        if (v.IsString && int.TryParse((string)v, NumberStyles.Integer, CultureInfo.InvariantCulture, out i))
        {
            return i;
        }
        return def;
    }

    public static double GetDouble(JsonData data, string key, double def = 0)
    {
        JsonData v = Get(data, key);
        double d;
        if (v == null)
        {
            return def;
        }
        if (v.IsDouble)
        {
            return (double)v;
        }
        if (v.IsInt || v.IsLong)
        {
            // An int or long number is widened to double.
            return (long)v;
        }
        if (v.IsString && double.TryParse((string)v, NumberStyles.Float, CultureInfo.InvariantCulture, out d))
        {
            return d;
        }
        return def;
    }

    public static bool GetBool(JsonData data, string key, bool def = false)
    {
        JsonData v = Get(data, key);
        bool b;
        if (v == null)
        {
            return def;
        }
        if (v.IsBoolean)
        {
            return (bool)v;
        }
        if (v.IsInt || v.IsLong)
        {
            // Any nonzero number counts as true, so 0 is false and both 1 and -3 are true.
            return (long)v != 0;
        }
        // bool.TryParse accepts only "true" or "false", in any letter case, so "1" or "yes" gives
        // def.
        if (v.IsString && bool.TryParse((string)v, out b))
        {
            return b;
        }
        return def;
    }

    static JsonData Get(JsonData data, string key)
    {
        if (data == null || !data.IsObject || !data.ContainsKey(key))
        {
            return null;
        }
        return data[key];
    }
}
