/*
 * Base for these popups: adds a controller reference, and CustomShow and CustomHide return false
 * unless overridden.
 */
using QuaroRio;
using UnityEngine;

namespace QuaroRio.Application.Popups {
    public class Popup : QuaroRio.Popups.Popup {
        [Header("Popup references")]
        public Controller controller;

        public override bool CustomShow() { return false; }

        public override bool CustomHide() { return false; }
    }
}
