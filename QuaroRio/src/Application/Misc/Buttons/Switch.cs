/*
 * Runs a two-position toggle whose state decides the tint, the x position of element, and which of
 * text1 and text2 is shown. A click flips the state with animation before the base click runs.
 * ChangeState can also set a state directly, without animation by default. Calls with the state
 * already held do nothing.
 */
using DG.Tweening;

using QuaroRio.Entities;

namespace QuaroRio.Application.Misc.Buttons
{
    public class Switch : Button
    {
        [UnityEngine.Header("Switch references")]
        public Node element;
        public Texts text1;
        public Texts text2;

        /// <summary>
        /// NONE is neither side. Toggling from it does nothing, and the first set to ENABLE or
        /// DISABLE applies that side's visuals.
        /// </summary>
        public State state;

        // Constructors

        protected override void OnCreate()
        {
            base.OnCreate();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
        }

        // Virtual methods

        protected virtual void OnEnabled(bool animation)
        {
            // The animated path tweens over 0.1 to the tint 234, 164, 0 over 255 and to element x
            // 40. It fades text1 in from zero and text2 out, destroying text2 when its fade ends.
            if (animation)
            {
                StopTweens(false);
                Sequence(
                        Tweener_Color.Color(this, 0.1, 234.0 / 255.0, 164.0 / 255.0, 0, 1));

                element.StopTweens(false);
                element.Sequence(
                        Tweener_Move.Move(element, 0.1, 40, 0, 0));

                text1.Create();

                text1.StopTweens(false);
                text1.SetFade(0);
                text1.Sequence(
                        Tweener_Color.Fade(text1, 0.1, 1),
                        Tweener_Misc.Finish(text1, () =>
                        {

                        }));

                text2.StopTweens(false);
                text2.Sequence(
                        Tweener_Color.Fade(text2, 0.1, 0),
                        Tweener_Misc.Finish(text2, () =>
                        {
                            text2.Destroy();
                        }));
            }
            else
            {
                // Without animation, the same end values are set at once, with no tween.
                element.SetPosition(40, 0);

                text1.Create();
                text1.SetFade(1);

                text2.Destroy();

                this.SetColor(234.0 / 255.0, 164.0 / 255.0, 0, 1);
            }
        }

        protected virtual void OnDisabled(bool animation)
        {
            // Mirrors OnEnabled: grey at 124 over 255, element x -45, text2 shown and text1 faded
            // out and destroyed.
            if (animation)
            {
                StopTweens(false);
                Sequence(
                        Tweener_Color.Color(this, 0.1, 124.0 / 255.0, 124.0 / 255.0, 124.0 / 255.0, 1));

                element.StopTweens(false);
                element.Sequence(
                        Tweener_Move.Move(element, 0.1, -45, 0, 0));

                text2.Create();

                text2.StopTweens(false);
                text2.SetFade(0);
                text2.Sequence(
                        Tweener_Color.Fade(text2, 0.1, 1),
                        Tweener_Misc.Finish(text2, () =>
                        {

                        }));

                text1.StopTweens(false);
                text1.Sequence(
                        Tweener_Color.Fade(text1, 0.1, 0),
                        Tweener_Misc.Finish(text1, () =>
                        {
                            text1.Destroy();
                        }));
            }
            else
            {
                element.SetPosition(-45, 0);

                text2.Create();
                text2.SetFade(1);

                text1.Destroy();

                this.SetColor(124.0 / 255.0, 124.0 / 255.0, 124.0 / 255.0, 1);
            }
        }

        // Handlers

        protected override void OnPointerClick()
        {
            // The state flips before base.OnPointerClick, so anything the base click reads already
            // sees the new state.
            ChangeState(true);
            base.OnPointerClick();
        }

        // Public virtual methods

        public virtual void ChangeState(State state, bool animation = false)
        {
            // Only a real change applies visuals, so setting the current state again leaves the
            // switch as it is.
            if (this.state != state)
            {
                this.state = state;
                switch (this.state)
                {
                    case State.ENABLE:
                    {
                        OnEnabled(animation);
                    }
                    break;

                    case State.DISABLE:
                    {
                        OnDisabled(animation);
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// Toggles between ENABLE and DISABLE. From NONE it does nothing.
        /// </summary>
        public virtual void ChangeState(bool animation)
        {
            switch (state)
            {
                case State.ENABLE: ChangeState(State.DISABLE, animation); break;
                case State.DISABLE: ChangeState(State.ENABLE, animation); break;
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
