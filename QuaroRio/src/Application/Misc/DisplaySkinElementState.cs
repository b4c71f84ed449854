/*
 * Shows how many stages remain until a skin, as a pulsing number. UpdateItem creates the entity
 * and its text each time it is called, so it can be called on a hidden element.
 */
using UnityEngine;
using TMPro;
using DG.Tweening;

using QuaroRio.Entities;
using QuaroRio.Application.Entities;

namespace QuaroRio.Application.Misc
{
    public class DisplaySkinElementState : QuaroRio.Application.Entities.Entity
    {
        [HeaderAttribute("DisplaySkinElementState references")]
        public Texts text;

        protected override void OnCreate()
        {
            base.OnCreate();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
        }

        public virtual void UpdateItem(Item item)
        {
            Create();
            text.Create();

            // The remaining count is StageCountMax minus stageCounter: a max of 10 with 7 played
            // shows 3.
            text.SetData(controller.counter.StageCountMax - controller.counter.values.stageCounter);

            // The text pulses to 1.5 and back, 0.3 seconds each way. Loops is given 2 here, while
            // the other looping sequences in these files pass no count.
            text.Sequence(
                Tweener_Scale.Scale(text, 0.3f, 1.5f).SetEase(Ease.InOutSine),
                Tweener_Scale.Scale(text, 0.3f, 1f).SetEase(Ease.InOutSine),
                Tweener_Misc.Loops(text, 2)
            );
        }
    }
}
