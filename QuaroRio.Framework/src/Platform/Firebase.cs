/*
 * Gives typed reads of remote parameters, each with a fallback. While firebaseLoaded is false,
 * values come from a local dictionary filled by Default(key, value). Once it is true, they come
 * from FirebaseRemoteConfig. Update pushes the dictionary to Remote Config as its defaults, so the
 * defaults must be added first.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using Firebase.RemoteConfig;

namespace QuaroRio.Platform
{
    public class Firebase
    {
        [Serializable]
        public struct Settings
        {
            public List<ParametersValue> defaultValues;
        }


        public class Authention
        {
            public static void Login(Action<bool> loginSuccess)
            {

            }

        }

        [Serializable]
        public struct ParametersValue
        {
            public string key;
            public string value;
        }

        public class Parameters
        {
            /// <summary>
            /// Keys must be unique, because Default(key, value) uses Dictionary.Add, which throws
            /// on a duplicate; call Default() to clear before reloading.
            /// </summary>
            static Dictionary<string, object> parameters = new Dictionary<string, object> { };

            /// <summary>
            /// Before load, returns the local value's text or the default. After load, a null or
            /// empty remote string or any exception also gives the default.
            /// </summary>
            public static string GetString(string key, string defaultValue = "")
            {
                if (firebaseLoaded == false)
                {
                    if (parameters.ContainsKey(key)) return parameters[key].ToString();
                    return defaultValue;
                }

                try
                {
                    string output = FirebaseRemoteConfig.GetValue(key).StringValue;
                    if (output == null || output.Length == 0) return defaultValue;
                    return output;
                }
                catch
                {
                    return defaultValue;
                }
            }

            /// <summary>
            /// Any failure gives defaultValue: a missing local key, local text that is not an
            /// integer (e.g. "2.5"), or a Remote Config error. The remote long is cast to int
            /// without a range check.
            /// </summary>
            public static int GetInt(string key, int defaultValue = 0)
            {
                try
                {
                    if (firebaseLoaded == false) return Convert.ToInt32(parameters[key].ToString());
                    return (int)FirebaseRemoteConfig.GetValue(key).LongValue;
                }
                catch
                {
                    return defaultValue;
                }
            }

            public static double GetDouble(string key, double defaultValue = 0)
            {
                try
                {
                    if (firebaseLoaded == false) return Convert.ToDouble(parameters[key].ToString());
                    return FirebaseRemoteConfig.GetValue(key).DoubleValue;
                }
                catch
                {
                    return defaultValue;
                }
            }

            /// <summary>
            /// Parses as double and then narrows to float, on both the local and the remote path.
            /// </summary>
            public static float GetFloat(string key, float defaultValue = 0)
            {
                try
                {
                    if (firebaseLoaded == false) return (float)Convert.ToDouble(parameters[key].ToString());
                    return (float)FirebaseRemoteConfig.GetValue(key).DoubleValue;
                }
                catch
                {
                    return defaultValue;
                }
            }

            public static void Default()
            {
                parameters.Clear();
            }

            public static void Default(string key, object value)
            {
                parameters.Add(key, value);
            }

            /// <summary>
            /// Pushes the current local dictionary to Remote Config, so values added after this
            /// call are not included.
            /// </summary>
            public static void Update()
            {
                FirebaseRemoteConfig.SetDefaults(parameters);
            }
        }

        /// <summary>
        /// Every getter checks this to choose between the local dictionary and Remote Config; it
        /// starts false.
        /// </summary>
        public static bool firebaseLoaded = false;

        public static void Connect()
        {

            try
            {
                // Only TypeInitializationException is caught; any other exception from Update
                // propagates to the caller.
                Firebase.Parameters.Update();
            }
            catch (TypeInitializationException)
            {
                // no Firebase
            }

        }
    }
}
