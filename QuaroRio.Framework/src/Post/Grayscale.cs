/*
 * Image effect that blits the frame through the named grayscale shader with its intensity, or
 * copies it unchanged at intensity 0.
 */
using DG.Tweening;
using UnityEngine;

namespace QuaroRio.Post {

	[ExecuteInEditMode]
	public class Grayscale : MonoBehaviour
	{
		[Header("Post processing settings")]
		[Range(0f, 1f)]
		public float intensity;

		protected Material material;

		protected void Awake() {
			this.material = new Material( Shader.Find ("QuaroRio/PostProcessing/Grayscale"));
		}

		protected void OnDestroy() {
			DestroyImmediate(this.material);
		}

		protected void OnRenderImage(RenderTexture source, RenderTexture destination)
		{
			if (this.intensity == 0) {
				Graphics.Blit (source, destination);
			} else {
				this.material.SetFloat ("intensity", intensity);
				Graphics.Blit (source, destination, this.material);
			}
		}

		public void Animate (double time, double intensity) {
			// DOTween drives the intensity field toward the target over time seconds; the
			// parameter shadows the field, hence this.intensity, and a tween ending at 0 returns
			// to the plain copy.
			DOTween.To( () => this.intensity, x => this.intensity = x, (float) intensity, (float) time);
		}

	}
}
