/*
 * Base node for scene controllers. It supplies screen size, mouse input and orthographic camera
 * bounds, plus a pause flag with hooks. Its purchase and analytics callbacks are overridable and
 * return empty defaults here.
 */
using UnityEngine;
using QuaroRio;
using QuaroRio.Entities;

namespace QuaroRio.Controllers {
	public class Controller : Node {
		protected bool pause;
		public virtual float GetWidth() {
			return Screen.width;
		}
		public virtual float GetHeight() {
			return Screen.height;
		}
		public virtual Vector2 GetMousePosition() {
			return Input.mousePosition;
		}
		public virtual bool GetMouseState() {
			return Input.GetMouseButton(0);
		}
		/// <summary>
		/// Returns bounds centred on the origin, sized from the camera's orthographic size and the
		/// screen aspect. Size 5 on a 1920x1080 screen gives height 10 and width about 17.78, so
		/// max is (8.89, 5) and min is (-8.89, -5). Since the base GetCamera returns null, a
		/// subclass has to override it.
		/// </summary>
		public virtual Bounds GetCameraBounds() {
			var screenAspect = (float)Screen.width / (float)Screen.height;
			var cameraHeight = GetCamera().orthographicSize * 2;
			return new Bounds(new Vector3(0, 0, 0), new Vector3(cameraHeight * screenAspect, cameraHeight, 0));
		}
		public virtual Vector2 GetBoundsMax() {
			return new Vector2(GetCameraBounds().max.x, GetCameraBounds().max.y);
		}
		public virtual Vector2 GetBoundsMin() {
			return new Vector2(GetCameraBounds().min.x, GetCameraBounds().min.y);
		}
		public virtual Camera GetCamera() {
			return null;
		}
		protected virtual void OnApplicationPause() {}
		protected virtual void OnApplicationFocus() {}
		private void OnApplicationPause(bool isPaused) {}
		protected virtual void OnPause() {}
		protected virtual void OnResume() {}
		/// <summary>
		/// Sets the flag directly without calling OnPause or OnResume.
		/// </summary>
		public virtual void SetPause(bool pause) {
			this.pause = pause;
		}
		/// <summary>
		/// Calls OnPause only on a change from running to paused; further calls do nothing until
		/// Resume.
		/// </summary>
		public virtual void Pause() {
			if (pause == false) {
				pause = true;
				OnPause();
			}
		}
		public virtual void Resume() {
			if (pause == true) {
				pause = false;
				OnResume();
			}
		}
		public virtual void SwitchPause() {
			if (pause == true) {
				Resume();
			} else {
				Pause();
			}
		}
		public virtual bool IsPause() {
			return pause;
		}
		public virtual void OnPurchaseRestore(string parameter) {}
		public virtual void OnPurchaseReady(string parameter) {}
		// Analytics sector
		public virtual string GetScreenName() {
			return string.Empty;
		}
		public virtual int GetSessionCount() {
			return 0;
		}
		public virtual int GetPlayTime() {
			return 0;
		}
		public virtual int GetBeginCurrency() {
			return 0;
		}
		public virtual int GetCurrency() {
			return 0;
		}
		public virtual float GetLevelProgress() {
			return 0;
		}
		public virtual Node GetProcessPopup() {
			return null;
		}
	}
}
