// Stand-in for UnityEngine.Events' UnityEvent: a list of listeners; the scene's inspector listeners are added with AddListener.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    [Serializable]
    public class UnityEvent
    {
        private readonly List<Listener> listeners = new List<Listener>();

        public void AddListener(UnityAction call)
        {
            listeners.Add(new Listener { call = call, target = call.Target as Object, method = call.Method.Name });
        }

        public void Invoke()
        {
            foreach (var listener in listeners.ToArray())
            {
                listener.Invoke();
            }
        }

        // A listener on an engine object is kept as (target, method name), like Unity's persistent calls, so that
        // Instantiate, which copies the event but not delegates, points the copy's listener at the cloned target.
        [Serializable]
        private class Listener
        {
            public UnityAction call;
            public Object target;
            public string method;

            public void Invoke()
            {
                if (target is null)
                {
                    call?.Invoke();
                    return;
                }
                if (target == null)
                {
                    // Destroyed: Unity skips it.
                    return;
                }
                if (call != null && ReferenceEquals(call.Target, target))
                {
                    call();
                    return;
                }
                for (var type = target.GetType(); type != null; type = type.BaseType)
                {
                    var found = type.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                    if (found != null)
                    {
                        found.Invoke(target, null);
                        return;
                    }
                }
            }
        }
    }
}
