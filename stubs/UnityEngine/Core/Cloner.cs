// Stand-in for Unity's object cloning behind Instantiate: copies every GameObject and component of a
// hierarchy field by field and points references inside the hierarchy at the clones.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    // Marks the stand-in's own bookkeeping (ids, lifecycle flags, coroutines): a clone keeps its fresh value.
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Class)]
    internal sealed class StandInNoCopyAttribute : Attribute
    {
    }

    internal static class Cloner
    {
        private static readonly Dictionary<Type, FieldInfo[]> fields = new Dictionary<Type, FieldInfo[]>();
        private static readonly Dictionary<Type, bool> structsWithRefs = new Dictionary<Type, bool>();
        private static readonly MethodInfo memberwiseClone =
            typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        internal static Object Instantiate(Object original, Transform parent, bool worldStays, Vector3? position, Quaternion? rotation)
        {
            if (!original)
                throw new ArgumentException("The Object you want to instantiate is null.");
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject root = original as GameObject ?? (original as Component)?.gameObject;
            if (root == null)
            {
                Object copy = original.CloneRaw();
                CopyFields(original, copy, map);
                copy.name = original.name + "(Clone)";
                return copy;
            }

            var sources = new List<GameObject>();
            Collect(root.transform, sources);
            var clones = new List<GameObject>();
            foreach (var go in sources)
            {
                var clone = new GameObject(go);
                clones.Add(clone);
                map[go] = clone;
                foreach (var c in go.components)
                    map[c] = Activator.CreateInstance(c.GetType(), true);
            }
            for (int i = 0; i < sources.Count; i++)
            {
                foreach (var c in sources[i].components)
                {
                    var copy = (Component)map[c];
                    CopyFields(c, copy, map);
                    clones[i].components.Add(copy);
                }
                clones[i].SetTransform((Transform)map[sources[i].transform]);
            }

            GameObject rootClone = clones[0];
            Transform t = rootClone.transform, source = root.transform;
            t.m_Parent = null;
            rootClone.name = root.name + "(Clone)";
            if (parent == null || worldStays)
            {
                t.localPosition = source.position;
                t.localRotation = source.rotation;
            }
            if (parent != null)
                t.SetParent(parent, worldStays);
            if (position.HasValue)
            {
                t.position = position.Value;
                t.rotation = rotation.Value;
            }
            StandInHost.Spawned(clones);
            return (Object)map[original];
        }

        internal static void Collect(Transform t, List<GameObject> into)
        {
            into.Add(t.gameObject);
            foreach (var child in t.m_Children)
                Collect(child, into);
        }

        private static void CopyFields(object source, object target, Dictionary<object, object> map)
        {
            foreach (var f in Fields(source.GetType()))
                f.SetValue(target, Copy(f.GetValue(source), map));
        }

        private static FieldInfo[] Fields(Type type)
        {
            if (fields.TryGetValue(type, out var result))
                return result;
            var list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                // Every instance field is copied here, private ones without [SerializeField] and
                // auto-property backing fields included, whereas Unity's Instantiate copies only
                // serialized fields and leaves the rest at their fresh values.
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!f.IsDefined(typeof(NonSerializedAttribute), false) && !f.IsDefined(typeof(StandInNoCopyAttribute), false))
                        list.Add(f);
                }
            }
            return fields[type] = list.ToArray();
        }

        // References to objects of the cloned hierarchy are remapped; arrays, lists, dictionaries and
        // serializable plain classes are copied; anything else (assets, outside objects) is shared.
        private static object Copy(object value, Dictionary<object, object> map)
        {
            // A null field stays null in the clone, while Unity's serializer fills a null field of
            // a serializable plain class with a new instance.
            if (value == null || value is string || value is MemberInfo)
                return value;
            Type type = value.GetType();
            if (type.IsPrimitive || type.IsEnum)
                return value;
            if (map.TryGetValue(value, out var mapped))
                return mapped;
            if (value is Object)
                return value;
            if (value is Delegate d)
                return Remap(d, map);
            if (type.IsValueType)
            {
                if (HasRefs(type))
                    CopyFields(value, value, map);
                return value;
            }
            if (type.IsDefined(typeof(StandInNoCopyAttribute), false))
                return null;
            if (value is Array array)
            {
                var copy = (Array)array.Clone();
                map[value] = copy;
                if (array.Rank == 1 && !type.GetElementType().IsPrimitive)
                {
                    for (int i = 0; i < array.Length; i++)
                        copy.SetValue(Copy(array.GetValue(i), map), i);
                }
                return copy;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var copy = (IList)Activator.CreateInstance(type);
                map[value] = copy;
                foreach (var item in (IList)value)
                    copy.Add(Copy(item, map));
                return copy;
            }
            if (value is IDictionary dict && type.GetConstructor(Type.EmptyTypes) != null)
            {
                var copy = (IDictionary)Activator.CreateInstance(type);
                map[value] = copy;
                foreach (DictionaryEntry e in dict)
                    copy[Copy(e.Key, map)] = Copy(e.Value, map);
                return copy;
            }
            if (type.Assembly != typeof(object).Assembly
                && (type.IsDefined(typeof(SerializableAttribute), false) || type.Assembly == typeof(Object).Assembly))
            {
                object copy = memberwiseClone.Invoke(value, null);
                // Because the copy is recorded in map, one plain object reached through two fields
                // stays a single shared copy in the clone; Unity, without [SerializeReference],
                // gives each field its own copy.
                map[value] = copy;
                CopyFields(value, copy, map);
                return copy;
            }
            return value;
        }

        private static Delegate Remap(Delegate d, Dictionary<object, object> map)
        {
            Delegate result = null;
            foreach (var part in d.GetInvocationList())
            {
                bool inside = part.Target != null && map.TryGetValue(part.Target, out var target) && target is Object;
                result = Delegate.Combine(result, inside ? Delegate.CreateDelegate(part.GetType(), map[part.Target], part.Method) : part);
            }
            return result;
        }

        private static bool HasRefs(Type type)
        {
            if (structsWithRefs.TryGetValue(type, out bool result))
                return result;
            foreach (var f in Fields(type))
            {
                Type t = f.FieldType;
                if (!t.IsPrimitive && !t.IsEnum && (!t.IsValueType || (t != type && HasRefs(t))))
                    result = true;
            }
            return structsWithRefs[type] = result;
        }
    }
}
