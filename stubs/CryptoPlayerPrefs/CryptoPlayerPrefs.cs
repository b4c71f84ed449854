// Stand-in for the legacy encrypted prefs store: its own plain key/value file under persistentDataPath, empty on a fresh install.
using System;
using System.Collections.Generic;
using System.IO;

public static class CryptoPlayerPrefs
{
    private static readonly Dictionary<string, int> values = new Dictionary<string, int>();
    private static string loadedFrom;

    // One "key=value" line per entry; re-read whenever persistentDataPath points elsewhere.
    private static string Load()
    {
        string path = Path.Combine(UnityEngine.Application.persistentDataPath, "cryptoprefs.txt");
        if (path != loadedFrom)
        {
            loadedFrom = path;
            values.Clear();
            if (File.Exists(path))
            {
                foreach (string line in File.ReadAllLines(path))
                {
                    int split = line.IndexOf('=');
                    int value;
                    if (split > 0 && int.TryParse(line.Substring(split + 1), out value))
                    {
                        values[line.Substring(0, split)] = value;
                    }
                }
            }
        }
        return path;
    }

    public static bool HasKey(string key)
    {
        Load();
        return values.ContainsKey(key);
    }

    public static int GetInt(string key, int defaultValue = 0)
    {
        Load();
        int value;
        return values.TryGetValue(key, out value) ? value : defaultValue;
    }

    // Clears only this store's own keys (UnityEngine.PlayerPrefs is left alone).
    public static void DeleteAll()
    {
        string path = Load();
        values.Clear();
        File.Delete(path);
    }
}
