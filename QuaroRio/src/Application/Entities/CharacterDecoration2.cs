/*
 * One-shot splash: OnSplash tints its particle system with the scheme's effect colour and plays
 * it, and the element destroys itself once Unity reports the system has stopped.
 */
using UnityEngine;

namespace QuaroRio.Application.Entities
{
  public class CharacterDecoration2 : Element
  {
    public ParticleSystem particleSystem;

    protected override void OnStart()
    {
      base.OnStart();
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
      controller.environment.GetScheme();
      ParticleSystem.MinMaxGradient startColor = new ParticleSystem.MinMaxGradient();

      // Min and max are both the effect colour, so every particle gets the same colour.
      var schemeCurrent = controller.environment.GetScheme();
      startColor.colorMin = schemeCurrent.effect;
      startColor.colorMax = controller.environment.GetScheme().effect;

      var main = particleSystem.main;
      main.startColor = startColor;

      particleSystem.Play();
    }

    protected void OnParticleSystemStopped()
    {
      Destroy(true);
    }
  }
}
