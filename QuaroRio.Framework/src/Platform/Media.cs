using UnityEngine;
using System.IO;
using System;

namespace QuaroRio.Platform {
	public class Media {
		#if UNITY_ANDROID
		[System.Runtime.InteropServices.DllImport ("__Internal")] private static extern void Media_OpenStore(string id, string bundle);
		[System.Runtime.InteropServices.DllImport ("__Internal")] private static extern void Media_OpenReview(string id, string bundle);
		[System.Runtime.InteropServices.DllImport ("__Internal")] private static extern void Media_OpenLink(string id);
		[System.Runtime.InteropServices.DllImport ("__Internal")] private static extern void Media_OpenApplication(string id, string bundle);
		[System.Runtime.InteropServices.DllImport ("__Internal")] private static extern void Media_OpenTwitter(string id, string name);
		[System.Runtime.InteropServices.DllImport ("__Internal")] private static extern void Media_OpenFacebook(string id);
		[System.Runtime.InteropServices.DllImport ("__Internal")] private static extern void Media_OpenInstagram(string id);
		[System.Runtime.InteropServices.DllImport ("__Internal")] private static extern void Media_OpenYoutube(string id);

		public static void OpenStore() {
			OpenStore (Settings.GetApplicationID (), Settings.GetApplicationBundle ());
		}

		public static void OpenStore(string id, string bundle) {	
			AndroidJavaClass cls = new AndroidJavaClass ("com.quarorio.media.Media");
			cls.CallStatic("OpenStore", new object[] { id, bundle });
		}

		public static void OpenReview() {
			if (!Storage.GetBool ("media.review")) {
				Storage.SetBool ("media.review", true);
				Storage.Save ();
				OpenStore ();
			} else {
				OpenStore ();
			}
		}

		public static void OpenMail() {

		}

		public static void OpenLink(string id) {	
			AndroidJavaClass cls = new AndroidJavaClass ("com.quarorio.media.Media");
			cls.CallStatic("OpenLink", new object[] { id });
		}

		public static void OpenApplication(string id, string bundle) {	
			AndroidJavaClass cls = new AndroidJavaClass ("com.quarorio.media.Media");
			cls.CallStatic("OpenApplication", new object[] { id, bundle });
		}

		public static void OpenTwitter(string id, string name) {	
			AndroidJavaClass cls = new AndroidJavaClass ("com.quarorio.media.Media");
			cls.CallStatic("OpenTwitter", new object[] { id, name });
		}

		public static void OpenFacebook(string id) {	
			AndroidJavaClass cls = new AndroidJavaClass ("com.quarorio.media.Media");
			cls.CallStatic("OpenFacebook", new object[] { id });
		}

		public static void OpenInstagram(string id) {	
			AndroidJavaClass cls = new AndroidJavaClass ("com.quarorio.media.Media");
			cls.CallStatic("OpenInstagram", new object[] { id});
		}
		
		public static void OpenYoutube(string id) {	
			AndroidJavaClass cls = new AndroidJavaClass ("com.quarorio.media.Media");
			cls.CallStatic("OpenYoutube", new object[] { id });
		}

		public static void OpenTwitter(){

		}

		public static void OpenFacebook(){

		}

		public static void OpenInstagram(){

		}
			
		public static void OpenYoutube(){
			
		}

		public static void OpenPublisherTwitter(){

		}

		public static void OpenPublisherFacebook(){

		}

		public static void OpenPublisherInstagram(){

		}

		public static void OpenPublisherYoutube(){

		}
			
		public static void ChangeIcon(string id) { }


		#endif

		private static Texture2D screenshotBuffer;

		public static void MakeScreenshot(RenderTexture texture, Action onPrepare, Action onRender, Action onFinish, float x, float y) {
			onPrepare ();

			onRender ();

			onFinish ();

			RenderTexture.active = texture;

			if (screenshotBuffer == null || screenshotBuffer.width != texture.width || screenshotBuffer.height != texture.height)
				screenshotBuffer = new Texture2D (texture.width, texture.height);

			screenshotBuffer.ReadPixels (new Rect (x, y, texture.width, texture.height), 0, 0);
			screenshotBuffer.Apply ();
		}


		public static void SaveScreenshot() {
			File.WriteAllBytes (Application.persistentDataPath + "/share.picture.png", screenshotBuffer.EncodeToPNG());
		}
	}
}
