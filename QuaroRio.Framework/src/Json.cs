using UnityEngine;

namespace QuaroRio
{
    public static class Json
    {
        /// <summary>
        /// Reads the Resources text asset name (without extension) into a T.
        /// </summary>
        public static T Get<T>(string name)
        {
            TextAsset asset = Resources.Load<TextAsset>(name);
            return JsonUtility.FromJson<T>(asset.text);
        }
    }
}
