using DG.Tweening;
using UnityEngine;

namespace QuaroRio
{
    /// <summary>
    /// More helpers on the node's current sequence, in the style of Tweener.ColorMoveRotate.cs: what is called
    /// inside one Sequence(...) lands in one DOTween sequence, one step after another.
    /// </summary>
    public static class Tweener_Scale
    {
        public static Tween Scale(this Node node, double time, double scale)
        {
            return node.Scale(time, scale, scale, scale);
        }

        public static Tween Scale(this Node node, double time, double x, double y, double z)
        {
            node.GetSequence().Append(node.SetTween(node.transform.DOScale(new Vector3((float)x, (float)y, (float)z), (float)time)));
            return node.GetTween();
        }
    }

    public static class Tweener_Size
    {
        /// <summary>
        /// Tweens the RectTransform's sizeDelta.
        /// </summary>
        public static Tween Size(this Node node, double time, double width, double height)
        {
            node.GetSequence().Append(node.SetTween(node.GetComponents().rectTransform.DOSizeDelta(new Vector2((float)width, (float)height), (float)time)));
            return node.GetTween();
        }
    }

    public static class Tweener_Shake
    {
        /// <summary>
        /// Shakes the local position; with fade the shake dies down towards the end.
        /// </summary>
        public static Tween Shake(this Node node, double time, double strength, double vibrato, double randomness, bool fade)
        {
            node.GetSequence().Append(node.SetTween(node.transform.DOShakePosition((float)time, (float)strength, (int)vibrato, (float)randomness, false, fade)));
            return node.GetTween();
        }
    }

    public static class Tweener_Delay
    {
        /// <summary>
        /// Waits time seconds before the next step. Returns the sequence itself.
        /// </summary>
        public static Tween Delay(this Node node, double time)
        {
            return node.GetSequence().AppendInterval((float)time);
        }
    }

    /// <summary>
    /// These act on the whole current sequence and return it.
    /// </summary>
    public static class Tweener_Misc
    {
        /// <summary>
        /// Calls back once everything appended before it has played.
        /// </summary>
        public static Tween Finish(this Node node, TweenCallback callback)
        {
            return node.GetSequence().AppendCallback(callback);
        }

        /// <summary>
        /// Sets the sequence's id, which Tweener's GetTween(name) and StopTween(name) look for.
        /// </summary>
        public static Tween Name(this Node node, string name)
        {
            Sequence sequence = node.GetSequence();
            sequence.id = name;
            return sequence;
        }

        /// <summary>
        /// Repeats the sequence forever.
        /// </summary>
        public static Tween Loops(this Node node)
        {
            return node.Loops(-1, LoopType.Restart);
        }

        public static Tween Loops(this Node node, LoopType type)
        {
            return node.Loops(-1, type);
        }

        /// <summary>
        /// count -1 is forever.
        /// </summary>
        public static Tween Loops(this Node node, int count, LoopType type = LoopType.Restart)
        {
            return node.GetSequence().SetLoops(count, type);
        }
    }
}
