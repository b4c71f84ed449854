/*
 * Popup shown during play that pauses the game and previews a skin's platform. Show stores the
 * callback and the UnlockType, then pauses the environment and the controller. CustomShow
 * refreshes the environment indexes, builds the textured platform preview and fills the title and
 * description according to UnlockType. CustomHide animates everything out and, after 0.5 seconds,
 * runs OnHide, which destroys the close button and resumes the controller, and then destroys the
 * popup.
 */
using System;
using DG.Tweening;
using QuaroRio.Audio;
using QuaroRio.Application.Misc;
using UnityEngine.UI;
using QuaroRio.Application.Entities;
using QuaroRio.Application.Popups;
using UnityEngine;

namespace QuaroRio.Application.Popups
{
	public class UnlockSkin : Popup
	{
		[Serializable]
		public struct Buttons
		{
			public QuaroRio.Entities.Button close;
		}

		[Serializable]
		public struct Texts
		{
			public QuaroRio.Entities.Texts title;
			public QuaroRio.Entities.Texts desc;
		}

		[Serializable]
		public struct Audio
		{
			public AudioSource action;
		}

		/// <summary>
		/// NONE shows the current plate with an unlocked-count message; UNLOCKED and NEXTSKIN
		/// preview the next plate and show how many stages are left.
		/// </summary>
		public enum UnlockType
		{
			NONE = 0,
			UNLOCKED = 1,
			NEXTSKIN = 2,
		}

		[Header("UnlockSkin references")]
		public Buttons buttons;
		public Texts texts;
		[Header("UnlockSkin references")]
		public Node background;
		public Node decoration;
        public Node element;
		[Header("UnlockSkin audio references")]
        public Audio audio;
        /// <summary>
        /// Stored by Show and read by CustomShow to pick the plate and the texts.
        /// </summary>
        private UnlockType unlockType;

		public override void OnShow()
		{
			base.OnShow();
		}

		public override void OnHide()
		{
			base.OnHide();
			buttons.close.Destroy();
            // Resume undoes the SetPause(true) from Show, so each shown popup must reach OnHide or
            // the game stays paused.
            controller.Resume();
		}

		public virtual void Show(Action action, UnlockType unlockType = UnlockType.NONE)
		{
			hideAction = action;
            this.unlockType = unlockType;

            // The game is paused before base.Show so it stays still while the popup is open.
            controller.environment.OnPause(false);
            controller.SetPause(true);

			base.Show();

			Sound.Play(audio.action);
		}

		public override Boolean CustomShow()
		{
			Create();
			OnShow();
			// The indexes are refreshed first because the scheme and the texture path below read
			// environment.index.skin.
			controller.environment.UpdateIndexes();
            {
                // The offset comes from the current skin: skin 2004 gives 2, combined with 0 and
                // the last skinPool index.
                int scheme = Math.Range (controller.environment.index.skin - 2002, 0, controller.elements.skinPool.Length - 1);
                // By default the plate is the current scheme's platform index modulo the skin's
                // plate count, for example 7 % 5 = 2.
                int schemePlatformIndex = controller.environment.GetScheme().platformIndex.ToInt("no additional info") % controller.elements.skinPool[scheme].plates;
                if(unlockType != UnlockType.NONE)
                {
                    // For UNLOCKED and NEXTSKIN the plate comes from the scheme after the current
                    // plate: plateIndex 3 asks GetScheme(4).
                    schemePlatformIndex = controller.environment.GetScheme(controller.counter.values.plateIndex + 1).platformIndex.ToInt("no additional info");
                }
                // With skin 2004 and plate 2 this loads "Platform/2004/2".
                string link = "Platform/" + controller.environment.index.skin + "/" + schemePlatformIndex;
                element.Create();
                element.GetComponent<MeshFilter>().mesh = controller.environment.GetSkinScheme(scheme).meshFilter.sharedMesh;
                element.SetTexture(link);
                element.SetScale(0f);
                element.SetRotation(-45f, -60f, 0f);
                element.Spawn(element.Sequence(element.Delay (0.2f), element.Scale (0.6f, 20, 20, 20).SetEase(Ease.OutElastic)), element.Sequence( element.Sequence(element.Rotate(3f, -45f, 60f, 0f), element.Rotate(3f, -45f, -60f, 0f), element.Loops(LoopType.Restart))));
            }
            texts.title.Create();
            texts.title.SetFade(0);
            texts.title.SetPosition(0, -300);
            texts.title.Spawn(texts.title.Sequence(texts.title.MoveBy(0.6f, 0, -200).SetEase(Ease.OutElastic)), texts.title.Sequence(texts.title.Fade(0.6f, 1f).SetEase(Ease.OutElastic)));
            texts.desc.Create();
            texts.desc.SetFade(0);
            texts.desc.Sequence(texts.desc.Fade(0.6f, 1f).SetEase(Ease.OutElastic));
            // Stages left before the next unlock, for example a maximum of 10 with 7 played leaves
            // 3.
            int stagesLeft = controller.counter.StageCountMax-controller.counter.values.stageCounter;
            switch (unlockType)
            {
                case UnlockType.UNLOCKED:
                {
                    texts.title.SetText("新皮肤");
                    // Both UNLOCKED and NEXTSKIN put stagesLeft into the description; NEXTSKIN
                    // also changes the title.
                    texts.desc.SetText(stagesLeft+" 关 后解锁");
                    break;
                }
                case UnlockType.NEXTSKIN:
                {
                    texts.title.SetText("解锁新皮肤");
                    if (stagesLeft == 1)
                    texts.desc.SetText("在 "+stagesLeft+" 关以后解锁");
                    else
                    texts.desc.SetText("在 "+stagesLeft+" 关以后解锁");
                    break;
                }
                default:
                {
                    texts.title.SetText("太棒了");
                    // The default text shows unlocked plates over total plates for the current
                    // skin, such as 3/5, followed by the skin name.
                    texts.desc.SetText(controller.counter.GetUnlockPlateCount()+"/"+controller.environment.GetCurrentSkin().plates+" "+controller.environment.GetSkinName()+" 皮肤解锁");
                    break;
                }
            }

            // The background is faded to 0.8 over 0.25 seconds so the game stays faintly visible
            // behind the popup.
            background.Sequence(background.Fade(0.25f, 0.8f));
            decoration.Create();
            decoration.SetFade(0f);
            decoration.SetScale(0f);
            decoration.SetRotation(0f);
            decoration.Spawn(decoration.Sequence(decoration.Delay(0.3f), decoration.Fade(0.6f, 0.4f).SetEase(Ease.OutElastic)), decoration.Sequence(decoration.Delay(0.3f), decoration.Scale(0.6f, 1).SetEase(Ease.OutElastic)), decoration.Sequence(decoration.RotateBy(1f, 0f, 0f, 10f), decoration.Loops()));
			buttons.close.Create();
			buttons.close.SetFade(0);
			buttons.close.SetScale(1);
			buttons.close.SetPosition(0, 300);
            buttons.close.SetInteractions(true);
			// The close button appears only after a 1 second delay, while the preview is already
			// animating.
			buttons.close.Spawn(buttons.close.Sequence(buttons.close.Delay(1), buttons.close.Fade(0.6f, 1).SetEase(Ease.OutElastic)), buttons.close.Sequence(buttons.close.Delay(1), buttons.close.MoveBy(0.6f, 0, 200).SetEase(Ease.OutElastic)));
			return true;
		}

        public override bool CustomHide()
        {
            // Each part is stopped before its exit tween, so leftover show tweens do not override
            // the fade-out.
            background.Sequence(background.Delay(0.3f), background.Fade(0.2f, 0).SetEase(Ease.InQuad));
			decoration.StopTweens();
			decoration.Sequence(decoration.Fade(0.2f, 0).SetEase(Ease.InQuad));
			texts.desc.StopTweens();
            texts.desc.Sequence(texts.desc.Fade(0.2f, 0).SetEase(Ease.InQuad));
			texts.title.StopTweens();
            texts.title.Spawn(texts.title.Sequence(texts.title.MoveBy(0.2f, 0, 800).SetEase(Ease.InQuad)), texts.title.Sequence(texts.title.Fade(0.2f, 0).SetEase(Ease.InQuad))); 
            element.StopTweens();
            element.Spawn(element.Sequence(element.Delay(0.2f), element.Fade(0.2f, 0).SetEase(Ease.InQuad)), element.Sequence(element.Delay(0.2f), element.Scale(0.2f, 0).SetEase(Ease.InQuad)));
			// Input is turned off before the button animates out, so it cannot be pressed during
			// the exit.
			buttons.close.SetInteractions(false);
			buttons.close.StopTweens();
			buttons.close.Spawn(buttons.close.Sequence(buttons.close.Delay(0), buttons.close.MoveBy(0.2f, 0, -100).SetEase(Ease.InQuad)), buttons.close.Sequence(buttons.close.Delay(0), buttons.close.Fade(0.2f, 0).SetEase(Ease.InQuad)));
			// The 0.5 second wait matches the background's 0.3 second delay plus its 0.2 second
			// fade.
			this.Sequence(this.Delay(0.5f), this.Finish(delegate
				{
                    // OnHide runs before Destroy here, so the close button is destroyed and the
                    // controller is resumed first.
                    OnHide();
					Destroy();
				}));
            return true;
        }

		public virtual void OnClose()
		{
			// Hides with the callback that Show stored.
			Hide(hideAction);
		}
	}
}
