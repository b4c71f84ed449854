/*
 * Shows one of three child nodes (currency, plate or ball) for a wheel slot, chosen by type.
 * UpdateStates runs on create: it destroys all three nodes and creates the matching one. A plate
 * or ball slot falls back to currency when the store reports fewer than one item of that kind.
 */
using System;
using QuaroRio.Application.Misc;
using UnityEngine;

namespace QuaroRio.Application.Entities
{
  public class DisplayWheelElement : Entity
  {
    [Header("DisplayWheelElement references")]
    public States states;
    
    [Header("DisplayWheelElement settings")]
    public QuaroRio.Application.Misc.DisplayWheel.Type type;
    public int parameter;
    
    protected override void OnCreate()
    {
      base.OnCreate();
      
      
      UpdateStates();
    }

    protected override void OnDestroy()
    {
      base.OnDestroy();
      
      // All three nodes are torn down together with the element.
      states.currency.Destroy(true);
      states.plate.Destroy(true);
      states.ball.Destroy(true);
    }

    public virtual void UpdateStates()
    {
      states.currency.Destroy(true);
      states.plate.Destroy(true);
      states.ball.Destroy(true);
      
      switch (type)
      {
        case QuaroRio.Application.Misc.DisplayWheel.Type.CURRENCY:
          states.currency.Create(true);
          break;
        case QuaroRio.Application.Misc.DisplayWheel.Type.PLATE:
          // The fallback rewrites type, so it persists. The recursive call rebuilds the slot as
          // CURRENCY, which never recurses again, and break then skips creating the plate node.
          if (controller.controllers.store.GetCurrencyItemsCount(Item.Type.SKIN, false) < 1)
          {
            type = DisplayWheel.Type.CURRENCY;
            UpdateStates();
            break;
          }
          states.plate.Create(true);
          break;
        case QuaroRio.Application.Misc.DisplayWheel.Type.BALL:
          if (controller.controllers.store.GetCurrencyItemsCount(Item.Type.BALL, false) < 1)
          {
            type = DisplayWheel.Type.CURRENCY;
            UpdateStates();
            break;
          }
          states.ball.Create(true);
          break;
      }
    }
    
    [Serializable] public struct States
    {
      public Node currency;
      public Node plate;
      public Node ball;
    }
  }
}
