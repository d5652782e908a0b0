// Stand-in for the game engine's copying of objects (UnityEngine): Instantiate copies a hierarchy and
// its serialized fields (public ones and [SerializeField] ones, arrays and lists too), pointing
// references into the copied hierarchy at the copies, then awakes the copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Cloner
    {
        public static T Clone<T>(T original, Transform parent) where T : Object
        {
            GameObject source = original is GameObject go ? go : ((Component)(object)original).gameObject;
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<(Component, Component)>();
            GameObject copy = CopyHierarchy(source, map, pairs);

            if (parent != null)
            {
                copy.transform.SetParent(parent, false);
            }
            else
            {
                copy.transform.position = source.transform.position;
                copy.transform.rotation = source.transform.rotation;
            }
            copy.name = source.name + "(Clone)";

            var behaviours = new List<MonoBehaviour>();
            foreach ((Component from, Component to) in pairs)
            {
                if (from is Transform) continue;
                CopyFields(from, to, from.GetType(), map);
                if (to is MonoBehaviour b) behaviours.Add(b);
            }
            Engine.AwakeOrDefer(behaviours);
            return (T)map[original];
        }

        private static GameObject CopyHierarchy(GameObject source, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
        {
            var copy = new GameObject(source.name, source.transform.GetType()) { layer = source.layer };
            copy.SetActive(source.activeSelf);
            map[source] = copy;
            copy.transform.CopyLocal(source.transform);
            map[source.transform] = copy.transform;
            pairs.Add((source.transform, copy.transform));

            for (int i = 1; i < source.components.Count; i++)
            {
                Component from = source.components[i];
                Component to = copy.AddComponentUnawoken(from.GetType());
                map[from] = to;
                pairs.Add((from, to));
            }
            foreach (Transform child in source.transform.children)
            {
                GameObject childCopy = CopyHierarchy(child.gameObject, map, pairs);
                childCopy.transform.SetParent(copy.transform, false);
            }
            return copy;
        }

        private static void CopyFields(object from, object to, Type type, Dictionary<Object, Object> map)
        {
            for (Type t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (IsSerialized(f)) f.SetValue(to, CopyValue(f.GetValue(from), map));
                }
            }
        }

        private static bool IsSerialized(FieldInfo f) =>
            !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute))
            && (f.IsPublic || f.IsDefined(typeof(SerializeField)))
            && IsSerializable(f.FieldType);

        private static bool IsSerializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return IsSerializable(t.GetElementType());
            // Nested arrays and lists pass this check by recursion, but Unity does not serialize
            // jagged arrays or lists of lists, so such fields are copied here and not by Unity.
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializable(t.GetGenericArguments()[0]);
            // The engine serializes the project's own [Serializable] types, not the framework's.
            return t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly && !typeof(Delegate).IsAssignableFrom(t);
        }

        private static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            // A null field of a [Serializable] class stays null in the copy here; Unity's
            // serializer keeps no null for such classes and gives the copy a new instance.
            if (value == null) return null;
            if (value is Object obj) return map.TryGetValue(obj, out Object mapped) ? mapped : obj;
            Type t = value.GetType();
            if (t.IsPrimitive || t.IsEnum || value is string) return value;
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(t.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list)
            {
                var copy = (IList)Activator.CreateInstance(t);
                foreach (object item in list) copy.Add(CopyValue(item, map));
                return copy;
            }
            object result = Activator.CreateInstance(t, true);
            CopyFields(value, result, t, map);
            return result;
        }
    }
}
