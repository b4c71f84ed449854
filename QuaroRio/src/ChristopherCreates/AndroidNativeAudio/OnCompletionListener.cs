/*
 * Bridges the Android MediaPlayer completion callback to C#. When playback finishes, the stored
 * callback receives that player's audio session ID.
 */
using UnityEngine;

namespace ChristopherCreates.AndroidNativeAudio
{
	public class OnCompletionListener : AndroidJavaProxy
	{
		public System.Action<int> Callback;

		public OnCompletionListener(System.Action<int> callback) : base("android.media.MediaPlayer$OnCompletionListener")
		{
			Callback = callback;
		}

		void onCompletion(AndroidJavaObject mediaPlayer)
		{
			Callback(mediaPlayer.Call<int>("getAudioSessionId"));
		}
	}
}
