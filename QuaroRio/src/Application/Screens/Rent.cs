/*
 * Declares a screen with no animation: CustomShow and CustomHide both return false without
 * creating, animating or destroying anything, and its Buttons and Texts structs hold no
 * references.
 */
using QuaroRio.Entities;
using DG.Tweening;
using System;
using UnityEngine;

namespace QuaroRio.Application.Screens
{
    public class
    Rent : Screen
    {
        [Header("Rent references")]
        public Buttons buttons;

        public Texts   texts;

        /// <summary>
        /// OnShow and OnHide only call the base versions.
        /// </summary>
        public override void
        OnShow()
        {
            base.OnShow();
        }

        public override void
        OnHide()
        {
            base.OnHide();
        }

        public override bool
        CustomShow()
        {                          
            return false;
        }

        public override bool
        CustomHide()
        {
            return false;
        }

        [Serializable]
        public struct
        Buttons
        {
        }

        [Serializable]
        public struct
        Texts
        {
        }
    }
}
