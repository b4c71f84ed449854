// Stand-in for UnityEngine's renderers, materials, textures, sprites and cameras: they keep their values and draw nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        private Material shared;

        public bool enabled { get; set; } = true;
        public bool receiveShadows { get; set; } = true;
        public Rendering.ShadowCastingMode shadowCastingMode { get; set; } = Rendering.ShadowCastingMode.On;

        public Material sharedMaterial
        {
            get { return shared; }
            set { shared = value; }
        }

        // Unity gives the renderer its own copy of the material on first access (a clone of the renderer copies again).
        public Material material
        {
            get
            {
                if (shared == null || shared.owner != this)
                {
                    shared = shared != null ? shared.Copy() : new Material((Shader)null);
                    shared.owner = this;
                }
                return shared;
            }
            set
            {
                shared = value;
                if (value != null)
                {
                    value.owner = this;
                }
            }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = new Color(1, 1, 1, 1);
    }

    public class TrailRenderer : Renderer
    {
        public Gradient colorGradient { get; set; } = new Gradient();

        /// <summary>
        /// Empty because no trail points are kept; Unity removes the trail's recorded points here.
        /// </summary>
        public void Clear()
        {
        }
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh { get; set; }

        /// <summary>
        /// Unlike Unity, which gives the filter its own instance of the mesh on first access, this
        /// returns the shared mesh itself, so edits through it reach every user of that mesh.
        /// </summary>
        public Mesh mesh
        {
            get { return sharedMesh; }
            set { sharedMesh = value; }
        }
    }

    public class Mesh : Object
    {
    }

    public class Shader : Object
    {
        // Headless: every shader name "exists" as a blank shader.
        public static Shader Find(string name)
        {
            return new Shader { name = name };
        }
    }

    public class Material : Object
    {
        private readonly Dictionary<string, object> properties = new Dictionary<string, object>();
        // The renderer this material is the own copy of, if any.
        internal Renderer owner;

        public Shader shader { get; set; }

        // A null shader is tolerated (Unity would throw).
        public Material(Shader shader)
        {
            this.shader = shader;
            name = shader != null ? shader.name : "";
        }

        public Color color
        {
            get { return GetColor("_Color"); }
            set { SetColor("_Color", value); }
        }

        public Texture mainTexture
        {
            get { return GetTexture("_MainTex"); }
            set { SetTexture("_MainTex", value); }
        }

        // Unset colours read white, the default of the usual shaders' _Color.
        public Color GetColor(string property)
        {
            return properties.TryGetValue(property, out var value) ? (Color)value : new Color(1, 1, 1, 1);
        }

        public void SetColor(string property, Color value)
        {
            properties[property] = value;
        }

        public void SetFloat(string property, float value)
        {
            properties[property] = value;
        }

        public void SetVector(string property, Vector4 value)
        {
            properties[property] = value;
        }

        public Texture GetTexture(string property)
        {
            return properties.TryGetValue(property, out var value) ? (Texture)value : null;
        }

        public void SetTexture(string property, Texture value)
        {
            properties[property] = value;
        }

        internal Material Copy()
        {
            var copy = new Material(shader) { name = name + " (Instance)" };
            foreach (var pair in properties)
            {
                copy.properties[pair.Key] = pair.Value;
            }
            return copy;
        }
    }

    public class Texture : Object
    {
        public int width { get; set; }
        public int height { get; set; }
    }

    public class Texture2D : Texture
    {
        // A 1x1 transparent PNG: the headless engine has no pixels to encode.
        private static readonly byte[] blankPng = Convert.FromBase64String(
            "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAAC0lEQVR4nGNgAAIAAAUAAXpeqz8AAAAASUVORK5CYII=");

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        /// <summary>
        /// Empty: no pixels are copied from the active render target as Unity would.
        /// </summary>
        public void ReadPixels(Rect source, int destX, int destY)
        {
        }

        /// <summary>
        /// Empty: nothing is uploaded, since the texture holds no pixel data.
        /// </summary>
        public void Apply()
        {
        }

        public byte[] EncodeToPNG()
        {
            // The same 1x1 image comes back whatever width and height the texture was given.
            return (byte[])blankPng.Clone();
        }
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active { get; set; }

        /// <summary>
        /// depth is ignored here; Unity keeps it as the depth buffer's bit count.
        /// </summary>
        public RenderTexture(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }

        /// <summary>
        /// pivot and pixelsPerUnit are dropped, while Unity stores them on the sprite.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            return new Sprite { texture = texture, rect = rect, name = texture != null ? texture.name : "" };
        }
    }

    public static class Graphics
    {
        /// <summary>
        /// Both overloads are empty: dest is left unchanged, where Unity would draw source into it,
        /// through material if one is given.
        /// </summary>
        public static void Blit(Texture source, RenderTexture dest)
        {
        }

        public static void Blit(Texture source, RenderTexture dest, Material material, int pass = -1)
        {
        }
    }

    public class Camera : Behaviour
    {
        public Color backgroundColor { get; set; }
        public float orthographicSize { get; set; } = 5;
        public float fieldOfView { get; set; } = 60;
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1;
    }

    public class TextMesh : Component
    {
        public string text { get; set; } = "";
        public Color color { get; set; } = new Color(1, 1, 1, 1);
    }

    public class Gradient
    {
        public GradientColorKey[] colorKeys { get; set; } = new GradientColorKey[0];
        public GradientAlphaKey[] alphaKeys { get; set; } = new GradientAlphaKey[0];

        public void SetKeys(GradientColorKey[] colorKeys, GradientAlphaKey[] alphaKeys)
        {
            this.colorKeys = colorKeys;
            this.alphaKeys = alphaKeys;
        }
    }

    public struct GradientColorKey
    {
        public Color color;
        public float time;

        public GradientColorKey(Color col, float time)
        {
            color = col;
            this.time = time;
        }
    }

    public struct GradientAlphaKey
    {
        public float alpha;
        public float time;

        public GradientAlphaKey(float alpha, float time)
        {
            this.alpha = alpha;
            this.time = time;
        }
    }
}

namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode
    {
        Off,
        On
    }
}
