/*
 * Arch is a scene node belonging to a Plate. It manages its own collider, its renderer's shadow
 * settings, a list of decoration objects and a skin-dependent texture. OnCreate and Reset both
 * re-enable the collider and destroy any decorations, so the arch starts without leftover
 * decorations. Reset also reloads the texture, which reads the owning plate's controller, so plate
 * must be assigned before Reset runs.
 */
using UnityEngine;

namespace QuaroRio.Application.Entities 
{
	public class Arch : Node 
	{
		public Plate plate;
		public MeshCollider meshCollider;
		public MeshRenderer meshRenderer;

		/// <summary>
		/// Decorations attached to this arch. DestroyDecoration removes them and empties the list.
		/// </summary>
		[HideInInspector]
		public System.Collections.Generic.List<CharacterDecoration1> listCD = new System.Collections.Generic.List<CharacterDecoration1>();
		public int brokeIndex = 0;

		protected override void OnStart () 
		{
			base.OnStart ();

			// The arch receives shadows but casts none. These settings are applied whenever a
			// renderer is found.
			if (GetComponent<MeshCollider> ())
				meshCollider = GetComponent<MeshCollider> ();
			if (GetComponents ().meshRenderer != null) 
			{
				meshRenderer = GetComponents ().meshRenderer;
				GetComponents ().meshRenderer.receiveShadows = true;
				GetComponents ().meshRenderer.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
			}

			if (meshRenderer) 
			{
				meshRenderer.receiveShadows = true;
				meshRenderer.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
			}
		}

		protected override void OnCreate () 
		{
			base.OnCreate ();
			EnableColliders ();
			DestroyDecoration ();
		}

		private void UpdateColor (Color color) 
		{
		}

		protected override void OnDestroy () 
		{
			base.OnDestroy ();
		}
		
		public void DestroyDecoration () 
		{
			// Each decoration's tweens are stopped and the decoration is detached before it is
			// destroyed. The list is cleared only after the loop, so indexes stay valid while
			// iterating.
			for (int i = 0; i < listCD.Count; i++) {
				listCD [i].StopTweens (false);
				listCD [i].SetParent (null, false);
				listCD [i].Destroy (true);
			}
			listCD.Clear ();
		}

		public void Reset () {
			EnableColliders ();
			// A Fail arch that has dropped below zero is put back at y = -0.4. Arches at or above
			// zero keep their height.
			if (CompareTag ("Fail") && this.GetPositionY () < 0) {
				this.SetPositionY (-0.4f);
			}
			DestroyDecoration ();
			UpdateTexture ();
		}

		public virtual void EnableColliders () {
			if (meshRenderer) {
				meshCollider.enabled = true;
			}
		}

		public virtual void DisableColliders () {
			if (meshRenderer) {
				meshCollider.enabled = false;
			}
		}

		public virtual void UpdateTexture () {
			// The texture path is built from the current skin and the environment's current plate
			// index. Fail arches use texture 100 of the skin instead and also get the scheme's
			// collision colour as emission.
			string path = "Platform/" + plate.controller.environment.index.skin + "/" + plate.controller.environment.GetCurrentPlateIndex ();
			if (CompareTag ("Fail")) {
				path = "Platform/" + plate.controller.environment.index.skin + "/100";
				if (meshRenderer)
					meshRenderer.material.SetColor ("_EmissionColor", plate.controller.environment.GetScheme ().collision);
			}
			if (meshRenderer) {
				meshRenderer.SetTexture (path);
				// The same path feeds both the main texture and the emission map.
				meshRenderer.SetTexture ("_EmissionMap", path);
			}
		}
	}
}
