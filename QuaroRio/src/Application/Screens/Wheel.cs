using System;
using UnityEngine;
using QuaroRio.Application.Misc;

namespace QuaroRio.Application.Screens
{
    /// <summary>
    /// The lucky wheel: one spin every few hours ("wheel.time" holds when the next spin is due);
    /// the slot won pays coins or unlocks a random ball or skin. Until the next spin a countdown
    /// replaces the spin button.
    /// </summary>
    public class Wheel : Screen
    {
        [Serializable]
        public struct Buttons
        {
            public QuaroRio.Entities.Button spin;
            public QuaroRio.Entities.Button close;
        }

        [Header("Wheel references")]
        public Buttons buttons;
        public DisplayWheel wheel;
        public DisplayWheelCounter counter;

        [Header("Wheel settings")]
        public int hours = 6;

        public override void OnShow()
        {
            wheel.Create(true);
            buttons.close.Create();
            buttons.close.SetInteractions(true);
            OnReset();

            base.OnShow();
        }

        public override void OnHide()
        {
            wheel.Destroy(true);
            counter.Destroy(true);
            buttons.spin.Destroy();
            buttons.close.Destroy();

            base.OnHide();
        }

        /// <summary>
        /// Shows the spin button when a spin is due, otherwise the countdown (which calls this
        /// again when its time comes).
        /// </summary>
        public virtual void OnReset()
        {
            if (Storage.GetInt("wheel.time") - Times.Now() > 0)
            {
                buttons.spin.Destroy();
                counter.Create(true);
            }
            else
            {
                counter.Destroy(true);
                buttons.spin.Create();
                buttons.spin.SetInteractions(true);
            }
        }

        public virtual void OnSpin()
        {
            if (Storage.GetInt("wheel.time") - Times.Now() > 0)
                return;

            Storage.SetInt("wheel.time", Times.Now() + Times.Hours(hours));
            Storage.Save();
            OnReset();

            wheel.OnAction((type, parameter) =>
            {
                switch (type)
                {
                    case DisplayWheel.Type.BALL:
                        controller.popups.unlock.random.Show(Item.Type.BALL, () => { }, false);
                        break;

                    case DisplayWheel.Type.PLATE:
                        controller.popups.unlock.random.Show(Item.Type.SKIN, () => { }, false);
                        break;

                    default:
                        controller.counter.OnCurrency(parameter);
                        controller.counter.Save();
                        break;
                }
            });
        }

        public virtual void OnClose()
        {
            Hide(() => controller.ChangeState(Controller.State.NONE));
        }
    }
}
