/*
 * Runs a timed gift button with two states: a waiting NORMAL state that shows a countdown in
 * text1, and an ACTIVE state that pulses and shows text2. The deadline is present.time.current
 * plus present.time.elapsed in Storage. In NORMAL, Update checks it every frame. A click in ACTIVE
 * restarts the timer through ChangeTime, returns to NORMAL and opens the currency present popup.
 * ChangeState runs a state's entry animation only on a real change, while OnCreate replays it for
 * a state already held.
 */
using UnityEngine;
using UnityEngine.Audio;
using DG.Tweening;

using QuaroRio.Audio;
using QuaroRio.Entities;
using QuaroRio.Utilities;

namespace QuaroRio.Application.Misc.Buttons
{
    public class Present : Button
    {
        [Header("Entity references")]
        public Controller controller;

        [Header("Button references")]
        public Texts text1;
        public Texts text2;

        [Header("Present audio references")]
        public Audio audio;

        // Present state
        protected State state;

        // Constructors

        protected override void OnCreate()
        {
            base.OnCreate();

            // On first creation the state is NONE. A passed deadline whose sum is zero or less
            // means no timer is stored yet, so one is started and the state becomes NORMAL. Any
            // other passed deadline opens ACTIVE, and an unexpired one opens NORMAL. Example: a
            // stored sum of 1300 gives NORMAL with now at 1200 and ACTIVE with now at 1400.
            switch (state)
            {
                case State.NONE:
                {
                    if (GetTime() < Times.Now())
                    {
                        if (GetTime() <= 0)
                        {
                            ChangeTime();
                            ChangeState(State.NORMAL);
                        }
                        else
                        {
                            ChangeState(State.ACTIVE);
                        }
                    }
                    else
                    {
                        ChangeState(State.NORMAL);
                    }
                }
                break;

                // When the object is created again with a state already kept, its entry animation
                // is called directly, since ChangeState would skip an unchanged state.
                case State.NORMAL: OnNormal(); break;
                case State.ACTIVE: OnActive(); break;
            }
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
        }

        // Virtual methods

        protected virtual void OnNormal()
        {
            StopTweens(false);
            // Brings the button back to full scale, white colour and full opacity over 0.2,
            // undoing any ACTIVE pulse that was stopped above.
            Spawn(Sequence(Tweener_Scale.Scale(this, 0.2, 1)),
                  Sequence(Tweener_Color.Color(this, 0.2, 1, 1, 1, 1)),
                  Sequence(Tweener_Color.Fade(this, 0.2, 1)));

            // text1 holds the countdown. It starts hidden and grows and fades in after a 0.2
            // delay, while text2 shrinks and fades out at the same time and is destroyed when its
            // fade ends.
            text1.Create();
            text1.SetScale(0);
            text1.SetFade(0);
            text1.Spawn(
                  text1.Sequence(Tweener_Delay.Delay(text1, 0.2), Tweener_Scale.Scale(text1, 0.2, 1).SetEase(Ease.InOutSine)),
                  text1.Sequence(Tweener_Delay.Delay(text1, 0.2), Tweener_Color.Fade(text1, 0.2, 1).SetEase(Ease.InOutSine)));

            text2.Spawn(
                  text2.Sequence(Tweener_Scale.Scale(text2, 0.2, 0).SetEase(Ease.InOutSine)),
                  text2.Sequence(Tweener_Color.Fade(text2, 0.2, 0).SetEase(Ease.InOutSine), Tweener_Misc.Finish(text2, () =>
                  {
                      text2.Destroy();
                  })));
        }

        protected virtual void OnActive()
        {
            this.SetScale(1);
            this.SetColor(1, 1, 1, 1);
            // Two looping sequences run side by side. The first grows to 1.3 and back three times,
            // each grow followed by vibration and sound of rising strength, then pauses for 2. The
            // second fades to half and back three times, then pauses for 2. Both are built from
            // six 0.1 steps and the same pause.
            Spawn(
                Sequence(
                        Tweener_Scale.Scale(this, 0.1, 1.3),
                        Tweener_Misc.Finish(this, () =>
                        {
                            // Feedback plays only while the controller is in FINISH, so the pulse
                            // stays silent in every other controller state.
                            if (controller.state == Controller.State.FINISH)
                            {
                                Vibration.Vibrate(Vibration.Style.LIGHT);
                                Sound.Play(audio.active1);
                            }
                        }),
                        Tweener_Scale.Scale(this, 0.1, 1),
                        Tweener_Scale.Scale(this, 0.1, 1.3),
                        Tweener_Misc.Finish(this, () =>
                        {
                            if (controller.state == Controller.State.FINISH)
                            {
                                Vibration.Vibrate(Vibration.Style.MEDIUM);
                                Sound.Play(audio.active2);
                            }
                        }),
                        Tweener_Scale.Scale(this, 0.1, 1),
                        Tweener_Scale.Scale(this, 0.1, 1.3),
                        Tweener_Misc.Finish(this, () =>
                        {
                            if (controller.state == Controller.State.FINISH)
                            {
                                Vibration.Vibrate(Vibration.Style.HEAVY);
                                Sound.Play(audio.active3);
                            }
                        }),
                        Tweener_Scale.Scale(this, 0.1, 1),
                        Tweener_Delay.Delay(this, 2),
                        Tweener_Misc.Loops(this)),
                Sequence(
                        Tweener_Color.Fade(this, 0.1, 0.5),
                        Tweener_Color.Fade(this, 0.1, 1),

                        Tweener_Color.Fade(this, 0.1, 0.5),
                        Tweener_Color.Fade(this, 0.1, 1),

                        Tweener_Color.Fade(this, 0.1, 0.5),
                        Tweener_Color.Fade(this, 0.1, 1),

                        Tweener_Delay.Delay(this, 2),
                        Tweener_Misc.Loops(this)
                ));


            // text2 grows to 0.95 after a 0.2 delay. Once that ends, the Finish callback starts a
            // separate loop between 1.05 and 0.95, 0.5 each way.
            text2.Create();
            text2.SetScale(0);
            text2.SetFade(0);
            text2.Spawn(
                  text2.Sequence(Tweener_Delay.Delay(text2, 0.2), Tweener_Scale.Scale(text2, 0.2, 0.95).SetEase(Ease.InOutSine),
                          Tweener_Misc.Finish(text2, () =>
                          {
                              text2.Sequence(
                                      Tweener_Scale.Scale(text2, 0.5, 1.05).SetEase(Ease.InOutSine),
                                      Tweener_Scale.Scale(text2, 0.5, 0.95).SetEase(Ease.InOutSine),
                                      Tweener_Misc.Loops(text2));
                          })),
                  text2.Sequence(Tweener_Delay.Delay(text2, 0.2), Tweener_Color.Fade(text2, 0.2, 1).SetEase(Ease.InOutSine)));


            // text1, the countdown, shrinks and fades out, and is destroyed when its fade ends.
            text1.Spawn(
                  text1.Sequence(Tweener_Scale.Scale(text1, 0.2, 0).SetEase(Ease.InOutSine)),
                  text1.Sequence(Tweener_Color.Fade(text1, 0.2, 0).SetEase(Ease.InOutSine), Tweener_Misc.Finish(text1, () =>
                  {
                      text1.Destroy();
                  })));
        }

        protected override void OnPointerClick()
        {
            base.OnPointerClick();

            switch (state)
            {
                case State.NORMAL:
                {
                    // A click while waiting shakes the button sideways by 10, -20, 20 and -10,
                    // which sums to zero, so the button ends where it started.
                    Sequence(
                        Tweener_Move.MoveBy(this, 0.1, 10, 0).SetEase(Ease.InSine),
                        Tweener_Move.MoveBy(this, 0.1, -20, 0).SetEase(Ease.InSine),
                        Tweener_Move.MoveBy(this, 0.1, 20, 0).SetEase(Ease.InSine),
                        Tweener_Move.MoveBy(this, 0.1, -10, 0).SetEase(Ease.InSine));
                }
                break;

                case State.ACTIVE:
                {
                    // The timer is restarted before switching, so UpdateNormal sees the new
                    // deadline rather than the expired one, which would send the button straight
                    // back to ACTIVE.
                    ChangeTime();
                    ChangeState(State.NORMAL);

                    // Hide ad
                    QuaroRio.Platform.Ad.Hide(QuaroRio.Platform.Ad.Type.SQUARE);
                    controller.popups.currency.present.Show(QuaroRio.Application.Popups.CurrencyPresent.Type.FIRST);
                }
                break;
            }
        }

        protected override void OnPointerClickAudio()
        {
            // Only the waiting state plays its own click sound. ACTIVE uses the base click sound,
            // and NONE plays nothing.
            switch (state)
            {
                case State.NORMAL:
                {
                    Sound.Play(audio.normal);
                }
                break;

                case State.ACTIVE:
                {
                    base.OnPointerClickAudio();
                }
                break;
            }
        }

        /// <summary>
        /// The deadline is when the timer was last set plus its wait. OnCreate treats a sum of zero
        /// or less as no timer having been set.
        /// </summary>
        protected virtual int GetTime()
        {
            // Present time = current time + elapsed
            return (Storage.GetInt("present.time.current") + Storage.GetInt("present.time.elapsed"));
        }

        protected virtual void ChangeTime()
        {
            int index;
            int elapsed;

            index = Storage.GetInt("present.index");;
            elapsed = 0;

            // Each claim moves present.index along a schedule of waits: index 0 waits 5 minutes,
            // then 15, 30, 60, 15 and 45, and index 6 waits 60 and sets the index back to 1. After
            // the first pass the cycle runs 1 to 6. For example, index 3 stores 60 minutes and
            // index 4.
            switch (index)
            {
                case 0:
                {
                    index += 1;
                    elapsed = Times.Minutes(5);
                }
                break;

                case 1:
                {
                    index += 1;
                    elapsed = Times.Minutes(15);
                }
                break;

                case 2:
                {
                    index += 1;
                    elapsed = Times.Minutes(30);
                }
                break;

                case 3:
                {
                    index += 1;
                    elapsed = Times.Minutes(60);
                }
                break;

                case 4:
                {
                    index += 1;
                    elapsed = Times.Minutes(15);
                }
                break;

                case 5:
                {
                    index += 1;
                    elapsed = Times.Minutes(45);
                }
                break;

                case 6:
                {
                    index = 1;
                    elapsed = Times.Minutes(60);
                }
                break;
            }

            // Set data

            Storage.SetInt("present.time.current", Times.Now());
            // For an index outside 0 to 6, elapsed stays zero and the index is kept, so the new
            // deadline equals the current time.
            Storage.SetInt("present.time.elapsed", elapsed);
            Storage.SetInt("present.index", index);
            Storage.Save();
        }

        protected virtual void ChangeState(State state)
        {
            // Entry animations run only on a real change, so repeated calls from Update or a click
            // do not restart the tweens.
            if (this.state != state)
            {
                this.state = state;
                switch (this.state)
                {
                    case State.NORMAL: OnNormal(); break;
                    case State.ACTIVE: OnActive(); break;
                }
            }
        }

        /// <summary>
        /// A negative seconds-left value means the deadline has passed. The method then switches to
        /// ACTIVE and returns early, so text1 never shows a negative count.
        /// </summary>
        protected virtual void UpdateNormal()
        {
            // If now > time then go to next state
            if (Times.SecondsLeft(GetTime()) < 0)
            {
                ChangeState(State.ACTIVE);
                return;
            }

            // Update texts
            text1.SetData(
                Times.Decorate(Times.MinutesLeft(GetTime())),
                Times.Decorate(Times.SecondsLeft(GetTime())));
        }

        protected virtual void UpdateActive()
        {

        }

        // Handlers

        protected override void Update()
        {
            base.Update();

            // NONE is never polled, so the timer is only checked after OnCreate has chosen a
            // state.
            switch (state)
            {
                case State.NORMAL: UpdateNormal(); break;
                case State.ACTIVE: UpdateActive(); break;
            }
        }

        // Memory structures

        [System.Serializable]
        public struct Audio
        {
            /// <summary>
            /// active1 to active3 match the three pulses of OnActive, from light to heavy
            /// vibration. normal is the click sound while waiting.
            /// </summary>
            public AudioSource active1;
            public AudioSource active2;
            public AudioSource active3;
            public AudioSource normal;
        }

        public enum State
        {
            NONE,
            NORMAL,
            ACTIVE,
        }
    }
}
