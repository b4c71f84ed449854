/*
 * Shows a background and a spinning decoration while a download, load, promotion, leaderboard
 * sign-in or purchase is handled, and reports the outcome through the caller's callback. The
 * overload taking an id and link answers with a flag and a path or link. The other overload
 * answers with a flag only, and it often answers without showing the popup. Hide with a pause is
 * how the timeouts are built.
 */
using System;
using DG.Tweening;
using QuaroRio;
using QuaroRio.Application.Misc;
using QuaroRio.Entities;
using QuaroRio.Platform;
using UnityEngine;

namespace QuaroRio.Application.Popups {
    public class Process : Popup {
        [Serializable] public struct Texts {
            public QuaroRio.Entities.Texts process;
        }

        [Header("Process references")]
        public Node background;
        public Node decoration;
        public Texts texts;
        public DisplaySong song;

        public enum Type {
            NONE,
            PROMOTION,
            SERVICES,
            SHARE,
            PURCHASE,
            PURCHASE_RESTORE,
            DOWNLOAD,
            LOADING
        }

        public override void OnShow() {
            base.OnShow();
        }

        public override void OnHide() {
            base.OnHide();
        }

        public override bool CustomShow() {
            background.Create();
            background.SetFade(0d);
            background.Sequence(
                Tweener_Color.Fade(background, 0.2d, 1d)
            );

            decoration.Create();
            decoration.SetFade(1d);
            // The decoration grows from scale 0 to 1 over 0.2 s while it rotates by -100 per
            // second on a loop. LoopType.Incremental makes each loop continue from the previous
            // end angle, so the spin never jumps back.
            decoration.SetScale(0d);
            decoration.SetRotation(0d);

            decoration.Spawn(
                decoration.Sequence(
                    Tweener_Scale.Scale(decoration, 0.2d, 1d).SetEase(Ease.InOutSine)
                ),
                decoration.Sequence(
                    Tweener_Rotate.RotateBy(decoration, 1d, 0d, 0d, -100d),
                    Tweener_Misc.Loops(decoration, LoopType.Incremental)
                )
            );

            song.OnUpdateData();

            return (false);
        }

        public override bool CustomHide() {
            background.Sequence(
                Tweener_Color.Fade(background, 0.2d, 0d)
            );

            decoration.Sequence(
                Tweener_Scale.Scale(decoration, 0.2d, 0d)
            );

            // The progress text goes at once, while the background and decoration fade over 0.2 s.
            // The 0.3 s delay lets those fades end before Destroy and then OnHide run.
            texts.process.Destroy();

            Sequence(
                this.Delay(0.3d),
                this.Finish(() => {
                    Destroy();
                    OnHide();
                })
            );

            return (true);
        }

        /// <summary>
        /// Only DOWNLOAD and LOADING are handled here; any other type neither shows the popup nor
        /// calls action.
        /// </summary>
        public virtual void Show(Type type, Action<bool,string> action, int id, string link = "") {
            switch (type) {
                case (Type.DOWNLOAD): {
                    texts.process.Create();
                    Show(() => {
                        StartCoroutine(ResouceDownloadWithCache.instance.CoroutineLoadFromCacheOrDownload(link, id, CachingType.SPECIFIC, (progress) => {
                            // progress is a fraction: 0.456 gives (int)45.6 = 45, shown as 45%.
                            texts.process.SetData((int)(100f * progress) + "%");
                            // The cast truncates, so this holds only once progress reaches 1, and
                            // Done! replaces 100%.
                            if ((int)progress == 1) {
                                texts.process.SetData("Done!");
                            }
                        },
                        (www, path) => {
                            // After 0.1 s, a non-null path is passed on as success and a null path
                            // reports false. This callback does not hide the popup.
                            Sequence(
                                this.Delay(0.1f),
                                this.Finish(() => {
                                    if (path != null) {
                                        action(true, path);
                                    } else {
                                        action(false, null);
                                    }
                                })
                            );
                        }));
                    });
                    break;
                }
                case (Type.LOADING): {
                    texts.process.Create();
                    Show(() => {
                        // LOADING does no work of its own: 0.25 s after showing, it answers true
                        // with the link it was given.
                        Sequence(
                            this.Delay(0.25d),
                            this.Finish(() => {
                                action(true, link);
                            })
                        );
                    });
                    break;
                }
            }
        }

        public virtual void Show(Type type, Action<bool> action, string parameter = "") {
            switch (type) {
                case (Type.PROMOTION): {
                    // If ads are disabled or there is no connection, this answers false without
                    // showing the popup. With the CUSTOM display setting, it shows the popup for 2
                    // s and then answers false. Any other setting answers true at once.
                    switch (Ad.state) {
                        case (Ad.State.ENABLE): {
                            switch (Internet.Status()) {
                                case (Internet.Type.NONE): action(false); break;
                                default: {
                                    switch (QuaroRio.Settings.GetPromotionDisplay()) {
                                        case (Ad.DisplaySettings.CUSTOM): {
                                            Show(() => {
                                                Hide(2d, () => {
                                                    action(false);
                                                });
                                            });
                                        } break;
                                        default: {
                                            action(true);
                                        } break;
                                    }
                                } break;
                            }
                        } break;
                        case (Ad.State.DISABLE): action(false); break;
                    }
                } break;
                case (Type.SERVICES): {
                    switch (Internet.Status()) {
                        case (Internet.Type.NONE): action(false); break;
                        default: {
                            // If the services report that no one is signed in, the leaderboard
                            // result is passed on after the popup hides. If someone is already
                            // signed in, the leaderboards open directly and this answers true
                            // without showing the popup.
                            switch (Services.State()) {
                                case (false): {
                                    Show(() => {
                                        Services.ShowLeaderboards((signedIn) => {
                                            Hide(() => {
                                                action(signedIn);
                                            });
                                        });
                                    });
                                    // This 5s timeout runs alongside the leaderboard login; the
                                    // hide it triggers is the failure path if sign-in does not
                                    // close the popup first and answer.
                                    Hide(5d, () => {
                                        action(false);
                                    });
                                } break;
                                default: {
                                    Services.ShowLeaderboards();
                                    action(true);
                                } break;
                            }
                        } break;
                    }
                } break;
                case (Type.PURCHASE): {
                    // The 15 s timeout answering false is set before Show. The 1 s sequence inside
                    // Show finishes without calling action, so the only answer either purchase
                    // type gives here is false at the timeout.
                    Hide(15d, () => {
                        action(false);
                    });
                    Show(() => {
                        Sequence(
                            this.Delay(1d),
                            this.Finish(() => {

                            })
                        );
                    });
                } break;
                case (Type.PURCHASE_RESTORE): {
                    Hide(15d, () => {
                        action(false);
                    });
                    Show(() => {
                        Sequence(
                            this.Delay(1d),
                            this.Finish(() => {

                            })
                        );
                    });
                } break;
            }
        }

        /// <summary>
        /// Waits pause seconds on this popup's own sequence, then calls the base Hide and runs
        /// action from its callback.
        /// </summary>
        public virtual void Hide(double pause, Action action) {
            Sequence(
                this.Delay(pause),
                this.Finish(() => {
                    Hide(() => {
                        action();
                    });
                })
            );
        }
    }
}
