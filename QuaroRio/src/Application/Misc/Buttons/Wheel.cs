/*
 * Shows stateEnable once the stored wheel.time has been reached, and stateDisable while it is
 * still ahead of Times.Now. OnCreate picks the starting state, and Update polls Storage every
 * frame, so the button flips as soon as the time passes or wheel.time moves later. Each change
 * destroys both nodes and then creates the one for the new state.
 */
using QuaroRio.Entities;
using QuaroRio.Utilities;

namespace QuaroRio.Application.Misc.Buttons
{
    public class Wheel : Button
    {
        [UnityEngine.Header("Entity references")]
        public Controller controller;

        [UnityEngine.Header("Wheel references")]
        public Node stateEnable;
        public Node stateDisable;

        // Protected

        protected State state;

        // Constructors

        protected override void OnCreate()
        {
            // Clearing state to NONE below makes the first ChangeState always act, even when the
            // object is created again. Example: wheel.time 500 with now 600 gives -100, so the
            // button starts enabled.
            base.OnCreate();

            // Default
            state = State.NONE;

            // Current time

            if (Storage.GetInt("wheel.time") - Times.Now() <= 0)
            {
                ChangeState(State.ENABLE);
            }
            else
            {
                ChangeState(State.DISABLE);
            }
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
        }

        // Virtual methods

        protected virtual void OnEnable()
        {
            stateEnable.Create();
        }

        protected virtual void OnDisable()
        {
            stateDisable.Create();
        }

        protected virtual void OnStateChanged()
        {
            // Both nodes are destroyed before the new one is created, so only the new state's node
            // remains after a change.
            stateEnable.Destroy();
            stateDisable.Destroy();
        }

        // Protected methods

        protected virtual void ChangeState(State state)
        {
            if (this.state != state)
            {
                this.state = state;
                OnStateChanged();
                switch (this.state)
                {
                    case State.ENABLE: OnEnable(); break;
                    case State.DISABLE: OnDisable(); break;
                }
            }
        }

        // Update

        protected virtual void UpdateEnable()
        {
            // If time is gone then disable button

            if (Storage.GetInt("wheel.time") - Times.Now() > 0)
            {
                // A wheel.time later than now switches the button back to the disabled look.
                ChangeState(State.DISABLE);
            }
        }

        protected virtual void UpdateDisable()
        {
            // If time in game is here then enable button

            if (Storage.GetInt("wheel.time") - Times.Now() <= 0)
            {
                ChangeState(State.ENABLE);
            }
        }

        // Handlers

        protected override void Update()
        {
            base.Update();

            switch (state)
            {
                case State.ENABLE: UpdateEnable(); break;
                case State.DISABLE: UpdateDisable(); break;
            }
        }

        // Memory structures

        public enum State
        {
            NONE,
            ENABLE,
            DISABLE,
        }
    }
}
