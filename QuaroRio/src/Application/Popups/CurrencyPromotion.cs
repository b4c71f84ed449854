using System;
using UnityEngine;

namespace QuaroRio.Application.Popups
{
    /// <summary>
    /// Grants coins and shows how many were granted until closed.
    /// </summary>
    public class CurrencyPromotion : Popup
    {
        [Serializable]
        public struct Buttons
        {
            public QuaroRio.Entities.Button close;
        }

        [Serializable]
        public struct Texts
        {
            public QuaroRio.Entities.Texts value;
        }

        [Header("CurrencyPromotion references")]
        public Buttons buttons;
        public Texts texts;

        /// <summary>
        /// The coins are added and saved at once, even when the popup is already open.
        /// </summary>
        public virtual void Show(int value)
        {
            controller.counter.OnCurrency(value);
            controller.counter.Save();

            base.Show();

            texts.value.SetData(value);
        }

        public override void OnShow()
        {
            texts.value.Create();
            buttons.close.Create();
            buttons.close.SetInteractions(true);

            base.OnShow();
        }

        public override void OnHide()
        {
            texts.value.Destroy();
            buttons.close.Destroy();

            base.OnHide();
        }

        public virtual void OnClose()
        {
            Hide();
        }
    }
}
