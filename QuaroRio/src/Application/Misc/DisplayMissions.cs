/*
 * Shows the current mission's title, description and a progress child in a panel that starts 0
 * wide and 550 high. At the end of a game, once the mission has more than four attempts, the panel
 * grows and a skip button pops in. Pressing skip plays a video ad. On success the button and panel
 * animate away, the mission is skipped and the panel is rebuilt. On failure the button shakes. The
 * progress child and the skip button are created here, and OnDestroy destroys them both.
 */
using UnityEngine;

using TMPro;
using DG.Tweening;
using QuaroRio.Entities;

using QuaroRio.Application.Entities;

namespace QuaroRio.Application.Misc
{
    public class DisplayMissions : QuaroRio.Application.Entities.Entity
    {
        [HeaderAttribute("DisplayMissions references")]
        public Buttons buttons;
        public Texts texts;

        [HeaderAttribute("DisplayMissions references")]
        public Node progress;

        [System.Serializable]
        public struct Buttons
        {
            public QuaroRio.Entities.Button skip;
        }

        [System.Serializable]
        public struct Texts
        {
            public QuaroRio.Entities.Texts title;
            public QuaroRio.Entities.Texts description;
        }

        protected override void OnCreate()
        {
            base.OnCreate();

            // Width 0 and height 550 are the base size; the tweens below change it to 1000 by 650
            // or 1000 by 550.
            Node_Size.SetSize(this, 0, 550);

            progress.Create();

            texts.description.SetText(controller.controllers.mission.GetCurrentMissionDescription());
            texts.title.SetData(controller.controllers.mission.GetCurrentMissionIndex(), 100);

            // Both conditions must hold: the controller is in FINISH and the mission has at least
            // five attempts. Otherwise the panel keeps its created size and no skip button is
            // made.
            if (controller.state is Controller.State.FINISH && controller.controllers.mission.GetCurrentMission().values.attempts > 4)
            {
                // The 1 second delay comes before the size tween, so the panel grows only after
                // the result screen has had a moment to show.
                Sequence(
                    Tweener_Delay.Delay(this, 1f),
                    Tweener_Misc.Finish(this, () => {

                    }),
                    Tweener_Size.Size(this, 0.6f, 1000f, 650).SetEase(Ease.OutElastic, 0f, 0.6f),
                    Tweener_Misc.Finish(this, () => {
                        // The skip button is created only inside this finish callback, so in every
                        // other case it never exists.
                        buttons.skip.Create();

                        // Fade 0, scale 0 and position (0, -160) are set before the spawn, so the
                        // fade and scale tweens grow the button from nothing in place.
                        Node_Color.SetFade(buttons.skip, 0);
                        Node_Scale.SetScale(buttons.skip, 0);
                        Node_Position.SetPosition(buttons.skip, 0f, -160f);

                        buttons.skip.SetInteractions(true);
                        buttons.skip.Spawn(
                            buttons.skip.Sequence(
                                Tweener_Delay.Delay(buttons.skip, 0.2f),
                                Tweener_Scale.Scale(buttons.skip, 0.6f, 1).SetEase(Ease.OutElastic, 0f, 0.6f)
                            ),
                            buttons.skip.Sequence(
                                Tweener_Delay.Delay(buttons.skip, 0.2f),
                                Tweener_Color.Fade(buttons.skip, 0.6f, 1).SetEase(Ease.OutElastic, 0f, 0.6f)
                            )
                        );
                    })
                );
            }
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            progress.Destroy();

            // The null check lets OnDestroy run whether or not the skip button was made.
            if (buttons.skip != null)
                buttons.skip.Destroy();
        }

        public virtual void OnSkip()
        {
            // Ad.Show gets two callbacks: the first takes the ad's result, and the second takes
            // whether the process popup should be visible.
            global::QuaroRio.Platform.Ad.Show(global::QuaroRio.Platform.Ad.Type.VIDEO, (state) =>
            {
                if (state)
                {
                    // Interactions go off and the skip button's running tweens stop before the
                    // exit animation, so a second press or an old tween cannot interfere.
                    buttons.skip.SetInteractions(false);

                    buttons.skip.StopTweens();
                    buttons.skip.Spawn(
                        buttons.skip.Sequence(
                            Tweener_Delay.Delay(buttons.skip, 0.5f),
                            Tweener_Scale.Scale(buttons.skip, 0.2f, 0).SetEase(Ease.InElastic, 0f, 0.6f),
                            Tweener_Misc.Finish(buttons.skip, () => 
                            {
                                buttons.skip.Destroy();

                                // The panel shrinks back to 1000 by 550 and moves to y = -550
                                // before it is rebuilt.
                                Sequence(
                                    Tweener_Size.Size(this, 0.6f, 1000, 550).SetEase(Ease.OutElastic, 0f, 0.6f),
                                    Tweener_Move.Move(this, 0.6f, 0, -550, 0).SetEase(Ease.OutElastic, 0f, 0.6f),
                                    Tweener_Misc.Finish(this, () =>
                                    {
                                        // SkipMission is called between Destroy and Create, so the
                                        // rebuilt panel reads the title and description of the
                                        // mission after the skip.
                                        Destroy();

                                        controller.controllers.mission.SkipMission();

                                        Create();
                                        // The rebuilt panel then moves from its lowered spot up to
                                        // y = -60.
                                        Spawn(
                                            Sequence(
                                                Tweener_Move.Move(this, 0.6f, 0, -60, 0).SetEase(Ease.OutElastic, 0f, 0.6f)
                                            )
                                        );
                                    })
                                );
                            })
                        )
                    );
                }
                else
                {
                    // On a failed ad the button shakes by +10, -20, +20, -10 on x. These add up to
                    // zero, so it ends where it began.
                    buttons.skip.Sequence(
                        Tweener_Move.MoveBy(buttons.skip, 0.1f, 10, 0).SetEase(Ease.InSine),
                        Tweener_Move.MoveBy(buttons.skip, 0.1f, -20, 0).SetEase(Ease.InSine),
                        Tweener_Move.MoveBy(buttons.skip, 0.1f, 20, 0).SetEase(Ease.InSine),
                        Tweener_Move.MoveBy(buttons.skip, 0.1f, -10, 0).SetEase(Ease.InSine)
                    );
                }
            }, 
            (state) => 
            {
                // A true state shows the shared process popup and a false one hides it, so the
                // popup covers the ad's loading time.
                if (state)
                    controller.popups.process.Show();
                else
                    controller.popups.process.Hide();
            });
        }
    }
}
