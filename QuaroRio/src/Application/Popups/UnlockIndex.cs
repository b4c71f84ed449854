using System;
using QuaroRio.Audio;
using QuaroRio.Application.Misc;

namespace QuaroRio.Application.Popups
{
    /// <summary>
    /// Reveals one given store item as UnlockRandom reveals a random one: Show moves it out of
    /// LOCKED and saves it, and closing runs the action.
    /// </summary>
    public class UnlockIndex : UnlockRandom
    {
        public virtual void Show(int index, Item.Type type, Action action)
        {
            var item = controller.controllers.store.GetItemByIndex(type, index);

            if (item.state == Item.State.LOCKED)
                item.ChangeState(controller, Item.State.NORMAL);

            // While another item is on show this one is only unlocked.
            if (states.create)
                return;

            hideAction = action;
            this.index = index;
            this.type = type;

            base.Show();

            Sound.Play(audio.action);
        }

        /// <summary>
        /// The action may select the item, so the environment's indexes are read again after it,
        /// as the store's close compares the song index with the one it opened with.
        /// </summary>
        public override void OnClose()
        {
            var action = hideAction;
            hideAction = () =>
            {
                if (action != null)
                    action();
                controller.environment.UpdateIndexes();
            };
            base.OnClose();
        }
    }
}
