/*
 * Runs a daily promotion screen. The day index, 1 to 7, is stored under promotion.index and the
 * time of the last advance under promotion.time. OnShow advances or resets the index once 24 hours
 * have been reported, then creates the seven element nodes. CustomShow fades in the environment
 * background and slides this screen's background in from the right, and OnComplete later brings in
 * the close button. CustomHide fades and drops the background, and its finish callback destroys
 * the screen and calls OnHide.
 */
using QuaroRio.Platform;
using QuaroRio.Entities;
using DG.Tweening;
using System;
using UnityEngine;

namespace QuaroRio.Application.Screens
{
    public class
    Promotion : Screen
    {
        [Header("Promotion references")]
        public Buttons buttons;
        public Texts   texts;

        public Node background;
        public Node element1;
        public Node element2;
        public Node element3;
        public Node element4;
        public Node element5;
        public Node element6;
        public Node element7;

        /// <summary>
        /// Holds 0 by C# default until OnShow assigns it, and keeps its previous value when fewer
        /// than 24 hours are reported.
        /// </summary>
        protected int index;

        protected override void
        OnCreate()
        {
            base.OnCreate();
        }

        protected override void
        OnDestroy()
        {
            base.OnDestroy();
        }

        public override void
        OnShow()
        {
            base.OnShow();

            // Past 48 hours the streak restarts at 1; between 24 and 48 it continues from the
            // stored index. With a stored 3, 30 hours gives 4 and 50 hours gives 1. Both paths
            // store Now, so later checks measure from this visit.
            if(Times.HoursElapsedSince("promotion.time", 24))
            {
                if(Times.HoursElapsedSince("promotion.time", 48))
                {
                    Storage.SetInt("promotion.time", Times.Now());

                    index = 1;
                }
                else
                {
                    Storage.SetInt("promotion.time", Times.Now());

                    index = Storage.GetInt("promotion.index") + 1;
                }

                // The cycle is seven days: reaching 8 shows day 1 and stores it, so the next visit
                // continues at 2.
                if(index >= 8)
                {
                    index = 1;

                    Storage.SetInt("promotion.index",   index);
                    Storage.Save ();
                }
                else
                {
                    Storage.SetInt("promotion.index",   index);
                    Storage.Save ();
                }
            }

            element1.Create(true);
            element2.Create(true);
            element3.Create(true);
            element4.Create(true);
            element5.Create(true);
            element6.Create(true);
            element7.Create(true);
        }

        public override void
        OnHide()
        {
            base.OnHide();

            element1.Destroy(true);
            element2.Destroy(true);
            element3.Destroy(true);
            element4.Destroy(true);
            element5.Destroy(true);
            element6.Destroy(true);
            element7.Destroy(true);
        }

        public override bool
        CustomShow()
        {
            controller.environment.background.
            Sequence
            (
                controller.environment.background.Fade(0.5f, 1.0f)
            );

            Create(true);
            
            // OnShow is called directly rather than from a tween callback, so the index advances
            // as soon as the screen starts to show.
            OnShow();

            background.Create(true);

            background.SetFade(1);

            // The background starts one controller width to the right and moves to (0, 0) over 1s.
            background.SetPosition(controller.GetWidth(), 0);

            background.
            Sequence
            (
                background.Move(1, 0, 0).SetEase(Ease.OutElastic, 0.0f, 0.6f)
            );

            return true;
        }

        public override bool
        CustomHide()
        {
            // The 1s move to y = height + 400 carries the Finish callback, so destruction and
            // OnHide wait for the move, not for the 0.5s fade.
            background.
            Spawn
            (
                background.
                Sequence
                (
                    background.Fade(0.5f, 0.0f)
                ),

                background.
                Sequence
                (
                    background.Move(1, 0, controller.GetHeight() + 400).SetEase(Ease.OutElastic, 0.0f, 0.6f),

                    background.Finish(() => {Destroy(true); OnHide();})
                )
            );

            // The close button is locked and its running tweens are stopped before it moves down
            // 100 and fades out.
            buttons.close.SetInteractions(false);

            buttons.close.StopTweens(false);

            buttons.close.
            Spawn
            (
                buttons.close.
                Sequence
                (
                    buttons.close.MoveBy(0.2f, 0, -100).SetEase(Ease.InElastic, 0.0f, 0.6f)
                ),

                buttons.close.
                Sequence
                (
                    buttons.close.Fade(0.2f, 0).SetEase(Ease.InElastic, 0.0f, 0.6f)
                )
            );

            return true;
        }

		public virtual void
        OnComplete()
        {
            // After 3s the background moves to (0, 100). The close button starts invisible at (0,
            // 100) and, after 3.25s, rises by 200 to (0, 300) while fading in; its interactions
            // are enabled at once, before it becomes visible.
            background.
            Sequence
            (
                background.Delay(3),

                background.Move(1, 0, 100).SetEase(Ease.OutElastic, 0.0f, 0.6f)
            );

            buttons.close.Create(true);

            buttons.close.SetFade(0);

            buttons.close.SetPosition(0, 100);

            buttons.close.SetInteractions(true);

            buttons.close.
            Spawn
            (
                buttons.close.
                Sequence
                (
                    buttons.close.Delay(3.25f),
    
                    buttons.close.MoveBy(0.6f, 0, 200).SetEase(Ease.OutElastic, 0.0f, 0.6f)
                ),

                buttons.close.
                Sequence
                (
                    buttons.close.Delay(3.25f),
    
                    buttons.close.Fade(0.6f, 1.0f).SetEase(Ease.OutElastic, 0.0f, 0.6f)
                )
            );
        }

        public virtual void
        OnClose()
        {
            Hide(() => 
            {
                // GAME and REVIVE lead to FINISH, NONE leaves the state unchanged, and any other
                // value of controller.p leads to NONE.
                switch(controller.p)
                {
                    case Controller.State.GAME:
                    case Controller.State.REVIVE:
                    {
                        controller.ChangeState(Controller.State.FINISH);

                        break;
                    }

                    case Controller.State.NONE:
                    {
                        break;
                    }

                    default:
                    {
                        controller.ChangeState(Controller.State.NONE); 

                        break;
                    }
                }
            });
        }

		public virtual int
        GetIndex()
        {
            return index;
        }

        public virtual bool
        State()
        {
            // Same 24-hour check that OnShow uses, so it reports whether the next show will
            // advance the index.
            return Times.HoursElapsedSince("promotion.time", 24);
        }

        [Serializable]
        public struct
        Buttons
        {
            public Button close;
        }

        [Serializable]
        public struct
        Texts
        {
        }
    }
}
