/*
 * Shows and hides a Node-based screen like the popup code, except that Show on a screen whose
 * states.create is already true, or Hide when it is false, runs the callback at once instead of
 * dropping it, so callers waiting on it still continue.
 */
using System;
using UnityEngine;

namespace QuaroRio.Screens
{
	public class Screen : Node
	{

		protected Action showAction;
		protected Action hideAction;

		public void Show (Action action = null) {
			if (states.create) {
				if (action != null) {
					action.Invoke ();
				}
			} else {
				// While GetTween returns a tween under "tween.show", the call returns without
				// storing or running the callback.
				if (GetTween("tween.show") == null) {
					this.showAction = action;
					if (CustomShow() == false) {
						Create (true);
						OnShow ();
					}
				}
			}
		}

		public void Hide (Action action = null) {
			if (states.create) {
				if (GetTween("tween.hide") == null) {
					this.hideAction = action;
					if (CustomHide() == false) {
						Destroy (true);
						OnHide ();
					}
				}
			} else {
				if (action != null) {
					action.Invoke ();
				}
			}
		}

		public void Toogle (Action action = null) {
			if (states.create) {
				this.Hide (action);
			} else {
				this.Show (action);
			}
		}

		public virtual bool CustomShow () {
			return false;
		}

		public virtual bool CustomHide () {
			return false;
		}

		public virtual void OnShow () {
			if (this.showAction != null) {
				this.showAction ();
				this.showAction = null;
			}
		}

		public virtual void OnHide () {
			if (this.hideAction != null) {
				this.hideAction ();
				this.hideAction = null;
			}
		}

		protected override void Update()
		{
			base.Update ();

			if (Input.GetKeyDown(KeyCode.Escape)) {
				Debug.Log ("Screen back");
			}
			
		}

	}

}
