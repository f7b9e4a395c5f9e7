// Stand-in for Unity's Debug, UnityException, Application, Screen, NetworkReachability, the inspector
// attributes, PlayerPrefs (a JSON file named by Host.PrefsFile) and JsonUtility (Unity's field rules); see README.md.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    public static class Debug
    {
        static string Text(object m) => m?.ToString() ?? "Null";
        public static void Log(object message) => Host.Write(Text(message), false);
        /// <summary>
        /// Warnings and errors reach the host as plain text with a prefix, where Unity keeps the
        /// message unchanged and marks the entry with a log type instead.
        /// </summary>
        public static void LogWarning(object message) => Host.Write("Warning: " + Text(message), false);
        /// <summary>
        /// The context argument is dropped here; Unity uses it to select that object when the
        /// console entry is clicked.
        /// </summary>
        public static void LogWarning(object message, Object context) => LogWarning(message);
        public static void LogError(object message) => Host.Write("Error: " + Text(message), false);
    }

    public class UnityException : Exception
    {
        public UnityException() { }
        public UnityException(string message) : base(message) { }
    }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        public static int targetFrameRate { get; set; } = -1;
        /// <summary>
        /// Both properties can be assigned here; in Unity they are read-only, and
        /// internetReachability reports the device's actual connection.
        /// </summary>
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        /// <summary>
        /// Fixed values here; Unity reads the product name and identifier from the project's player
        /// settings.
        /// </summary>
        public static string productName => "Traffic Game";
        public static string identifier => "com.example.trafficgame";
        /// <summary>
        /// Only logs the URL; Unity hands it to the operating system to open.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }
        internal static void ResetState() { targetFrameRate = -1; internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork; }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed sizes that can be assigned here; in Unity width and height are read-only and give
        /// the current window or display size in pixels.
        /// </summary>
        public static int width { get; set; } = 1334;
        public static int height { get; set; } = 750;
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class HeaderAttribute : Attribute { public readonly string header; public HeaderAttribute(string header) { this.header = header; } }
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class TooltipAttribute : Attribute { public readonly string tooltip; public TooltipAttribute(string tooltip) { this.tooltip = tooltip; } }
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public sealed class ContextMenu : Attribute { public readonly string menuItem; public ContextMenu(string itemName) { menuItem = itemName; } }

    // Kept in memory as one JSON object of strings; written to Host.PrefsFile on Save() and Host.Quit(), read from
    // it on first use and Host.Reset.
    public static class PlayerPrefs
    {
        internal static string file;
        internal static bool loaded;
        static Dictionary<string, string> values = new Dictionary<string, string>();

        internal static void Load()
        {
            if (loaded) return;
            loaded = true;
            values = string.IsNullOrEmpty(file) || !File.Exists(file) ? new Dictionary<string, string>()
                : JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file));
        }

        public static void Save()
        {
            Load();
            if (string.IsNullOrEmpty(file)) return;
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(file)));
            File.WriteAllText(file, JsonSerializer.Serialize(values, new JsonSerializerOptions
                { WriteIndented = true, Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping }));
        }

        public static bool HasKey(string key) { Load(); return values.ContainsKey(key); }
        public static string GetString(string key) { Load(); return values.TryGetValue(key, out string v) ? v : ""; }
        /// <summary>
        /// Only string values exist here; Unity's PlayerPrefs also has GetInt, SetInt, GetFloat,
        /// SetFloat, DeleteKey and DeleteAll.
        /// </summary>
        public static void SetString(string key, string value) { Load(); values[key] = value ?? ""; }
    }

    // Unity's rules: the serialized fields of [Serializable] classes and structs (Serialization.Fields), not
    // properties; enums as numbers; arrays and List<T>; Unity Objects as {"instanceID":n} (not read back).
    public static class JsonUtility
    {
        public static string ToJson(object obj)
        {
            if (obj == null) return "";
            var buf = new MemoryStream();
            using (var w = new Utf8JsonWriter(buf))
                WriteObject(w, obj, 0);
            return Encoding.UTF8.GetString(buf.ToArray());
        }

        public static T FromJson<T>(string json)
        {
            if (string.IsNullOrEmpty(json)) return default;
            object obj = Activator.CreateInstance(typeof(T), true);
            using (JsonDocument doc = Parse(json)) ReadObject(doc.RootElement, ref obj, 0);
            return (T)obj;
        }
        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            if (string.IsNullOrEmpty(json) || objectToOverwrite == null) return;
            if (objectToOverwrite.GetType().IsValueType) throw new ArgumentException("FromJsonOverwrite needs a reference type");
            using (JsonDocument doc = Parse(json)) ReadObject(doc.RootElement, ref objectToOverwrite, 0);
        }

        static JsonDocument Parse(string json)
        {
            try { return JsonDocument.Parse(json); }
            catch (JsonException e) { throw new ArgumentException("JSON parse error: " + e.Message, e); }
        }

        // ---- write ----
        static void WriteObject(Utf8JsonWriter w, object obj, int depth)
        {
            w.WriteStartObject();
            foreach (FieldInfo f in Serialization.Fields(obj.GetType()))
            {
                if (!Serialization.IsSerializableType(f.FieldType)) continue;
                w.WritePropertyName(f.Name);
                WriteValue(w, f.FieldType, f.GetValue(obj), depth + 1);
            }
            w.WriteEndObject();
        }

        static void WriteValue(Utf8JsonWriter w, Type t, object v, int depth)
        {
            if (t.IsEnum) { w.WriteNumberValue(Convert.ToInt64(v)); return; }
            switch (Type.GetTypeCode(t))
            {
                case TypeCode.Boolean: w.WriteBooleanValue((bool)v); return;
                case TypeCode.String: w.WriteStringValue((string)v ?? ""); return;
                case TypeCode.Char: w.WriteNumberValue((char)v); return;
                case TypeCode.Single: case TypeCode.Double:
                    double d = Convert.ToDouble(v);
                    if (double.IsFinite(d)) w.WriteRawValue(t == typeof(float) ? ((float)v).ToString("R", CultureInfo.InvariantCulture) : d.ToString("R", CultureInfo.InvariantCulture));
                    else w.WriteStringValue(d.ToString(CultureInfo.InvariantCulture));
                    return;
                case TypeCode.SByte: case TypeCode.Byte: case TypeCode.Int16: case TypeCode.UInt16:
                case TypeCode.Int32: case TypeCode.UInt32: case TypeCode.Int64:
                    w.WriteNumberValue(Convert.ToInt64(v)); return;
                case TypeCode.UInt64: w.WriteNumberValue((ulong)v); return;
            }
            if (typeof(Object).IsAssignableFrom(t))
            {
                w.WriteStartObject(); w.WriteNumber("instanceID", v is Object o && o ? o.GetInstanceID() : 0); w.WriteEndObject();
                return;
            }
            Type e = Serialization.ElementType(t);
            if (e != null)
            {
                w.WriteStartArray();
                if (v is IList list && depth < Serialization.MaxDepth) foreach (object x in list) WriteValue(w, e, x, depth + 1);
                w.WriteEndArray();
                return;
            }
            if (v == null && depth < Serialization.MaxDepth) v = Activator.CreateInstance(t, true);
            if (v == null || depth >= Serialization.MaxDepth) { w.WriteStartObject(); w.WriteEndObject(); return; }
            WriteObject(w, v, depth);
        }

        // ---- read ----
        static void ReadObject(JsonElement el, ref object obj, int depth)
        {
            if (el.ValueKind != JsonValueKind.Object) return;
            foreach (FieldInfo f in Serialization.Fields(obj.GetType()))
            {
                if (!Serialization.IsSerializableType(f.FieldType) || !el.TryGetProperty(f.Name, out JsonElement v)) continue;
                if (TryRead(v, f.FieldType, f.GetValue(obj), depth + 1, out object value)) f.SetValue(obj, value);
            }
        }

        static bool TryRead(JsonElement v, Type t, object current, int depth, out object value)
        {
            value = null;
            try
            {
                if (t.IsEnum)
                {
                    if (v.ValueKind != JsonValueKind.Number) return false;
                    value = Enum.ToObject(t, v.GetInt64());
                    return true;
                }
                switch (Type.GetTypeCode(t))
                {
                    case TypeCode.Boolean:
                        if (v.ValueKind != JsonValueKind.True && v.ValueKind != JsonValueKind.False) return false;
                        value = v.GetBoolean();
                        return true;
                    case TypeCode.String:
                        if (v.ValueKind != JsonValueKind.String) return false;
                        value = v.GetString();
                        return true;
                    case TypeCode.Char: case TypeCode.SByte: case TypeCode.Byte: case TypeCode.Int16: case TypeCode.UInt16:
                    case TypeCode.Int32: case TypeCode.UInt32: case TypeCode.Int64: case TypeCode.UInt64:
                    case TypeCode.Single: case TypeCode.Double:
                        if (v.ValueKind != JsonValueKind.Number) return false;
                        double d = v.GetDouble();
                        value = t == typeof(float) ? (float)d : t == typeof(double) ? d
                            : v.TryGetInt64(out long l) ? Convert.ChangeType(l, t) : Convert.ChangeType(Math.Truncate(d), t);
                        return true;
                }
                if (typeof(Object).IsAssignableFrom(t)) return false;   // references are not read back
                Type e = Serialization.ElementType(t);
                if (e != null)
                {
                    if (v.ValueKind != JsonValueKind.Array) return false;
                    var items = new List<object>();
                    foreach (JsonElement x in v.EnumerateArray())
                        items.Add(TryRead(x, e, null, depth + 1, out object item) ? item : Serialization.Default(e));
                    value = Serialization.MakeList(t, e, items);
                    return true;
                }
                if (v.ValueKind != JsonValueKind.Object || depth >= Serialization.MaxDepth) return false;
                object obj = current ?? Activator.CreateInstance(t, true);
                ReadObject(v, ref obj, depth);
                value = obj;
                return true;
            }
            catch (Exception ex) when (ex is OverflowException || ex is InvalidCastException)
            {
                return false;
            }
        }
    }
}
