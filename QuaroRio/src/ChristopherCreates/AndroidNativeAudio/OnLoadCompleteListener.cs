/*
 * Bridges the SoundPool load-complete callback to C#. The stored callback receives only the sample
 * ID; the status argument is not passed on.
 */
using UnityEngine;

namespace ChristopherCreates.AndroidNativeAudio
{
	public class OnLoadCompleteListener : AndroidJavaProxy
	{
		public System.Action<int> Callback;

		public OnLoadCompleteListener(System.Action<int> callback) : base("android.media.SoundPool$OnLoadCompleteListener")
		{
			Callback = callback;
		}

		void onLoadComplete(AndroidJavaObject soundPool, int sampleId, int status)
		{
			Callback(sampleId);
		}
	}
}
