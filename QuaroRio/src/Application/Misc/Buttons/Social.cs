/*
 * Runs a social link button that shows a background badge sliding in until the Storage flag named
 * by index is set. The first click sets that flag, animates the badge out and, after a 0.5 delay,
 * opens the currency promotion popup with 50.
 */
using DG.Tweening;

using QuaroRio.Entities;
using QuaroRio.Utilities;

namespace QuaroRio.Application.Misc.Buttons
{
    public class Social : Button
    {
        [UnityEngine.Header("Entity references")]
        public Controller controller;

        [UnityEngine.Header("Social references")]
        public Node background;

        [UnityEngine.Header("SocialButton settings")]
        public string index;

        // Constructors

        protected override void OnCreate()
        {
            base.OnCreate();

            // The flag is checked once per creation, so once it is set the badge stays hidden.
            if (Storage.GetBool(index) == false)
            {
                background.Create();
                background.SetPosition(0, 35);
                background.SetFade(0);

                // The badge starts at (0, 35), fully transparent. After a 1 delay it fades in and
                // shifts by -100 on y with an elastic ease, as two parallel sequences.
                background.Spawn(background.Sequence(
                                Tweener_Delay.Delay(background, 1),
                                Tweener_Color.Fade(background, 0.6, 1).SetEase(Ease.OutElastic, 0, 0.6f)),
                        background.Sequence(
                                Tweener_Delay.Delay(background, 1),
                                Tweener_Move.MoveBy(background, 0.6, 0, -100).SetEase(Ease.OutElastic, 0, 0.6f)));
            }
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // The badge is destroyed together with the button.
            background.Destroy();
        }

        // Handlers

        protected override void OnPointerClick()
        {
            base.OnPointerClick();

            // If background was create than destroy this
            if (background.states.create && Storage.GetBool(index) == false)
            {
                // Save status
                Storage.SetBool(index, true);

                // The exit mirrors the entry: the badge shifts back by 100 and fades out, and it
                // is destroyed when the move finishes. Because the flag is set first, the
                // promotion is shown only on this first click.
                background.Spawn(
                        background.Sequence(
                                Tweener_Color.Fade(background, 0.6, 0).SetEase(Ease.InElastic, 0, 0.6f)),
                        background.Sequence(
                                Tweener_Move.MoveBy(background, 0.6, 0, 100).SetEase(Ease.InElastic, 0, 0.6f),
                                Tweener_Misc.Finish(background, () =>
                                {
                                    background.Destroy();
                                })));

                // Delay and add promotion coins
                Sequence(Tweener_Delay.Delay(this, 0.5), Tweener_Misc.Finish(this, () =>
                         {
                            // Show promotion
                            controller.popups.currency.promotion.Show(50);
                         }));
            }
        }
    }
}
