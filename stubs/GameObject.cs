// Stand-in for Unity's UnityEngine.GameObject: components, activation, tags and the scene/kept/prefab membership.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Where a root GameObject (and so its whole hierarchy) lives.</summary>
    internal enum ObjectKind
    {
        Scene,
        Kept,
        Prefab
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal bool m_Active = true;
        internal string m_Tag = "Untagged";
        internal ObjectKind rootKind = ObjectKind.Scene;   // meaningful on a root only
        internal bool pending;                             // made by a scene builder that has not returned yet
        Transform m_Transform;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, typeof(Transform))
        {
        }

        internal GameObject(string name, Type transformType)
        {
            m_Name = name;
            pending = Engine.building;
            Engine.objects.Add(this);
            m_Transform = (Transform)Serialization.Create(transformType);
            Attach(m_Transform);
        }

        public Transform transform
        {
            get { return m_Transform; }
        }

        public bool activeSelf
        {
            get { return m_Active; }
        }

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = m_Transform; !(t is null); t = t.m_Parent)
                {
                    if (!t.m_GameObject.m_Active)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        public string tag
        {
            get { return m_Tag; }
            // Any string is accepted as a tag in this stub, unlike Unity, which throws when the
            // tag is not defined in the Tag Manager.
            set { m_Tag = value; }
        }

        internal ObjectKind Kind
        {
            get { return m_Transform.root.m_GameObject.rootKind; }
        }

        public void SetActive(bool value)
        {
            if (m_Active != value)
            {
                m_Active = value;
                Engine.Refresh(this);
            }
        }

        // ---- components ----

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            if (componentType is null || !typeof(Component).IsAssignableFrom(componentType) || componentType.IsAbstract)
            {
                throw new ArgumentException("AddComponent: not a concrete component type: " + componentType);
            }
            if (typeof(Transform).IsAssignableFrom(componentType))
            {
                if (componentType == typeof(RectTransform) && !(m_Transform is RectTransform))
                {
                    ReplaceTransform();
                }
                return m_Transform;
            }
            foreach (RequireComponent require in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                Type required = require.Required;
                if (required != null && !required.IsAbstract && GetComponent(required) is null)
                {
                    AddComponent(required);
                }
            }
            var component = (Component)Serialization.Create(componentType);
            Serialization.FillNulls(component, 0);
            Attach(component);
            Engine.Sync(component);
            return component;
        }

        internal void Attach(Component component)
        {
            component.m_GameObject = this;
            m_Components.Add(component);
            Engine.components.Add(component);
        }

        /// <summary>A plain Transform becomes a RectTransform (same place in the hierarchy).</summary>
        void ReplaceTransform()
        {
            Transform old = m_Transform;
            var rect = (RectTransform)Serialization.Create(typeof(RectTransform));
            rect.m_GameObject = this;
            rect.CopyLocalFrom(old);
            rect.m_Parent = old.m_Parent;
            if (!(old.m_Parent is null))
            {
                List<Transform> siblings = old.m_Parent.m_Children;
                siblings[siblings.FindIndex(t => ReferenceEquals(t, old))] = rect;
            }
            foreach (Transform child in old.m_Children)
            {
                child.m_Parent = rect;
                rect.m_Children.Add(child);
            }
            old.m_Children.Clear();
            m_Components[0] = rect;
            Engine.components[Engine.components.FindIndex(c => ReferenceEquals(c, old))] = rect;
            old.destroyed = true;
            m_Transform = rect;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in m_Components)
            {
                if (c is T found)
                {
                    return found;
                }
            }
            return default(T);
        }

        internal Component GetComponent(Type type)
        {
            return m_Components.Find(c => type.IsInstanceOfType(c));
        }

        /// <summary>Depth first over this object and its children; only active objects count.</summary>
        public T GetComponentInChildren<T>()
        {
            T[] all = GetComponentsInChildren<T>();
            return all.Length > 0 ? all[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>()
        {
            var found = new List<T>();
            if (activeInHierarchy)
            {
                Collect(this, found);
            }
            return found.ToArray();
        }

        static void Collect<T>(GameObject go, List<T> found)
        {
            foreach (Component c in go.m_Components)
            {
                if (c is T t)
                {
                    found.Add(t);
                }
            }
            foreach (Transform child in go.m_Transform.m_Children)
            {
                if (child.m_GameObject.m_Active)
                {
                    Collect(child.m_GameObject, found);
                }
            }
        }

        /// <summary>This object, then its parents; only active objects count.</summary>
        public T GetComponentInParent<T>()
        {
            if (!activeInHierarchy)
            {
                return default(T);
            }
            for (Transform t = m_Transform; !(t is null); t = t.m_Parent)
            {
                T found = t.m_GameObject.GetComponent<T>();
                if (found != null)
                {
                    return found;
                }
            }
            return default(T);
        }

        // ---- tags ----

        public static GameObject FindGameObjectWithTag(string tag)
        {
            // A tag that is not defined gives null in this stub, unlike Unity, which throws an
            // exception for it.
            GameObject[] all = FindGameObjectsWithTag(tag);
            return all.Length > 0 ? all[0] : null;
        }

        /// <summary>
        /// A tag that is not defined gives an empty array in this stub, unlike Unity, which throws
        /// an exception for a tag missing from the Tag Manager.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            var found = new List<GameObject>();
            foreach (GameObject go in Engine.objects)
            {
                if (go.m_Tag == tag && Engine.InWorld(go) && go.activeInHierarchy)
                {
                    found.Add(go);
                }
            }
            return found.ToArray();
        }
    }
}
