/*
 * Holds a native Android player object together with an ID and flags for background play and
 * paused state. A new instance starts unpaused and marked as not playing.
 */
using UnityEngine;

namespace ChristopherCreates.AndroidNativeAudio
{
	public class AndroidMediaPlayer
	{
		public AndroidJavaObject AndroidJavaObject;
		public int ID;
		public bool PlayInBackground;
		public bool IsAllPaused;
		public bool WasPlaying;

		public AndroidMediaPlayer(AndroidJavaObject androidJavaObject, int id, bool playInBackground)
		{
			AndroidJavaObject = androidJavaObject;
			ID = id;
			PlayInBackground = playInBackground;
			IsAllPaused = false;
			WasPlaying = false;
		}
	}
}
