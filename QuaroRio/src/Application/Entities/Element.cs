/*
 * Base for scene elements. It declares Unity's collision and trigger messages as empty virtual
 * methods, so subclasses such as Character override only the events they handle. It also turns the
 * visibility callbacks into no-ops.
 */
using QuaroRio.Application.Entities;
using UnityEngine;

namespace QuaroRio.Application.Entities
{
  public class Element : Entity
  {
    protected override void OnCreate()
    {
      base.OnCreate();
    }

    protected override void OnDestroy()
    {
      base.OnDestroy();
    }
    /// <summary>
    /// These overrides do not call the base, so becoming visible or invisible does nothing for
    /// elements.
    /// </summary>
    protected override void OnBecameInvisible() { }
    protected override void OnBecameVisible() { }
    protected virtual void OnCollisionEnter(Collision collision) { }
    protected virtual void OnCollisionExit(Collision collision) { }
    protected virtual void OnCollisionStay(Collision collision) { }
    protected virtual void OnTriggerEnter(Collider collider) { }
    protected virtual void OnTriggerExit(Collider collider) { }
    protected virtual void OnTriggerStay(Collider collider) { }
    /// <summary>
    /// The plate and character hooks are only override points; this class's own collision handlers
    /// never call them.
    /// </summary>
    protected virtual void OnTriggerEnterWithPlate(Collider collider, Plate plate) { }
    protected virtual void OnTriggerExitWithPlate(Collider collider, Plate plate) { }
    protected virtual void OnCollisionStayWithPlate(Collision collision, Plate plate) { }
    protected virtual void OnCollisionEnterWithCharacter(Collision collision, Entities.Character character) { }
    protected virtual void OnCollisionEnterWithPlate(Collision collision, Plate plate) { }
    protected virtual void OnCollisionExitWithCharacter(Collision collision, Entities.Character character) { }
    protected virtual void OnCollisionExitWithPlate(Collision collision, Plate plate) { }
    protected virtual void UpdateColor() { }
  }
}
