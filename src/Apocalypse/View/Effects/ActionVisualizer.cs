/*
 * Abstract base for a visualizer tied to one visualizable action. Subclasses supply the label and
 * outline points and set Position.
 */
using System;
using Apocalypse.Commands.UnitAction.Infrastructure;
using UnityEngine;

namespace Apocalypse.View.Effects
{
  public abstract class ActionVisualizer<TUnitAction> : IVisualizer
    where TUnitAction : IVisualizableAction
  {
    protected TUnitAction Action;

    public abstract Vector3[] GetShapePoints();
    public abstract string Label { get; }

    protected ActionVisualizer(TUnitAction action)
    {
      Action = action;
    }

    public Vector3 Position { get; protected set; }

    /// <summary>
    /// Empty by default, so subclasses that own no resources need not override it.
    /// </summary>
    public virtual void Dispose()
    {
    }
  }
}
