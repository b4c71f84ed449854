using System;
using UnityEngine;
using QuaroRio.Application.Misc;

namespace QuaroRio.Application.Screens
{
    /// <summary>
    /// The run's HUD: the score, the pause button and the level bar. The main menu (the node the
    /// scene puts the menu's buttons and widgets under) shows from the start of a new run until
    /// the first plate is passed; a run continued after a revive shows only the HUD.
    /// </summary>
    public class Game : Screen
    {
        [Serializable]
        public struct Buttons
        {
            public QuaroRio.Entities.Button pause;
        }

        [Serializable]
        public struct Texts
        {
            public QuaroRio.Entities.Texts score;
        }

        [Header("Game references")]
        public Buttons buttons;
        public Texts texts;
        public Node mainMenu;
        /// <summary>
        /// The widgets under the main menu, built anew for each run.
        /// </summary>
        public Node[] menu = new Node[0];
        public DisplaySkinElement skinElement;

        public override void OnShow()
        {
            texts.score.Create();
            buttons.pause.Create();
            buttons.pause.SetInteractions(true);
            skinElement.Create(true);

            UpdateData();

            base.OnShow();
        }

        public override void OnHide()
        {
            texts.score.Destroy();
            buttons.pause.Destroy();
            mainMenu.Destroy(true);

            base.OnHide();
        }

        public virtual void UpdateData()
        {
            texts.score.SetData(controller.counter.values.score.current);
        }

        public virtual void HideMainMenu()
        {
            mainMenu.Destroy(true);
        }

        public virtual void ShowLevelProcess()
        {
            controller.counter.displayLevelProgress.Show();
        }

        public virtual void HideLevelProcesss()
        {
            controller.counter.displayLevelProgress.Hide();
        }

        /// <summary>
        /// A stage starts (a new run, also while the screen stays shown, as after pause -> restart
        /// or the store, and the run's first landings): the pause button is enabled, the score,
        /// coins and level bar are refreshed, and while nothing is scored yet the main menu and
        /// its widgets are built anew.
        /// </summary>
        public virtual void OnStageFinish()
        {
            buttons.pause.SetInteractions(true);
            if (controller.counter.values.score.current == 0)
            {
                mainMenu.Create(true);
                foreach (var element in menu)
                {
                    element.Destroy(true);
                    element.Create(true);
                }
            }

            UpdateData();
            controller.counter.UpdateData();
        }

        /// <summary>
        /// The pause button's handler.
        /// </summary>
        public virtual void OnPauseButton()
        {
            controller.Pause();
            controller.popups.pause.Show();
        }

        public virtual void OnPause(bool showPause)
        {
            buttons.pause.SetInteractions(false);

            if (showPause)
                controller.popups.pause.Show();
        }

        public virtual void OnResume()
        {
            buttons.pause.SetInteractions(true);
        }

        public virtual void OnLose()
        {
            buttons.pause.SetInteractions(false);
            mainMenu.Destroy(true);
        }
    }
}
