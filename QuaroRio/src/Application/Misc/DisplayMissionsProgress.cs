/*
 * Animates the current mission's progress bar and counter when created. The bar first jumps to
 * start / complete. After 0.5 seconds it either fills toward (start + current) / complete or, when
 * the mission's reset flag is set, drains to zero over 1 second. A separate DOTween value tween
 * counts the number in the text along the same path. The text is set to start at once, so the
 * number is correct during the delay.
 */
using UnityEngine;

using TMPro;
using DG.Tweening;
using QuaroRio.Entities;
using QuaroRio.Platform;

using QuaroRio.Application.Entities;

namespace QuaroRio.Application.Misc
{
    public class DisplayMissionsProgress : QuaroRio.Application.Entities.Entity
    {
        [HeaderAttribute("DisplayMissionsProgress references")]
        public Texts text;
        public Node background;
        public Node foreground;

        protected override void OnCreate()
        {
            base.OnCreate();

            var start = controller.controllers.mission.GetCurrentMission().values.start;
            var complete = controller.controllers.mission.GetCurrentMission().values.complete;
            // The cast to double keeps the division from truncating: start 3 and complete 10 give
            // 0.3 rather than 0.
            var progress = (double)start / complete;

            Node_Progress.SetProgress(foreground, progress);

            var startValue = controller.controllers.mission.GetCurrentMission().values.start;
            var currentValue = controller.controllers.mission.GetCurrentMission().values.start + controller.controllers.mission.GetCurrentMission().values.current;
            var completeValue = controller.controllers.mission.GetCurrentMission().values.complete;

            // A mission without reset advances from start by current, so start 3, current 2 and
            // complete 10 move the bar from 0.3 to 0.5.
            if (controller.controllers.mission.GetCurrentMission().reset == false)
            {
                var currentProgress = (double)currentValue / completeValue;

                foreground.Spawn(
                    foreground.Sequence(
                        Tweener_Delay.Delay(foreground, 0.5f),
                        Tweener_Progress.Progress(foreground, 1f, currentProgress).SetEase(Ease.InOutSine)),
                    foreground.Sequence(
                        Tweener_Delay.Delay(foreground, 0.5f),
                        Tweener_Misc.Finish(foreground, () =>
                        {
                            // The counting tween starts from a Finish step after the same 0.5
                            // second delay as the bar, so the number and the bar move together for
                            // 1 second.
                            DOTween.To((value) => 
                            {
                                // The tweened float is cast to int, so 4.7 shows as 4 and the text
                                // reaches the end value only when the tween does.
                                text.SetData((int)value, completeValue);
                            }, startValue, currentValue, 1).SetEase(Ease.InOutSine);
                        })
                    )
                );
            }
            else
            {
                // With reset set, both the bar and the number run down to zero instead of forward.
                foreground.Spawn(
                    foreground.Sequence(
                        Tweener_Delay.Delay(foreground, 0.5f),
                        Tweener_Progress.Progress(foreground, 1f, 0).SetEase(Ease.InOutSine)),
                    foreground.Sequence(
                        Tweener_Delay.Delay(foreground, 0.5f),
                        Tweener_Misc.Finish(foreground, () =>
                        {
                            DOTween.To((value) =>
                            {
                                text.SetData((int)value, controller.controllers.mission.GetCurrentMission().values.complete);
                            }, startValue, 0, 1).SetEase(Ease.InOutSine);
                        })
                    )
                );
            }

            // This runs right away, before the delayed tweens, so the text shows start out of
            // complete at first.
            text.SetData(controller.controllers.mission.GetCurrentMission().values.start, controller.controllers.mission.GetCurrentMission().values.complete);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
        }
    }
}
