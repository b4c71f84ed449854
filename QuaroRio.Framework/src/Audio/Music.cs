/*
 * Plays, stops and fades AudioSources only while a persisted music switch is on, and toggles that
 * switch for the whole game. The flag is read from Storage once, when the type is first used.
 * ChangeState flips it, pauses or unpauses every loaded AudioSource, and writes the new value back
 * so it survives restarts.
 */
using System;
using UnityEngine;
using DG.Tweening;
using QuaroRio;
using QuaroRio.Entities;

namespace QuaroRio.Audio {
	public class Music {
		public enum State {
			ENABLE,
			DISABLE
		}
		/// <summary>
		/// The stored integer is cast to the enum, so 0 means ENABLE and 1 means DISABLE.
		/// </summary>
		public static State state = (State)Storage.GetInt("states.music");
		public static void Play(AudioSource source, double volume = 1, double pitch = 1) {
			if (state == State.ENABLE) {
				source.volume = (float)volume;
				source.pitch = (float)pitch;
				source.Play();
			}
		}
		/// <summary>
		/// Moves the source to the parent's position before playing; volume and pitch keep their
		/// current values.
		/// </summary>
		public static void Play(Node parent, AudioSource source) {
			if (state == State.ENABLE) {
				source.transform.position = new Vector3(parent.transform.position.x, parent.transform.position.y, parent.transform.position.z);
				source.Play();
			}
		}
		public static void Stop(AudioSource source) {
			source.Stop();
		}
		/// <summary>
		/// If the source is idle, starts it at full volume. It then tweens volume from start to
		/// finish over time with a sine ease and calls action once done. For example, Fade(s, 2, 0,
		/// 1, a) fades s in over two seconds.
		/// </summary>
		public static void Fade(AudioSource source, double time, double start, double finish, Action<AudioSource> action) {
			if (state == State.ENABLE) {
				if (source.isPlaying == false) {
					Play(source);
				}
				source.volume = (float)start;
				var sequence = DOTween.Sequence();
				var tween = DOTween.To(delegate(float value) {
					source.volume = value;
				}, (float)start, (float)finish, (float)time).SetEase(Ease.InOutSine);
				sequence.Append(tween).AppendCallback(delegate() {
					action(source);
				});
			}
		}
		public static void OnEnable() {
			state = State.ENABLE;
			// Finds every loaded AudioSource, not only those played through this class.
			var sources = Resources.FindObjectsOfTypeAll(typeof(AudioSource)) as AudioSource[];
			foreach (var source in sources) {
				source.UnPause();
			}
		}
		public static void OnDisable() {
			state = State.DISABLE;
			var sources = Resources.FindObjectsOfTypeAll(typeof(AudioSource)) as AudioSource[];
			foreach (var source in sources) {
				source.Pause();
			}
		}
		/// <summary>
		/// Toggles the flag and runs its pause or unpause step, then saves the new state and
		/// returns it.
		/// </summary>
		public static State ChangeState() {
			switch (state) {
				case State.ENABLE:
					OnDisable();
					break;
				case State.DISABLE:
					OnEnable();
					break;
			}
			Storage.SetInt("states.music", (int)state);
			Storage.Save();
			return state;
		}
	}
}
