/*
 * Break effect: OnBroken tints the splash and drop systems with the scheme's effect colour and
 * plays the drop system. The element destroys itself once a system reports it has stopped.
 */
using System;
using QuaroRio.Application.Popups;
using UnityEngine;

namespace QuaroRio.Application.Entities
{
  public class CharacterDecoration3 : Element
  {
    [Header("CharacterDecoration3 references")]
    public ParticleSystem splash;

    public ParticleSystem drop;

    private ParticleSystem.MinMaxCurve dropGravityModifier;

    protected override void OnStart()
    {
      base.OnStart();
      dropGravityModifier = drop.main.gravityModifier;
    }

    protected override void OnCreate()
    {
      base.OnCreate();
      ParticleSystem[] particleSystems = GetComponentsInChildren<ParticleSystem>();
    }
    
    protected override void OnDestroy()
    {
      base.OnDestroy();
    }
    
    protected override void UpdateColor()
    {
    }
    
    public void OnBroken()
    {
      ParticleSystem.MainModule main = splash.main;
      Environment.Scheme scheme = controller.environment.GetScheme();
      
      main.startColor = scheme.effect;
      
      main = drop.main;
      main.startColor = controller.environment.GetScheme().effect;

      Vector3 gravity = Physics.gravity;
      // Scales the drop's fall rate against scene gravity. With a gravity of -140 the multiplier
      // is 0.07, so a modifier of 1 becomes 0.07 and 140 * 0.07 = 9.8. The base is the value saved
      // in OnStart, so repeated calls never compound.
      float multiplier = -9.8f / gravity.y;
      main.gravityModifier = new ParticleSystem.MinMaxCurve(dropGravityModifier.constantMin * multiplier,
        dropGravityModifier.constantMax * multiplier);
	    
      drop.Play();
    }
    protected void OnParticleSystemStopped()
    {
      Destroy(true);
    }
  }
}
