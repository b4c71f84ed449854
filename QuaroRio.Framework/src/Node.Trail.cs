/*
 * Extension methods that switch a node's trail renderer on or off and wipe its drawn trail; each
 * one does nothing when the node's components hold no trail renderer.
 */
using UnityEngine;

namespace QuaroRio
{
    public static class Node_Trail
    {
        public static void EnableTrail(this Node node, bool clear = true)
        {
            if (node.GetComponents().trailRenderer)
            {
                node.GetComponents().trailRenderer.enabled = true;

                // Clearing by default removes the old trail points, so the re-enabled trail starts
                // empty.
                if (clear)
                {
                    ClearTrail(node);
                }
            }
        }

        public static void DisableTrail(this Node node)
        {
            if (node.GetComponents().trailRenderer)
            {
                node.GetComponents().trailRenderer.enabled = false;
            }
        }
        public static void ClearTrail(this Node node)
        {
            if (node.GetComponents().trailRenderer)
            {
                node.GetComponents().trailRenderer.Clear();
            }
        }
    }
}
