namespace QuaroRio.Application
{
    using System;
    using UnityEngine;

    /// <summary>
    /// The scene controller: holds the screens, popups, controllers and scene parts, switches the
    /// game state and runs the current state's update every frame.
    /// </summary>
    public class Controller : QuaroRio.Controllers.Controller
    {
        public enum State
        {
            NONE,
            GAME,
            LOSE,
            REVIVE,
            FINISH,
            STORE,
            MORE,
            WHEEL,
            CAPTURE,
            PROMOTION,
            RENT,
            GEMS1,
            GEMS2
        }

        [Serializable]
        public class ScreensGroup
        {
            public Screens.Game game;
            public Screens.Finish finish;
            public Screens.Store store;
            public Screens.Revive revive;
            public Screens.More more;
            public Screens.Wheel wheel;
            public Screens.Capture capture;
            public Screens.Promotion promotion;
        }

        [Serializable]
        public class UnlockGroup
        {
            public Popups.UnlockSkin skin;
            public Popups.UnlockRandom random;
            public Popups.UnlockIndex index;
        }

        [Serializable]
        public class CurrencyGroup
        {
            public Popups.CurrencyPromotion promotion;
            public Popups.CurrencyPresent present;
        }

        [Serializable]
        public class PopupsGroup
        {
            public Popups.Process process;
            public Popups.Pause pause;
            public UnlockGroup unlock = new UnlockGroup();
            public CurrencyGroup currency = new CurrencyGroup();
        }

        [Serializable]
        public class ControllersGroup
        {
            public ControllerSongs songs;
            public ControllerStore store;
            public ControllerMission mission;
            public ControllerNotifications notifications;
            public ControllerChallenge challenge;
            public ControllerApplications applications;
        }

        [Serializable]
        public class CamerasGroup
        {
            public Node main;
            public Node parent;
        }

        [Header("Controller references")]
        public ScreensGroup screens = new ScreensGroup();
        public PopupsGroup popups = new PopupsGroup();
        public ControllersGroup controllers = new ControllersGroup();
        public CamerasGroup cameras = new CamerasGroup();
        public Elements elements;
        public Generator generator;
        public Environment environment;
        public Entities.Character character;
        public Counter counter;
        public Control control;

        [HideInInspector]
        public State state;

        /// <summary>
        /// The state before the last change.
        /// </summary>
        [HideInInspector]
        public State p;

        /// <summary>
        /// The level seen last frame, to notice a level up.
        /// </summary>
        protected int level;

        /// <summary>
        /// Registers the remote defaults, loads songs, store, colour schemes and the counter's
        /// values, fills the store lists, then starts a run with the game screen's main menu.
        /// </summary>
        protected override void OnStart()
        {
            base.OnStart();

            Platform.Firebase.Parameters.Default();
            foreach (var value in QuaroRio.Settings.GetFirebaseSettings().defaultValues)
                Platform.Firebase.Parameters.Default(value.key, value.value);
            Platform.Firebase.Connect();

            controllers.songs.LoadListSong();
            controllers.store.LoadData();
            environment.ReloadIndex();
            screens.store.OnContent();
            // The stored values are loaded before the first run's hooks: the mission controller
            // may pay a mission completed last session and save the counter.
            counter.Reset();

            ChangeState(State.GAME);
        }

        /// <summary>
        /// A change to the current state does nothing. NONE closes what was open and starts a new
        /// run. A run that ends from revive while the daily promotion is due goes to PROMOTION
        /// instead of FINISH; closing the promotion then leads to FINISH. time is a delay in
        /// seconds (callers pass 0).
        /// </summary>
        public virtual void ChangeState(State state, double time = 0)
        {
            if (time > 0)
            {
                Sequence(this.Delay(time), this.Finish(() => ChangeState(state)));
                return;
            }

            if (state == this.state)
                return;

            if (state == State.FINISH && this.state == State.REVIVE && screens.promotion.State())
                state = State.PROMOTION;

            p = this.state;
            this.state = state;

            // Mission, song and generator hooks run before the environment, because
            // Environment.OnFinish may start the next run at once.
            switch (state)
            {
                case State.NONE:
                    character.Destroy();
                    environment.Reset();
                    generator.Reset();
                    ChangeState(State.GAME);
                    break;

                case State.GAME:
                    if (p != State.REVIVE)
                        controllers.mission.OnGame();
                    environment.OnGame();
                    // Closing the store starts a new run whose course Environment.OnGame has
                    // cleared, so the plate generator starts again from the top, as after NONE.
                    if (p == State.STORE)
                        generator.Reset();
                    level = counter.values.level;
                    break;

                case State.LOSE: environment.OnLose(); break;

                case State.REVIVE:
                    controllers.songs.OnRevive();
                    environment.OnRevive();
                    break;

                case State.FINISH:
                    controllers.mission.OnFinish();
                    controllers.songs.OnFinish();
                    generator.OnFinish();
                    environment.OnFinish();
                    break;

                case State.STORE: environment.OnStore(); break;
                case State.MORE: environment.OnMore(); break;
                case State.WHEEL: environment.OnWheel(); break;
                case State.CAPTURE: environment.OnCapture(); break;
                case State.PROMOTION: environment.OnPromotion(); break;
                case State.RENT: environment.OnRent(); break;
            }
        }

        /// <summary>
        /// Returns the pooled scenery; the generator is reset by its own callers.
        /// </summary>
        public virtual void Reset()
        {
            elements.Clear();
        }

        /// <summary>
        /// Nothing runs while paused. In a run a level up checks for a skin unlock, and the camera
        /// follows the ball down.
        /// </summary>
        protected override void Update()
        {
            base.Update();

            if (IsPause())
                return;

            switch (state)
            {
                case State.GAME:
                    environment.UpdateGame();

                    if (counter.values.level > level)
                        controllers.store.CheckSkinUnlock();
                    level = counter.values.level;

                    var position = cameras.parent.transform.position;
                    var y = character.transform.position.y;
                    if (y < position.y)
                        cameras.parent.transform.position = new Vector3(position.x, y, position.z);
                    break;

                case State.REVIVE: environment.UpdateRevive(); break;
                case State.FINISH: environment.UpdateFinish(); break;
                case State.STORE: environment.UpdateStore(); break;
                case State.MORE: environment.UpdateMore(); break;
                case State.WHEEL: environment.UpdateWheel(); break;
                case State.CAPTURE: environment.UpdateCapture(); break;
                case State.PROMOTION: environment.UpdatePromotion(); break;
                case State.RENT: environment.UpdateRent(); break;
            }
        }

        // Entries for the buttons: inspector events cannot pass a State.

        public void OnStore() { ChangeState(State.STORE); }

        public void OnMore() { ChangeState(State.MORE); }

        public void OnWheel() { ChangeState(State.WHEEL); }

        public void OnCapture() { ChangeState(State.CAPTURE); }

        protected override void OnPause()
        {
            environment.OnPause(true);
        }

        protected override void OnResume()
        {
            environment.OnResume();
        }

        public override float GetLevelProgress()
        {
            return counter.GetLevelProgress();
        }

        public override int GetCurrency()
        {
            return counter.values.currency;
        }

        public override int GetBeginCurrency()
        {
            return counter.values.beginCurrency;
        }

        public override int GetPlayTime()
        {
            return counter.values.playTime;
        }

        public override string GetScreenName()
        {
            return state.ToString();
        }

        public override Camera GetCamera()
        {
            return cameras.main.GetComponentInChildren<Camera>();
        }

        public override Node GetProcessPopup()
        {
            return popups.process;
        }
    }
}
