/*
 * Node that holds the Controller through which entities reach game systems.
 */
using QuaroRio.Application.Entities;
using UnityEngine;

namespace QuaroRio.Application.Entities
{
  public class Entity : Node
  {
    [Header("Entity references")]
    public Controller controller;
  }
}
