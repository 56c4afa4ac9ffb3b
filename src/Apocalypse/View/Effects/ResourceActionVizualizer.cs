/*
 * Visualizer that shows an effect from UxEffectFactory instead of an outline. The effect is
 * created in the constructor and handed back to the factory on Dispose.
 */
using Apocalypse.Commands.UnitAction.Infrastructure;
using UnityEngine;

namespace Apocalypse.View.Effects
{
  public abstract class ResourceActionVizualizer<TAction> : IVisualizer
    where TAction : IVisualizableAction
  {
    private readonly UxEffectView _effect;
    private readonly UxEffectFactory _effectFactory;

    protected ResourceActionVizualizer(TAction action, string label, string effectId, Vector3 position,
      UxEffectFactory effectFactory)
    {
      Label = label;
      _effectFactory = effectFactory;
      // The effect exists from construction until Dispose, so each instance holds one effect for
      // its whole life.
      _effect = effectFactory.Create(effectId, action, position);
    }

    public Vector3 Position { get; protected set; }
    public string Label { get; private set; }

    public void Dispose()
    {
      // Returns the effect to the same factory that created it.
      _effectFactory.Free(_effect);
    }

    public Vector3[] GetShapePoints()
    {
      // Returns a new empty array on each call, so nothing is drawn as an outline.
      return new Vector3[0];
    }
  }
}
