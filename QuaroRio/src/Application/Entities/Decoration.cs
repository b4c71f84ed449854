/*
 * Scenery piece placed under the environment parent; its child element is created at a small
 * random height.
 */
using System;
using UnityEngine;

namespace QuaroRio.Application.Entities
{
  public class Decoration : Element
  {
    [Header("Decoration references")]
    public Node element;
    
    protected override void OnCreate()
    {
      base.OnCreate();

      this.SetParent(controller.environment.parent);
      // The upper height bound is 0.02 unless Math.Probably(20) holds; then it is a Math.Random
      // value between 0.05 and 0.07.
      element.Create(true).SetPosition(0, Math.Random(-0.01, Math.Probably(20) ? Math.Random(0.05, 0.07) : 0.02), 0);

    }
    protected override void OnDestroy()
    {
      base.OnDestroy();
    }

    protected override void UpdateColor()
    {
    }
  }
}
