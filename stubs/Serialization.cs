// Stand-in for Unity's serializer as Instantiate and AddComponent use it: which fields are serialized,
// the deep copy of a GameObject hierarchy, and the empty values Unity gives to null serialized fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.Events;

#pragma warning disable SYSLIB0050   // the [Serializable]/[NonSerialized] flags are what Unity's serializer reads

namespace UnityEngine
{
    internal static class Serialization
    {
        const int MaxDepth = 10;
        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

        /// <summary>A new instance with its field initializers run (as Unity creates components).</summary>
        internal static object Create(Type type)
        {
            try
            {
                return Activator.CreateInstance(type, true);
            }
            catch (MissingMethodException)
            {
                return RuntimeHelpers.GetUninitializedObject(type);
            }
        }

        /// <summary>Serialized fields of the type and of every base class (private ones too), up to Object.</summary>
        internal static FieldInfo[] SerializedFields(Type type)
        {
            if (!fieldCache.TryGetValue(type, out FieldInfo[] fields))
            {
                var list = new List<FieldInfo>();
                for (Type t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (!f.IsInitOnly && (f.Attributes & FieldAttributes.NotSerialized) == 0 && (f.IsPublic || f.IsDefined(typeof(SerializeField), false))
                            && IsSerializable(f.FieldType))
                        {
                            list.Add(f);
                        }
                    }
                }
                fields = list.ToArray();
                fieldCache[type] = fields;
            }
            return fields;
        }

        static bool IsSerializable(Type t)
        {
            if (t.IsArray)
            {
                return t.GetArrayRank() == 1 && IsElement(t.GetElementType());
            }
            if (IsList(t))
            {
                return IsElement(t.GetGenericArguments()[0]);
            }
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || IsPlainSerializable(t);
        }

        static bool IsElement(Type t)
        {
            return !t.IsArray && !IsList(t) && IsSerializable(t);
        }

        static bool IsList(Type t)
        {
            return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
        }

        /// <summary>A [Serializable] class or struct of the game or of the stand-in (not System's, not delegates, not UnityEvents).</summary>
        static bool IsPlainSerializable(Type t)
        {
            // Types deriving from UnityEventBase are refused here, so Instantiate copies a
            // UnityEvent field only if another test in IsSerializable accepts it. Unity's
            // serializer does serialize UnityEvent fields and copies their persistent listeners.
            return (t.Attributes & TypeAttributes.Serializable) != 0 && !t.IsAbstract && !t.IsGenericType && !t.IsInterface
                && !typeof(Delegate).IsAssignableFrom(t) && !typeof(UnityEventBase).IsAssignableFrom(t)
                && (t.Namespace == null || !t.Namespace.StartsWith("System", StringComparison.Ordinal));
        }

        // ---- Instantiate ----

        /// <summary>Clones a hierarchy; map gets every original GameObject/component -> its clone.</summary>
        internal static GameObject CloneHierarchy(GameObject source, Dictionary<object, object> map)
        {
            var pairs = new List<KeyValuePair<Component, Component>>();
            GameObject root = CloneObjects(source, null, map, pairs);
            foreach (KeyValuePair<Component, Component> pair in pairs)
            {
                CopyFields(pair.Key, pair.Value, map, 0);
                FillNulls(pair.Value, 0);
            }
            return root;
        }

        static GameObject CloneObjects(GameObject source, Transform parent, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            var clone = new GameObject(source.m_Name, source.transform.GetType());
            clone.m_Active = source.m_Active;
            clone.m_Tag = source.m_Tag;
            map[source] = clone;
            foreach (Component component in source.m_Components)
            {
                Component copy = component is Transform ? clone.transform : (Component)Create(component.GetType());
                if (!(component is Transform))
                {
                    clone.Attach(copy);
                }
                map[component] = copy;
                pairs.Add(new KeyValuePair<Component, Component>(component, copy));
            }
            if (!(parent is null))
            {
                clone.transform.m_Parent = parent;
                parent.m_Children.Add(clone.transform);
            }
            foreach (Transform child in source.transform.m_Children.ToArray())
            {
                CloneObjects(child.m_GameObject, clone.transform, map, pairs);
            }
            return clone;
        }

        static void CopyFields(object from, object to, Dictionary<object, object> map, int depth)
        {
            foreach (FieldInfo f in SerializedFields(from.GetType()))
            {
                f.SetValue(to, Copy(f.GetValue(from), f.FieldType, map, depth));
            }
        }

        /// <summary>Copies a serialized value: references into the cloned hierarchy are remapped, other
        /// UnityEngine.Objects kept, lists/arrays and [Serializable] classes copied deep.</summary>
        static object Copy(object value, Type type, Dictionary<object, object> map, int depth)
        {
            if (value == null)
            {
                return null;
            }
            if (value is Object obj)
            {
                return map.TryGetValue(obj, out object clone) ? clone : obj;
            }
            if (type.IsValueType || value is string)
            {
                return value;
            }
            if (depth >= MaxDepth)
            {
                return null;
            }
            if (value is Array array)
            {
                Type element = type.GetElementType();
                Array copy = Array.CreateInstance(element, array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    copy.SetValue(Copy(array.GetValue(i), element, map, depth + 1), i);
                }
                return copy;
            }
            if (value is IList list)
            {
                Type element = type.GetGenericArguments()[0];
                var copy = (IList)Create(type);
                foreach (object item in list)
                {
                    copy.Add(Copy(item, element, map, depth + 1));
                }
                return copy;
            }
            object instance = Create(type);
            CopyFields(value, instance, map, depth + 1);
            return instance;
        }

        // ---- null serialized fields ----

        /// <summary>Null lists/arrays become empty, null strings "", null [Serializable] classes new instances.</summary>
        internal static void FillNulls(object target, int depth)
        {
            foreach (FieldInfo f in SerializedFields(target.GetType()))
            {
                Type t = f.FieldType;
                object value = f.GetValue(target);
                if (value != null)
                {
                    if (!t.IsValueType && IsPlainSerializable(t) && depth < MaxDepth)
                    {
                        FillNulls(value, depth + 1);
                    }
                }
                else if (t == typeof(string))
                {
                    f.SetValue(target, "");
                }
                else if (t.IsArray)
                {
                    f.SetValue(target, Array.CreateInstance(t.GetElementType(), 0));
                }
                else if (IsList(t))
                {
                    f.SetValue(target, Create(t));
                }
                else if (IsPlainSerializable(t) && depth < MaxDepth)
                {
                    object instance = Create(t);
                    FillNulls(instance, depth + 1);
                    f.SetValue(target, instance);
                }
            }
        }
    }
}
