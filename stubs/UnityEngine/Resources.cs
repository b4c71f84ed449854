// Stand-in for UnityEngine's Resources and TextAsset: loads from the Resources folder next to the binaries.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        private readonly byte[] data;

        internal TextAsset(byte[] data)
        {
            this.data = data;
        }

        public string text => new StreamReader(new MemoryStream(data), Encoding.UTF8, true).ReadToEnd();
    }

    public static class Resources
    {
        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        // Text files give a TextAsset, image files a blank Texture2D (or Sprite) named after the file; missing gives null.
        public static Object Load(string path, Type type)
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            string dir = Path.GetDirectoryName(file);
            if (!Directory.Exists(dir))
            {
                return null;
            }
            foreach (string candidate in Directory.GetFiles(dir, Path.GetFileName(file) + ".*"))
            {
                string ext = Path.GetExtension(candidate).ToLowerInvariant();
                string assetName = Path.GetFileNameWithoutExtension(candidate);
                Object asset = null;
                if (ext == ".json" || ext == ".txt" || ext == ".bytes")
                {
                    asset = new TextAsset(File.ReadAllBytes(candidate));
                }
                else if (ext == ".png" || ext == ".jpg" || ext == ".jpeg")
                {
                    byte[] head = File.ReadAllBytes(candidate);
                    bool png = head.Length >= 24 && head[1] == 'P' && head[2] == 'N' && head[3] == 'G';
                    // For a PNG, width and height are read from the IHDR fields at bytes 16 and 20
                    // as big-endian integers. A JPEG always gets 1x1, whereas Unity reports the
                    // image's real size.
                    var texture = new Texture2D(png ? Int(head, 16) : 1, png ? Int(head, 20) : 1);
                    texture.name = assetName;
                    asset = texture;
                    if (type == typeof(Sprite))
                    {
                        asset = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f), 100);
                    }
                }
                if (asset != null && type.IsInstanceOfType(asset))
                {
                    asset.name = assetName;
                    return asset;
                }
            }
            return null;
        }

        private static int Int(byte[] b, int at)
        {
            return b[at] << 24 | b[at + 1] << 16 | b[at + 2] << 8 | b[at + 3];
        }

        // Every live component (or GameObject) of the type, inactive ones included, in an array of that element type.
        public static Object[] FindObjectsOfTypeAll(Type type)
        {
            var found = new List<Object>();
            // Only GameObjects and their components are searched, so loaded assets such as
            // materials or textures are never found, unlike in Unity.
            foreach (GameObject go in Engine.Objects)
            {
                if (type.IsInstanceOfType(go))
                {
                    found.Add(go);
                }
                foreach (Component c in go.components)
                {
                    if (type.IsInstanceOfType(c))
                    {
                        found.Add(c);
                    }
                }
            }
            Array result = Array.CreateInstance(type, found.Count);
            for (int i = 0; i < found.Count; i++)
            {
                result.SetValue(found[i], i);
            }
            return (Object[])result;
        }
    }
}
