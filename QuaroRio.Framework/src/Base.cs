using UnityEngine;

namespace QuaroRio
{
    /// <summary>
    /// Hands out the sibling components the node helpers work on; a missing one is null.
    /// </summary>
    public class Base : MonoBehaviour
    {
        public struct Components
        {
            public CanvasGroup canvasRenderer;
            public SpriteRenderer spriteRenderer;
            public UnityEngine.UI.Image imageRenderer;
            public MeshRenderer meshRenderer;
            public Renderer renderer;
            public Material material;
            public UnityEngine.UI.Text text;
            public TextMesh textMesh;
            public Camera camera;
            public RectTransform rectTransform;
            public UnityEngine.UI.Button button;
            public TrailRenderer trailRenderer;
            public Rigidbody rigidBody;
        }

        /// <summary>
        /// Looked up on every call, so components added or removed later are seen, and a clone
        /// never answers with its original's components.
        /// </summary>
        public Components GetComponents()
        {
            Components components = new Components();
            components.canvasRenderer = GetComponent<CanvasGroup>();
            components.spriteRenderer = GetComponent<SpriteRenderer>();
            components.imageRenderer = GetComponent<UnityEngine.UI.Image>();
            components.meshRenderer = GetComponent<MeshRenderer>();
            components.renderer = GetComponent<Renderer>();
            // The material a renderer that is not a mesh renderer draws with (read without copying it).
            components.material = components.renderer ? components.renderer.sharedMaterial : null;
            components.text = GetComponent<UnityEngine.UI.Text>();
            components.textMesh = GetComponent<TextMesh>();
            components.camera = GetComponent<Camera>();
            components.rectTransform = GetComponent<RectTransform>();
            components.button = GetComponent<UnityEngine.UI.Button>();
            components.trailRenderer = GetComponent<TrailRenderer>();
            components.rigidBody = GetComponent<Rigidbody>();
            return components;
        }
    }
}
