using QuaroRio.Application.Entities;
using UnityEngine;

namespace QuaroRio.Application
{
    /// <summary>
    /// Shows a short notice (new best, mission complete, new skin) that hides itself after two
    /// seconds.
    /// </summary>
    public class ControllerNotifications : Entity
    {
        public enum Type
        {
            SCORE,
            MISSION,
            SKIN
        }

        [Header("ControllerNotifications references")]
        public QuaroRio.Entities.Texts text;

        [Header("ControllerNotifications settings")]
        public string[] messages = { "NEW BEST!", "MISSION COMPLETE!", "NEW SKIN!" };

        public virtual void Show(Type type)
        {
            text.Create();
            text.SetText(messages[(int)type]);
            text.StopTweens();
            text.Sequence(text.Delay(2), text.Finish(() => text.Destroy()));
        }
    }
}
