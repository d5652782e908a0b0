// Stand-in for the game engine's GameObject (UnityEngine): a named object with a layer, an active flag,
// a transform and components.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        /// <summary>Set on the root of a prefab: it and its children never awake or update.</summary>
        internal bool prefabRoot;
        private bool _activeSelf = true;

        public GameObject(string name) : this(name, typeof(Transform)) { }

        internal GameObject(string name, Type transformType)
        {
            this.name = name;
            var t = (Transform)Activator.CreateInstance(transformType, true);
            t.gameObject = this;
            components.Add(t);
            Engine.Register(this);
        }

        public Transform transform => (Transform)components[0];
        /// <summary>
        /// Any int is kept as the layer here, while Unity accepts only layers 0 to 31.
        /// </summary>
        public int layer { get; set; }
        public bool activeSelf => _activeSelf;

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    if (!t.gameObject._activeSelf) return false;
                }
                return true;
            }
        }

        internal bool isPrefab
        {
            get
            {
                Transform t = transform;
                while (t.parent != null) t = t.parent;
                return t.gameObject.prefabRoot;
            }
        }

        public void SetActive(bool value)
        {
            bool wasActive = activeInHierarchy;
            _activeSelf = value;
            // Only a switch to active in the hierarchy reaches the engine. Switching off calls
            // nothing here, while Unity calls OnDisable on the object's enabled behaviours.
            if (!wasActive && activeInHierarchy)
                Engine.OnActivated(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach (Type required in req.types)
                {
                    if (!required.IsAbstract && GetComponent(required) == null)
                        AddComponent(required);
                }
            }
            if (type == typeof(RectTransform))
                return transform is RectTransform ? transform : ReplaceTransform();
            if (type == typeof(Transform))
                return transform;
            Component c = AddComponentUnawoken(type);
            Engine.OnAdded(c);
            return c;
        }

        internal Component AddComponentUnawoken(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            if (c is MonoBehaviour b) Engine.Register(b);
            return c;
        }

        private RectTransform ReplaceTransform()
        {
            Transform old = transform;
            var rt = new RectTransform { gameObject = this };
            rt.TakePlaceOf(old);
            components[0] = rt;
            return rt;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T t) return t;
            }
            return default;
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
            {
                if (type.IsInstanceOfType(c)) return c;
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            var result = new List<T>();
            foreach (Component c in components)
            {
                if (c is T t) result.Add(t);
            }
            return result.ToArray();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var result = new List<T>();
            Collect(transform, includeInactive, result);
            return result.ToArray();
        }

        private static void Collect<T>(Transform t, bool includeInactive, List<T> result)
        {
            if (!includeInactive && !t.gameObject.activeInHierarchy) return;
            foreach (Component c in t.gameObject.components)
            {
                if (c is T item) result.Add(item);
            }
            foreach (Transform child in t.children)
            {
                Collect(child, includeInactive, result);
            }
        }
    }
}
