using UnityEngine;
using System;

namespace QuaroRio.Platform {
	public class Share {

		public enum State {
			NONE = 0,
			SUCCESS = 1,
			SUCCESS_WITH_ANIMATION = 2,
		}

		public enum Service {
			NONE = 0,
		}

		public struct Actions {
			public Action<State,Service> picture;
			public Action<State,Service> animation;
		}

		public static Actions actions;

		#if UNITY_ANDROID
		[System.Runtime.InteropServices.DllImport ("__Internal")]
		private static extern void Share_Picture(string text);
		#endif

		public static void Picture(string text, Action<State,Service> action = null) {
			actions.picture = action;
			AndroidJavaClass cls = new AndroidJavaClass ("com.quarorio.share.Share");
			cls.CallStatic("Picture", new object[] { Application.persistentDataPath + "/share.picture.png", text });
		}

		public static void OnSuccess(State state, Service service) {
			if (actions.picture != null) {
				actions.picture (state, service);
				actions.picture = null;
			}
		}

		public static void OnError() {
			Debug.Log ("Share Error");

			if (actions.picture != null) {
				actions.picture (State.NONE, Service.NONE);
				actions.picture = null;
			}
		}

	}
}
