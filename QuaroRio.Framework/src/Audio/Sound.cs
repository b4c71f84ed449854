/*
 * Gates sound playback on a persisted on/off flag, mirroring the music switch, except that
 * toggling pauses no sources. The flag is read from Storage when the type is first used and is
 * saved by ChangeState.
 */
using UnityEngine;
using QuaroRio;
using QuaroRio.Entities;
using QuaroRio.Controllers;

namespace QuaroRio.Audio {
	public class Sound {
		public enum State {
			ENABLE,
			DISABLE
		}
		public static State state = (State)Storage.GetInt("states.sound");
		/// <summary>
		/// A volume or pitch of -1 or below keeps the source's current value, and a null source is
		/// skipped.
		/// </summary>
		public static void Play(AudioSource source, double volume = -1, double pitch = -1) {
			if (source != null && state == State.ENABLE) {
				if (volume > -1) {
					source.volume = (float)volume;
				}
				if (pitch > -1) {
					source.pitch = (float)pitch;
				}
				source.Play();
			}
		}
		public static void Play(Node parent, AudioSource source) {
			if (state == State.ENABLE) {
				source.transform.position = new Vector3(parent.transform.position.x, parent.transform.position.y, parent.transform.position.z);
				source.Play();
			}
		}
		public static void Stop(AudioSource source) {
			source.Stop();
		}
		public static void OnEnable() {
			state = State.ENABLE;
		}
		public static void OnDisable() {
			state = State.DISABLE;
		}
		public static State ChangeState() {
			switch (state) {
				case State.ENABLE:
					OnDisable();
					break;
				case State.DISABLE:
					OnEnable();
					break;
			}
			Storage.SetInt("states.sound", (int)state);
			Storage.Save();
			return state;
		}
	}
}
