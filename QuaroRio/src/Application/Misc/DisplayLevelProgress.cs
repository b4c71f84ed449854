/*
 * Shows level progress as two level numbers, a progress bar and a decoration that slides with the
 * bar, all read from controller.counter. The widget starts at scale zero. Show and Hide each pass
 * Spawn one scale sequence and one fade sequence of 0.2 seconds. OnUpdateProgress refreshes the
 * font size, the numbers and the bar each time it is called.
 */
using UnityEngine;
using TMPro;
using DG.Tweening;

using QuaroRio.Application.Entities;
using QuaroRio.Entities;

namespace QuaroRio.Application.Misc
{
    public class DisplayLevelProgress : QuaroRio.Application.Entities.Entity
    {
        [HeaderAttribute("DisplayScore references")]
        public Node progress;
        public Node decoration;

        public Point begin;
        public Point end;

        [System.Serializable]
        public struct Point
        {
            public Texts text;
            public Node background;
        }

        protected override void OnCreate()
        {
            base.OnCreate();

            // Scale starts at zero, so the widget stays invisible until Show grows it to 1.
            Node_Scale.SetScale(this, 0);
        }

        public virtual void Show()
        {
            Spawn(
                Sequence(
                    Tweener_Scale.Scale(this, 0.2f, 1f)
                ),
                Sequence(
                    Tweener_Color.Fade(this, 0.2f, 1f)
                )
            );
        }

        public virtual void Hide()
        {
            Spawn(
                Sequence(
                    Tweener_Scale.Scale(this, 0.2f, 0f)
                ),
                Sequence(
                    Tweener_Color.Fade(this, 0.2f, 0f)
                )
            );
        }

        public void OnUpdateProgress()
        {
            SetFontSize();

            // The left number is the counter's level plus one and the right is plus two, so level
            // 0 reads 1 and 2.
            begin.text.SetData(controller.counter.values.level + 1);
            end.text.SetData(controller.counter.values.level + 2);

            // A max of zero or less skips the tweens and snaps the bar and decoration back to
            // their start.
            if (controller.counter.values.levelProgress.max > 0)
            {
                progress.Sequence(
                    Tweener_Progress.Progress(progress, 0.2f, controller.counter.GetLevelProgress())
                );

                // The decoration's target x is the same progress value times 600, so a progress of
                // 0.5 moves it to x = 300 over 0.2 seconds.
                decoration.Sequence(
                    Tweener_Move.Move(decoration, 0.2f, controller.counter.GetLevelProgress() * 600f, 0f, 0f)
                );
            }
            else
            {
                // These set the values at once with no tween, so the bar shows empty straight
                // away.
                Node_Progress.SetProgress(progress, 0f);
                Node_Position.SetPositionX(decoration, 0f);
            }
        }

        private void SetFontSize()
        {
            var level = controller.counter.values.level;
            var fontSize = 60f;

            // The checks run from low to high threshold, so the last one met wins: level 150 gets
            // 50, level 1500 gets 40, level 20000 gets 30.
            if (level >= 100)
                fontSize = 50f;

            if (level >= 1000)
                fontSize = 40f;

            if (level >= 10000)
                fontSize = 30f;

            begin.text.GetComponent<TextMeshProUGUI>().fontSize = fontSize;
            end.text.GetComponent<TextMeshProUGUI>().fontSize = fontSize;
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
        }
    }
}
