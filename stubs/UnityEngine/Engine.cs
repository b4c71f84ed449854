// Stand-in for the Unity player loop: frames, fixed steps, messages by name, coroutines, host input and reset.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static partial class Engine
    {
        public static float fixedStep = 0.02f;
        public static event Action AfterFixedStep;
        public static event Action<float, float> Tick;

        private static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        private static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        internal static int frame;
        private static double fixedTime;

        internal static void Register(GameObject go)
        {
            objects.Add(go);
        }

        internal static void Register(MonoBehaviour b)
        {
            behaviours.Add(b);
        }

        public static IEnumerable<GameObject> Objects
        {
            get
            {
                objects.RemoveAll(o => o.destroyed);
                return objects.ToArray();
            }
        }

        internal static IEnumerable<Component> AllComponents()
        {
            foreach (GameObject go in Objects)
            {
                foreach (Component c in go.components)
                {
                    yield return c;
                }
            }
        }

        // Sends a message by name (non-public and inherited methods too); exceptions are logged, as Unity does.
        public static void Send(Component c, string message, params object[] args)
        {
            MethodInfo m = Find(c.GetType(), message, args.Length);
            if (m == null)
            {
                return;
            }
            try
            {
                m.Invoke(c, m.GetParameters().Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e, c);
            }
        }

        private static MethodInfo Find(Type type, string message, int count)
        {
            if (methods.TryGetValue((type, message, count), out MethodInfo found))
            {
                return found;
            }
            MethodInfo fallback = null;
            for (Type t = type; t != null && found == null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != message)
                    {
                        continue;
                    }
                    int n = m.GetParameters().Length;
                    if (n == count)
                    {
                        found = m;
                        break;
                    }
                    if (n == 0 && fallback == null)
                    {
                        fallback = m;
                    }
                }
            }
            found ??= fallback;
            methods[(type, message, count)] = found;
            return found;
        }

        private static MonoBehaviour[] Live()
        {
            behaviours.RemoveAll(b => b.destroyed);
            return behaviours.ToArray();
        }

        private static void SendAll(string message, Func<MonoBehaviour, bool> when)
        {
            foreach (MonoBehaviour b in Live())
            {
                if (!b.destroyed && when(b))
                {
                    Send(b, message);
                }
            }
        }

        public static void Step(float dt)
        {
            frame++;
            Time.unscaledTime += dt;
            float scaled = dt * Time.timeScale;
            fixedTime += scaled;
            // Every whole fixed step in the scaled dt runs, however many there are; Unity caps
            // this catch-up with Time.maximumDeltaTime.
            while (fixedTime >= fixedStep - 1e-6)
            {
                fixedTime -= fixedStep;
                Time.deltaTime = fixedStep;
                SendAll("FixedUpdate", b => b.started && b.isActiveAndEnabled);
                foreach (Component c in AllComponents())
                {
                    if (c is Rigidbody r && !c.destroyed && c.gameObject.activeInHierarchy)
                    {
                        r.Integrate(fixedStep);
                    }
                }
                AfterFixedStep?.Invoke();
            }
            // deltaTime is dt times timeScale with no upper bound; Unity clamps it to
            // Time.maximumDeltaTime.
            Time.deltaTime = scaled;
            Time.time += scaled;
            foreach (MonoBehaviour b in Live())
            {
                if (!b.started && !b.destroyed && b.isActiveAndEnabled)
                {
                    b.started = true;
                    Send(b, "Start");
                }
            }
            SendAll("Update", b => b.started && b.isActiveAndEnabled);
            foreach (MonoBehaviour b in Live())
            {
                foreach (Coroutine co in b.coroutines.ToArray())
                {
                    co.Advance();
                }
            }
            Tick?.Invoke(scaled, dt);
            SendAll("LateUpdate", b => b.started && b.isActiveAndEnabled);
            Input.keysDown.Clear();
        }

        public static void SetMouse(Vector3 position, bool down)
        {
            Input.mouse = position;
            Input.held = down;
        }

        public static void PressKey(KeyCode key)
        {
            Input.keysDown.Add(key);
        }

        public static void Reset()
        {
            foreach (GameObject go in objects)
            {
                foreach (Component c in go.components)
                {
                    if (c is MonoBehaviour b)
                    {
                        b.StopAllCoroutines();
                    }
                    c.destroyed = true;
                }
                go.destroyed = true;
            }
            objects.Clear();
            behaviours.Clear();
            fixedTime = 0;
            Time.deltaTime = Time.time = Time.unscaledTime = 0;
            Time.timeScale = 1;
            Input.mouse = Vector3.zero;
            Input.held = false;
            Input.keysDown.Clear();
            Physics.gravity = new Vector3(0, -9.81f, 0);
            PlayerPrefs.Drop();
            DG.Tweening.DOTween.KillAll();
        }
    }
}
