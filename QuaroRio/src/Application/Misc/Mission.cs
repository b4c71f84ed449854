/*
 * Tracks one saved mission under the missions.{index} Storage keys, generating it on first load or
 * reading it back. Progress is values.start, carried from earlier games, plus values.current,
 * earned in the running game. OnCurrency, OnScore and OnGame feed Update, which completes the
 * mission once that sum reaches values.complete. OnFinish counts games and, after a short delay on
 * the controller, either folds current into start through Fix or clears progress through Reset
 * once a game budget has run out. GetDescription builds the mission text.
 */
using QuaroRio.Utilities;
using DG.Tweening;
using QuaroRio.Application;

namespace QuaroRio.Application.Misc
{
    public class Mission
    {
        /// <summary>
        /// GAMES gives a budget of values.games games to reach the target. PROGRESSIVE accumulates
        /// with no limit.
        /// </summary>
        public Behaviour behaviour;
        public Values values;
        public State state;
        public Type type;
        public int index;
        public int games;
        public int currency;
        /// <summary>
        /// Set when a budget mission used up its games. It is not saved, so Load clears it.
        /// </summary>
        public bool reset;

        public Controller controller;

        // Constructors

        public Mission(Controller controller, int index)
        {
            this.controller = controller;
            this.index = index;

            // Load data and continue
            Load();
        }

        // Virtual methods

        protected virtual void OnNormal()
        {

        }

        protected virtual void OnComplete()
        {
            // Called once the target is reached: notifies the environment, then folds progress
            // into start and saves, including the new COMPLETE state.
            controller.environment.OnMissionComplete();
            Fix();
        }

        public virtual void OnMenu()
        {

        }

        public virtual void OnGame()
        {
            // Folds leftover progress into start when a game begins. For a GAMES-type mission the
            // game itself counts as 1.
            values.start += values.current;
            values.current = 0;

            if (type == Type.GAMES)
            {
                Update(1);
            }
        }

        public virtual void OnFinish()
        {
            // Only these controller outcomes count as a finished game. Any other value of
            // controller.p leaves the mission untouched.
            switch (controller.p)
            {
                // Gems
                case Controller.State.GEMS1:
                case Controller.State.GEMS2:
                // Other
                case Controller.State.REVIVE:
                case Controller.State.PROMOTION:
                {
                    switch (state)
                    {
                        case State.NORMAL:
                        {
                            // plays counts games toward the budget and is cleared by Reset.
                            // attempts is never cleared.
                            values.plays += 1;
                            values.attempts += 1;
                            // The delayed callback runs after the check below, so when that check
                            // sets reset the callback calls Reset instead of Fix.
                            controller.Sequence(Tweener_Delay.Delay(controller, 0.1f), Tweener_Misc.Finish(controller, () => 
                            {
                                if (reset)
                                {
                                    Reset();
                                }
                                else
                                {
                                    Fix();
                                }
                            }));
                            // Example: with games 3, the third finish makes plays 3. reset is set
                            // and progress is fixed now, then the delayed call zeroes start,
                            // current and plays.
                            if (behaviour == Behaviour.GAMES && values.plays >= values.games)
                            {
                                reset = true;
                                Fix();
                            }
                            // plays and attempts are stored here at once; the delayed Fix or Reset
                            // saves again.
                            Save();
                        }
                        break;

                        case State.COMPLETE:
                        {
                            // A completed mission only gets the delayed Fix; plays and attempts
                            // are not counted.
                            controller.Sequence(Tweener_Delay.Delay(controller, 0.1f), Tweener_Misc.Finish(controller, () => 
                            {
                                Fix();
                            }));
                        }
                        break;
                    }
                }
                break;
            }
        }

        public virtual void OnRevive()
        {

        }

        public virtual void OnStore()
        {

        }

        public virtual void OnRent()
        {

        }

        public virtual void OnMore()
        {

        }

        public virtual void OnWheel()
        {

        }

        public virtual void OnCapture()
        {

        }

        public virtual void OnPromotion()
        {

        }

        public virtual void OnCurrency(int value)
        {
            // Each feed counts only for its matching type, and Update ignores it outside NORMAL.
            if (type == Type.CURRENCY)
            {
                Update(value);
            }
        }

        public virtual void OnScore(int value)
        {
            if (type == Type.SCORE)
            {
                Update(value);
            }
        }

        public virtual void OnJump(int value)
        {

        }

        public virtual void OnBoost(int value)
        {

        }

        public virtual int GetIndex()
        {
            return index;
        }

        public virtual string GetDescription()
        {
            int complete;
            int games;
            int left;

            // left is the remaining budget: games 3 with plays 1 gives 2, shown as "(2 GAMES
            // LEFT)".
            complete = values.complete;
            games = values.games;
            left = values.games - values.plays;

            switch (type)
            {
                // Type GAMES always reads as the plain target, whatever the behaviour.
                case Type.GAMES:
                {
                    return string.Format("PLAY {0} GAMES", complete);
                }

                case Type.CURRENCY:
                {
                    switch (behaviour)
                    {
                        case Behaviour.GAMES:
                        {
                            // The full budget is shown before the first counted game, after the
                            // budget has run out, or once complete; otherwise the games left are
                            // shown. The S is added for any count other than 1.
                            if (reset || state == State.COMPLETE || values.plays == 0)
                            {
                                return string.Format("COLLECT {0} GEMS IN {1} GAME{2}", complete, games, games != 1 ? "S" : string.Empty);            
                            }
                            else
                            {
                                return string.Format("COLLECT {0} GEMS ({1} GAME{2} LEFT)", complete, left, left != 1 ? "S" : string.Empty);
                            } 
                        }

                        case Behaviour.PROGRESSIVE:
                        {
                            return string.Format("COLLECT {0} GEMS", complete);
                        }
                    }
                }
                // CURRENCY or SCORE with behaviour NONE or ONCE breaks out here and returns the
                // empty string below.
                break;

                case Type.SCORE:
                {
                    switch (behaviour)
                    {
                        case Behaviour.GAMES:
                        {
                            if (reset || state == State.COMPLETE || values.plays == 0)
                            {
                                return string.Format("GET {0} POINTS IN {1} GAME{2}", complete, games, games != 1 ? "S" : string.Empty);      
                            }
                            else
                            {
                                return string.Format("GET {0} POINTS ({1} GAME{2} LEFT)", complete, left, left != 1 ? "S" : string.Empty);
                            } 
                        }

                        case Behaviour.PROGRESSIVE:
                        {
                            return string.Format("GET {0} POINTS", complete);
                        }
                    }
                }
                break;
            }

            return string.Empty;
        }

        // Protected methods

        protected virtual void ChangeState(State state)
        {
            // Only a real change triggers OnComplete, so the environment is told of completion
            // once.
            if (this.state != state)
            {
                this.state = state;
                switch (this.state)
                {
                    case State.NORMAL:
                    {
                        OnNormal();
                    }
                    break;

                    case State.COMPLETE:
                    {
                        OnComplete();
                    }
                    break;
                }
            }
        }

        protected virtual void Fix()
        {
            // current itself is never written by Save, so progress not folded into start here or
            // in OnGame is lost on reload.
            values.start += values.current;
            values.current = 0;

            Save();
        }

        /// <summary>
        /// Clears progress and the count of games used, but keeps the target, budget size, type,
        /// state and attempts.
        /// </summary>
        protected virtual void Reset()
        {
            // Started
            reset = false;
            values.start = 0;
            values.current = 0;

            // Stats
            values.plays = 0;

            Save();
        }

        protected virtual void Load()
        {
            // Create new mission if it not exist
            if (!Create())
            {
                // reset is not stored, and values.current stays zero after a load.
                reset = false;
                behaviour = (Behaviour)Storage.GetInt(string.Format("missions.{0}.behaviour", index));
                state = (State)Storage.GetInt(string.Format("missions.{0}.state", index));
                type = (Type)Storage.GetInt(string.Format("missions.{0}.type", index));
                values.complete = Storage.GetInt(string.Format("missions.{0}.values.complete", index));
                values.start = Storage.GetInt(string.Format("missions.{0}.values.start", index));
                values.games = Storage.GetInt(string.Format("missions.{0}.values.games", index));
                values.plays = Storage.GetInt(string.Format("missions.{0}.values.plays", index));
                values.attempts = Storage.GetInt(string.Format("missions.{0}.values.attempts", index));
                values.currency = Storage.GetInt(string.Format("missions.{0}.values.currency", index));
            }
            else
            {
                // Save new mission if it not created
                Save();
            }
        }

        protected virtual void Save()
        {
            // Create checks this marker key; once it holds 1, the mission is read back instead of
            // rolled again.
            Storage.SetInt(string.Format("missions.{0}", index), 1);
            Storage.SetInt(string.Format("missions.{0}.behaviour", index), (int)behaviour);
            Storage.SetInt(string.Format("missions.{0}.state", index), (int)state);
            Storage.SetInt(string.Format("missions.{0}.type", index), (int)type);
            Storage.SetInt(string.Format("missions.{0}.values.complete", index), values.complete);
            Storage.SetInt(string.Format("missions.{0}.values.start", index), values.start);
            Storage.SetInt(string.Format("missions.{0}.values.games", index), values.games);
            Storage.SetInt(string.Format("missions.{0}.values.plays", index), values.plays);
            Storage.SetInt(string.Format("missions.{0}.values.attempts", index), values.attempts);
            Storage.SetInt(string.Format("missions.{0}.values.currency", index), values.currency);

            Storage.Save();
        }

        protected virtual bool Create()
        {
            // Если миссия не создана, то создай новую
            if (Storage.GetInt(string.Format("missions.{0}", index)) == 0)
            {
                // Trigger
                bool trigger;

                // Value
                State state = State.NORMAL;

                // Random value
                int rolledType = Math.Random(1, 3);

                // Random by type
                trigger = true;
                // Rerolls until the type differs from both previous missions' stored types, so no
                // mission repeats either of the two before it.
                while (trigger == true)
                {
                    trigger = false;
                    state = State.NORMAL;
                    rolledType = Math.Random(1, 3);

                    // Old mission checker
                    if (Storage.GetInt(string.Format("missions.{0}.type", index - 2)) == rolledType)
                    {
                        trigger = true;
                    }

                    if (Storage.GetInt(string.Format("missions.{0}.type", index - 1)) == rolledType)
                    {
                        trigger = true;
                    }
                }

                // Create new from settings value
                Behaviour behaviour;
                int currency;
                int complete;
                int games;

                // Current settings value
                behaviour = Behaviour.NONE;
                // The currency amount is Math.Random(3, 8) times 10; a roll of 5 gives 50.
                currency = Math.Random(3, 8) * 10;
                complete = 0;
                games = 0;

                // rolledType maps onto Type through the cast below: 1 is GAMES, 2 is CURRENCY and
                // 3 is SCORE.
                switch (rolledType)
                {
                    case 1:
                    {
                        behaviour = Behaviour.PROGRESSIVE;

                        // Before index 7 a games mission asks for 2 games; from index 7 on, for
                        // Math.Random(3, 7).
                        complete = (index >= 7 ? Math.Random(3, 7) : 2);
                    }
                    break;

                    case 2:
                    {
                        // From index 7, when Math.Probably(50) is false, the target is tied to a
                        // budget: games 3 and a roll of 2 give 2 * 5 * 3 = 30 gems in 3 games.
                        if (index >= 7 && !Math.Probably(50))
                        {
                            behaviour = Behaviour.GAMES;

                            games = Math.Random(1, 5);
                            complete = Math.Random(1, 5) * 5 * games;
                        }
                        else
                        {
                            behaviour = Behaviour.PROGRESSIVE;

                            // Otherwise the target is cumulative, in tens: a roll of 12 from index
                            // 7 on asks for 120 gems.
                            complete = (index >= 7 ? Math.Random(1, 20) : Math.Random(1, 2)) * 10;
                        }
                    }
                    break;

                    case 3:
                    {
                        if (index >= 7 && !Math.Probably(50))
                        {
                            behaviour = Behaviour.GAMES;

                            games = Math.Random(1, 5);
                            // Score budget target: games 2 and a roll of 4 give 4 * 1000 * 2 =
                            // 8000 points in 2 games.
                            complete = Math.Random(2, 8) * 1000 * games;
                        }
                        else
                        {
                            behaviour = Behaviour.PROGRESSIVE;

                            // Cumulative score target in thousands; missions before index 7 ask
                            // for Math.Random(1, 2) thousand.
                            complete = (index >= 7 ? Math.Random(2, 50) : Math.Random(1, 2)) * 1000;
                        }
                    }
                    break;
                }

                // Settings
                this.behaviour = behaviour;
                // Only the rolled fields are set here; Load saves them right after Create returns
                // true.
                this.state = state;
                this.type = (Type)rolledType;

                // Values
                this.values.complete = complete;
                this.values.games = games;
                this.values.currency = currency;

                // Create
                return true;
            }

            // Default
            return false;
        }

        // Calls every time when gameplay is go
        protected virtual void Update(int value)
        {
            // Progress counts only in NORMAL; once the mission is COMPLETE, further values are
            // ignored.
            switch (state)
            {
                case State.NORMAL:
                {
                    // Change value
                    values.current += value;
                    // Example: start 20, current 15 and complete 30 give 35 >= 30, so the mission
                    // completes.
                    if (values.start + values.current >= values.complete)
                    {
                        ChangeState(State.COMPLETE);
                    }
                }
                break;
            }
        }

        // Memory structures

        public enum Behaviour
        {
            NONE,
            GAMES,
            PROGRESSIVE,
            /// <summary>
            /// Create never produces ONCE.
            /// </summary>
            ONCE,
        }

        /// <summary>
        /// NONE holds only until Load; Create always starts a mission in NORMAL.
        /// </summary>
        public enum State
        {
            NONE,
            NORMAL,
            COMPLETE
        }

        public enum Type
        {
            NONE,
            GAMES,
            CURRENCY,
            SCORE,
        }

        /// <summary>
        /// start and current sum to the progress toward complete. games is the budget, plays the
        /// games used from it, attempts all counted finishes, and currency the rolled amount.
        /// </summary>
        public struct Values
        {
            public int start;
            public int complete;
            public int current;
            public int games;
            public int plays;
            public int attempts;
            public int currency;
        }
    }
}
