/*
 * Coordinates the game's state changes and per-frame updates by passing each state hook to the
 * character, generator, control, counter and sub-controllers reached through controller. It also
 * owns the skin color schemes. ReloadIndex builds those schemes from remote parameters or from
 * built-in strings. UpdateIndexes reads the ball, skin and song choices from the store into index,
 * and GetSkinIndex, GetScheme and GetColor turn those values into the current skin pool and
 * colors. OnGame, OnFinish, OnRestart and OnLose move play between states through
 * controller.ChangeState. OnLose waits briefly and then sends play to REVIVE or FINISH depending
 * on internet status.
 */
namespace QuaroRio.Application
{
    using UnityEngine;
    using DG.Tweening;
    using static QuaroRio.Platform.Firebase;

    public class Environment : Entities.Entity
    {
        [Header("Environment references")]
        public Node background;

        public Node foreground;

        public Node control;

        /// <summary>
        /// Reset to the origin at the start of both OnGame and OnFinish.
        /// </summary>
        public Node parent;

        [Header("Environment audio references")]
        public Audio audio;

        [Header("Environment settings")]
        public SkinScheme[] skinSchemes;

        /// <summary>
        /// Filled by UpdateIndexes. GetSkinIndex subtracts 2002 from skin, so skin values from 2002
        /// upward map to skin pools 0, 1 and onward.
        /// </summary>
        public Index index;

        /// <summary>
        /// One built-in string per skin. ReloadIndex passes it as the default to
        /// Parameters.GetString, and uses it outright when use_skin_config is off. Schemes are
        /// separated by '|'. Each scheme has four comma-separated fields, read in order as
        /// background index, platform index, ball emission color and effect color.
        /// </summary>
        [HideInInspector]
        private string[] defaultSchemes = new string[] {
            "0,0,ff7e00,ff4100|0,1,fc4e54,82ab06|0,2,9a9a9a,97c000|0,3,fd6c52,466e1e|0,4,fdb656,ffe0d8|0,5,9954fb,fcdd1f|0,6,7254fb,fead02|0,7,7254fb,e37b65|0,8,fd6c52,f0c783|0,9,9a9a9a,ff4100|0,10,ff7e00,ffde9a|0,11,9a9a9a,f52346|0,12,fc5121,fddaa6|0,13,7254fb,f9f1b6|0,14,9a9a9a,fde458|0,15,9a9a9a,fde458|0,16,fd6c52,fdf5e5|0,17,dd5e48,fdf5e5|0,18,9a9a9a,f14b01|0,19,fdb656,d41a3a|0,20,7254fb,eedca3|0,21,fc5121,f0f0d1|0,22,9954fb,c6e252|0,23,9a9a9a,ef9f3a|0,24,9a9a9a,d19745|0,25,9a9a9a,f4aa26|0,26,fc5121,fed26e|0,27,ff6b10,fed26e|0,28,ff7e00,cae3a8|0,29,9a9a9a,f94702",
            "0,0,ff7e00,435b0d|0,1,009eff,4b7e1a|0,2,ff0002,68821d|0,3,cf1e00,f3b169|0,4,ff7e00,7d4025|0,5,7254fb,ede5cc|0,6,7254fb,7d9a2a|0,7,fdb656,9aa350|0,8,cf1e00,cdb051|0,9,ffa729,71371e|0,10,9a9a9a,41170f|0,11,ff680e,e28a96|0,12,7254fb,371701|0,13,fc5121,e0cc9a|0,14,7254fb,e2cdbc|0,15,fdb656,edbb69|0,16,fc5121,461e00|0,17,9a9a9a,915e27|0,18,ffa729,391701|0,19,fd6c52,592b11|0,20,ffa729,f0c796|0,21,ff4a06,5a8322|0,22,ff5106,ab582f|0,23,fdb656,8f2219|0,24,ff5307,e2c0bf|0,25,ffa729,6c1a12|0,26,ff6b10,dee5e4|0,27,9a9a9a,d3c39d|0,28,fdb656,f8e0bb|0,29,fd6c52,9f2b20",
            "0,0,ff7e00,b11b45|0,1,9954fb,be8499|0,2,fd6c52,d67a38|0,3,9a9a9a,dfc694|0,4,ff7e00,cde5ab|0,5,7254fb,f6620a|0,6,9a9a9a,75c73a|0,7,fdb656,79c448|0,8,fd6c52,b5de9c|0,9,7254fb,fdd250"};

        private int ConvertVersion(string version)
        {
            var s = version.TrimSplit('.');
            return (s[0].ToInt() * 100) + (s[1].ToInt() * 10) + ((s[2].Length <= 2 ? s[2] : s[2].Substring(0, 1)).ToInt());
        }

        protected override void OnStart()
        {
        }

        /// <summary>
        /// Rebuilds schemeColors for skins 0 to 2 from remote settings keys "skin_0" to "skin_2",
        /// falling back to the built-in string for each. skinSchemes and defaultSchemes must hold at least
        /// three entries.
        /// </summary>
        public void ReloadIndex()
        {
            // Only the first three skin schemes are rebuilt. Any later entries keep whatever
            // schemeColors they were given in the inspector.
            for (int i = 0; i < 3; i++)
            {
                var value = Parameters.GetString("skin_" + i, defaultSchemes[i]);

                // With use_skin_config off, the value fetched from Parameters is discarded and the
                // built-in string is used. The same flag forces every platformIndex to "0" below.
                if (Storage.GetBool("use_skin_config") == false)
                    value = defaultSchemes[i];

                // For the built-in entry "0,1,fc4e54,82ab06", backgroundIndex becomes "0" and
                // platformIndex becomes "1" ("0" when the flag is off). The last two fields become
                // ballEmission and effect through ToColor.
                var schemes = value.TrimSplit('|');

                // The array is replaced, so its length follows the number of '|'-separated
                // entries. The built-in strings give 30, 30 and 10 schemes, which GetScheme later
                // wraps by plate index.
                skinSchemes[i].schemeColors = new Scheme[schemes.Length];

                for (int a = 0; a < schemes.Length; a++)
                {
                    // Each entry needs four fields. Reading a missing field throws an
                    // IndexOutOfRangeException, and the rebuild stops partway.
                    var currentScheme = schemes[a].TrimSplit(',');
                    var scheme = new Scheme();
                    scheme.backgroundIndex = currentScheme[0];

                    scheme.platformIndex = currentScheme[1];
                    // When the flag is off, every scheme gets platform "0", so
                    // GetCurrentPlateIndex returns 0 for every plate.
                    if (Storage.GetBool("use_skin_config") == false)
                        scheme.platformIndex = "0";

                    scheme.ballEmission = currentScheme[2].ToColor();
                    scheme.effect = currentScheme[3].ToColor();
                    // The collision and ball colors are not read from the string. Skin 1 gets one
                    // collision color and skins 0 and 2 share another. Every scheme gets the same
                    // ball color, which GetColor returns.
                    scheme.collision = (i == 1 ? "FF6C20" : "009EFF").ToColor();
                    scheme.ball = "6F6F6F".ToColor();

                    skinSchemes[i].schemeColors[a] = scheme;
                }
            }
        }

        #region State & Update

        public virtual void OnMenu()
        {
            UpdateIndexes();
        }

        public virtual void OnPrepare()
        {
            UpdateIndexes();
        }

        public virtual void OnGame()
        {
            // Every generator component is deactivated first. A new run turns them back on through
            // generator.OnGame below. After a revive, only the plate generator is turned back on.
            controller.generator.OnLose();
            // Both parent and the camera parent's height return to zero before play resumes.
            parent.SetPosition(0, 0, 0);
            controller.cameras.parent.SetPositionY(0);
            controller.controllers.songs.OnGame();

            // The song controller has already received OnGame by this point. When
            // controller.IsPause() is true, the background fade, the resets and the game screen
            // are all skipped.
            if (controller.IsPause() == false)
            {
                controller.environment.background.Sequence(
                    controller.environment.background.Fade(0.5, 0));

                // Any controller.p other than REVIVE starts a new run: controller and indices are
                // reset, and control, counter and generator restart. After REVIVE, only the
                // character continues, and the plate generator is re-enabled without a reset.
                if (controller.p != Controller.State.REVIVE)
                {
                    Reset();
                    UpdateIndexes();
                    controller.control.OnGame();
                    controller.counter.OnGame();
                    controller.generator.OnGame();
                }
                else
                {
                    controller.character.OnContinual();
                    controller.generator.components.plate.active = true;
                }

                // The ad hook and the character's OnGame run only in the callback passed to the
                // game screen's Show.
                controller.screens.game.Show(() =>
                {
                    Platform.Ad.OnGame();
                    controller.character.OnGame();
                });
            }
        }

        public virtual void OnFinish()
        {
            parent.SetPosition(0, 0, 0);
            // Camera tweens are stopped before control and counter are told the run has finished.
            controller.cameras.main.StopTweens();
            controller.control.OnFinish();
            controller.counter.OnFinish();

            // GAME and REVIVE go through the ad step, and STORE restarts at once. Every other
            // value shows the finish screen.
            switch (controller.p)
            {
                case Controller.State.GAME:
                case Controller.State.REVIVE:
                    {
                        // Two callbacks are handed to the ad layer. The action callback restarts
                        // play with the same reset-and-GAME sequence as the STORE branch. The
                        // proccess callback resumes the songs and then shows the process popup
                        // when its state is true, or destroys it when false.
                        Platform.Ad.OnFinish(action: (state) =>
                        {
                            controller.popups.process.Destroy();
                            controller.Resume();
                            controller.environment.Reset();
                            controller.generator.Reset();
                            // state is set to NONE before ChangeState(GAME) is requested. The
                            // STORE branch and OnRestart use the same order.
                            controller.state = Controller.State.NONE;
                            controller.ChangeState(Controller.State.GAME, 0);
                        }, proccess: (state) =>
                        {
                            controller.controllers.songs.Resume();
                            if (state)
                            {
                                controller.popups.process.Show();
                            }
                            else
                            {
                                controller.popups.process.Destroy();
                            }
                        });
                    }
                    break;

                case Controller.State.STORE:
                    {
                        controller.environment.Reset();
                        controller.generator.Reset();
                        controller.state = Controller.State.NONE;
                        controller.ChangeState(Controller.State.GAME, 0);
                    }
                    break;

                default:
                    {
                        controller.screens.finish.Show();
                    }
                    break;
            }
        }

        /// <summary>
        /// Environment and generator reset at once, but the switch back to GAME waits until the
        /// game screen has hidden.
        /// </summary>
        public virtual void OnRestart()
        {
            controller.environment.Reset();
            controller.generator.Reset();

            controller.screens.game.Hide(() =>
            {
                controller.state = Controller.State.NONE;
                controller.ChangeState(Controller.State.GAME, 0);
            });
        }

        /// <summary>
        /// OnRevive, OnStore, OnMore, OnWheel and OnCapture share one pattern: show their screen,
        /// then notify the character, the mission controller, the generator, control and counter.
        /// OnStore also notifies the song controller. OnRent follows the same order but shows no
        /// screen.
        /// </summary>
        public virtual void OnRevive()
        {
            controller.screens.revive.Show();
            controller.character.OnRevive();

            controller.controllers.mission.OnRevive();
            controller.generator.OnRevive();

            controller.control.OnRevive();
            controller.counter.OnRevive();
        }

        public virtual void OnStore()
        {
            controller.screens.store.Show();
            controller.character.OnStore();

            controller.controllers.mission.OnStore();
            controller.controllers.songs.OnStore();

            controller.generator.OnStore();

            controller.control.OnStore();
            controller.counter.OnStore();
        }

        public virtual void OnSong()
        {
        }

        public virtual void OnRent()
        {
            controller.character.OnRent();

            controller.controllers.mission.OnRent();
            controller.generator.OnRent();

            controller.control.OnRent();
            controller.counter.OnRent();
        }

        public virtual void OnMore()
        {
            controller.screens.more.Show();

            controller.character.OnMore();

            controller.controllers.mission.OnMore();
            controller.generator.OnMore();

            controller.control.OnMore();
            controller.counter.OnMore();
        }

        public virtual void OnWheel()
        {
            controller.screens.wheel.Show();

            controller.character.OnWheel();

            controller.controllers.mission.OnWheel();
            controller.generator.OnWheel();

            controller.control.OnWheel();
            controller.counter.OnWheel();
        }

        public virtual void OnCapture()
        {
            controller.screens.capture.Show();

            controller.character.OnCapture();

            controller.controllers.mission.OnCapture();
            controller.generator.OnCapture();

            controller.control.OnCapture();
            controller.counter.OnCapture();
        }

        public virtual void OnPromotion()
        {
            // Unlike the other hooks, promotion waits twice: once for the process popup's
            // callback, and then for the promotion screen's Show callback, before any subsystem is
            // notified.
            controller.popups.process.Show(Popups.Process.Type.PROMOTION, (state) =>
            {
                controller.screens.promotion.Show(() =>
                {
                    controller.character.OnPromotion();

                    controller.controllers.mission.OnPromotion();
                    controller.generator.OnPromotion();

                    controller.control.OnPromotion();
                    controller.counter.OnPromotion();
                });
            });

        }

        /// <summary>
        /// Pauses the camera, the character, every skin pool and the songs. control.UpdateGame runs
        /// once more here, and the game screen is told only when controller.state is GAME.
        /// </summary>
        public virtual void OnPause(bool showPause = true)
        {
            controller.cameras.main.Pause();
            controller.character.Pause();

            controller.elements.Pause();
            controller.control.UpdateGame();
            controller.controllers.songs.Pause();

            if (controller.state == Controller.State.GAME)
            {
                controller.screens.game.OnPause(false);
            }
        }

        /// <summary>
        /// Mirrors OnPause without the extra control update. The game screen resumes only when
        /// controller.state is GAME.
        /// </summary>
        public virtual void OnResume()
        {
            controller.cameras.main.Resume();
            controller.character.Resume();

            controller.elements.Resume();
            controller.controllers.songs.Resume();

            if (controller.state == Controller.State.GAME)
            {
                controller.screens.game.OnResume();
            }
        }

        /// <summary>
        /// Every subsystem is told about the loss before the delayed transition. generator.OnLose
        /// deactivates all generator components, so nothing is created during the delay.
        /// </summary>
        public virtual void OnLose()
        {
            controller.character.OnLose();
            controller.controllers.songs.OnLose();
            controller.counter.OnLose();
            controller.control.OnLose();
            controller.screens.game.OnLose();
            controller.generator.OnLose();

            // Waits 0.1 seconds, hides the game screen, then offers a revive only when
            // Platform.Internet.Status does not report NONE (no connection).
            Sequence(
                this.Delay(0.1),
                this.Finish(() =>
                {
                    controller.screens.game.Hide(() =>
                    {
                        if (Platform.Internet.Status() != Platform.Internet.Type.NONE)
                        {
                            controller.ChangeState(Controller.State.REVIVE, 0);
                        }
                        else
                        {
                            // nextLevel is cleared only on this no-connection path, just before
                            // FINISH is entered.
                            controller.counter.nextLevel = false;
                            controller.ChangeState(Controller.State.FINISH, 0);
                        }
                    });
                }));
        }

        public virtual void OnBest()
        {
            controller.controllers.notifications.Show(ControllerNotifications.Type.SCORE);
        }

        public virtual void OnMissionComplete()
        {
            controller.controllers.notifications.Show(ControllerNotifications.Type.MISSION);
        }

        public virtual void OnEndLess()
        {
        }
        #endregion

        #region Color

        public Elements.SkinPool GetCurrentSkin()
        {
            // The modulo adds a second bound on top of GetSkinIndex's own. For example, index.skin
            // 2004 passes 2 to Math.Range.
            return controller.elements.skinPool[GetSkinIndex() % controller.elements.skinPool.Length];
        }

        public int GetSkinIndex()
        {
            // For example, skin 2003 passes 1 to Math.Range, with bounds 0 and 3 when there are
            // four skin pools.
            return Math.Range(index.skin - 2002, 0, controller.elements.skinPool.Length - 1);
        }

        public int GetCurrentPlateIndex()
        {
            // Parses the platform field of the scheme chosen for the current plate. ReloadIndex
            // sets this field to "0" when use_skin_config is off.
            return GetScheme().platformIndex.ToInt();
        }

        public string GetSkinName()
        {
            // Only skin indices 0 to 3 have a name. Any other index returns an empty string.
            switch (GetSkinIndex())
            {
                case 0: return "水果"; // Fruit
                case 1: return "蛋糕"; // Cake
                case 2: return "蔬菜"; // Vegetable
                case 3: return "圣诞节"; // Christmas
                default: return string.Empty;
            }
        }

        public virtual void Reset()
        {
            controller.Reset();
        }

        public virtual void RandomColor()
        {
        }

        public SkinScheme GetSkinScheme(int skinIndex)
        {
            return skinSchemes[Math.Range(0, skinIndex, skinSchemes.Length - 1)];
        }

        public virtual Scheme GetScheme(int index)
        {
            // The index wraps by the scheme count, so index 35 with 30 schemes returns entry 5. A
            // negative index leaves a negative remainder, which throws.
            int skinSchemeIndex = GetSkinIndex();
            var skin = controller.elements.skinPool[skinSchemeIndex];
            var skinScheme = skinSchemes[skinSchemeIndex];

            return skinScheme.schemeColors[index % skinScheme.schemeColors.Length];
        }

        public virtual Scheme GetScheme()
        {
            // The scheme follows controller.counter.values.plateIndex, wrapped by the scheme
            // count, so plate 23 with 10 schemes uses scheme 3. An empty schemeColors array makes
            // the modulo throw a DivideByZeroException.
            int schemeIndex = controller.counter.values.plateIndex;
            int skinSchemeIndex = GetSkinIndex();

            var skin = controller.elements.skinPool[skinSchemeIndex];
            var skinScheme = skinSchemes[skinSchemeIndex];

            schemeIndex %= skinScheme.schemeColors.Length;

            return skinScheme.schemeColors[schemeIndex];
        }

        public virtual Color GetColor()
        {
            return GetScheme().ball;
        }

        public virtual void UpdateIndexes()
        {
            // The store's current choices are read into the select fields. song copies selectSong
            // directly and is only raised to 0 at the end if negative.
            index.selectBall = controller.controllers.store.GetCurrentIndex(global::QuaroRio.Application.Misc.Item.Type.BALL);
            index.selectSkin = controller.controllers.store.GetCurrentIndex(global::QuaroRio.Application.Misc.Item.Type.SKIN);
            index.selectSong = controller.controllers.store.GetCurrentIndex(global::QuaroRio.Application.Misc.Item.Type.SONG);

            index.song = index.selectSong;

            // A stored choice of 2001 is replaced by GetRandomIndex for that item type. ball and
            // skin can then differ from selectBall and selectSkin, which keep the raw choice.
            if (index.selectBall == 2001)
                index.ball = controller.controllers.store.GetRandomIndex(global::QuaroRio.Application.Misc.Item.Type.BALL, true);
            else
                index.ball = index.selectBall;

            if (index.selectSkin == 2001)
                index.skin = controller.controllers.store.GetRandomIndex(global::QuaroRio.Application.Misc.Item.Type.SKIN, true);
            else
                index.skin = index.selectSkin;

            // A skin of 0 becomes 2002, which GetSkinIndex maps to skin pool 0.
            if (index.skin == 0)
                index.skin = 2002;

            if (index.song < 0)
                index.song = 0;
        }

        /// <summary>
        /// One color set per plate, built by ReloadIndex. The two index fields are kept as strings
        /// and parsed when used.
        /// </summary>
        public struct Scheme
        {
            public Color ball;
            public Color ballEmission;
            public Color collision;
            public Color effect;
            public string backgroundIndex;
            public string platformIndex;
        }

        public virtual Color GetColor(float h)
        {
            // Converts the current scheme's ball color to HSL, sets its lightness to 1 and
            // converts it back.
            var c = ColorHSL.FromColor(GetColor());

            c.l = 1;
            return ColorHSL.ToColor(c);
        }

        /// <summary>
        /// One per skin, in the same order as the skin pools, because GetScheme uses a single
        /// GetSkinIndex value to index both arrays.
        /// </summary>
        [System.Serializable]
        public struct SkinScheme
        {
            public MeshFilter meshFilter;
            public Scheme[] schemeColors;
        }

        #endregion

        #region Update

        /// <summary>
        /// Each Update method passes the frame to the character, generator, control and counter, in
        /// that order. UpdateSong does nothing.
        /// </summary>
        public virtual void UpdateMenu()
        {
            controller.character.UpdateMenu();
            controller.generator.UpdateMenu();
            controller.control.UpdateMenu();
            controller.counter.UpdateMenu();
        }

        public virtual void UpdatePrepare()
        {
            controller.character.UpdatePrepare();
            controller.generator.UpdatePrepare();
            controller.control.UpdatePrepare();
            controller.counter.UpdatePrepare();
        }

        public virtual void UpdateGame()
        {
            controller.character.UpdateGame();
            controller.generator.UpdateGame();
            controller.control.UpdateGame();
            controller.counter.UpdateGame();
        }

        public virtual void UpdateFinish()
        {
            controller.character.UpdateFinish();
            controller.generator.UpdateFinish();
            controller.control.UpdateFinish();
            controller.counter.UpdateFinish();
        }

        public virtual void UpdateRevive()
        {
            controller.character.UpdateRevive();
            controller.generator.UpdateRevive();
            controller.control.UpdateRevive();
            controller.counter.UpdateRevive();
        }

        public virtual void UpdateSong()
        {
        }

        public virtual void UpdateStore()
        {
            controller.character.UpdateStore();
            controller.generator.UpdateStore();
            controller.control.UpdateStore();
            controller.counter.UpdateStore();
        }

        public virtual void UpdateRent()
        {
            controller.character.UpdateRent();
            controller.generator.UpdateRent();
            controller.control.UpdateRent();
            controller.counter.UpdateRent();
        }

        public virtual void UpdateMore()
        {
            controller.character.UpdateMore();
            controller.generator.UpdateMore();
            controller.control.UpdateMore();
            controller.counter.UpdateMore();
        }

        public virtual void UpdateWheel()
        {
            controller.character.UpdateWheel();
            controller.generator.UpdateWheel();
            controller.control.UpdateWheel();
            controller.counter.UpdateWheel();
        }

        public virtual void UpdateCapture()
        {
            controller.character.UpdateCapture();
            controller.generator.UpdateCapture();
            controller.control.UpdateCapture();
            controller.counter.UpdateCapture();
        }

        public virtual void UpdatePromotion()
        {
            controller.character.UpdatePromotion();
            controller.generator.UpdatePromotion();
            controller.control.UpdatePromotion();
            controller.counter.UpdatePromotion();
        }

        #endregion

        #region Index

        /// <summary>
        /// The select fields hold the store's raw choices. ball and skin hold the values in use
        /// once UpdateIndexes has swapped 2001 for a random item, and song copies selectSong with
        /// negatives raised to 0.
        /// </summary>
        public struct Index
        {
            public int selectBall;
            public int selectSkin;
            public int ball;
            public int skin;
            public int selectSong;
            public int song;
        }

        #endregion

        #region Audio
        [System.Serializable]
        public struct Audio
        {
            public AudioSource menu;
        }
        #endregion
    }
}
