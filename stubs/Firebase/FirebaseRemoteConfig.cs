// Stand-in for Firebase Remote Config: SetDefaults keeps the defaults and GetValue answers them; nothing is fetched.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Firebase.RemoteConfig
{
    public struct ConfigValue
    {
        private readonly string value;

        public ConfigValue(string value)
        {
            this.value = value;
        }

        public string StringValue
        {
            get { return value ?? string.Empty; }
        }

        public long LongValue
        {
            get { return string.IsNullOrEmpty(value) ? 0 : Convert.ToInt64(value, CultureInfo.InvariantCulture); }
        }

        public double DoubleValue
        {
            get { return string.IsNullOrEmpty(value) ? 0 : Convert.ToDouble(value, CultureInfo.InvariantCulture); }
        }
    }

    public static class FirebaseRemoteConfig
    {
        private static readonly Dictionary<string, string> defaults = new Dictionary<string, string>();

        public static void SetDefaults(IDictionary<string, object> values)
        {
            defaults.Clear();
            foreach (KeyValuePair<string, object> pair in values)
            {
                defaults[pair.Key] = Convert.ToString(pair.Value, CultureInfo.InvariantCulture);
            }
        }

        // A key without a default answers an empty value (0 as a number), as the real one does.
        public static ConfigValue GetValue(string key)
        {
            string value;
            defaults.TryGetValue(key, out value);
            return new ConfigValue(value);
        }
    }
}
