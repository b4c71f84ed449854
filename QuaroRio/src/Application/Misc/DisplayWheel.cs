/*
 * A prize wheel. OnAction spins the background to a randomly chosen element, flashes that element
 * and reports its prize type and parameter through the callback. It then snaps the wheel back to 0
 * and lets each element refresh. A decoration wobbles during the spin and slows as the spin eases
 * out. Both the spin sequence and the wobble are named "animation", and other code checks for that
 * tween to tell whether a spin is running.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using QuaroRio.Application.Entities;
using QuaroRio.Audio;
using QuaroRio.Entities;
using UnityEngine;

namespace QuaroRio.Application.Misc
{
	public class DisplayWheel : Entity
	{
		/// <summary>
		/// Prize kinds; each wheel element carries one of these plus an int parameter.
		/// </summary>
		public enum Type {NONE, CURRENCY, BALL, PLATE}

		[Serializable]
		public struct AudioSources
		{
			public AudioSource action;
			public AudioSource complete;
		}

		[Header("Audio sources references")]
		public AudioSources audioSources;
		
		[Header("WheelDisplay references")]
		public Node background;
		public Node decoration1;
		public Node decoration2;
		
		[Header("WheelDisplay references")]
		public List<DisplayWheelElement> elements;
		
		protected override void OnCreate()
		{
			base.OnCreate();
			decoration1.StopTweens();
			Node_Rotation.SetRotation(decoration1, 0);
			Node_Rotation.SetRotation(background, 0);
			foreach (var wheelElement in elements)
			{
				wheelElement.Create(true);
			}
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();
			foreach (var wheelElement in elements)
			{
				wheelElement.Destroy(true);
			}
		}
		
		public virtual void OnAction(Action<Type, int> action)
		{
			// Each index step adds 45 degrees on top of ten full turns (3600), so index 2 gives
			// -3690. Jitter of up to 10 degrees either way stays under a quarter of a step. The
			// same index picks elements[index], so the list order has to follow the slots around
			// the wheel.
			var index = Math.Random(0, 7);
			var rotation = -(3600 + index*45) + Math.Random(-10d, 10d);
			decoration1.Sequence(decoration1.RotateBy(0.05, -20), decoration1.RotateBy(0.05, 20), Tweener_Misc.Loops(decoration1, 39, LoopType.Restart), Tweener_Misc.Name(decoration1, "animation"));
			
			// Drives the wobble tween's timeScale from 2 down to 0.4 over 4 s, matching the 4 s
			// spin, so the decoration slows as the wheel does.
			DOTween.To(value =>
			{
				decoration1.GetTween("animation").timeScale = value;
			}, 2f, 0.4f, 4f).SetEase(Ease.OutSine, 0, 6);

			background.Sequence(background.RotateBy(4, rotation).SetEase(Ease.OutSine, 0, 6), Tweener_Misc.Finish(background, () =>
			{
				var element = elements[index];
				// Three white flashes of 0.1 s each, each returning to the element's colour as
				// read when this sequence is built. The callback then receives the element's type
				// and parameter.
				element.Sequence(Tweener_Color.Color(element, 0.1, 1, 1, 1, 1), Tweener_Color.Color(element, 0.1, Node_Color.GetColor(element)), Tweener_Color.Color(element, 0.1, 1, 1, 1, 1),Tweener_Color.Color(element, 0.1, Node_Color.GetColor(element)), Tweener_Color.Color(element, 0.1, 1, 1, 1, 1), Tweener_Color.Color(element, 0.1, Node_Color.GetColor(element)), Tweener_Misc.Finish(element, () => { action.Invoke(element.type, element.parameter); }));
				Sound.Play(audioSources.complete);
			}), background.Delay(1), Tweener_Misc.Finish(background, () =>
			{
				Node_Rotation.SetRotation(background, 0);

				foreach (var item in elements)
				{
					item.UpdateStates();
				}
			}), Tweener_Misc.Name(background, "animation"));

			Sound.Play(audioSources.action);
		}
	}
}
