/*
 * A button tile in a promotion ladder that looks and acts according to where its index sits
 * against the promotion screen's current index. The tile moves through NORMAL, CURRENT and
 * COMPLETE through ChangeState. ChangeState runs shared cleanup, stores the old state and calls
 * the matching handler. Only a CURRENT tile takes clicks: it shows a reward popup for its index
 * and then becomes COMPLETE. That change makes OnComplete tell the promotion screen the step is
 * done. Tile 7 is the last step, with its own colour and its own reward path.
 */
using UnityEngine;
using UnityEngine.EventSystems;

using TMPro;
using DG.Tweening;

using QuaroRio.Application.Entities;
using QuaroRio.Entities;

namespace QuaroRio.Application.Misc
{
    public class DisplayPromotionElement : QuaroRio.Entities.Button
    {
        [HeaderAttribute("Entity references")]
        public new Controller controller;

        [HeaderAttribute("DisplayPromotionElement references")]
        public Texts text1;
        public Texts text2;

        public Node decoration1;
        public Node decoration2;

        [HeaderAttribute("DisplayPromotionElement settings")]
        public int index;
        /// <summary>
        /// previousState lets OnComplete tell a fresh claim (coming from CURRENT)
        /// apart from a tile that was built as already complete.
        /// </summary>
        protected State previousState = State.NONE;
        /// <summary>
        /// Starts at NONE; ChangeState has no handler for NONE, so a tile shows nothing
        /// state-specific until a real state is set.
        /// </summary>
        protected State state = State.NONE;

        public enum State
        {
            NONE,
            NORMAL,
            COMPLETE,
            CURRENT
        }

        protected override void OnCreate()
        {
            base.OnCreate();

            Node_Scale.SetScale(this, 1);

            // Exactly one of the three comparisons holds, so each create ends with one ChangeState
            // call: below the screen's index is COMPLETE, equal is CURRENT, above is NORMAL.
            if (index == controller.screens.promotion.GetIndex())
                ChangeState(State.CURRENT);

            if (index < controller.screens.promotion.GetIndex())
                ChangeState(State.COMPLETE);

            if (index > controller.screens.promotion.GetIndex())
                ChangeState(State.NORMAL);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
        }

        protected override void OnPointerClick()
        {
            base.OnPointerClick();

            // An index outside 1 to 7 leaves value at 0.
            int value = 0;

            switch (index)
            {
                case 1: value = 50; break;
                case 2: value = 100; break;
                case 3: value = 250; break;
                case 4: value = 500; break;
                case 5: value = 800; break;
                case 6: value = 1500; break;
                case 7: value = 5000; break;
            }

            // Clicks in NORMAL or COMPLETE do nothing beyond the base handler, since only the
            // CURRENT tile grants a reward.
            if (state is State.CURRENT)
            {
                switch (index)
                {
                    case 1:
                    case 2:
                    case 3:
                    case 4:
                    case 5:
                    case 6:
                        {
                            controller.popups.currency.promotion.Show(value);
                        }
                        break;

                    case 7:
                        {
                            // For tile 7 the promotion screen is closed first, then a reward popup
                            // is picked.
                            controller.screens.promotion.OnClose();

                            // A random skin unlock is shown only when the store reports currency
                            // items and skin items, both counted above zero. Otherwise tile 7
                            // falls back to the currency popup with 5000.
                            if(controller.controllers.store.GetCurrencyItemsCount(Item.Type.NONE, false) > 0 &&
                                controller.controllers.store.GetItemsCount(Item.Type.SKIN) > 0)
                            {
                                if (controller.controllers.store.GetItemsCount(Item.Type.SKIN) > 0)
                                    controller.popups.unlock.random.Show(Item.Type.SKIN, () => { }, true);
                            }
                            else
                            {
                                controller.popups.currency.promotion.Show(value);
                            }
                        }
                        break;
                }

                // The tile becomes COMPLETE after any reward path. Because the old state was
                // CURRENT, OnComplete goes on to call the screen's OnComplete.
                ChangeState(State.COMPLETE);
            }
        }

        protected virtual void OnNormal()
        {
            // A NORMAL tile takes no clicks; only text1 is shown.
            SetInteractions(false);

            switch (index)
            {
                case 1:
                case 2:
                case 3:
                case 4:
                case 5:
                case 6:
                    {
                        Node_Color.SetColor(this, 0.227450982f, 0.5529412f, 0.7058824f, 1f);
                    }
                    break;

                case 7:
                    {
                        // Tile 7 gets its own colour in every state; OnComplete sets it again.
                        Node_Color.SetColor(this, 0.7215686f, 0.1254902f, 1f, 1f);
                    }
                    break;
            }

            text1.Create();
        }

        protected virtual void OnCurrent()
        {
            // Only the CURRENT state turns interactions on, which makes it the one clickable
            // state.
            SetInteractions(true);

            switch (index)
            {
                case 1:
                case 2:
                case 3:
                case 4:
                case 5:
                case 6:
                    {
                        Node_Color.SetColor(this, 0.227450982f, 0.5529412f, 0.7058824f, 1f);

                        // Spawn gets two looping sequences: one pulses the scale to 1.02 twice and
                        // then waits, the other flashes the colour to white and back twice and
                        // then waits. Together they mark the tile that can be claimed.
                        Spawn(
                            Sequence(
                                Tweener_Delay.Delay(this, 0.6f),
                                Tweener_Scale.Scale(this, 0.1f, 1.02f).SetEase(Ease.InOutSine),
                                Tweener_Scale.Scale(this, 0.1f, 1.00f).SetEase(Ease.InOutSine),
                                Tweener_Scale.Scale(this, 0.1f, 1.02f).SetEase(Ease.InOutSine),
                                Tweener_Scale.Scale(this, 0.1f, 1.00f).SetEase(Ease.InOutSine),
                                Tweener_Delay.Delay(this, 0.6f),
                                Tweener_Misc.Loops(this)
                            ),
                            Sequence(
                                Tweener_Color.Color(this, 0.2f, 1f, 1f, 1f, 1f).SetEase(Ease.InOutSine),
                                Tweener_Color.Color(this, 0.1f, 0.227450982f, 0.5529412f, 0.7058824f, 1f).SetEase(Ease.InOutSine),
                                Tweener_Color.Color(this, 0.2f, 1f, 1f, 1f, 1f).SetEase(Ease.InOutSine),
                                Tweener_Color.Color(this, 0.1f, 0.227450982f, 0.5529412f, 0.7058824f, 1f).SetEase(Ease.InOutSine),
                                Tweener_Delay.Delay(this, 1f),
                                Tweener_Misc.Loops(this)
                            )
                        );
                    }
                    break;

                case 7:
                    {
                        Node_Color.SetColor(this, 0.7215686f, 0.1254902f, 1f, 1f);

                        Spawn(
                            Sequence(
                                Tweener_Delay.Delay(this, 0.6f),
                                Tweener_Scale.Scale(this, 0.1f, 1.02f).SetEase(Ease.InOutSine),
                                Tweener_Scale.Scale(this, 0.1f, 1.00f).SetEase(Ease.InOutSine),
                                Tweener_Scale.Scale(this, 0.1f, 1.02f).SetEase(Ease.InOutSine),
                                Tweener_Scale.Scale(this, 0.1f, 1.00f).SetEase(Ease.InOutSine),
                                Tweener_Delay.Delay(this, 0.6f),
                                Tweener_Misc.Loops(this)
                            ),
                            Sequence(
                                Tweener_Color.Color(this, 0.2f, 1f, 1f, 1f, 1f).SetEase(Ease.InOutSine),
                                Tweener_Color.Color(this, 0.1f, 0.7215686f, 0.1254902f, 1f, 1f).SetEase(Ease.InOutSine),
                                Tweener_Color.Color(this, 0.2f, 1f, 1f, 1f, 1f).SetEase(Ease.InOutSine),
                                Tweener_Color.Color(this, 0.1f, 0.7215686f, 0.1254902f, 1f, 1f).SetEase(Ease.InOutSine),
                                Tweener_Delay.Delay(this, 1f),
                                Tweener_Misc.Loops(this)
                            )
                        );
                    }
                    break;
            }

            text2.Create();
        }

        protected virtual void OnComplete()
        {
            // A completed tile takes no clicks. Tiles 1 to 6 switch to a fixed completed colour,
            // while tile 7 keeps its own.
            SetInteractions(false);

            switch (index)
            {
                case 1:
                case 2:
                case 3:
                case 4:
                case 5:
                case 6:
                    {
                        Node_Color.SetColor(this, 0f, 0.5686275f, 0.3725490f, 1f);
                    }
                    break;

                case 7:
                    {
                        Node_Color.SetColor(this, 0.7215686f, 0.1254902f, 1f, 1f);
                    }
                    break;
            }

            // A tile created straight into COMPLETE has NONE as its previous state, so it does not
            // report a completion again.
            if (previousState is State.CURRENT)
            {
                controller.screens.promotion.OnComplete();
            }

            text1.Create();
            // decoration2 is shown only in COMPLETE and is added on top of text1.
            decoration2.Create();
        }

        protected virtual void OnStateChanged()
        {
            // Stopping tweens first ends the looping pulse and flash from CURRENT, so they do not
            // run on in the next state.
            StopTweens();

            text1.Destroy();
            text2.Destroy();

            // Only tiles 1 to 6 drop decoration2 here; for tile 7 it is left as it is.
            switch (index)
            {
                case 1:
                case 2:
                case 3:
                case 4:
                case 5:
                case 6:
                    {
                        decoration2.Destroy();
                    }
                    break;
            }
        }

        protected virtual void ChangeState(State state)
        {
            // Cleanup runs before the state fields change. Then previousState takes the old state
            // so the handlers can read it.
            OnStateChanged();

            previousState = this.state;
            this.state = state;

            switch (this.state)
            {
                case State.NORMAL: OnNormal(); break;
                case State.COMPLETE: OnComplete(); break;
                case State.CURRENT: OnCurrent(); break;
            }
        }
    }
}
