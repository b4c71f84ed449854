/*
 * Particle splash left on an arch where the ball lands. OnSplash tints both particle systems with
 * the scheme's effect colour and plays the first, and the element destroys itself when a system
 * reports it has stopped.
 */
using DG.Tweening;
using UnityEngine;

namespace QuaroRio.Application.Entities
{
  public class CharacterDecoration1 : Element
  {
    public ParticleSystem particleSystem;
    public ParticleSystem particleSystem2;
    private ParticleSystem.MinMaxCurve gravityModifier;

    protected override void OnStart()
    {
      base.OnStart();

      gravityModifier = particleSystem2.main.gravityModifier;
    }

    protected override void OnCreate()
    {
      base.OnCreate();
    }

    protected override void OnDestroy()
    {
      base.OnDestroy();
    }

    public void OnSplash()
    {
      if (particleSystem)
      {
        Color effectColor = controller.environment.GetScheme().effect;

        var main = particleSystem.main;
        main.startColor = effectColor;

        main = particleSystem2.main;
        main.startColor = effectColor;

        particleSystem.Play();
      }
    }

    /// <summary>
    /// Unity sends this only when the system's stop action is set to Callback.
    /// </summary>
    protected void OnParticleSystemStopped()
    {
      Destroy(true);
    }
  }
}
