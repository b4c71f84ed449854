/*
 * An entity holding an icon and text reference whose create, destroy and per-frame hooks only call
 * the base entity, so it adds no behaviour of its own.
 */
using UnityEngine;
using TMPro;
using DG.Tweening;

using QuaroRio.Entities;
using QuaroRio.Platform;

using QuaroRio.Application.Entities;

namespace QuaroRio.Application.Misc
{
    public class DisplayScoreShare : QuaroRio.Application.Entities.Entity
    {
        [HeaderAttribute("DisplayScore references")]
        public Node icon;
        public Texts text;

        protected override void OnCreate()
        {
            base.OnCreate();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
        }

        /// <summary>
        /// Update is overridden but adds nothing, leaving per-frame work to the base entity.
        /// </summary>
        protected override void Update()
        {
            base.Update();
        }
    }
}
