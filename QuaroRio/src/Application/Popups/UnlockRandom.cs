/*
 * Popup that unlocks a random store item of a given type. Show picks a random index, marks that
 * item, optionally charges its price and stores type and index. CustomShow reads them to animate
 * the matching preview (a ball texture, a skin platform mesh or a song title) along with its
 * title, a tinted background, a spinning decoration and a delayed close button. CustomHide
 * animates every part out and, after 0.5 seconds, destroys the popup and runs OnHide, which
 * destroys the close button. OnClose passes the stored hideAction to Hide.
 */
using System;
using DG.Tweening;
using QuaroRio.Audio;
using QuaroRio.Application.Misc;
using QuaroRio.Application.Popups;
using UnityEngine;

namespace QuaroRio.Application.Popups
{
	public class UnlockRandom : Popup
	{
		[Serializable]
		public struct Buttons
		{
			public QuaroRio.Entities.Button close;
		}

		[Serializable]
		public struct Texts
		{
			public QuaroRio.Entities.Texts title1;
			public QuaroRio.Entities.Texts title2;
			public QuaroRio.Entities.Texts title3;
		}

		[Serializable]
		public struct Audio
		{
			public AudioSource action;
		}

		[Header("UnlockRandom references")]
		public Buttons buttons;
		public Texts texts;
		[Header("UnlockRandom references")]
		public Node background;
		public Node decoration;
		public Node element1;
		public Node element2;
		public Node element3;
		[Header("UnlockIndex audio references")]
		public Audio audio;
		/// <summary>
		/// Set by Show and read by CustomShow, so CustomShow must run after Show has stored them;
		/// type picks the switch case and index picks the asset.
		/// </summary>
		protected Item.Type type;
		protected int index;

		public override void OnShow()
		{
			base.OnShow();
		}

		public override void OnHide()
		{
			base.OnHide();
			buttons.close.Destroy();
		}

		public virtual void Show(Item.Type type, System.Action action, bool currency = true)
		{
			hideAction = action;

			// The random index is chosen before anything else because the state change, the price
			// and the preview all look up the item by this index.
			index = controller.controllers.store.GetRandomIndex (type);
			this.type = type;

			// Songs are put into the NORMAL state; every other type becomes SELECTED.
			if (type != Item.Type.SONG)
			controller.controllers.store.GetItemByIndex (type, index).ChangeState (controller, Item.State.SELECTED, false);
			else
			controller.controllers.store.GetItemByIndex (type, index).ChangeState (controller, Item.State.NORMAL, false);

			// currency defaults to true, so the price is charged unless the caller passes false. A
			// price of 100 passes -100 to OnCurrency, and the counter is then saved.
			if (currency)
			{
				controller.counter.OnCurrency(-controller.controllers.store.GetItemByIndex (type, index).price);
				controller.counter.Save();
			}

			base.Show();

			Sound.Play(audio.action);
		}

		public override Boolean CustomShow()
		{
			Create();
			OnShow();
			switch (type)
			{
				case Item.Type.BALL:
					{
						element1.Create();
						// The ball texture path is built from the index, so index 5 loads
						// "Balls/5".
						element1.SetTexture("Balls/"+index);
						element1.SetFade(0f);
						element1.SetScale(0f);
						// Three sequences run side by side: a scale-in after 0.2 seconds, a
						// fade-in after 0.2 seconds, and a looping rotation that turns 90 degrees
						// every 3 seconds.
						element1.Spawn(element1.Sequence(element1.Delay(0.2f), element1.Scale(0.6f, 300f).SetEase(Ease.OutElastic)), element1.Sequence(element1.Delay(0.2f), element1.Fade(0.6f, 1f).SetEase(Ease.OutElastic)), element1.Sequence(element1.RotateBy(3f, 0f, -90f, 0f), element1.Loops()));
						texts.title1.Create();
						texts.title1.SetFade(0);
						texts.title1.SetPosition(0, -300);
						texts.title1.Spawn(texts.title1.Sequence(texts.title1.MoveBy(0.6f, 0, -200).SetEase(Ease.OutElastic)), texts.title1.Sequence(texts.title1.Fade(0.6f, 1f).SetEase(Ease.OutElastic)));
						break;
					}
				case Item.Type.SKIN:
					{
						// Math.Range combines 0, index - 2002 and the last skinPool index to pick
						// the scheme; index 2003 gives an offset of 1.
						int scheme = Math.Range (0, index - 2002, controller.elements.skinPool.Length - 1);
						// The modulo keeps the plate inside the scheme's plate count: a platform
						// index of 7 and 5 plates gives plate 2.
						int schemePlatformIndex = controller.environment.GetScheme().platformIndex.ToInt("no additional info") % controller.elements.skinPool[scheme].plates;
						// With index 2003 and plate 2 the texture path is "Platform/2003/2".
						string link = "Platform/" + index + "/" + schemePlatformIndex;
						element2.Create();
						// The preview takes the scheme's shared mesh, so it shows the same
						// geometry that the skin uses in the environment.
						element2.GetComponent<MeshFilter>().mesh = controller.environment.GetSkinScheme(scheme).meshFilter.sharedMesh;
						element2.SetTexture(link);
						element2.SetScale(0f);
						element2.SetRotation(-45f, -60f, 0f);
						// After scaling in, the platform swings between a yaw of 60 and -60
						// degrees over 3 seconds each way, restarting on every loop.
						element2.Spawn(element2.Sequence(element2.Delay(0.2f), element2.Scale(0.6f, 20, 20, 20).SetEase(Ease.OutElastic)), element2.Sequence( element2.Sequence(element2.Rotate(3f, -45f, 60f, 0f), element2.Rotate(3f, -45f, -60f, 0f), element2.Loops(LoopType.Restart))));
						texts.title2.Create();
						texts.title2.SetFade(0);
						texts.title2.SetPosition(0, -300);
						texts.title2.Spawn(texts.title2.Sequence(texts.title2.MoveBy(0.6f, 0, -200).SetEase(Ease.OutElastic)), texts.title2.Sequence(texts.title2.Fade(0.6f, 1f).SetEase(Ease.OutElastic)));
						break;
					}
				case Item.Type.SONG:
					{
						element3.Create();
						QuaroRio.Entities.Texts txt = element3.GetComponentInChildren<QuaroRio.Entities.Texts>();
						// index is used directly as a position in songs.levels, so it has to fall
						// inside that list.
						SongData info = controller.controllers.songs.levels[index];
						txt.SetData(new string[]{ info.title });
						element3.Spawn(element3.Sequence(element3.Delay(0.2f).SetEase(Ease.OutElastic)), element3.Sequence(element3.Delay(0.2f), element3.Fade(0.6f, 1f).SetEase(Ease.OutElastic)));
						texts.title3.Create();
						texts.title3.SetFade(0);
						texts.title3.SetPosition(0, -300);
						texts.title3.Spawn(texts.title3.Sequence(texts.title3.MoveBy(0.6f, 0, -200).SetEase(Ease.OutElastic)), texts.title3.Sequence(texts.title3.Fade(0.6f, 1f).SetEase(Ease.OutElastic)));
						break;
					}
			}

			background.Create();
			// The background starts opaque white and, after 0.05 seconds, is tinted over 0.3
			// seconds to a dark grey of 0.12.
			background.SetColor(1, 1, 1, 1);
			background.Sequence(background.Delay(0.05f), background.Color(0.3f, 0.12f,0.12f,0.12f, 1f));
			decoration.Create();
			decoration.SetFade(0f);
			decoration.SetScale(0f);
			decoration.SetRotation(0f);
			// The decoration only fades to 0.4 opacity, so it stays faint behind the preview, and
			// it keeps rotating 10 degrees per second in a loop.
			decoration.Spawn(decoration.Sequence(decoration.Delay(0.3f), decoration.Fade(0.6f, 0.4f).SetEase(Ease.OutElastic)), decoration.Sequence(decoration.Delay(0.3f), decoration.Scale(0.6f, 1).SetEase(Ease.OutElastic)), decoration.Sequence(decoration.RotateBy(1f, 0f,0f,10f), decoration.Loops()));
			buttons.close.Create();
			buttons.close.SetFade(0);
			buttons.close.SetScale(1);
			buttons.close.SetPosition(0, 300);
			// Interaction is turned on here and turned off first in CustomHide, so the button
			// takes no input while it animates out.
			buttons.close.SetInteractions(true);
			// The close button waits 1 second before it fades and moves in, so the preview is seen
			// first.
			buttons.close.Spawn(buttons.close.Sequence(buttons.close.Delay(1), buttons.close.Fade(0.6f, 1).SetEase(Ease.OutElastic)), buttons.close.Sequence(buttons.close.Delay(1), buttons.close.MoveBy(0.6f, 0, 200).SetEase(Ease.OutElastic)));
			return true;
		}

		public override bool CustomHide()
		{
			// Each part that animates out uses StopTweens first, so a show tween still running
			// cannot fight the exit tween.
			background.Sequence(background.Delay(0.3f), background.Fade(0.2f, 0).SetEase(Ease.InQuad));
			decoration.StopTweens();
			decoration.Sequence(decoration.Fade(0.2f, 0).SetEase(Ease.InQuad));
			texts.title1.StopTweens();
			// All three titles and elements are animated out whatever the type, matching the set
			// that CustomShow can create.
			texts.title1.Spawn(texts.title1.Sequence(texts.title1.MoveBy(0.2f, 0, 800).SetEase(Ease.InQuad)), texts.title1.Sequence(texts.title1.Fade(0.2f, 0).SetEase(Ease.InQuad)));
			texts.title2.StopTweens();
			texts.title2.Spawn(texts.title2.Sequence(texts.title2.MoveBy(0.2f, 0, 800).SetEase(Ease.InQuad)), texts.title2.Sequence(texts.title2.Fade(0.2f, 0).SetEase(Ease.InQuad)));
			element1.StopTweens();
			element1.Spawn(element1.Sequence(element1.Delay(0.2f), element1.Fade(0.2f, 0).SetEase(Ease.InQuad)), element1.Sequence(element1.Delay(0.2f), element1.Scale(0.2f, 0).SetEase(Ease.InQuad)));
			element2.StopTweens();
			element2.Spawn(element2.Sequence(element2.Delay(0.2f), element2.Fade(0.2f, 0).SetEase(Ease.InQuad)), element2.Sequence(element2.Delay(0.2f), element2.Scale(0.2f, 0).SetEase(Ease.InQuad)));
			element3.StopTweens();
			element3.Spawn(element3.Sequence(element3.Delay(0.2f), element3.Fade(0.2f, 0).SetEase(Ease.InQuad)), element3.Sequence(element3.Delay(0.2f), element3.Scale(0.2f, 0).SetEase(Ease.InQuad)));
			texts.title3.StopTweens();
			texts.title3.Spawn(texts.title3.Sequence(texts.title3.MoveBy(0.2f, 0, 800).SetEase(Ease.InQuad)), texts.title3.Sequence(texts.title3.Fade(0.2f, 0).SetEase(Ease.InQuad)));
			buttons.close.SetInteractions(false);
			buttons.close.StopTweens();
			buttons.close.Spawn(buttons.close.Sequence(buttons.close.Delay(0), buttons.close.MoveBy(0.2f, 0, -100).SetEase(Ease.InQuad)), buttons.close.Sequence(buttons.close.Delay(0), buttons.close.Fade(0.2f, 0).SetEase(Ease.InQuad)));
			// The 0.5 second wait covers the longest exit: the background's 0.3 second delay plus
			// its 0.2 second fade.
			this.Sequence(this.Delay(0.5f), this.Finish(delegate
				{
					// Here the popup is destroyed before OnHide runs, which then destroys the
					// close button.
					Destroy();
					OnHide();
				}));
			return true;
		}

		public virtual void OnClose()
		{
			// Closes with the action stored by Show, so that action runs as the hide callback.
			Hide(hideAction);
		}
	}
}
