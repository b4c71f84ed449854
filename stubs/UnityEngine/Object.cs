// Stand-in for UnityEngine's Object: names, fake null, Instantiate and Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public enum HideFlags
    {
        DontSave = 52
    }

    public class Object
    {
        private string objectName = "";
        internal bool destroyed;

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        public HideFlags hideFlags { get; set; }

        public static implicit operator bool(Object o)
        {
            return !IsNull(o);
        }

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn)
            {
                return an && bn;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return other is Object o ? this == o : other == null && IsNull(this);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        private static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.destroyed;
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Clone.Of(original, null);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)Clone.Of(original, parent);
        }

        public static void Destroy(Object obj)
        {
            if (IsNull(obj))
            {
                return;
            }
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy)
                {
                    go.Deactivate();
                }
                go.DestroyHierarchy(true, true);
            }
            else if (obj is Component c && !(c is Transform))
            {
                c.gameObject.RemoveComponent(c);
            }
            else
            {
                // Unlike Unity, which refuses to destroy a Transform and logs an error, this stub
                // marks a Transform passed here as destroyed, so it compares equal to null at
                // once.
                obj.destroyed = true;
            }
        }

        public static void DestroyImmediate(Object obj)
        {
            Destroy(obj);
        }
    }

    // Instantiate: copies a GameObject hierarchy with its components and their field values, remapping inner references.
    internal static class Clone
    {
        private static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();
        private static readonly HashSet<Type> engineBases = new HashSet<Type> { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform) };

        public static Object Of(Object original, Transform parent)
        {
            if (original == null)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject root = Build(source, map);
            root.name = source.name + "(Clone)";
            foreach (var pair in map)
            {
                if (pair.Key is Component c && !(c is Transform))
                {
                    CopyFields(pair.Key, pair.Value, map);
                    if (c is Behaviour b)
                    {
                        ((Behaviour)pair.Value).enabledSelf = b.enabledSelf;
                    }
                }
            }
            if (parent != null)
            {
                root.transform.SetParent(parent, false);
            }
            root.ActivateTree();
            return map[original];
        }

        private static GameObject Build(GameObject source, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name, source.activeSelf);
            go.tag = source.tag;
            map[source] = go;
            Transform st = source.transform;
            Transform t = go.transform;
            if (st is RectTransform srt)
            {
                t = go.ReplaceTransform(new RectTransform());
                CopyFields(srt, t, map);
            }
            t.localPosition = st.localPosition;
            t.localRotation = st.localRotation;
            t.localScale = st.localScale;
            map[st] = t;
            foreach (Component c in source.components)
            {
                if (c is Transform)
                {
                    continue;
                }
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                go.Attach(nc);
                map[c] = nc;
            }
            foreach (Transform child in st)
            {
                GameObject nchild = Build(child.gameObject, map);
                nchild.transform.SetParentRaw(t);
            }
            return go;
        }

        private static FieldInfo[] Fields(Type type)
        {
            if (!fieldCache.TryGetValue(type, out var fields))
            {
                var list = new List<FieldInfo>();
                for (Type t = type; t != null && t != typeof(object) && !engineBases.Contains(t); t = t.BaseType)
                {
                    // Private fields are copied as well as public ones, unless marked
                    // NonSerialized. Unity's Instantiate copies only public or [SerializeField]
                    // fields, so here a clone keeps private values that in Unity would reset to
                    // their defaults.
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (!f.IsDefined(typeof(NonSerializedAttribute), false))
                        {
                            list.Add(f);
                        }
                    }
                }
                fieldCache[type] = fields = list.ToArray();
            }
            return fields;
        }

        private static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in Fields(from.GetType()))
            {
                if (Copy(f.GetValue(from), map, 0, out object value))
                {
                    f.SetValue(to, value);
                }
            }
        }

        // False when the value is not serialized (the clone keeps what its constructor set).
        private static bool Copy(object value, Dictionary<Object, Object> map, int depth, out object result)
        {
            result = value;
            if (value == null || value is string || value.GetType().IsPrimitive || value.GetType().IsEnum)
            {
                return true;
            }
            if (value is Object o)
            {
                if (map.TryGetValue(o, out Object mapped))
                {
                    result = mapped;
                }
                return true;
            }
            if (depth > 10)
            {
                return false;
            }
            Type type = value.GetType();
            if (type.IsArray)
            {
                var array = (Array)value;
                var copy = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    if (!Copy(array.GetValue(i), map, depth + 1, out object item))
                    {
                        return false;
                    }
                    copy.SetValue(item, i);
                }
                result = copy;
                return true;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)value;
                var copy = (IList)Activator.CreateInstance(type);
                foreach (object element in list)
                {
                    if (!Copy(element, map, depth + 1, out object item))
                    {
                        return false;
                    }
                    copy.Add(item);
                }
                result = copy;
                return true;
            }
            // Every struct is copied field by field whether or not it is marked Serializable,
            // while Unity serializes only [Serializable] custom structs. For classes, the
            // Serializable check stands as in Unity.
            if (type.IsValueType || type.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(type) && !(type.Namespace ?? "").StartsWith("System"))
            {
                object copy = type.IsValueType ? value : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
                type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes)?.Invoke(copy, null);
                foreach (FieldInfo f in Fields(type))
                {
                    if (Copy(f.GetValue(value), map, depth + 1, out object item))
                    {
                        f.SetValue(copy, item);
                    }
                }
                result = copy;
                return true;
            }
            return false;
        }
    }
}
