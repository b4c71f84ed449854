// Stand-in for DOTween Pro's DOTweenAnimation: one inspector-configured tween on its own transform.
using UnityEngine;

namespace DG.Tweening
{
    public class DOTweenAnimation : MonoBehaviour
    {
        /// <summary>
        /// Only three kinds of animation exist in this stub; DOTween Pro's DOTweenAnimation also
        /// offers Move, Rotate, Color, Fade, punch and shake types, among others.
        /// </summary>
        public enum AnimationType
        {
            None,
            LocalMove,
            LocalRotate,
            Scale
        }

        public AnimationType animationType;
        public Vector3 endValueV3;
        public float duration = 1;
        public Ease easeType = Ease.OutQuad;
        public int loops = 1;
        public LoopType loopType;
        public bool isRelative;
        public bool autoPlay = true;
        public Tween tween;

        void Awake()
        {
            CreateTween();
        }

        void OnDestroy()
        {
            tween.Kill();
        }

        void CreateTween()
        {
            if (tween != null || animationType == AnimationType.None)
            {
                return;
            }
            Transform t = transform;
            switch (animationType)
            {
                case AnimationType.LocalMove:
                    tween = isRelative ? t.DOBlendableLocalMoveBy(endValueV3, duration) : t.DOLocalMove(endValueV3, duration);
                    break;
                case AnimationType.LocalRotate:
                    tween = isRelative ? t.DOBlendableLocalRotateBy(endValueV3, duration, RotateMode.FastBeyond360)
                        : ShortcutExtensions.Make(t, duration, () => ShortcutExtensions.F(t.localEulerAngles), a => t.localEulerAngles = ShortcutExtensions.V(a), ShortcutExtensions.F(endValueV3), wrap: true);
                    break;
                default:
                    tween = t.DOScale(endValueV3, duration);
                    break;
            }
            tween.SetEase(easeType).SetLoops(loops, loopType);
            if (!autoPlay)
            {
                tween.Pause();
            }
        }

        public void DOPlay()
        {
            CreateTween();
            tween.Play();
        }

        public void DOPause()
        {
            tween.Pause();
        }
    }
}
