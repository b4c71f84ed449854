/*
 * A button that previews the next skin plate and opens the skin unlock popup when pressed.
 * OnCreate builds a fixed skin Item. OnUpdateData refreshes the stage counter child, takes the
 * item's index from the environment, loads the plate mesh and texture, starts a looping rotation
 * and shakes the button. A click computes the next plate index and shows the unlock popup with a
 * type based on whether that plate is already unlocked. OnDestroy also destroys the plate.
 */
using System;

using UnityEngine;

using DG.Tweening;
using UnityEngine.EventSystems;

using QuaroRio.Entities;

using QuaroRio.Application.Entities;

namespace QuaroRio.Application.Misc
{
    public class DisplaySkinElement : QuaroRio.Entities.Button
    {
        [HeaderAttribute("Entity references")]
        public new Controller controller;

        [HeaderAttribute("DisplayStoreElement references")]
        public States states;
        public Elements elements;

        private Item item;

        [System.Serializable]
        public struct States
        {
            public DisplaySkinElementState stage;
        }

        [System.Serializable]
        public struct Elements
        {
            public Node plate;
        }

        protected override void OnCreate()
        {
            base.OnCreate();

            // The item is built with fixed values here; OnUpdateData later replaces its index with
            // the environment's current skin index.
            var item = new Item();

            item.index = 2001;
            item.type = Item.Type.SKIN;
            item.state = Item.State.NORMAL;
            item.action = Item.Action.RANDOM;
            item.category = Item.Category.STAGE;
            item.stage = 3;

            this.item = item;
        }

        public virtual void Show()
        {
            // Show places the button at (-130, -380) before scaling it to 0.9 over 0.2 seconds.
            Node_Position.SetPosition(this, -130, -380);

            Sequence(
                Tweener_Scale.Scale(this, 0.2f, 0.9f)
            );
        }

        public virtual void Hide()
        {
            Sequence(
                Tweener_Scale.Scale(this, 0.2f, 0f)
            );
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            elements.plate.Destroy();
        }

        protected override void OnPointerClick()
        {
            base.OnPointerClick();

            // The skin pool index is item.index minus 2002, so an item index of 2003 picks entry
            // 1.
            var skinIndex = item.index - 2002;

            // The next plate wraps with the modulo: plateIndex 4 with 5 plates gives (4 + 1) % 5 =
            // 0.
            var plateIndex = (controller.counter.values.plateIndex + 1) % controller.elements.skinPool[skinIndex].plates;

            // Closing the popup resumes the controller. The popup shows UNLOCKED when the next
            // plate is unlocked and NEXTSKIN when it is not.
            controller.popups.unlock.skin.Show(() => 
            {
                controller.Resume();
            },
            controller.counter.IsPlateUnlock(plateIndex) ? Popups.UnlockSkin.UnlockType.UNLOCKED : Popups.UnlockSkin.UnlockType.NEXTSKIN);
        }



        public virtual void OnUpdateData()
        {
            // The stage child is updated with the item before its index is overwritten below.
            states.stage.UpdateItem(item);

            item.index = controller.environment.index.skin;

            var skinIndex = item.index - 2002;
            var platformIndex = (controller.environment.GetScheme(controller.counter.values.plateIndex + 1).platformIndex).ToInt();

            // The texture path joins the skin index and the next scheme's platform index, so 2003
            // and 1 give "Platform/2003/1".
            var path = "Platform/" + item.index + "/" + platformIndex;

            elements.plate.Create();

            elements.plate.GetComponent<MeshFilter>().mesh = controller.environment.GetSkinScheme(skinIndex).meshFilter.sharedMesh;

            Node_Misc.SetTexture(elements.plate, path);

            // Old tweens are stopped before the rotation is reset and a new loop starts, so
            // repeated calls do not stack rotation loops.
            elements.plate.StopTweens();

            Node_Rotation.SetRotation(elements.plate, -45f, -60f, 0f);

            // The plate swings between -60 and 60 degrees on its second axis, 3 seconds each way,
            // and loops.
            elements.plate.Sequence(
                Tweener_Rotate.Rotate(elements.plate, 3f, -45f, 60f, 0f),
                Tweener_Rotate.Rotate(elements.plate, 3f, -45f, -60f, 0f),
                Tweener_Misc.Loops(elements.plate)
            );
            
            // The shake offsets +10, -20, +20, -10 add up to zero, so the button ends where it
            // started.
            Sequence(
                Tweener_Move.MoveBy(this, 0.1f, 10, 0).SetEase(Ease.InSine),
                Tweener_Move.MoveBy(this, 0.1f, -20, 0).SetEase(Ease.InSine),
                Tweener_Move.MoveBy(this, 0.1f, 20, 0).SetEase(Ease.InSine),
                Tweener_Move.MoveBy(this, 0.1f, -10, 0).SetEase(Ease.InSine)
            );
        }
    }
}
