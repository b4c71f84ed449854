/*
 * Sets and reads a node's transform values at once, without tweening: position, local Euler
 * rotation, uniform scale, UI size and image fill. Each single-axis setter reads the whole current
 * vector, changes one component and writes it back through the full setter, so the other axes keep
 * their values. Position reads and writes make the same RectTransform check, so a getter returns
 * what the matching setter wrote.
 */
using UnityEngine;

namespace QuaroRio
{
    /// <summary>
    /// Immediate setters. A node with a RectTransform is placed by its anchored position (as
    /// Tweener_Move moves it), any other node by its local position.
    /// </summary>
    public static class Node_Position
    {
        /// <summary>
        /// The 2-D form keeps z.
        /// </summary>
        public static void SetPosition(this Node node, double x, double y)
        {
            RectTransform rect = node.GetComponents().rectTransform;
            // Unity's bool conversion on the component: a node without a RectTransform gets null
            // here and falls through to its local position.
            if (rect)
            {
                // Setting only the 2-D anchoredPosition leaves the rect's z as it was.
                rect.anchoredPosition = new Vector2((float)x, (float)y);
            }
            else
            {
                node.transform.localPosition = new Vector3((float)x, (float)y, node.transform.localPosition.z);
            }
        }

        public static void SetPosition(this Node node, double x, double y, double z)
        {
            node.SetPosition(new Vector3((float)x, (float)y, (float)z));
        }

        public static void SetPosition(this Node node, Vector3 position)
        {
            RectTransform rect = node.GetComponents().rectTransform;
            if (rect)
            {
                rect.anchoredPosition3D = position;
            }
            else
            {
                node.transform.localPosition = position;
            }
        }

        /// <summary>
        /// Reads by the same rule the setters write by, so SetPositionX followed by GetPositionX
        /// gives back the same value on either kind of node.
        /// </summary>
        private static Vector3 Position(Node node)
        {
            RectTransform rect = node.GetComponents().rectTransform;
            return rect ? rect.anchoredPosition3D : node.transform.localPosition;
        }

        public static void SetPositionX(this Node node, double x)
        {
            Vector3 position = Position(node);
            // For a node at (10, 20, 0), SetPositionX(5) writes (5, 20, 0).
            position.x = (float)x;
            node.SetPosition(position);
        }

        public static void SetPositionY(this Node node, double y)
        {
            Vector3 position = Position(node);
            position.y = (float)y;
            node.SetPosition(position);
        }

        public static void SetPositionZ(this Node node, double z)
        {
            Vector3 position = Position(node);
            position.z = (float)z;
            node.SetPosition(position);
        }

        public static float GetPositionX(this Node node)
        {
            return Position(node).x;
        }

        public static float GetPositionY(this Node node)
        {
            return Position(node).y;
        }

        public static float GetPositionZ(this Node node)
        {
            return Position(node).z;
        }
    }

    /// <summary>
    /// Local Euler angles, in degrees.
    /// </summary>
    public static class Node_Rotation
    {
        /// <summary>
        /// z only, keeping x and y, for 2-D use.
        /// </summary>
        public static void SetRotation(this Node node, double z)
        {
            // Unity reports localEulerAngles in the 0..360 range, so a z set as -90 reads back as
            // 270, and the x and y written back are those normalized values.
            Vector3 rotation = node.GetRotation();
            rotation.z = (float)z;
            node.SetRotation(rotation);
        }

        public static void SetRotation(this Node node, double x, double y, double z)
        {
            node.SetRotation(new Vector3((float)x, (float)y, (float)z));
        }

        public static void SetRotation(this Node node, Vector3 rotation)
        {
            node.transform.localEulerAngles = rotation;
        }

        public static void SetRotationY(this Node node, double y)
        {
            Vector3 rotation = node.GetRotation();
            rotation.y = (float)y;
            node.SetRotation(rotation);
        }

        public static Vector3 GetRotation(this Node node)
        {
            return node.transform.localEulerAngles;
        }
    }

    public static class Node_Scale
    {
        public static void SetScale(this Node node, double scale)
        {
            // GetScale reads only x, so a node scaled unevenly elsewhere reports its x scale.
            node.transform.localScale = new Vector3((float)scale, (float)scale, (float)scale);
        }

        public static float GetScale(this Node node)
        {
            return node.transform.localScale.x;
        }
    }

    public static class Node_Size
    {
        public static void SetSize(this Node node, double width, double height)
        {
            // Needs a RectTransform. sizeDelta is the actual size only when the anchors meet at
            // one point; with stretched anchors it is added to the anchored area.
            node.GetComponents().rectTransform.sizeDelta = new Vector2((float)width, (float)height);
        }
    }

    public static class Node_Progress
    {
        /// <summary>
        /// The image's fill amount, from 0 (empty) to 1 (full).
        /// </summary>
        public static void SetProgress(this Node node, double progress)
        {
            // Shows only on an Image whose type is Filled; Unity clamps the value into 0..1.
            node.GetComponents().imageRenderer.fillAmount = (float)progress;
        }
    }
}
