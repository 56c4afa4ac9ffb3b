/*
 * Circle outline visualizer for an action, placed at a given position. The label and radius are
 * fixed at construction, and the point array is built lazily and cached.
 */
using Apocalypse.Commands.UnitAction.Infrastructure;
using Apocalypse.Data.Geometry;
using UnityEngine;

namespace Apocalypse.View.Effects
{
  public abstract class CircleActionVisualizer<TAction> : ActionVisualizer<TAction>
    where TAction : IVisualizableAction
  {
    private readonly string _label;
    private readonly float _radius;
    private readonly int _smoothingFactor;
    private Vector3[] _shape;

    protected CircleActionVisualizer(TAction action, string label, Vector3 position, float radius) : base(action)
    {
      _label = label;
      _radius = radius;
      // The segment count grows exponentially with radius: round(1.5^(2πr)) clamped to [8, 32].
      // Radius 0.5 gives about 3.6, which rounds to 4 and is clamped to 8; radius 1 gives about
      // 12.8, so 13; radius 2 gives about 163, so 32.
      _smoothingFactor = Mathf.Clamp(Mathf.RoundToInt(Mathf.Pow(1.5f, 2 * Mathf.PI * radius)), 8, 32);
      Position = position;
    }

    public override string Label { get { return _label; } }

    public override Vector3[] GetShapePoints()
    {
      // Built on the first call and then the same array is returned each time, so changes a caller
      // makes to it persist. The circle is centred at (0, 0.05, 0), not at Position.
      return _shape ?? (_shape = MathExtensions.CreateFlatCircle(new Vector3(0, 0.05f, 0), _radius, _smoothingFactor));
    }
  }
}
