/*
 * Builds and animates the revive offer shown after a run ends. It offers a rewarded video to
 * continue, a close button and a draining countdown bar. CustomShow spawns every element with
 * staggered tweens and starts the countdown. OnAction and OnClose are the two exits, and both
 * leave through Hide. CustomHide animates everything out and then calls Destroy and OnHide, which
 * destroys the score node and both buttons. OnAction stops the countdown before the ad plays so
 * that its finish callback cannot also run OnClose.
 */
using DG.Tweening;
using UnityEngine;
using QuaroRio.Audio;
using QuaroRio.Entities;
using QuaroRio.Platform;
using QuaroRio.Utilities;
using Ad = QuaroRio.Platform.Ad;

namespace QuaroRio.Application.Screens
{
    public class Revive : Screen
    {
        /***********************************************************************************
        ** 
        ** Revive references
        ** 
        ***********************************************************************************/
        [Header("Revive references")]
        public Buttons buttons;
        public Texts texts;
        public Node score;
        public Node decoration1;
        public Node decoration2;

        /***********************************************************************************
        ** 
        ** Structures
        ** 
        ***********************************************************************************/
        [System.Serializable]
        public struct Texts
        {
            public QuaroRio.Entities.Texts score;
            public QuaroRio.Entities.Texts complete;
            public QuaroRio.Entities.Texts decoration;
        }

        /***********************************************************************************
        ** 
        ** Structures
        ** 
        ***********************************************************************************/
        [System.Serializable]
        public struct Buttons
        {
            public QuaroRio.Entities.Button action;
            public QuaroRio.Entities.Button close;
        }

        /***********************************************************************************
        ** 
        ** Revive audio references
        ** 
        ***********************************************************************************/
        [Header("Revive audio references")]
        public Audio audio;

        /***********************************************************************************
        ** 
        ** Structures
        ** 
        ***********************************************************************************/
        [System.Serializable]
        public struct Audio
        {
            public AudioSource revive;
        }

        /***********************************************************************************
        ** 
        ** Revive
        ** 
        ***********************************************************************************/
        public override void OnShow()
        {
            base.OnShow();
        }

        public override void OnHide()
        {
            base.OnHide();

            score.Destroy();

            buttons.action.Destroy();
            buttons.close.Destroy();
        }

        /// <summary>
        /// Runs in this order: dim the shared background to 0.8 alpha over 0.25 s, create the
        /// screen, call OnShow, then play the revive sound before building each element. Returns
        /// true after all tweens are only scheduled, not finished.
        /// </summary>
        public override bool CustomShow()
        {
            //-------------------------------------------------------------
            controller.environment.background.Sequence(
                controller.environment.background.Fade(0.25, 0.8)
            );
            //-------------------------------------------------------------
            base.Create();
            OnShow();
            //-------------------------------------------------------------
            Sound.Play(audio.revive);
            //-------------------------------------------------------------
            texts.score.Create();
            // Shows the run's current score; the text starts at y -300 and, after
            // Constants.Animation.reviveScoreIn, moves by -100 to end near -400.
            texts.score.SetData(controller.counter.values.score.current);
            texts.score.SetFade(1.0f);
            texts.score.SetPosition(0.0f, -300.0f);
            texts.score.Spawn(
                texts.score.Sequence(
                    texts.score.Delay(Constants.Animation.reviveScoreIn),
                    texts.score.MoveBy(0.6, 0.0f, -100.0f).SetEase(Ease.OutElastic, 0.0f, 0.6f)
                )
            );
            //-------------------------------------------------------------
            texts.complete.Create();
            // Level progress is scaled to a percentage and truncated, not rounded, by the int
            // cast: 0.456 becomes 45.6, which is shown as 45.
            float progress = controller.counter.GetLevelProgress() * 100.0f;
            texts.complete.SetData((int)progress);
            //-------------------------------------------------------------
            texts.decoration.Create();
            texts.decoration.SetFade(1.0f);
            // Starts at scale 0 so that, after a 0.7 s delay, it pops to full size with the
            // elastic ease.
            texts.decoration.SetScale(0.0f);
            texts.decoration.Spawn(
                texts.decoration.Sequence(
                    texts.decoration.Delay(0.7),
                    texts.decoration.Scale(0.6, 1.0f).SetEase(Ease.OutElastic, 0.0f, 0.6f)
                )
            );
            //-------------------------------------------------------------
            score.Create();
            score.SetFade(0.0f);
            // Starts hidden at y -700 and, after 0.5 s, moves by +100 to about -600 while fading
            // in; both tweens run in parallel as separate sequences passed to Spawn.
            score.SetPosition(0.0f, -700.0f);
            score.Spawn(
                score.Sequence(
                    score.Delay(0.5),
                    score.MoveBy(0.6, 0.0f, 100.0f).SetEase(Ease.OutElastic, 0.0f, 0.6f)
                ),
                score.Sequence(
                    score.Delay(0.5),
                    score.Fade(0.6, 1.0f).SetEase(Ease.OutElastic, 0.0f, 0.6f)
                )
            );
            //-------------------------------------------------------------
            buttons.action.Create();
            buttons.action.SetFade(0.0f);
            buttons.action.SetPosition(0.0f, 350.0f);
            // The action button accepts taps at once, even while it is still invisible and sliding
            // from 350 to about 550 over 0.3 s.
            buttons.action.SetInteractions(true);
            buttons.action.Spawn(
                buttons.action.Sequence(
                    buttons.action.Delay(0.5),
                    buttons.action.MoveBy(0.3, 0.0f, 200.0f).SetEase(Ease.OutElastic, 0.0f, 0.6f)
                ),
                buttons.action.Sequence(
                    buttons.action.Delay(0.5),
                    buttons.action.Fade(0.3, 1.0f).SetEase(Ease.OutElastic, 0.0f, 0.6f)
                )
            );
            //-------------------------------------------------------------
            float delay = QuaroRio.Platform.Firebase.Parameters.GetFloat("revive_btn_close_delay", 0.0f);
            //-------------------------------------------------------------
            buttons.close.Create();
            buttons.close.SetFade(0.0f);
            buttons.close.SetPosition(0.0f, 400.0f);
            // Close stays non-interactive until its fade finishes, so it cannot be tapped during
            // the delay configured above.
            buttons.close.SetInteractions(false);
            buttons.close.Spawn(
                buttons.close.Sequence(
                    buttons.close.Delay(delay),
                    buttons.close.Fade(0.6, 1.0f).SetEase(Ease.OutElastic, 0.0f, 0.6f),
                    buttons.close.Finish(() =>
                    {
                        buttons.close.SetInteractions(true);
                    })
                )
            );
            //-------------------------------------------------------------
            decoration1.Create();
            decoration1.SetFade(0.0f);
            decoration1.SetRotation(0.0f);
            // Two parallel sequences: a fade to 0.3 alpha after 0.5 s, and a rotation of 10 per
            // second on the third axis that loops incrementally, so it keeps turning until
            // CustomHide stops it.
            decoration1.Spawn(
                decoration1.Sequence(
                    decoration1.Delay(0.5),
                    decoration1.Fade(0.6, 0.3).SetEase(Ease.OutElastic, 0.0f, 0.6f)
                ),
                decoration1.Sequence(
                    decoration1.RotateBy(1.0f, 0.0f, 0.0f, 10.0f),
                    decoration1.Loops(LoopType.Incremental)
                )
            );
            //-------------------------------------------------------------
            float barProgress = QuaroRio.Platform.Firebase.Parameters.GetFloat("revive_progress", 5.0f);
            //-------------------------------------------------------------
            decoration2.Create();
            // Stays at alpha 0 until the first step of its sequence fades it in over 0.6 s; only
            // then does the drain start, so the full countdown lasts about 0.6 s plus
            // revive_progress.
            decoration2.SetFade(0.0f);
            // The bar starts full and drains to 0 over "revive_progress" seconds (5 by default),
            // then OnClose fires.
            decoration2.SetProgress(1.0f);
            decoration2.Spawn(
                decoration2.Sequence(
                    decoration2.Fade(0.6, 1.0f).SetEase(Ease.OutElastic, 0.0f, 0.6f),
                    decoration2.Progress(barProgress, 0.0f),
                    decoration2.Finish(() =>
                    {
                        //-------------------------------------------------------------------
                        OnClose();
                    })
                )
            );
            //-------------------------------------------------------------
            return true;
        }

        /// <summary>
        /// Stops running tweens on each element before starting its exit fade so that looping or
        /// pending tweens, such as the countdown's OnClose finish, do not fire during the hide.
        /// </summary>
        public override bool CustomHide()
        {
            texts.decoration.StopTweens();
            texts.decoration.Sequence(
                texts.decoration.Fade(0.2, 0.0f)
            );
            //-------------------------------------------------------------
            decoration1.StopTweens();
            decoration1.Sequence(
                decoration1.Fade(0.2, 0.0f)
            );
            //-------------------------------------------------------------
            decoration2.StopTweens();
            decoration2.Sequence(
                decoration2.Fade(0.2, 0.0f)
            );
            //-------------------------------------------------------------
            buttons.close.SetInteractions(false);
            buttons.close.StopTweens();
            buttons.close.Spawn(
                buttons.close.Sequence(
                    buttons.close.Delay(0.0f),
                    buttons.close.MoveBy(0.2, 0.0f, -100.0f).SetEase(Ease.InElastic, 0.0f, 0.6f)
                ),
                buttons.close.Sequence(
                    buttons.close.Delay(0.0f),
                    buttons.close.Fade(0.2, 0.0f).SetEase(Ease.InElastic, 0.0f, 0.6f)
                )
            );
            //-------------------------------------------------------------
            buttons.action.SetInteractions(false);
            buttons.action.StopTweens();
            buttons.action.Spawn(
                buttons.action.Sequence(
                    buttons.action.Delay(0.1),
                    buttons.action.MoveBy(0.2, 0.0f, -100.0f).SetEase(Ease.InElastic, 0.0f, 0.6f)
                ),
                buttons.action.Sequence(
                    buttons.action.Delay(0.1),
                    buttons.action.Fade(0.2, 0.0f).SetEase(Ease.InElastic, 0.0f, 0.6f)
                )
            );
            //-------------------------------------------------------------
            Sound.Stop(audio.revive);
            //-------------------------------------------------------------
            Sequence(
                this.Delay(0.3),
                this.Finish (() =>
                {
                    //-------------------------------------------------------------
                    Destroy();
                    // Destroy runs only after the 0.3 s screen delay covers the longest exit
                    // tween, then OnHide removes the score node and both buttons.
                    OnHide();
                })
            );
            //-------------------------------------------------------------
            return true;
        }

        public virtual void OnAction()
        {
            // Stopping the countdown keeps its finish callback from calling OnClose while the
            // video is playing or after it fails.
            decoration2.StopTweens();

            // The reward type must be set before Ad.Show so the continue reward applies to this
            // video.
            Ad.rewardType = RewardType.CONTINUE;
            Ad.Show(Ad.Type.VIDEO, 
                (bool state) =>
                {
                    if (state)
                    {
                        // On a completed video, the screen hides first; only in the hide callback
                        // is the background undimmed, nextLevel set true and the state switched
                        // back to GAME.
                        Hide(() =>
                        {
                            //-------------------------------------------------------------------
                            controller.environment.background.StopTweens();
                            controller.environment.background.Sequence(
                                controller.environment.background.Fade(0.2, 0.0f)
                            );

                            controller.counter.nextLevel = true;
                            controller.ChangeState(Controller.State.GAME);
                        });
                    }
                    else
                    {
                        // After a failed or skipped video only the close button is re-enabled; the
                        // countdown stopped above is not restarted, so closing is the way out.
                        buttons.close.SetInteractions(true);
                    }
                },
                (bool state) =>
                {
                    if (state)
                    {
                        // The second callback tracks whether the ad is loading: true shows the
                        // process popup, and false removes it and re-enables close.
                        controller.popups.process.Show();
                    }
                    else
                    {
                        controller.popups.process.Destroy();
                        buttons.close.SetInteractions(true);
                    }
                }
            );
        }

        /// <summary>
        /// Reached from the countdown's finish or from the close button. The foreground fades to
        /// fully opaque over 0.2 s before the screen hides. The state change to FINISH happens
        /// under that cover while the foreground fades back out and destroys itself.
        /// </summary>
        public virtual void OnClose()
        {
            controller.environment.foreground.Create();

            controller.environment.foreground.StopTweens();
            controller.environment.foreground.Sequence(
                controller.environment.foreground.Fade(0.2, 1.0f),
                controller.environment.foreground.Finish(() =>
                {
                    Hide(() =>
                    {
                        //-------------------------------------------------------------------
                        controller.environment.foreground.Sequence(
                            controller.environment.foreground.Fade(0.2, 0.0f),
                            controller.environment.foreground.Finish(() =>
                            {
                                controller.environment.foreground.Destroy();
                            })
                        );

                        // nextLevel false marks this as a real end of the run, as opposed to
                        // OnAction, which sets it true before returning to GAME.
                        controller.counter.nextLevel = false;

                        controller.character.Destroy();
                        controller.ChangeState(Controller.State.FINISH);
                    });
                })
            );
        }
    }
}
