/*
 * Shows the title of the current song level, set on create and again whenever OnUpdateData is
 * called.
 */
using UnityEngine;
using TMPro;
using DG.Tweening;

using QuaroRio.Entities;
using QuaroRio.Application.Entities;

namespace QuaroRio.Application.Misc
{
    public class DisplaySong : QuaroRio.Application.Entities.Entity
    {
        [HeaderAttribute("DisplaySong references")]
        public Texts text;

        protected override void OnCreate()
        {
            base.OnCreate();

            Node_Scale.SetScale(this, 1f);

            // Calling OnUpdateData here means the title is right as soon as the entity appears.
            OnUpdateData();
        }

        public void OnUpdateData()
        {
            // Indexes are refreshed first, so GetCurrentLevel reads the level that matches the
            // current environment.
            controller.environment.UpdateIndexes();
            var data = controller.controllers.songs.GetCurrentLevel();
            text.SetData(data.title);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
        }
    }
}
