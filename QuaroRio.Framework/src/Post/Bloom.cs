/*
 * Image effect that adds bloom. At intensity 0 it copies the frame unchanged; otherwise the frame
 * is reduced into two quarter-screen textures, blurred by ping-ponging between them, and combined
 * with the original frame in pass 0 of the named shader. Textures and material are made in Awake
 * and destroyed in OnDestroy.
 */
using UnityEngine;

namespace QuaroRio.Post {

	[ExecuteInEditMode]
	public class Bloom : MonoBehaviour
	{
		[Header("Post processing settings")]
		[Range(0f, 50f)]
		public float intensity;
		[Range(0f, 0.99f)]
		public float threshhold;
		[Range(0f, 50f)]
		public float blur;
		public bool extraBlur;

		protected Material material;
		protected RenderTexture renderTexture1;
		protected RenderTexture renderTexture2;

		protected void Awake() {
			this.renderTexture1 = new RenderTexture(Screen.width / 4, Screen.height / 4, 0);
			this.renderTexture2 = new RenderTexture(Screen.width / 4, Screen.height / 4, 0);
			this.renderTexture1.hideFlags = HideFlags.DontSave;
			this.renderTexture2.hideFlags = HideFlags.DontSave;
			this.material = new Material( Shader.Find ("QuaroRio/PostProcessing/Bloom"));
		}

		protected void OnDestroy() {
			DestroyImmediate(this.renderTexture1);
			DestroyImmediate(this.renderTexture2);
			DestroyImmediate(this.material);
		}

		protected void OnRenderImage(RenderTexture source, RenderTexture destination)
		{
			if (this.intensity == 0) {
				Graphics.Blit(source, destination);
			} else {
				// The w component divides by 1 - threshhold, which the 0.99 slider limit keeps at
				// 0.01 or more; for example threshhold 0.5 and intensity 2 give 4.
				this.material.SetVector("_Parameter", new Vector4(0f, 0f, this.threshhold, this.intensity / (1f - this.threshhold)));
				float offsetX = 1f / (float)source.width;
				float offsetY = 1f / (float)source.height;
				this.material.SetVector("_OffsetsA", new Vector4(1.5f * offsetX, 1.5f * offsetY, -1.5f * offsetX, 1.5f * offsetY));
				this.material.SetVector("_OffsetsB", new Vector4(-1.5f * offsetX, -1.5f * offsetY, 1.5f * offsetX, -1.5f * offsetY));
				Graphics.Blit(source, this.renderTexture2, this.material, 1);
				// Scaling by 4 turns one source texel into one texel of the quarter-size texture,
				// then blur widens it; a 1920-wide source with blur 1 gives 4/1920 = 1/480, one
				// texel at 480 wide.
				offsetX = offsetX * 4f * blur;
				offsetY = offsetY * 4f * blur;
				this.material.SetVector("_OffsetsA", new Vector4(offsetX * 1.5f, 0f, -offsetX * 1.5f, 0f));
				this.material.SetVector("_OffsetsB", new Vector4(offsetX * 0.5f, 0f, -offsetX * 0.5f, 0f));
				Graphics.Blit(this.renderTexture2, this.renderTexture1, this.material, 2);
				this.material.SetVector("_OffsetsA", new Vector4(0f, 1.5f * offsetY, 0f, -1.5f * offsetY));
				this.material.SetVector("_OffsetsB", new Vector4(0f, 0.5f * offsetY, 0f, -0.5f * offsetY));
				// Horizontal into renderTexture1, then vertical back into renderTexture2, so the
				// blurred result sits in renderTexture2, which is bound as _Bloom below.
				Graphics.Blit(this.renderTexture1, this.renderTexture2, this.material, 2);

				// The extra pair keeps the same horizontal-then-vertical order, so the result
				// still ends in renderTexture2.
				if (this.extraBlur == true) {
					this.material.SetVector("_OffsetsA", new Vector4(offsetX * 1.5f, 0f, -offsetX * 1.5f, 0f));
					this.material.SetVector("_OffsetsB", new Vector4(offsetX * 0.5f, 0f, -offsetX * 0.5f, 0f));
					Graphics.Blit(this.renderTexture2, this.renderTexture1, this.material, 2);
					this.material.SetVector("_OffsetsA", new Vector4(0f, 1.5f * offsetY, 0f, -1.5f * offsetY));
					this.material.SetVector("_OffsetsB", new Vector4(0f, 0.5f * offsetY, 0f, -0.5f * offsetY));
					Graphics.Blit(this.renderTexture1, this.renderTexture2, this.material, 2);
				}

				this.material.SetTexture("_Bloom", this.renderTexture2);
				Graphics.Blit(source, destination, this.material, 0);
			}
		}

	}
}
