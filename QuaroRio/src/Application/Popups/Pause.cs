/*
 * Runs the pause popup. Showing fades in the background and slides and fades in the resume button,
 * restart button and title; hiding plays the reverse. CustomHide then calls OnHide, which destroys
 * both buttons, and Destroy 0.5 s later. OnClose hides the popup and then resumes the controller.
 * OnRestart covers the screen with the environment foreground, then hides the popup and resets the
 * controller into the game state.
 */
using System;
using DG.Tweening;
using QuaroRio;
using QuaroRio.Entities;
using UnityEngine;

namespace QuaroRio.Application.Popups {
    public class Pause : Popup {
        [Serializable] public struct Buttons {
            public Button resume;
            public Button restart;
        };

        [Serializable] public struct Texts {
            public QuaroRio.Entities.Texts title;
        };

        [Header("Pause references")]
        public Buttons buttons;
        public Texts texts;
        public Node background;

        public override void OnShow() { base.OnShow(); }

        /// <summary>
        /// Runs at the end of CustomHide's 0.5 s wait, after the button exit tweens are done, so
        /// destroying the buttons here does not cut their animation short.
        /// </summary>
        public override void OnHide() {
            base.OnHide();
            buttons.resume.Destroy();
            buttons.restart.Destroy();
        }

        public override bool CustomShow() {
            // The background fades to 0.8 over 0.5 s, not to full opacity.
            background.Sequence(
                Tweener_Color.Fade(background, 0.5d, 0.8d)
            );

            base.Create();
            OnShow();

            buttons.resume.Create();
            buttons.resume.SetFade(0d);
            // Each element starts transparent and gets a 0.6 s elastic move with a y offset of
            // 200, alongside a fade to 1. If the offset is added to the start, resume settles at y
            // 80 and restart, which starts at -300, settles at -100.
            buttons.resume.SetPosition(0d, -120d);
            buttons.resume.SetInteractions(true);

            buttons.resume.Spawn(
                buttons.resume.Sequence(
                    buttons.resume.Delay(0d),
                    Tweener_Move.MoveBy(buttons.resume, 0.6d, 0d, 200d).SetEase(Ease.OutElastic, 0f, 0.6f)
                ),
                buttons.resume.Sequence(
                    buttons.resume.Delay(0d),
                    Tweener_Color.Fade(buttons.resume, 0.6d, 1d).SetEase(Ease.OutElastic, 0f, 0.6f)
                )
            );

            buttons.restart.Create();
            buttons.restart.SetFade(0d);
            buttons.restart.SetPosition(0d, -300);
            buttons.restart.SetInteractions(true);

            buttons.restart.Spawn(
                buttons.restart.Sequence(
                    buttons.restart.Delay(0.1d),
                    Tweener_Move.MoveBy(buttons.restart, 0.6d, 0d, 200d).SetEase(Ease.OutElastic, 0f, 0.6f)
                ),
                buttons.restart.Sequence(
                    buttons.restart.Delay(0.1d),
                    Tweener_Color.Fade(buttons.restart, 0.6d, 1d).SetEase(Ease.OutElastic, 0f, 0.6f)
                )
            );

            texts.title.Create();
            texts.title.SetFade(0d);
            // The title starts at the same y as restart, but its offset is -200, so it moves the
            // opposite way to the buttons.
            texts.title.SetPosition(0d, -300);

            texts.title.Spawn(
                texts.title.Sequence(
                    texts.title.Delay(0.1d),
                    Tweener_Move.MoveBy(texts.title, 0.6d, 0d, -200d).SetEase(Ease.OutElastic, 0f, 0.6f)
                ),
                texts.title.Sequence(
                    texts.title.Delay(0.1d),
                    Tweener_Color.Fade(texts.title, 0.6d, 1d).SetEase(Ease.OutElastic, 0f, 0.6f)
                )
            );

            return (true);
        }

        public override bool CustomHide() {
            // Interactions are turned off so the button cannot be pressed while it leaves.
            // StopTweens halts any show animation still running so it does not overlap the exit
            // tweens.
            buttons.resume.SetInteractions(false);
            buttons.resume.StopTweens();

            // Resume leaves after a 0.2 s delay, restart and the title after 0.1 s. Each exit
            // lasts 0.2 s, so the last one ends at 0.4 s.
            buttons.resume.Spawn(
                buttons.resume.Sequence(
                    buttons.resume.Delay(0.2d),
                    Tweener_Move.MoveBy(buttons.resume, 0.2d, 0d, -100d).SetEase(Ease.InElastic, 0f, 0.6f)
                ),
                buttons.resume.Sequence(
                    buttons.resume.Delay(0.2d),
                    Tweener_Color.Fade(buttons.resume, 0.2d, 0d).SetEase(Ease.InElastic, 0f, 0.6f)
                )
            );

            buttons.restart.SetInteractions(false);
            buttons.restart.StopTweens();

            buttons.restart.Spawn(
                buttons.restart.Sequence(
                    buttons.restart.Delay(0.1d),
                    Tweener_Move.MoveBy(buttons.restart, 0.2d, 0d, -100d).SetEase(Ease.InElastic, 0f, 0.6f)
                ),
                buttons.restart.Sequence(
                    buttons.restart.Delay(0.1d),
                    Tweener_Color.Fade(buttons.restart, 0.2d, 0d).SetEase(Ease.InElastic, 0f, 0.6f)
                )
            );

            texts.title.StopTweens();

            texts.title.Spawn(
                texts.title.Sequence(
                    texts.title.Delay(0.1d),
                    Tweener_Move.MoveBy(texts.title, 0.2d, 0d, 100d).SetEase(Ease.InElastic, 0f, 0.6f)
                ),
                texts.title.Sequence(
                    texts.title.Delay(0.1d),
                    Tweener_Color.Fade(texts.title, 0.2d, 0d).SetEase(Ease.InElastic, 0f, 0.6f)
                )
            );

            // The 0.5 s wait outlasts both the 0.4 s element exits and the 0.45 s background fade
            // before OnHide and Destroy run.
            Sequence(
                this.Delay(0.5d),
                this.Finish(() => {
                    OnHide();
                    Destroy();
                })
            );

            background.Sequence(
                Tweener_Color.Fade(background, 0.45d, 0d)
            );

            return (true);
        }

        public virtual void OnClose() {
            // controller.Resume is passed as the callback to Hide rather than being called right
            // away.
            Hide(() => controller.Resume());
        }

        public virtual void OnRestart() {
            // The foreground is created and its tweens stopped, then it fades to 1 over 0.2 s.
            // Only when that finishes does the popup start hiding, so the reset below runs while
            // the foreground is fully faded in.
            controller.environment.foreground.Create();
            controller.environment.foreground.StopTweens();

            controller.environment.foreground.Sequence(
                Tweener_Color.Fade(controller.environment.foreground, 0.2d, 1d),
                controller.environment.foreground.Finish(() => {
                    Hide(() => {
                        // The foreground fade-out starts first. Its 0.2 s tween runs while the
                        // controller is reset, and the foreground is destroyed when the tween
                        // ends.
                        controller.environment.foreground.Sequence(
                            Tweener_Color.Fade(controller.environment.foreground, 0.2d, 0d),
                            controller.environment.foreground.Finish(() => {
                                controller.environment.foreground.Destroy();
                            })
                        );

                        controller.counter.nextLevel = false;
                        controller.state = Controller.State.NONE;

                        controller.character.Destroy();
                        controller.Resume();

                        controller.ChangeState(Controller.State.GAME);
                    });
                })
            );
        }
    }
}
