/*
 * Bridges the MediaPlayer prepared callback to C#. The stored callback receives the prepared
 * player's audio session ID.
 */
using UnityEngine;

namespace ChristopherCreates.AndroidNativeAudio
{
	public class OnPreparedListener : AndroidJavaProxy
	{
		public System.Action<int> Callback;

		public OnPreparedListener(System.Action<int> callback) : base("android.media.MediaPlayer$OnPreparedListener")
		{
			Callback = callback;
		}

		void onPrepared(AndroidJavaObject mediaPlayer)
		{
			Callback(mediaPlayer.Call<int>("getAudioSessionId"));
		}
	}
}
