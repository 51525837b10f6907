// Stand-in for the Unity engine: JsonUtility with Unity's rules (public and [SerializeField] fields, no
// properties, statics or [NonSerialized]; arrays, lists, nested [Serializable] classes; enums as numbers).
// System.Text.Json does the reading and writing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text.Json.Nodes;

namespace UnityEngine
{
    public static class JsonUtility
    {
        public static string ToJson(object obj) { return obj == null ? "" : Write(obj, obj.GetType()).ToJsonString(); }
        public static T FromJson<T>(string json)
        {
            if (string.IsNullOrEmpty(json)) return default(T);
            object target = Activator.CreateInstance(typeof(T), true);
            // JSON whose top level is not an object, such as an array, makes the cast give null,
            // so Overwrite leaves the new default instance untouched and no error is raised here;
            // Unity throws an ArgumentException for such input.
            Overwrite(JsonNode.Parse(json) as JsonObject, target);
            return (T)target;
        }
        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            if (string.IsNullOrEmpty(json)) return;
            // As in FromJson, JSON that parses to anything but an object leaves the target
            // unchanged in this stub, where Unity throws an ArgumentException.
            Overwrite(JsonNode.Parse(json) as JsonObject, objectToOverwrite);
        }

        static IEnumerable<FieldInfo> Fields(Type type)
        {
            List<Type> chain = new List<Type>();
            for (Type t = type; t != null && t != typeof(object) && t != typeof(MonoBehaviour) && t != typeof(ValueType); t = t.BaseType) chain.Insert(0, t);
            foreach (Type t in chain)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && Serializable(f.FieldType)) yield return f;
        }

        static bool Serializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            if (typeof(Object).IsAssignableFrom(t) || typeof(Delegate).IsAssignableFrom(t)) return false;
            return t.IsDefined(typeof(SerializableAttribute), false) || (t.IsValueType && t.Namespace == "UnityEngine");
        }

        static JsonNode Write(object value, Type type)
        {
            if (value == null)
            {
                if (type == typeof(string)) return JsonValue.Create("");
                if (type.IsArray || (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))) return new JsonArray();
                return Write(Activator.CreateInstance(type, true), type);
            }
            if (type.IsEnum) return JsonValue.Create(Convert.ToInt64(value));
            if (type == typeof(bool)) return JsonValue.Create((bool)value);
            if (type == typeof(string)) return JsonValue.Create((string)value);
            if (type == typeof(float)) return JsonValue.Create((float)value);
            if (type == typeof(double)) return JsonValue.Create((double)value);
            if (type.IsPrimitive || type == typeof(decimal)) return JsonValue.Create(Convert.ToDecimal(value, CultureInfo.InvariantCulture));
            if (value is IList list)
            {
                Type element = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                JsonArray array = new JsonArray();
                foreach (object item in list) array.Add(Write(item, element));
                return array;
            }
            JsonObject obj = new JsonObject();
            foreach (FieldInfo f in Fields(type)) obj[f.Name] = Write(f.GetValue(value), f.FieldType);
            return obj;
        }

        static void Overwrite(JsonObject json, object target)
        {
            if (json == null) return;
            foreach (FieldInfo f in Fields(target.GetType()))
            {
                JsonNode node;
                if (json.TryGetPropertyValue(f.Name, out node)) f.SetValue(target, Read(node, f.FieldType, f.GetValue(target)));
            }
        }

        static object Read(JsonNode node, Type type, object existing)
        {
            if (node == null) return type.IsValueType ? Activator.CreateInstance(type) : null;
            if (type == typeof(string)) return node.GetValueKind() == System.Text.Json.JsonValueKind.String ? node.GetValue<string>() : node.ToJsonString();
            if (type.IsEnum) return Enum.ToObject(type, node.GetValue<long>());
            if (type == typeof(bool)) return node.GetValue<bool>();
            if (type.IsPrimitive || type == typeof(decimal)) return Convert.ChangeType(node.GetValue<double>(), type, CultureInfo.InvariantCulture);
            if (node is JsonArray array)
            {
                Type element = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                IList items = type.IsArray ? Array.CreateInstance(element, array.Count) : (IList)Activator.CreateInstance(type);
                for (int i = 0; i < array.Count; i++)
                {
                    object item = Read(array[i], element, null);
                    if (type.IsArray) items[i] = item; else items.Add(item);
                }
                return items;
            }
            object target = existing ?? Activator.CreateInstance(type, true);
            Overwrite(node as JsonObject, target);
            return target;
        }
    }
}
