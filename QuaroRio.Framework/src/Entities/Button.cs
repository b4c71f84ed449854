/*
 * Button node that turns Unity pointer events into inspector UnityEvents, plus optional sound,
 * sprite swap and scale tween feedback for each event. Each pointer handler first checks the
 * interactable flag. The virtual hook then invokes its event and runs the audio, sprite and scale
 * steps in that order. Pressing sets active, and while active is set FixedUpdate raises the move
 * event every physics step until release. Enabling or disabling interactions also swaps the sprite
 * and copies the flag onto a UI Button component when one is present.
 */
using System;
using UnityEngine;
using QuaroRio.Audio;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Events;

namespace QuaroRio.Entities {
	public class Button : Node, IPointerClickHandler, IPointerDownHandler, IPointerEnterHandler, IPointerExitHandler, IPointerUpHandler, ISelectHandler {
		/// <summary>
		/// True between pointer down and pointer up; FixedUpdate uses it to raise the move event
		/// each step.
		/// </summary>
		protected bool active = false;
		[Header("Button settings")]
		protected bool interactable = true;
		[Header("Button references")]
		public ButtonSprites buttonSprites;
		public ButtonScale buttonScale;
		public ButtonAudio buttonAudio;
		[Header("Button events")]
		[SerializeField] protected UnityEvent pointerClick;
		[SerializeField] protected UnityEvent pointerUp;
		[SerializeField] protected UnityEvent pointerDown;
		[SerializeField] protected UnityEvent pointerMove;
		/// <summary>
		/// Runs the base start only when this is the only Node component on the object; otherwise
		/// base.Start is not called from here.
		/// </summary>
		protected override void Start() {
			var components = GetComponents<Node>();
			if (components.Length == 1) {
				base.Start();
			}
		}
		/// <summary>
		/// Saves the current Image or SpriteRenderer sprite as the enabled sprite, and as the up
		/// and exit sprites where those are unset. Releasing or leaving then restores the original
		/// look. If both components exist, the SpriteRenderer's sprite ends up in onEnabled.
		/// </summary>
		protected override void OnStart() {
			base.OnStart();
			if (GetComponent<Image>() != null) {
				if (buttonSprites.onPointerUp == null) {
					buttonSprites.onPointerUp = GetComponent<Image>().sprite;
				}
				if (buttonSprites.onPointerExit == null) {
					buttonSprites.onPointerExit = GetComponent<Image>().sprite;
				}
				buttonSprites.onEnabled = GetComponent<Image>().sprite;
			}
			if (GetComponent<SpriteRenderer>() != null) {
				if (buttonSprites.onPointerUp == null) {
					buttonSprites.onPointerUp = GetComponent<SpriteRenderer>().sprite;
				}
				if (buttonSprites.onPointerExit == null) {
					buttonSprites.onPointerExit = GetComponent<SpriteRenderer>().sprite;
				}
				buttonSprites.onEnabled = GetComponent<SpriteRenderer>().sprite;
			}
		}
		protected override void OnCreate() {
			base.OnCreate();
			// Clears any press state carried from before creation.
			active = false;
		}
		protected override void OnDestroy() {
			base.OnDestroy();
		}
		public void OnPointerEnter(PointerEventData e) {
			if (interactable == true) {
				OnPointerEnter();
			}
		}
		public void OnPointerExit(PointerEventData e) {
			if (interactable == true) {
				OnPointerExit();
			}
		}
		public void OnPointerDown(PointerEventData e) {
			// Set before the interactable check, so active tracks the press even while
			// interactions are off; OnMove still raises nothing unless interactable.
			active = true;
			if (interactable == true) {
				OnPointerDown();
			}
		}
		public void OnPointerUp(PointerEventData e) {
			active = false;
			if (interactable == true) {
				OnPointerUp();
			}
		}
		public void OnPointerClick(PointerEventData e) {
			if (interactable == true) {
				OnPointerClick();
			}
		}
		/// <summary>
		/// Called from FixedUpdate each physics step while pressed; forwards to the move event only
		/// when interactable.
		/// </summary>
		public void OnMove() {
			if (interactable == true) {
				OnPointerMove();
			}
		}
		public void OnSelect(BaseEventData e) {
			if (interactable == true) {
				OnSelect();
			}
		}
		protected virtual void OnPointerEnter() {
			OnPointerEnterAudio();
			OnPointerEnterSprites();
			OnPointerEnterScale();
		}
		protected virtual void OnPointerExit() {
			OnPointerExitAudio();
			OnPointerExitSprites();
			OnPointerExitScale();
		}
		protected virtual void OnPointerDown() {
			if (pointerDown != null) {
				pointerDown.Invoke();
			}
			OnPointerDownAudio();
			OnPointerDownSprites();
			OnPointerDownScale();
		}
		protected virtual void OnPointerUp() {
			if (pointerUp != null) {
				pointerUp.Invoke();
			}
			OnPointerUpAudio();
			OnPointerUpSprites();
			OnPointerUpScale();
		}
		protected virtual void OnPointerClick() {
			if (pointerClick != null) {
				pointerClick.Invoke();
			}
			OnPointerClickAudio();
			OnPointerClickSprites();
			OnPointerClickScale();
		}
		protected virtual void OnPointerMove() {
			if (pointerMove != null) {
				pointerMove.Invoke();
			}
		}
		/// <summary>
		/// Selection plays only its sound, with no sprite or scale change.
		/// </summary>
		protected virtual void OnSelect() {
			OnSelectAudio();
		}
		/// <summary>
		/// Each audio hook plays its source through Sound.Play, so the global sound switch can
		/// silence it; an unset source is skipped.
		/// </summary>
		protected virtual void OnPointerEnterAudio() {
			if (buttonAudio.onPointerEnter != null) {
				Sound.Play(buttonAudio.onPointerEnter);
			}
		}
		protected virtual void OnPointerExitAudio() {
			if (buttonAudio.onPointerExit != null) {
				Sound.Play(buttonAudio.onPointerExit);
			}
		}
		protected virtual void OnPointerDownAudio() {
			if (buttonAudio.onPointerDown != null) {
				Sound.Play(buttonAudio.onPointerDown);
			}
		}
		protected virtual void OnPointerUpAudio() {
			if (buttonAudio.onPointerUp != null) {
				Sound.Play(buttonAudio.onPointerUp);
			}
		}
		protected virtual void OnPointerClickAudio() {
			if (buttonAudio.onPointerClick != null) {
				Sound.Play(buttonAudio.onPointerClick);
			}
		}
		protected virtual void OnSelectAudio() {
			if (buttonAudio.onSelect != null) {
				Sound.Play(buttonAudio.onSelect);
			}
		}
		protected virtual void OnPointerEnterSprites() {
			if (buttonSprites.onPointerEnter != null) {
				Node_Misc.ChangeSprite(this, buttonSprites.onPointerEnter);
			}
		}
		/// <summary>
		/// Falls back to the enabled sprite when no exit sprite is set, so leaving restores a
		/// resting image.
		/// </summary>
		protected virtual void OnPointerExitSprites() {
			if (buttonSprites.onPointerExit != null) {
				Node_Misc.ChangeSprite(this, buttonSprites.onPointerExit);
			} else {
				Node_Misc.ChangeSprite(this, buttonSprites.onEnabled);
			}
		}
		protected virtual void OnPointerDownSprites() {
			if (buttonSprites.onPointerDown != null) {
				Node_Misc.ChangeSprite(this, buttonSprites.onPointerDown);
			}
		}
		protected virtual void OnPointerUpSprites() {
			if (buttonSprites.onPointerUp != null) {
				Node_Misc.ChangeSprite(this, buttonSprites.onPointerUp);
			} else {
				Node_Misc.ChangeSprite(this, buttonSprites.onEnabled);
			}
		}
		protected virtual void OnPointerClickSprites() {
			if (buttonSprites.onPointerClick != null) {
				Node_Misc.ChangeSprite(this, buttonSprites.onPointerClick);
			}
		}
		protected virtual void OnSelectSprites() {
			if (buttonSprites.onSelect != null) {
				Node_Misc.ChangeSprite(this, buttonSprites.onSelect);
			}
		}
		/// <summary>
		/// A scale of 0 turns this step off. Each scale hook stops the tween named
		/// button.animation, then starts its own under the same name. A new pointer state therefore
		/// interrupts the previous animation instead of stacking on it.
		/// </summary>
		protected virtual void OnPointerEnterScale() {
			if (buttonScale.onPointerEnter.scale != 0) {
				StopTween("button.animation");
				Sequence(
					Tweener_Scale.Scale(this, buttonScale.onPointerEnter.time, buttonScale.onPointerEnter.scale),
					Tweener_Misc.Name(this, "button.animation")
				);
			}
		}
		protected virtual void OnPointerExitScale() {
			if (buttonScale.onPointerExit.scale != 0) {
				StopTween("button.animation");
				Sequence(
					Tweener_Scale.Scale(this, buttonScale.onPointerExit.time, buttonScale.onPointerExit.scale),
					Tweener_Misc.Name(this, "button.animation")
				);
			}
		}
		protected virtual void OnPointerDownScale() {
			if (buttonScale.onPointerDown.scale != 0) {
				StopTween("button.animation");
				Sequence(
					Tweener_Scale.Scale(this, buttonScale.onPointerDown.time, buttonScale.onPointerDown.scale),
					Tweener_Misc.Name(this, "button.animation")
				);
			}
		}
		protected virtual void OnPointerUpScale() {
			if (buttonScale.onPointerUp.scale != 0) {
				StopTween("button.animation");
				Sequence(
					Tweener_Scale.Scale(this, buttonScale.onPointerUp.time, buttonScale.onPointerUp.scale),
					Tweener_Misc.Name(this, "button.animation")
				);
			}
		}
		protected virtual void OnPointerClickScale() {
			if (buttonScale.onPointerClick.scale != 0) {
				StopTween("button.animation");
				Sequence(
					Tweener_Scale.Scale(this, buttonScale.onPointerClick.time, buttonScale.onPointerClick.scale),
					Tweener_Misc.Name(this, "button.animation")
				);
			}
		}
		protected virtual void OnSelectScale() {
			if (buttonScale.onSelect.scale != 0) {
				StopTween("button.animation");
				Sequence(
					Tweener_Scale.Scale(this, buttonScale.onSelect.time, buttonScale.onSelect.scale),
					Tweener_Misc.Name(this, "button.animation")
				);
			}
		}
		/// <summary>
		/// Shows the enabled sprite and, if a UI Button component is present, makes it interactable
		/// too.
		/// </summary>
		protected virtual void OnInteractionsEnable() {
			if (buttonSprites.onEnabled != null) {
				Node_Misc.ChangeSprite(this, buttonSprites.onEnabled);
			}
			if (GetComponents().button != null) {
				GetComponents().button.interactable = true;
			}
		}
		protected virtual void OnInteractionsDisable() {
			if (buttonSprites.onDisabled != null) {
				Node_Misc.ChangeSprite(this, buttonSprites.onDisabled);
			}
			if (GetComponents().button != null) {
				GetComponents().button.interactable = false;
			}
		}
		public virtual void EnableInteractions() {
			interactable = true;
			OnInteractionsEnable();
		}
		public virtual void DisableInteractions() {
			interactable = false;
			OnInteractionsDisable();
		}
		public virtual void SetInteractions(bool interactable) {
			this.interactable = interactable;
			if (this.interactable == true) {
				OnInteractionsEnable();
			} else {
				OnInteractionsDisable();
			}
		}
		public virtual bool IsInteractable() {
			return interactable;
		}
		/// <summary>
		/// Raises the move event once per fixed step for as long as the pointer is held.
		/// </summary>
		protected override void FixedUpdate() {
			base.FixedUpdate();
			if (active == true) {
				OnMove();
			}
		}
		#region Classes
		/// <summary>
		/// One optional AudioSource per pointer event; null means silent.
		/// </summary>
		[Serializable]
		public struct ButtonAudio {
			public AudioSource onPointerEnter;
			public AudioSource onPointerExit;
			public AudioSource onPointerDown;
			public AudioSource onPointerUp;
			public AudioSource onPointerClick;
			public AudioSource onSelect;
		}
		[Serializable]
		public struct ButtonScale {
			public ButtonScaleParameter onPointerEnter;
			public ButtonScaleParameter onPointerExit;
			public ButtonScaleParameter onPointerDown;
			public ButtonScaleParameter onPointerUp;
			public ButtonScaleParameter onPointerClick;
			public ButtonScaleParameter onSelect;
		}
		/// <summary>
		/// Target scale and tween duration for one event; a scale of 0 means no tween.
		/// </summary>
		[Serializable]
		public struct ButtonScaleParameter {
			public double scale;
			public double time;
		}
		/// <summary>
		/// One sprite per state. OnStart fills onEnabled from the current sprite, and it is the
		/// fallback for exit and up.
		/// </summary>
		[Serializable]
		public struct ButtonSprites {
			public Sprite onPointerEnter;
			public Sprite onPointerExit;
			public Sprite onPointerDown;
			public Sprite onPointerUp;
			public Sprite onPointerClick;
			public Sprite onSelect;
			public Sprite onDisabled;
			public Sprite onEnabled;
		}
		#endregion
	}
}
