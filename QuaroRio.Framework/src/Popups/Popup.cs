/*
 * Shows and hides a Node-based popup, guarding each call on states.create and on whether GetTween
 * returns a tween under "tween.show" or "tween.hide". A callback stored by Show or Hide runs once
 * from OnShow or OnHide, while a call made in the wrong state or while guarded is dropped without
 * running its callback.
 */
using System;
using UnityEngine;

namespace QuaroRio.Popups
{
	public class Popup : Node
	{

		protected Action showAction;
		protected Action hideAction;

		public void Show (Action action = null) {
			if (states.create == false) {
				if (GetTween("tween.show") == null) {
					this.showAction = action;
					// A CustomShow override that returns true skips Create and OnShow here, so the
					// stored showAction runs only once that override calls OnShow itself.
					if (CustomShow() == false) {
						Create (true);
						OnShow ();
					}
				}
			}
		}

		public void Hide (Action action = null) {
			if (states.create == true) {
				if (GetTween("tween.hide") == null) {
					this.hideAction = action;
					if (CustomHide() == false) {
						Destroy (true);
						OnHide ();
					}
				}
			}
		}

		public void Toogle (Action action = null) {
			if (states.create == true) {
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
				Debug.Log ("Popup back");
			}
			
		}

	}

}
