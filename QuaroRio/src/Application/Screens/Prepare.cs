/*
 * Shows a home screen whose six buttons are created on show. A toggle swaps between a store group
 * (store, noads) and a settings group (sound, restore, leadboard) by activating one group and
 * deactivating the other, and showSetting records which group is visible. Hiding waits 0.01s, then
 * destroys the screen and calls OnHide.
 */
using QuaroRio.Entities;
using DG.Tweening;
using QuaroRio.Application.Popups;
using QuaroRio.Audio;
using UnityEngine;
using System;

namespace QuaroRio.Application.Screens
{
    public class
    Prepare : Screen
    {
        [Header("Prepare references")]
        public Buttons buttons;

        /// <summary>
        /// True while the settings group is visible; ShowSetting reads it to decide whether to open
        /// or close that group.
        /// </summary>
        public bool showSetting;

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
            buttons.noads.Create(true);
            buttons.store.Create(true);
            buttons.more.Create(true);
            buttons.sound.Create(true);
            buttons.restore.Create(true);
            buttons.leadboard.Create(true);

            // Every show resets to the store group, even if the settings group was open when the
            // screen was last hidden.
            HideSetting();
            return false;
        }

        public void
        HideSetting(){
            
            buttons.store.gameObject.SetActive(true);
            buttons.noads.gameObject.SetActive(true);

            buttons.sound.gameObject.SetActive(false);
            buttons.restore.gameObject.SetActive(false);
            buttons.leadboard.gameObject.SetActive(false);
            showSetting = false;
        }

        public void
        ShowSetting(){
            // A second call closes the settings group, so the same button both opens and closes
            // it.
            if (showSetting)
            {
                HideSetting();
                return;
            }

                buttons.store.gameObject.SetActive(false);
            buttons.noads.gameObject.SetActive(false);
           
            buttons.sound.gameObject.SetActive(true);
            buttons.restore.gameObject.SetActive(true);
                buttons.leadboard.gameObject.SetActive(true);
            showSetting = true;
        }

        public override bool
        CustomHide()
        {
            Sequence
            (
                this.Delay(0.01f),

                this.Finish(() => {Destroy(true); OnHide();})
            );

            return true;
        }

        public virtual void
        OnStore()
        {
            // Hide runs first, and its callback then moves the controller to state STORE.
            Hide(() => controller.ChangeState(Controller.State.STORE));
        }

        [Serializable]
        public struct
        Buttons
        {
            public Button more;
            public Button noads;
            public Button store;
            public Button sound;
            public Button restore;
            public Button leadboard;
        }
    }
}
