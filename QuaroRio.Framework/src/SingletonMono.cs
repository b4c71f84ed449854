using UnityEngine;

namespace QuaroRio
{
    /// <summary>
    /// A scene component with one instance: the one in the scene, or one made on first use.
    /// </summary>
    public abstract class SingletonMono<T> : MonoBehaviour where T : MonoBehaviour
    {
        private static T current;

        public static T instance
        {
            get
            {
                if (!current)
                {
                    current = new GameObject(typeof(T).Name).AddComponent<T>();
                }
                return current;
            }
        }

        protected void Awake()
        {
            current = this as T;
        }
    }
}
