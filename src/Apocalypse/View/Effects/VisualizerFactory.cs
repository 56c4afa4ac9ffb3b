/*
 * Chooses a visualizer class from the exact runtime type of an action and builds it through the
 * Zenject container. The action is passed as an extra argument, and unmatched actions get null.
 */
using Apocalypse.Commands.UnitAction;
using Apocalypse.Commands.UnitAction.Infrastructure;
using Apocalypse.Model;
using Apocalypse.Model.Entity.Skill;
using Zenject;

namespace Apocalypse.View.Effects
{
  public class VisualizerFactory : IFactory<IVisualizableAction, IVisualizer>
  {
    private readonly DiContainer _container;

    [Inject]
    public VisualizerFactory(DiContainer container)
    {
      _container = container;
    }

    public IVisualizer Create(IVisualizableAction action)
    {
      // A null action throws here. Matching compares exact types, so a subclass of a listed type
      // matches nothing and gets null.
      var argType = action.GetType();

      if (argType == typeof (PrototypeUnitMoveSequence))
        return _container.Instantiate<UnitMovementVisualizer>(new object[] {action as PrototypeUnitMoveSequence});
      if (argType == typeof (SingleUnitInTeamAction))
      {
        // Unlike the outer checks, 'is' here also accepts subclasses of
        // PrototypeUnitHunterSequence.
        var unitSequence = (action as SingleUnitInTeamAction).GetUnitSequence();
        if (unitSequence is PrototypeUnitHunterSequence)
          return
            _container.Instantiate<PrototypeUnitAttackVisualizer>(new object[]
            {unitSequence as PrototypeUnitHunterSequence});
      }
      // A SingleUnitInTeamAction with any other sequence falls through to here; no later type
      // matches it, so it ends with null.
      if (argType == typeof (GatherResourceActionSequence))
        return
          _container.Instantiate<PickupResourceVisualizer>(new object[] {action as GatherResourceActionSequence});
      if (argType == typeof (GotoOpenChestActionSequence))
        return _container.Instantiate<OpenChestVisualizer>(new object[] {action as GotoOpenChestActionSequence});
      if (argType == typeof (RepairGeometryActionSequence))
        return
          _container.Instantiate<RepairWallVisualizer>(new object[] {action as RepairGeometryActionSequence});
      // A Weapon is itself a visualizable action and gets the attack visualizer.
      if (argType == typeof (Weapon))
        return
          _container.Instantiate<UnitAttackVisualizer>(new object[] {action as Weapon});
      // Each skill type maps to one visualizer. The types are exact and distinct, so the order of
      // these checks does not change the result.
      if (argType == typeof(JetpackSkill))
        return _container.Instantiate<JetpackAreaVisualizer>(new object[] { action as JetpackSkill });
      if (argType == typeof(RailgunSkill))
        return _container.Instantiate<RailgunAreaVisualizer>(new object[] { action as RailgunSkill });
      if (argType == typeof(GrenadeSkill))
        return _container.Instantiate<GrenadeAreaVisualizer>(new object[] { action as GrenadeSkill });
      if (argType == typeof(ResurrectSkill))
        return _container.Instantiate<ResurrectAreaVisualizer>(new object[] { action as ResurrectSkill });
      if (argType == typeof(MisidentificationSkill))
        return _container.Instantiate<MisidentificationAreaVisualizer>(new object[] { action as MisidentificationSkill });
      if (argType == typeof(HealSkill))
        return _container.Instantiate<HealAreaVisualizer>(new object[] { action as HealSkill });
      if (argType == typeof(StealthSkill))
        return _container.Instantiate<StealthAreaVisualizer>(new object[] { action as StealthSkill });
      if (argType == typeof(DeactivateStealthSkill))
        return _container.Instantiate<DeactivateStealthAreaVisualizer>(new object[] { action as DeactivateStealthSkill });
      if (argType == typeof(FlashGrenadeSkill))
        return _container.Instantiate<FlashGrenadeSkillVisualizer>(new object[] { action as FlashGrenadeSkill });
      if (argType == typeof(VacuumGrenadeSkill))
        return _container.Instantiate<VacuumGrenadeSkillVisualizer>(new object[] { action as VacuumGrenadeSkill });
      if (argType == typeof(HarpoonSkill))
        return _container.Instantiate<HarpoonSkillVisualizer>(new object[] { action as HarpoonSkill });
      if (argType == typeof(LaunchScoutDroneSkill))
        return _container.Instantiate<LaunchDroneSkillVisualizer>(new object[] { action as LaunchScoutDroneSkill });
      if (argType == typeof(ExplodeDroneSkill))
        return _container.Instantiate<ExplodeDroneSkillVisualizer>(new object[] { action as ExplodeDroneSkill });
      if (argType == typeof(FreezeGrenadeSkill))
        return _container.Instantiate<FreezeGrenadeAreaVisualizer>(new object[] { action as FreezeGrenadeSkill });
      if (argType == typeof(ContactMineSkill))
        return _container.Instantiate<ContactMineSkillVisualizer>(new object[] { action as ContactMineSkill });
      if (argType == typeof(ShieldSkill))
        return _container.Instantiate<ShieldAreaVisualizer>(new object[] { action as ShieldSkill });

      // Callers must handle null for actions that have no visualizer.
      return null;
    }
  }
}
