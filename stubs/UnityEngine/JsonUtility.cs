// Stand-in for the Unity engine API (UnityEngine.JsonUtility): Unity's serializer rules over System.Text.Json nodes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace UnityEngine
{
    /// <summary>Fields only: public or [SerializeField], not static/readonly/[NonSerialized], of a type Unity serializes
    /// (primitives, enums as ints, strings, [Serializable] classes and structs, arrays and List&lt;T&gt; of those).</summary>
    public static class JsonUtility
    {
        static readonly JsonSerializerOptions compact = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
        static readonly JsonSerializerOptions pretty = new JsonSerializerOptions(compact) { WriteIndented = true, IndentSize = 4 };

        public static string ToJson(object obj) { return ToJson(obj, false); }
        public static string ToJson(object obj, bool prettyPrint)
        {
            // A top-level array or List is written here as a JSON array. Unity's ToJson supports
            // only objects at the top level, not bare arrays.
            return obj == null ? "" : Write(obj, obj.GetType(), 0).ToJsonString(prettyPrint ? pretty : compact);
        }

        public static T FromJson<T>(string json)
        {
            if (string.IsNullOrEmpty(json)) return default(T);
            // When T derives from UnityEngine.Object, this returns null. Unity's FromJson throws
            // instead, because it cannot create new instances of those types.
            return (T)Read(JsonNode.Parse(json), typeof(T), null);
        }

        static Type Element(Type t)
        {
            if (t.IsArray) return t.GetArrayRank() == 1 ? t.GetElementType() : null;
            return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;
        }

        static bool Serializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            Type e = Element(t);
            if (e != null) return Element(e) == null && Serializable(e);
            return t.IsSerializable && !t.IsGenericType && !t.IsArray && !(t.Namespace ?? "").StartsWith("System");
        }

        static IEnumerable<FieldInfo> Fields(Type t)
        {
            var chain = new List<Type>();
            for (; t != null && t != typeof(object); t = t.BaseType) chain.Insert(0, t);
            return chain.SelectMany(c => c.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                .Where(f => (f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsInitOnly && !f.IsNotSerialized && Serializable(f.FieldType));
        }

        static JsonNode Write(object v, Type t, int depth)
        {
            if (t == typeof(string)) return JsonValue.Create((string)v ?? "");
            if (t.IsPrimitive || t.IsEnum) return JsonSerializer.SerializeToNode(v, t);
            if (typeof(Object).IsAssignableFrom(t)) return new JsonObject { ["instanceID"] = v is Object o && o ? o.GetInstanceID() : 0 };
            Type e = Element(t);
            if (e != null)
            {
                var a = new JsonArray();
                if (v != null) foreach (object item in (IList)v) a.Add(Write(item, e, depth + 1));
                return a;
            }
            var j = new JsonObject();
            if (depth > 10) return j;
            v = v ?? Activator.CreateInstance(t, true);
            foreach (var f in Fields(t)) j[f.Name] = Write(f.GetValue(v), f.FieldType, depth + 1);
            return j;
        }

        static object Read(JsonNode n, Type t, object old)
        {
            if (n == null || typeof(Object).IsAssignableFrom(t)) return old;
            if (t == typeof(string) || t.IsPrimitive || t.IsEnum) return n.Deserialize(t);
            Type e = Element(t);
            if (e != null)
            {
                var items = n.AsArray().Select(x => Read(x, e, null)).ToArray();
                if (t.IsArray) { var a = Array.CreateInstance(e, items.Length); Array.Copy(items, a, items.Length); return a; }
                var list = (IList)Activator.CreateInstance(t);
                foreach (var item in items) list.Add(item);
                return list;
            }
            object o = old ?? Activator.CreateInstance(t, true);
            var j = n.AsObject();
            foreach (var f in Fields(t))
                if (j.TryGetPropertyValue(f.Name, out var fn)) f.SetValue(o, Read(fn, f.FieldType, f.GetValue(o)));
            return o;
        }
    }
}
