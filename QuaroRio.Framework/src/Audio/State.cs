/*
 * Tracks a rising pitch for repeated sounds and resets it after a quiet pause.
 */
using DG.Tweening;
using UnityEngine;

namespace QuaroRio.Audio {
	[System.Serializable] public class State {
		public double pause;
		public double pitch;
		[HideInInspector] public int index;
		private Sequence sequence;
		public void Reset() {
			index = 0;
			pitch = 1;
		}
		/// <summary>
		/// Raises index and pitch by one step and returns the pitch from before the step: with
		/// pitch 1 and step 0.1 it returns 1.0 and leaves 1.1. When pause is above zero, each call
		/// restarts a timer that calls Reset after pause seconds.
		/// </summary>
		public double Update(double step) {
			index = index + 1;
			this.pitch = this.pitch + step;
			if (pause > 0) {
				sequence.Kill();
				sequence = DOTween.Sequence().AppendInterval((float)pause).AppendCallback(delegate() {
					Reset();
				});
			}
			return this.pitch - step;
		}
	}
}
