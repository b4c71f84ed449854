using UnityEngine;

namespace QuaroRio
{
    /// <summary>
    /// The game's persistent key/value store, kept in PlayerPrefs. A missing int reads 0 and a
    /// missing bool false; bools are stored as 1 and 0.
    /// </summary>
    public static class Storage
    {
        public static int GetInt(string key, int defaultValue = 0)
        {
            return PlayerPrefs.GetInt(key, defaultValue);
        }

        public static void SetInt(string key, int value)
        {
            PlayerPrefs.SetInt(key, value);
        }

        public static bool GetBool(string key, bool defaultValue = false)
        {
            return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) != 0;
        }

        public static void SetBool(string key, bool value)
        {
            PlayerPrefs.SetInt(key, value ? 1 : 0);
        }

        /// <summary>
        /// Whether the key was ever written, whatever its value.
        /// </summary>
        public static bool HasKey(string key)
        {
            return PlayerPrefs.HasKey(key);
        }

        /// <summary>
        /// Writes the values to disk now, so they survive a restart.
        /// </summary>
        public static void Save()
        {
            PlayerPrefs.Save();
        }
    }
}
