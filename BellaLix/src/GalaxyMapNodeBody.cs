/*
 * A celestial map node body type that declares no members of its own.
 */
using AdvancedInspector;
using Common;
using UnityEngine;

namespace BellaLix
{
  public class GalaxyMapNodeBody : CelestialMapNodeBody
  {
  }
}
