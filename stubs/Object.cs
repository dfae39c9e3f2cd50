// Stand-in for Unity's UnityEngine.Object: destroyed objects compare equal to null, Instantiate, Destroy, Find*.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        internal string m_Name = "";
        internal bool destroyed;

        public virtual string name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }

        // ---- null semantics: a destroyed object equals null ----

        static bool IsNull(Object o)
        {
            return o is null || o.destroyed;
        }

        public static bool operator ==(Object x, Object y)
        {
            bool xNull = IsNull(x), yNull = IsNull(y);
            if (xNull || yNull)
            {
                return xNull && yNull;
            }
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !(x == y);
        }

        public static implicit operator bool(Object exists)
        {
            return !IsNull(exists);
        }

        public override bool Equals(object other)
        {
            if (other != null && !(other is Object))
            {
                return false;
            }
            return this == (Object)other;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        // ---- Instantiate ----

        public static Object Instantiate(Object original)
        {
            return Clone(original, null, null);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return Clone(original, position, rotation);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Clone(original, null, null);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Clone(original, position, rotation);
        }

        static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            if (IsNull(original))
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source is null)
            {
                // an asset (sprite, clip...): a plain copy
                Object copy = (Object)original.MemberwiseClone();
                copy.m_Name = original.m_Name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject root = Serialization.CloneHierarchy(source, map);
            root.m_Name = source.m_Name + "(Clone)";
            root.transform.position = position ?? source.transform.position;
            root.transform.rotation = rotation ?? source.transform.rotation;
            Engine.Refresh(root);
            return (Object)map[original];
        }

        // ---- Destroy ----

        /// <summary>Destroys at the end of the frame (OnDisable/OnDestroy then).</summary>
        public static void Destroy(Object obj)
        {
            if (!IsNull(obj))
            {
                Engine.QueueDestroy(obj);
            }
        }

        /// <summary>Destroys now (OnDisable/OnDestroy during the call).</summary>
        public static void DestroyImmediate(Object obj)
        {
            if (!IsNull(obj))
            {
                Engine.DestroyNow(obj);
            }
        }

        /// <summary>Keeps the object's root GameObject across scene loads.</summary>
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (!IsNull(go))
            {
                GameObject root = go.transform.root.gameObject;
                if (root.rootKind == ObjectKind.Scene)
                {
                    root.rootKind = ObjectKind.Kept;
                }
            }
        }

        // ---- Find ----

        public static T FindObjectOfType<T>() where T : Object
        {
            // Only components in Engine.components are searched. A T that is not a Component, such
            // as GameObject or Sprite, always gives null here, whereas Unity searches every loaded
            // object of the type.
            foreach (Component c in Engine.components)
            {
                if (c is T found && Engine.IsFindable(c))
                {
                    return found;
                }
            }
            return null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var found = new List<T>();
            // This is the same component-only search, so a type that is not a component gives an
            // empty array.
            foreach (Component c in Engine.components)
            {
                if (c is T t && Engine.IsFindable(c))
                {
                    found.Add(t);
                }
            }
            return found.ToArray();
        }
    }
}
