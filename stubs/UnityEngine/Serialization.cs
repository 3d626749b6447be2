// Stand-in for the Unity serializer, shared by JsonUtility, prefab files and Object.Instantiate: public and
// [SerializeField] fields, nested [Serializable] classes, arrays, lists, enums and the engine's vectors and colours.
// Like Unity's serializer it never leaves a serialized [Serializable] field, list or array null.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Fields holding a UnityEngine.Object are left out of the JSON this stub writes and are never
    /// read back by Populate. Unity's JsonUtility does write them, as an instance ID.
    /// </summary>
    internal static class Serialization
    {
        const int MaxDepth = 10;

        internal static IEnumerable<FieldInfo> Fields(Type type)
        {
            List<FieldInfo> fields = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // This stub always skips auto-property backing fields, even under [field:
                    // SerializeField]. Unity serializes those fields.
                    if (f.IsInitOnly || f.IsNotSerialized || f.Name.Contains("k__BackingField"))
                    {
                        continue;
                    }
                    if (f.IsPublic || f.IsDefined(typeof(SerializeField), false))
                    {
                        fields.Add(f);
                    }
                }
            }
            fields.Reverse();
            return fields;
        }

        static bool IsSerializableClass(Type type)
        {
            return type.IsClass && !type.IsAbstract && !type.IsGenericType && type.Assembly != typeof(object).Assembly
                && !typeof(Object).IsAssignableFrom(type) && type.IsDefined(typeof(SerializableAttribute), false);
        }

        static Type ElementType(Type type)
        {
            if (type.IsArray)
            {
                return type.GetElementType();
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                return type.GetGenericArguments()[0];
            }
            return null;
        }

        static object NewInstance(Type type)
        {
            return Activator.CreateInstance(type, true);
        }

        static object EmptyCollection(Type type)
        {
            return type.IsArray ? Array.CreateInstance(type.GetElementType(), 0) : NewInstance(type);
        }

        /// <summary>Fills null [Serializable] class fields with new instances and null lists/arrays with empty ones.</summary>
        internal static void FillDefaults(object target, int depth = 0)
        {
            if (depth > MaxDepth)
            {
                return;
            }
            foreach (FieldInfo f in Fields(target.GetType()))
            {
                if (f.GetValue(target) != null)
                {
                    continue;
                }
                if (IsSerializableClass(f.FieldType))
                {
                    object value = NewInstance(f.FieldType);
                    FillDefaults(value, depth + 1);
                    f.SetValue(target, value);
                }
                else if (ElementType(f.FieldType) != null)
                {
                    f.SetValue(target, EmptyCollection(f.FieldType));
                }
            }
        }

        // ---- JSON writing ----

        internal static string ToJson(object obj)
        {
            StringBuilder json = new StringBuilder();
            WriteObject(json, obj, 0);
            return json.ToString();
        }

        static void WriteObject(StringBuilder json, object obj, int depth)
        {
            json.Append('{');
            bool first = true;
            foreach (FieldInfo f in Fields(obj.GetType()))
            {
                if (!IsWritable(f.FieldType))
                {
                    continue;
                }
                if (!first)
                {
                    json.Append(',');
                }
                first = false;
                json.Append(JsonSerializer.Serialize(f.Name)).Append(':');
                WriteValue(json, f.FieldType, f.GetValue(obj), depth + 1);
            }
            json.Append('}');
        }

        static bool IsWritable(Type type)
        {
            if (typeof(Object).IsAssignableFrom(type) || typeof(Delegate).IsAssignableFrom(type) || type == typeof(DateTime))
            {
                return false;
            }
            Type element = ElementType(type);
            return element == null || (ElementType(element) == null && IsWritable(element));
        }

        static void WriteValue(StringBuilder json, Type type, object value, int depth)
        {
            Type element = ElementType(type);
            if (element != null)
            {
                json.Append('[');
                if (value != null)
                {
                    bool first = true;
                    foreach (object item in (IEnumerable)value)
                    {
                        if (!first)
                        {
                            json.Append(',');
                        }
                        first = false;
                        WriteValue(json, element, item, depth);
                    }
                }
                json.Append(']');
            }
            else if (type == typeof(string))
            {
                json.Append(JsonSerializer.Serialize((string)value ?? string.Empty));
            }
            else if (type == typeof(bool))
            {
                json.Append((bool)value ? "true" : "false");
            }
            else if (type.IsEnum)
            {
                json.Append(Convert.ToInt64(value).ToString(CultureInfo.InvariantCulture));
            }
            else if (type.IsPrimitive || type == typeof(decimal))
            {
                json.Append(Convert.ToString(value, CultureInfo.InvariantCulture));
            }
            else if (depth <= MaxDepth)
            {
                WriteObject(json, value ?? NewInstance(type), depth);
            }
            else
            {
                json.Append("{}");
            }
        }

        // ---- JSON reading ----

        internal static T FromJson<T>(string json)
        {
            using (JsonDocument document = JsonDocument.Parse(json))
            {
                // This stub tries to create any T. Unity's FromJson throws for MonoBehaviour and
                // ScriptableObject types instead.
                object target = NewInstance(typeof(T));
                Populate(target, document.RootElement);
                return (T)target;
            }
        }

        /// <summary>Sets the target's serialized fields that the JSON object names; the others keep their values.</summary>
        internal static void Populate(object target, JsonElement element)
        {
            if (element.ValueKind != JsonValueKind.Object)
            {
                return;
            }
            foreach (FieldInfo f in Fields(target.GetType()))
            {
                JsonElement value;
                if (element.TryGetProperty(f.Name, out value) && IsWritable(f.FieldType))
                {
                    f.SetValue(target, ReadValue(f.FieldType, value, f.GetValue(target)));
                }
            }
        }

        static object ReadValue(Type type, JsonElement value, object current)
        {
            Type element = ElementType(type);
            if (element != null)
            {
                List<object> items = new List<object>();
                if (value.ValueKind == JsonValueKind.Array)
                {
                    foreach (JsonElement item in value.EnumerateArray())
                    {
                        items.Add(ReadValue(element, item, null));
                    }
                }
                if (type.IsArray)
                {
                    Array array = Array.CreateInstance(element, items.Count);
                    for (int i = 0; i < items.Count; i++)
                    {
                        array.SetValue(items[i], i);
                    }
                    return array;
                }
                IList list = (IList)NewInstance(type);
                foreach (object item in items)
                {
                    list.Add(item);
                }
                return list;
            }
            if (type == typeof(string))
            {
                return value.ValueKind == JsonValueKind.String ? value.GetString() : (value.ValueKind == JsonValueKind.Null ? null : value.GetRawText());
            }
            if (type == typeof(bool))
            {
                return value.ValueKind == JsonValueKind.True || (value.ValueKind == JsonValueKind.Number && value.GetDouble() != 0);
            }
            if (type.IsEnum)
            {
                return value.ValueKind == JsonValueKind.String ? Enum.Parse(type, value.GetString()) : Enum.ToObject(type, value.GetInt64());
            }
            if (type.IsPrimitive || type == typeof(decimal))
            {
                return Convert.ChangeType(value.GetDouble(), type, CultureInfo.InvariantCulture);
            }
            object target = type.IsValueType ? (current ?? NewInstance(type)) : NewInstance(type);
            FillDefaults(target);
            Populate(target, value);
            return target;
        }

        // ---- Instantiate ----

        /// <summary>Copies an object tree; references to objects inside the tree point at the copies.</summary>
        internal static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            List<(Component, Component)> pairs = new List<(Component, Component)>();
            GameObject copy = CopyObjects(source, parent, map, pairs);
            foreach ((Component from, Component to) in pairs)
            {
                foreach (FieldInfo f in Fields(from.GetType()))
                {
                    f.SetValue(to, CloneValue(f.GetValue(from), map, 0));
                }
            }
            return copy;
        }

        static GameObject CopyObjects(GameObject source, Transform parent, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
        {
            GameObject copy = new GameObject(source.name, true, source.transform is RectTransform);
            copy.tag = source.tag;
            copy.activeFlag = source.activeFlag;
            map[source] = copy;
            map[source.transform] = copy.transform;
            pairs.Add((source.transform, copy.transform));
            if (parent != null)
            {
                copy.transform.SetParent(parent, false);
            }
            foreach (Component c in source.components)
            {
                if (c is Transform)
                {
                    continue;
                }
                Component added = copy.AddComponent(c.GetType());
                map[c] = added;
                pairs.Add((c, added));
            }
            foreach (Transform child in source.transform.children)
            {
                CopyObjects(child.gameObject, copy.transform, map, pairs);
            }
            return copy;
        }

        static object CloneValue(object value, Dictionary<Object, Object> map, int depth)
        {
            if (value == null)
            {
                return null;
            }
            if (value is Object o)
            {
                Object mapped;
                return map.TryGetValue(o, out mapped) ? mapped : o;
            }
            Type type = value.GetType();
            if (type.IsPrimitive || type.IsEnum || type.IsValueType || value is string || value is Delegate)
            {
                return value;
            }
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    copy.SetValue(CloneValue(array.GetValue(i), map, depth), i);
                }
                return copy;
            }
            if (value is IList list && ElementType(type) != null)
            {
                IList copy = (IList)NewInstance(type);
                foreach (object item in list)
                {
                    copy.Add(CloneValue(item, map, depth));
                }
                return copy;
            }
            if (IsSerializableClass(type) && depth < MaxDepth)
            {
                object copy = NewInstance(type);
                foreach (FieldInfo f in Fields(type))
                {
                    f.SetValue(copy, CloneValue(f.GetValue(value), map, depth + 1));
                }
                return copy;
            }
            return value;
        }
    }
}

namespace UnityEngine
{
    public static class JsonUtility
    {
        public static string ToJson(object obj)
        {
            return Serialization.ToJson(obj);
        }

        public static T FromJson<T>(string json)
        {
            return Serialization.FromJson<T>(json);
        }
    }
}
