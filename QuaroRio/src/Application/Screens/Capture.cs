/*
 * Shows the counter's best score with share and close buttons, and destroys the same widgets when
 * hidden. Sharing captures the render texture, saves it and sends the message, and closing starts
 * the game over through state NONE.
 */
using System;
using UnityEngine;
using QuaroRio.Application.Misc;
using QuaroRio.Platform;

namespace QuaroRio.Application.Screens
{
    /// <summary>
    /// Shares the best score: shows it, saves a screenshot of the texture and hands it with the
    /// message to the platform's share.
    /// </summary>
    public class Capture : Screen
    {
        [Serializable]
        public struct Buttons
        {
            public QuaroRio.Entities.Button share;
            public QuaroRio.Entities.Button close;
        }

        [Header("Capture references")]
        public Buttons buttons;
        public DisplayScoreShare score;
        public RenderTexture texture;

        [Header("Capture settings")]
        public string message;

        public override void OnShow()
        {
            score.Create(true);
            // The best score is shown here, not the current run's score.
            score.text.SetData(controller.counter.values.score.best);
            buttons.share.Create();
            buttons.share.SetInteractions(true);
            buttons.close.Create();
            buttons.close.SetInteractions(true);

            base.OnShow();
        }

        public override void OnHide()
        {
            score.Destroy(true);
            buttons.share.Destroy();
            buttons.close.Destroy();

            base.OnHide();
        }

        public virtual void OnShare()
        {
            // All three callbacks are empty, so nothing waits on them; saving, sharing and
            // tracking follow straight after this call returns.
            Media.MakeScreenshot(texture, () => { }, () => { }, () => { }, 0, 0);
            Media.SaveScreenshot();
            Share.Picture(message);
            Tracker.ShareEvents.Send();
        }

        public virtual void OnClose()
        {
            // After the hide, NONE destroys the character, resets the environment and generator,
            // then starts a new run.
            Hide(() => controller.ChangeState(Controller.State.NONE));
        }
    }
}
