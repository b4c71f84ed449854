// @description:
// DOTween common services.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace QuaroRio{
public class Tweener : Base{
	/// <summary>
	/// Every sequence made through CreateSequence is tracked here, until it is killed, so the
	/// stop, pause and resume methods can reach it.
	/// </summary>
	protected List<Sequence> sequences = new List<Sequence>();

	protected Tween tween;
	public virtual Tween SetTween(Tween tween){
		this.tween = tween;
		return this.tween;
	}
	public virtual Tween GetTween(){
		return tween;
	}

	protected Sequence sequence;
	protected virtual void CreateSequence(){
		sequence = DOTween.Sequence();
		// Finished (killed) sequences leave the list here, so it holds only live ones.
		sequences.RemoveAll(s => !s.IsActive());
		sequences.Add(sequence);
	}
	protected virtual void DestroySequence(Sequence sequence){
		// Kill before Remove; the list is walked backwards by callers so removal does not skip
		// entries.
		sequence.Kill();
		sequences.Remove(sequence);
	}
	protected virtual void PauseSequence(Sequence sequence){
		sequence.Pause();
	}
	protected virtual void ResumeSequence(Sequence sequence){
		sequence.Play();
	}

	public virtual Tween Spawn(params Tween[] tweeners){
		return null;
	}
	public virtual Tween Sequence(params Tween[] sequences){
		sequence = null;
		return null;
	}
	public virtual Sequence GetSequence(){
		// Reuses the current sequence until Sequence() clears it, so appended tweens chain into
		// one sequence.
		if (sequence == null){
			CreateSequence();
		}
		return sequence;
	}

	/**
	 * If reset is true, a hard reset is performed - all sequences
	 * are killed, including the button animation, and so are all
	 * tweens targeting this object.
	 * Otherwise sequences with the id 'button.animation' are kept.
	 */
	public virtual void StopTweens(bool reset=false){
		for (int i=sequences.Count - 1; i >= 0; i--){
			if (reset || !("button.animation".Equals(sequences[i].id))){
				DestroySequence(sequences[i]);
			}
		}
		if (reset){
			// Also kills tweens whose target is this object, which the list does not hold.
			DOTween.Kill(this);
		}
	}
	public virtual void PauseTweens(){
		for (int i=sequences.Count - 1; i >= 0; i--){
			PauseSequence(sequences[i]);
		}
	}
	public virtual void ResumeTweens(){
		for (int i=sequences.Count - 1; i >= 0; i--){
			ResumeSequence(sequences[i]);
		}
	}
	public virtual void StopTween(string name){
		for (int i=sequences.Count - 1; i >= 0; i--){
			if (name.Equals(sequences[i].id)){
				DestroySequence(sequences[i]);
			}
		}
	}
	public virtual List<Sequence> GetTweens(){
		return sequences;
	}
	public virtual Tween GetTween(string name){
		for (int i=sequences.Count - 1; i >= 0; i--){
			// Only a playing sequence with that id counts; paused or finished ones yield null.
			if (name.Equals(sequences[i].id) && sequences[i].IsPlaying()){
				return sequences[i];
			}
		}
		return null;
	}
}//Tweener
public static class Tweener_Camera{
	public static Tween Field(this Node node, double time, double value){
		// Appends to the current sequence and also records the tween, so GetTween returns it.
		node.GetSequence().Append(node.SetTween(node.GetComponent<Camera>().DOFieldOfView((float)value, (float)time)));
		return node.GetTween();
	}
}
}
