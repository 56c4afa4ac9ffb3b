/*
 * Circle visualizer that also carries a radius, a Unity layer mask and an outline flag for
 * dynamic-light drawing; the mask comes from the action when it is a UnitSkill.
 */
using Apocalypse.Commands.UnitAction.Infrastructure;
using Apocalypse.Model;
using Apocalypse.Model.Entity.Skill;
using UnityEngine;

namespace Apocalypse.View.Effects
{
  public abstract class DynamicMaskActionVisualizer<TAction> : CircleActionVisualizer<TAction>, IDynamicLightVisualizer
    where TAction : IVisualizableAction
  {
    public float Radius { get; private set; }
    public int Mask { get; private set; }

    protected DynamicMaskActionVisualizer(TAction action, string label,
      Vector3 position,
      float radius)
      : base(action, label, position, radius)
    {
      Radius = radius;
      var unitSkill = action as UnitSkill;
      // Mask stays 0 when the action is not a UnitSkill.
      if (unitSkill != null) Mask = unitSkill.Mask.ToUnityLayerMask();
      // The outline is on by default; the railgun subclass switches it off after this runs.
      IsOutlineRequired = true;
    }

    public bool IsOutlineRequired { get; protected set; }
  }
}
