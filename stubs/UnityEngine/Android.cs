// Stand-in for UnityEngine's Android bridge: no Java here; every call is logged and recorded in AndroidJavaObject.Calls.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        // Each entry reads "<class>.<method>(<arguments>)".
        public static readonly List<string> Calls = new List<string>();

        protected readonly string className;

        public AndroidJavaObject(string className)
        {
            this.className = className;
        }

        public T Call<T>(string methodName, params object[] args)
        {
            Record(methodName, args);
            return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(methodName) : default(T);
        }

        public void CallStatic(string methodName, params object[] args)
        {
            Record(methodName, args);
        }

        private void Record(string methodName, object[] args)
        {
            var call = className + "." + methodName + "(" + string.Join(", ", args ?? new object[0]) + ")";
            Calls.Add(call);
            Debug.Log("Android: " + call);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }

    // Java would call the subclass's methods by name; nothing calls them headless.
    public class AndroidJavaProxy
    {
        public readonly string javaInterface;

        public AndroidJavaProxy(string javaInterface)
        {
            this.javaInterface = javaInterface;
        }
    }
}
