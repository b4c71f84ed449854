using System;
using UnityEngine;

namespace QuaroRio.Application.Screens
{
    /// <summary>
    /// Results of the run: its score, the widgets the scene puts on the screen (best score,
    /// missions, present) and a button that starts a new run.
    /// </summary>
    public class Finish : Screen
    {
        [Serializable]
        public struct Buttons
        {
            public QuaroRio.Entities.Button restart;
        }

        [Serializable]
        public struct Texts
        {
            public QuaroRio.Entities.Texts score;
        }

        [Header("Finish references")]
        public Buttons buttons;
        public Texts texts;
        /// <summary>
        /// Display widgets created with the screen and destroyed with it.
        /// </summary>
        public Node[] elements = new Node[0];

        public override void OnShow()
        {
            texts.score.Create();
            texts.score.SetData(controller.counter.values.score.current);
            buttons.restart.Create();
            buttons.restart.SetInteractions(true);
            foreach (var element in elements)
                element.Create(true);

            base.OnShow();
        }

        public override void OnHide()
        {
            texts.score.Destroy();
            buttons.restart.Destroy();
            foreach (var element in elements)
                element.Destroy(true);

            base.OnHide();
        }

        public virtual void OnRestart()
        {
            Hide(() => controller.ChangeState(Controller.State.NONE));
        }
    }
}
