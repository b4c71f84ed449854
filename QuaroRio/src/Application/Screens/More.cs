/*
 * Drives a settings-style screen. CustomShow creates a background, a decoration, the title, a
 * close button and three social buttons, places each at a start point and animates it into place,
 * then syncs the ad, sound, music, vibration and rate controls through UpdateButtons. The
 * background fade's finish callback calls OnShow. CustomHide fades the background out, destroys
 * the screen and calls OnHide, which destroys the social buttons and the application node. Button
 * handlers toggle audio and vibration settings, open external pages, or run process popups; a
 * false result from a popup shakes the pressed button.
 */
using DG.Tweening;
using QuaroRio.Application.Misc.Buttons;
using QuaroRio.Application.Popups;
using QuaroRio.Audio;
using QuaroRio.Entities;
using QuaroRio.Platform;
using System;
using UnityEngine;

namespace QuaroRio.Application.Screens
{
    public class
    More : Screen
    {
        /// <summary>
        /// Grouped references, so each control is reached as buttons.x; the sound, music and
        /// vibration switches are set from stored state by the Update methods below.
        /// </summary>
        [Header("More references")]
        public Buttons buttons;
        public Texts    texts;

        /// <summary>
        /// background carries both the show and hide fades whose callbacks call OnShow and OnHide,
        /// so a null reference here would stop the screen from finishing either transition.
        /// </summary>
        [Header("More references")]
        public Node decoration1;
        public Node decoration2;
        public Node decoration3;
        public Node background;
        public Node application;

        public override void
        OnShow()
        {
            base.OnShow();
        }

        public override void
        OnHide()
        {
            base.OnHide();

            // These buttons are removed on hide because CustomShow creates them again, stops their
            // tweens and resets their position and fade on every show.
            buttons.facebook. Destroy(true);
            buttons.twitter.  Destroy(true);
            buttons.instagram.Destroy(true);
            application.Destroy(true);
        }

        public override bool
        CustomShow()
        {
            Create(true);

            // The background starts fully transparent, and its 0.2s fade to 1 ends with OnShow, so
            // OnShow runs when the fade completes rather than when CustomShow returns.
            background.Create(true);
            background.SetFade(0.0f);

            background.
            Sequence
            (
                background.Fade(0.2f, 1.0f),

                background.Finish(() => OnShow())
            );

            decoration1.Create(true);
            // decoration1 starts at (0, 400) and moves to the absolute point (0, 90) over 0.6s
            // with an elastic ease.
            decoration1.SetPosition(0, 400);

            decoration1.
            Sequence
            (
                decoration1.Move(0.6f, 0, 90, 0).SetEase(Ease.OutElastic, 0.0f, 0.6f)
            );

            texts.title.Create(true);
            // Title and close button use MoveBy, so the target is relative: the title goes from
            // (0, 90) to (0, -155) and the close button from (110, 90) to (110, -155).
            texts.title.SetPosition(0, 90);

            texts.title.
            Sequence
            (
                texts.title.MoveBy(0.6f, 0, -245).SetEase(Ease.OutElastic, 0.0f, 0.6f)
            );

            buttons.close.Create(true);
            buttons.close.SetPosition(110, 90);

            // Close accepts input only from the Finish callback, after its 0.6s move has played.
            buttons.close.
            Sequence
            (
                buttons.close.MoveBy(0.6f, 0, -245).SetEase(Ease.OutElastic, 0.0f, 0.6f),

                buttons.close.Finish(() => {buttons.close.SetInteractions(true);})
            );

            // Each social button is reset the same way: StopTweens clears motion left from an
            // earlier show, the fade drops to 0 and the button starts at y 270. The two sequences
            // given to Spawn then fade it in and raise it by 100 to y 370, with interactions
            // enabled after the move.
            buttons.facebook.Create(true);
            buttons.facebook.StopTweens(false);
            buttons.facebook.SetPosition(-150, 270);
            buttons.facebook.SetFade(0.0f);

            buttons.facebook.
            Spawn
            (
                buttons.facebook.
                Sequence
                (
                    buttons.facebook.Delay(0),

                    buttons.facebook.Fade(0.2f, 1.0f).SetEase(Ease.InOutSine)
                ),

                buttons.facebook.
                Sequence
                (
                    buttons.facebook.Delay(0),

                    buttons.facebook.MoveBy(0.6f, 0, 100).SetEase(Ease.OutElastic, 0.0f, 0.6f),

                    buttons.facebook.Finish(() => {buttons.facebook.SetInteractions(true);})
                )
            );



            // Twitter repeats the pattern with a 0.1s delay and instagram with 0.2s, so the three
            // buttons arrive staggered; their fade-ins take 0.6s with elastic easing, where
            // facebook's takes 0.2s with sine easing.
            buttons.twitter.Create(true);
            buttons.twitter.StopTweens(false);
            buttons.twitter.SetPosition(0, 270);
            buttons.twitter.SetFade(0.0f);

            buttons.twitter.
            Spawn
            (
                buttons.twitter.
                Sequence
                (
                    buttons.twitter.Delay(0.1f),

                    buttons.twitter.Fade(0.6f, 1.0f).SetEase(Ease.OutElastic, 0.0f, 0.6f)
                ),

                buttons.twitter.
                Sequence
                (
                    buttons.twitter.Delay(0.1f),

                    buttons.twitter.MoveBy(0.6f, 0, 100).SetEase(Ease.OutElastic, 0.0f, 0.6f),

                    buttons.twitter.Finish(() => {buttons.twitter.SetInteractions(true);})
                )
            );




            buttons.instagram.Create(true);
            buttons.instagram.StopTweens(false);
            buttons.instagram.SetPosition(150, 270);
            buttons.instagram.SetFade(0.0f);

            buttons.instagram.
            Spawn
            (
                buttons.instagram.
                Sequence
                (
                    buttons.instagram.Delay(0.2f),

                    buttons.instagram.Fade(0.6f, 1.0f).SetEase(Ease.OutElastic, 0.0f, 0.6f)
                ),

                buttons.instagram.
                Sequence
                (
                    buttons.instagram.Delay(0.2f),

                    buttons.instagram.MoveBy(0.6f, 0, 100).SetEase(Ease.OutElastic, 0.0f, 0.6f),

                    buttons.instagram.Finish(() => {buttons.instagram.SetInteractions(true);})
                )
            );

            // Runs last so the settings controls match current Ad, Sound, Music and Vibration
            // state each time the screen appears.
            UpdateButtons();

            return true;
        }

        public override bool
        CustomHide()
        {
            // Only the background animates out: after a 0.1s fade to 0, the Finish callback
            // destroys the whole screen and then calls OnHide.
            background.
            Sequence
            (
                background.Fade(0.1f, 0.0f),

                background.Finish(() => {Destroy(true); OnHide();})
            );

            return true;
        }

        public virtual void
        OnClose()
        {
            // Hide runs first, and its callback then moves the controller to state NONE.
            Hide(() => controller.ChangeState(Controller.State.NONE));
        }

        public virtual void
        OnFacebook()
        {
            Media.OpenFacebook();
        }

        public virtual void
        OnTwitter()
        {
            Media.OpenTwitter();
        }

        public virtual void
        OnInstagram()
        {
            Media.OpenInstagram();
        }

        public virtual void
        OnSound()
        {
            // UpdateSound is not called here; the sound switch is set from Sound.state by
            // UpdateButtons when the screen is shown.
            Sound.ChangeState();
        }

        public virtual void
        OnMusic()
        {
            Music.ChangeState();
        }

        public virtual void
        OnVibration()
        {
            // The state is toggled first and then read. Only when vibration has just been turned
            // on does it play a light pulse, wait 0.1s and play a medium pulse; turning it off
            // plays nothing.
            Vibration.ChangeState();

            switch(Vibration.state)
            {
                case Vibration.State.ENABLE:

                    controller.
                    Sequence
                    (
                        controller.Delay(0),

                        controller.Finish(() => Vibration.Vibrate(Vibration.Style.LIGHT)),

                        controller.Delay(0.1f),

                        controller.Finish(() => Vibration.Vibrate(Vibration.Style.MEDIUM))
                    );

                    break;
            }
        }

        public virtual void
        OnServices()
        {
            // The callback's bool is the process result. On false the button shakes through MoveBy
            // steps of +10, -20, +20 and -10, which sum to 0, so after 0.4s it ends where it
            // started.
            controller.popups.process.Show(Process.Type.SERVICES, (state) =>
            {
                if(!state)
                {
                    buttons.services.
                    Sequence
                    (
                        buttons.services.MoveBy(0.1f, 10,   0).SetEase(Ease.InSine),
                        buttons.services.MoveBy(0.1f, -20,  0).SetEase(Ease.InSine),
                        buttons.services.MoveBy(0.1f, 20,   0).SetEase(Ease.InSine),
                        buttons.services.MoveBy(0.1f, -10,  0).SetEase(Ease.InSine)
                    );
                }
            });
        }

        public virtual void
        OnRestore()
        {
            // Same failure shake as OnServices, applied to the restore button.
            controller.popups.process.Show(Process.Type.PURCHASE_RESTORE, (state) =>
            {
                if(!state)
                {
                    buttons.restore.
                    Sequence
                    (
                        buttons.restore.MoveBy(0.1f, 10,   0).SetEase(Ease.InSine),
                        buttons.restore.MoveBy(0.1f, -20,  0).SetEase(Ease.InSine),
                        buttons.restore.MoveBy(0.1f, 20,   0).SetEase(Ease.InSine),
                        buttons.restore.MoveBy(0.1f, -10,  0).SetEase(Ease.InSine)
                    );
                }

            });
        }

        public virtual void
        OnAd()
        {
            // On success ads are disabled and UpdateAd then takes the DISABLE branch, locking the
            // ad button and turning it grey; on failure the ad button shakes as in OnServices.
            controller.popups.process.Show(Process.Type.PURCHASE, (state) =>
            {
                if(state)
                {
                    Ad.Disable();

                    UpdateAd();
                }
                else
                {
                    buttons.ad.
                    Sequence
                    (
                        buttons.ad.MoveBy(0.1f, 10,   0).SetEase(Ease.InSine),
                        buttons.ad.MoveBy(0.1f, -20,  0).SetEase(Ease.InSine),
                        buttons.ad.MoveBy(0.1f, 20,   0).SetEase(Ease.InSine),
                        buttons.ad.MoveBy(0.1f, -10,  0).SetEase(Ease.InSine)
                    );
                }
            },
            "0");
        }

        public virtual void
        OnMediations()
        {
            Ad.Show(Ad.Type.MEDIATIONS);
        }

        protected virtual void
        UpdateAd()
        {
            // Colours are written as 0-255 channel values divided by 255, e.g. 185.0f/255.0f is
            // about 0.725. ENABLE makes the button interactive with channels 255, 185, 0; DISABLE
            // locks it with equal channels of 124, a grey. Any other state leaves the button
            // unchanged.
            switch(Ad.state)
            {
                case Ad.State.ENABLE:

                    buttons.ad.SetInteractions(true);
                    buttons.ad.SetColor(255.0f/255.0f, 185.0f/255.0f, 0.0f/255.0f, 255.0f/255.0f);

                    break;

                case Ad.State.DISABLE:

                    buttons.ad.SetInteractions(false);
                    buttons.ad.SetColor(124.0f/255.0f, 124.0f/255.0f, 124.0f/255.0f, 255.0f/255.0f);

                    break;
            }
        }

        protected virtual void
        UpdateSound()
        {
            // Sound, music and vibration each copy one setting onto their switch with
            // ChangeState(..., false); a state other than ENABLE or DISABLE leaves the switch as
            // it is.
            switch(Sound.state)
            {
                case Sound.State.ENABLE:

                    buttons.sound.ChangeState(Switch.State.ENABLE, false);

                    break;

                case Sound.State.DISABLE:

                    buttons.sound.ChangeState(Switch.State.DISABLE, false);

                    break;
            }
        }

        protected virtual void
        UpdateMusic()
        {
            switch(Music.state)
            {
                case Music.State.ENABLE:

                    buttons.music.ChangeState(Switch.State.ENABLE, false);

                    break;

                case Music.State.DISABLE:

                    buttons.music.ChangeState(Switch.State.DISABLE, false);

                    break;
            }
        }

        protected virtual void
        UpdateVibration()
        {
            switch(Vibration.state)
            {
                case Vibration.State.ENABLE:

                    buttons.vibration.ChangeState(Switch.State.ENABLE, false);

                    break;

                case Vibration.State.DISABLE:

                    buttons.vibration.ChangeState(Switch.State.DISABLE, false);

                    break;
            }
        }

        public virtual void
        OnRate()
        {
            Media.OpenReview();
        }

        private void
        UpdateRate()
        {
            // The rate button is destroyed while fewer than 5 games are counted: 4 games removes
            // it, 5 leaves it. This method never creates it again.
            if(controller.counter.values.games < 5)
            {
                buttons.rate.Destroy(true);
            }
        }

        public virtual void
        UpdateButtons()
        {
            UpdateAd();
            UpdateSound();
            UpdateMusic();
            UpdateVibration();
            UpdateRate();

            // Runs after UpdateVibration has set the switch, then creates the vibration label and
            // switch only when Vibration.Support() is true and destroys them otherwise.
            if (Vibration.Support())
            {
                texts.vibration.Create(true);
                buttons.vibration.Create(true);
            }
            else
            {
                texts.vibration.Destroy(true);
                buttons.vibration.Destroy(true);
            }
        }

        /// <summary>
        /// Serializable so the inspector can fill these references; the three social buttons are
        /// created and destroyed by the show and hide paths.
        /// </summary>
        [Serializable]
        public struct
        Buttons
        {
            public Button facebook;
            public Button twitter;
            public Button instagram;
            public Button services;
            public Button restore;
            public Button ad;
            public Button rate;
            public Button close;
            public Switch sound;
            public Switch music;
            public Switch vibration;
        }

        [Serializable]
        public struct
        Texts
        {
            /// <summary>
            /// Fully qualified because this nested struct is also named Texts and would otherwise
            /// hide the entity type of the same name.
            /// </summary>
            public global::QuaroRio.Entities.Texts title;
            public global::QuaroRio.Entities.Texts sound;
            public global::QuaroRio.Entities.Texts music;
            public global::QuaroRio.Entities.Texts vibration;
        }
    }
}
