/*
 * Shows the best score with an icon and text in one fixed colour. When the counter marks the score
 * as updated, it starts three looping tweens: the whole widget pulses in scale, and the icon and
 * the text flash to white and back. UpdateData refreshes only the number.
 */
using UnityEngine;
using TMPro;
using DG.Tweening;

using QuaroRio.Entities;
using QuaroRio.Application.Entities;

namespace QuaroRio.Application.Misc
{
    public class DisplayScore : QuaroRio.Application.Entities.Entity
    {
        [HeaderAttribute("DisplayScore references")]
        public Node icon;
        public Texts text;

        protected override void OnCreate()
        {
            base.OnCreate();

            // Scale is reset to 1, so a widget created again does not keep the scale left from an
            // earlier pulse.
            Node_Scale.SetScale(this, 1f);

            Node_Color.SetColor(icon, 1f, 0.7254902f, 0f, 1f);
            text.SetData(controller.counter.values.score.best);
            Node_Color.SetColor(text, 1f, 0.7254902f, 0f, 1f);

            // The score.update flag decides whether the new-best animation plays. Each loop takes
            // 0.6 seconds: 0.3 out and 0.3 back.
            if (controller.counter.values.score.update)
            {
                Sequence(
                    Tweener_Scale.Scale(this, 0.3f, 1.1f).SetEase(Ease.InOutSine),
                    Tweener_Scale.Scale(this, 0.3f, 1f).SetEase(Ease.InOutSine),
                    Tweener_Misc.Loops(this)
                );

                icon.Sequence(
                    Tweener_Color.Color(icon, 0.3f, 1f, 1f, 1f, 1f).SetEase(Ease.InOutSine),
                    Tweener_Color.Color(icon, 0.3f, 1f, 0.7254902f, 0f, 1f).SetEase(Ease.InOutSine),
                    Tweener_Misc.Loops(icon)
                );

                text.Sequence(
                    Tweener_Color.Color(text, 0.3f, 1f, 1f, 1f, 1f).SetEase(Ease.InOutSine),
                    Tweener_Color.Color(text, 0.3f, 1f, 0.7254902f, 0f, 1f).SetEase(Ease.InOutSine),
                    Tweener_Misc.Loops(text)
                );
            }
        }

        /// <summary>
        /// Only the text changes here; the pulse and flash start only from OnCreate.
        /// </summary>
        public void UpdateData()
        {
            text.SetData(controller.counter.values.score.best);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
        }
    }
}
