/*
 * Shows a countdown to the end of the promotion window and closes the promotion screen when it
 * runs out. Each frame it rebuilds the hours, minutes and seconds text from GetTime.
 */
using UnityEngine;
using QuaroRio.Entities;

using QuaroRio.Application.Entities;

namespace QuaroRio.Application.Misc
{
    public class DisplayPromotionCounter : QuaroRio.Application.Entities.Entity
    {
        [HeaderAttribute("DisplayPromotionCounter references")]
        public Texts text;

        protected override void OnCreate()
        {
            base.OnCreate();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
        }

        public virtual int GetTime()
        {
            // The deadline is the stored promotion.time plus 24 hours, in the units Times works
            // in.
            return Storage.GetInt("promotion.time") + Times.Hours(24);
        }

        protected override void Update()
        {
            base.Update();

            text.SetData(Times.Decorate(Times.HoursLeft(GetTime())), Times.Decorate(Times.MinutesLeft(GetTime())), Times.Decorate(Times.SecondsLeft(GetTime())));

            // When the deadline is now or already past, the promotion screen's OnClose is called.
            // This check runs again every frame.
            if ((GetTime() - Times.Now()) <= 0)
            {
                controller.screens.promotion.OnClose();
            }
        }
    }
}
