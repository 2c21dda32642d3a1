// Stand-in for Unity's JsonUtility.FromJsonOverwrite, over System.Text.Json: public and [SerializeField] fields, nested
// [Serializable] classes and structs, arrays, List<T>, enums as numbers; fields that refer to
// UnityEngine.Object (or arrays and lists of them) are left alone.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public static class JsonUtility
    {
        private static readonly Dictionary<Type, FieldInfo[]> fields = new Dictionary<Type, FieldInfo[]>();

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            // Malformed JSON throws System.Text.Json's JsonException here, where Unity's
            // JsonUtility throws an ArgumentException.
            using (var doc = JsonDocument.Parse(json))
                ReadObject(doc.RootElement, objectToOverwrite);
        }

        private static FieldInfo[] Fields(Type type)
        {
            if (fields.TryGetValue(type, out var result))
                return result;
            var list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsInitOnly
                        && !f.IsDefined(typeof(NonSerializedAttribute), false) && Serializable(f.FieldType))
                        list.Add(f);
                }
            }
            return fields[type] = list.ToArray();
        }

        private static bool Serializable(Type t)
        {
            // A jagged array or a List of arrays or lists passes this check, though Unity's
            // serializer does not support nested collections.
            if (t.IsArray)
                return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
            if (IsList(t))
                return Serializable(t.GetGenericArguments()[0]);
            if (t.IsPrimitive || t.IsEnum || t == typeof(string))
                return true;
            if (typeof(Object).IsAssignableFrom(t) || typeof(Delegate).IsAssignableFrom(t) || t.Assembly == typeof(object).Assembly)
                return false;
            return t.IsValueType || t.IsDefined(typeof(SerializableAttribute), false);
        }

        private static bool IsList(Type t)
        {
            return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
        }

        private static void ReadObject(JsonElement e, object target)
        {
            if (e.ValueKind != JsonValueKind.Object)
                return;
            foreach (var f in Fields(target.GetType()))
            {
                if (e.TryGetProperty(f.Name, out var v))
                    f.SetValue(target, Read(v, f.FieldType, f.GetValue(target)));
            }
        }

        private static object Read(JsonElement e, Type t, object existing)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.String:
                    if (t == typeof(string))
                        return e.GetString();
                    return t.IsEnum ? Enum.Parse(t, e.GetString()) : existing;
                case JsonValueKind.True:
                case JsonValueKind.False:
                    return t == typeof(bool) ? e.GetBoolean() : existing;
                case JsonValueKind.Number:
                    if (t == typeof(float))
                        return e.GetSingle();
                    if (t == typeof(double))
                        return e.GetDouble();
                    if (t == typeof(bool))
                        return e.GetDouble() != 0;
                    long n = e.TryGetInt64(out long whole) ? whole : (long)e.GetDouble();
                    if (t.IsEnum)
                        return Enum.ToObject(t, n);
                    return t.IsPrimitive ? Convert.ChangeType(n, t) : existing;
                case JsonValueKind.Array:
                    if (!t.IsArray && !IsList(t))
                        return existing;
                    Type element = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                    var items = new List<object>();
                    foreach (var item in e.EnumerateArray())
                        items.Add(Read(item, element, element.IsValueType ? Activator.CreateInstance(element) : null));
                    IList list = t.IsArray ? Array.CreateInstance(element, items.Count) : (IList)Activator.CreateInstance(t);
                    for (int i = 0; i < items.Count; i++)
                    {
                        if (t.IsArray)
                            list[i] = items[i];
                        else
                            list.Add(items[i]);
                    }
                    return list;
                case JsonValueKind.Object:
                    if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsArray || IsList(t))
                        return existing;
                    object target = existing ?? Activator.CreateInstance(t, true);
                    ReadObject(e, target);
                    return target;
                default:
                    return existing;
            }
        }
    }
}
