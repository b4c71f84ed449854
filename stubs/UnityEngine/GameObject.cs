// Stand-in for UnityEngine's GameObject: components, tag, activation and the messages that go with it.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        private Transform t;
        private bool active;

        public GameObject(string name) : this(name, true)
        {
        }

        internal GameObject(string name, bool active)
        {
            this.name = name;
            this.active = active;
            t = new Transform();
            Attach(t);
            Engine.Register(this);
        }

        public Transform transform
        {
            get { return t; }
        }

        /// <summary>
        /// Any string is accepted; Unity throws when the tag is not defined in the Tag Manager.
        /// </summary>
        public string tag { get; set; } = "Untagged";

        public bool activeSelf
        {
            get { return active; }
        }

        public bool activeInHierarchy
        {
            get { return active && (t.parent == null || t.parent.gameObject.activeInHierarchy); }
        }

        public bool CompareTag(string value)
        {
            return tag == value;
        }

        public void SetActive(bool value)
        {
            // A destroyed object ignores the call here; Unity throws MissingReferenceException
            // when a destroyed GameObject is used.
            if (value == active || destroyed)
            {
                return;
            }
            if (!value)
            {
                bool before = activeInHierarchy;
                active = false;
                if (before)
                {
                    Deactivate();
                }
            }
            else
            {
                active = true;
                if (activeInHierarchy)
                {
                    ActivateTree();
                }
            }
        }

        // Awake (once) and OnEnable for this object and its active descendants, when active in the hierarchy.
        internal void ActivateTree()
        {
            foreach (Component c in components.ToArray())
            {
                if (!activeInHierarchy)
                {
                    return;
                }
                if (c is MonoBehaviour b && !b.destroyed)
                {
                    b.Wake();
                }
            }
            foreach (Transform child in t.Children())
            {
                if (child.gameObject.activeSelf)
                {
                    child.gameObject.ActivateTree();
                }
            }
        }

        // OnDisable and coroutine stop for this object and its active descendants.
        internal void Deactivate()
        {
            foreach (Component c in components.ToArray())
            {
                if (c is MonoBehaviour b)
                {
                    b.StopAllCoroutines();
                    if (b.awoken && b.enabledSelf)
                    {
                        Engine.Send(b, "OnDisable");
                    }
                }
            }
            foreach (Transform child in t.Children())
            {
                if (child.gameObject.activeSelf)
                {
                    child.gameObject.Deactivate();
                }
            }
        }

        internal void Attach(Component c)
        {
            c.owner = this;
            components.Add(c);
            if (c is MonoBehaviour b)
            {
                Engine.Register(b);
            }
        }

        // Adding a RectTransform replaces the plain Transform, keeping its place in the hierarchy.
        internal Transform ReplaceTransform(Transform nt)
        {
            components[components.IndexOf(t)] = nt;
            nt.owner = this;
            nt.TakeOver(t);
            t.destroyed = true;
            t = nt;
            return nt;
        }

        internal void RemoveComponent(Component c)
        {
            if (c is MonoBehaviour b)
            {
                b.StopAllCoroutines();
                if (b.awoken && b.enabledSelf && activeInHierarchy)
                {
                    Engine.Send(b, "OnDisable");
                }
                if (b.awoken)
                {
                    Engine.Send(b, "OnDestroy");
                }
            }
            c.destroyed = true;
            components.Remove(c);
        }

        internal void DestroyHierarchy(bool messages, bool root)
        {
            foreach (Transform child in t.Children())
            {
                child.gameObject.DestroyHierarchy(messages, false);
            }
            foreach (Component c in components)
            {
                // Only OnDestroy is sent here; Unity sends OnDisable first to enabled behaviours
                // of an object that is active in the hierarchy.
                if (messages && c is MonoBehaviour b && b.awoken)
                {
                    Engine.Send(b, "OnDestroy");
                }
                c.destroyed = true;
            }
            if (root && t.parent != null)
            {
                t.SetParentRaw(null);
            }
            destroyed = true;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        /// <summary>
        /// Adds the component without Unity's checks: RequireComponent dependencies are not added
        /// and DisallowMultipleComponent is not enforced.
        /// </summary>
        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            if (c is RectTransform rt)
            {
                return t is RectTransform ? t : ReplaceTransform(rt);
            }
            Attach(c);
            if (c is MonoBehaviour b && activeInHierarchy)
            {
                b.Wake();
            }
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T found)
                {
                    return found;
                }
            }
            return default;
        }

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (Component c in components)
            {
                if (c is T found)
                {
                    list.Add(found);
                }
            }
            return list.ToArray();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            T[] all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default;
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            Collect(list, includeInactive);
            return list.ToArray();
        }

        private void Collect<T>(List<T> list, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy)
            {
                return;
            }
            foreach (Component c in components)
            {
                if (c is T found)
                {
                    list.Add(found);
                }
            }
            foreach (Transform child in t.Children())
            {
                child.gameObject.Collect(list, includeInactive);
            }
        }
    }
}
