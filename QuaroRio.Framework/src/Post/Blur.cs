/*
 * Image effect that, when radius is not 0, passes horizontalStep, verticalStep and radius to the
 * named blur shader and blits the frame through it; radius 0 copies the frame unchanged, whatever
 * the two steps are.
 */
using UnityEngine;

namespace QuaroRio.Post {

	[ExecuteInEditMode]
	public class Blur : MonoBehaviour
	{
		[Header("Post processing settings")]
		[Range(0f, 1f)]
		public float horizontalStep;
		[Range(0f, 1f)]
		public float verticalStep;
		[Range(0f, 1f)]
		public float radius;

		protected Material material;

		protected void Awake() {
			this.material = new Material( Shader.Find ("QuaroRio/PostProcessing/Blur"));
		}

		protected void OnDestroy() {
			DestroyImmediate(this.material);
		}

		protected void OnRenderImage(RenderTexture source, RenderTexture destination)
		{
			if (radius == 0) {
				Graphics.Blit( source, destination);
			} else {
				this.material.SetFloat ("horizontalStep", horizontalStep);
				this.material.SetFloat ("verticalStep", verticalStep);
				this.material.SetFloat ("radius", radius);
				Graphics.Blit (source, destination, this.material);
			}
		}

	}
}
