/*
 * ArchBroken plays a breaking particle effect whose gravity does not depend on the project's
 * Physics.gravity. OnStart records every particle system's original gravity modifier. OnBroken
 * rescales those recorded values so particles fall as if gravity were -9.8, starts the root
 * system, and tints Fail pieces with the scheme's collision colour. When the particles stop, the
 * entity destroys itself.
 */
using UnityEngine;
using QuaroRio.Application.Entities;
namespace QuaroRio.Application.Entities {
	public class ArchBroken : Entity {
		ParticleSystem particleSystem;
		public Material material;
		/// <summary>
		/// Original gravity modifiers. Slot 0 holds the root system; slots 1 onward follow the
		/// GetComponentsInChildren order, which lists the root first again.
		/// </summary>
		ParticleSystem.MinMaxCurve[] particleGravityValue;
		protected override void OnStart () {
			base.OnStart ();
			particleSystem = GetComponent<ParticleSystem> ();
			ParticleSystem[] particleSystems = GetComponentsInChildren<ParticleSystem> ();
			particleGravityValue = new ParticleSystem.MinMaxCurve[particleSystems.Length + 1];
			particleGravityValue[0] = particleSystem.main.gravityModifier;
			for (int i = 0; i < particleSystems.Length; i++) {
				particleGravityValue[i + 1] = particleSystems[i].main.gravityModifier;
			}
		}

		protected override void OnCreate () {
			base.OnCreate ();

		}

		public void OnBroken () {
			if (particleSystem) {				
				Vector3 gravity = Physics.gravity;
				// Scaling by -9.8 / gravity.y cancels a changed global gravity. With gravity.y =
				// -19.6 the multiplier is 0.5, so a stored modifier of 1 becomes 0.5 and the
				// effective pull stays near 9.8.
				float gravityMultiplier = -9.8f / gravity.y;
				ParticleSystem[] particleSystems = GetComponentsInChildren<ParticleSystem> ();
				// The loop starts at 1 to skip the root, which comes first in the array, and reads
				// particleGravityValue[i + 1], where OnStart stored that system.
				for (int i = 1; i < particleSystems.Length; i++) {					
					ParticleSystem.MainModule childMain = particleSystems[i].main;
					childMain.gravityModifier = new ParticleSystem.MinMaxCurve {
						constant = particleGravityValue[i + 1].constant * gravityMultiplier,
						constantMin = particleGravityValue[i + 1].constantMin * gravityMultiplier,
						constantMax = particleGravityValue[i + 1].constantMax * gravityMultiplier
					};
				}
				ParticleSystem.MainModule main = particleSystem.main;
				main.gravityModifier = new ParticleSystem.MinMaxCurve { constant = particleGravityValue[0].constant * gravityMultiplier};
				particleSystem.Play ();
				if (CompareTag ("Fail")) {
					material.SetColor ("_EmissionColor", controller.environment.GetScheme ().collision);
				}
			}
		}

		public void SetTexture (Texture texture) {
			material.mainTexture = texture;
			if (CompareTag ("Fail")) {
				material.SetColor ("_EmissionColor", controller.environment.GetScheme ().collision);
			}
		}

		/// <summary>
		/// Unity sends this message when the particle system stops and its stop action is set to
		/// Callback.
		/// </summary>
		protected void OnParticleSystemStopped () {
			Destroy (true);
		}
	}
}
