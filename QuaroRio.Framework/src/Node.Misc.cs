using UnityEngine;

namespace QuaroRio
{
    public static class Node_Misc
    {
        /// <summary>
        /// worldPositionStays true keeps the world position; false keeps the local values, so
        /// they now count from the new parent. A null parent moves the node to the scene root.
        /// </summary>
        public static void SetParent(this Node node, Node parent, bool worldPositionStays = false)
        {
            node.transform.SetParent(parent ? parent.transform : null, worldPositionStays);
        }

        /// <summary>
        /// Puts the sprite on the node's image and on its sprite renderer, whichever it has.
        /// </summary>
        public static void ChangeSprite(this Node node, Sprite sprite)
        {
            Base.Components components = node.GetComponents();
            if (components.imageRenderer)
            {
                components.imageRenderer.sprite = sprite;
            }
            if (components.spriteRenderer)
            {
                components.spriteRenderer.sprite = sprite;
            }
        }

        public static void SetSprite(this Node node, Sprite sprite)
        {
            node.ChangeSprite(sprite);
        }

        /// <summary>
        /// Loads the texture from Resources (e.g. "Balls/2002") onto the node's renderer.
        /// </summary>
        public static void SetTexture(this Node node, string path)
        {
            Renderer renderer = node.GetComponents().renderer;
            if (renderer)
            {
                renderer.SetTexture(path);
            }
        }
    }

    public static class Renderer_Misc
    {
        public static void SetTexture(this Renderer renderer, string path)
        {
            renderer.material.mainTexture = Resources.Load<Texture>(path);
        }

        /// <summary>
        /// Sets a named shader texture, e.g. "_EmissionMap".
        /// </summary>
        public static void SetTexture(this Renderer renderer, string property, string path)
        {
            renderer.material.SetTexture(property, Resources.Load<Texture>(path));
        }
    }
}
