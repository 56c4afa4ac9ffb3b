/*
 * Applies stat changes to a human unit from the modificator items slotted into its entities and
 * from each entity's upgrade level. The slot form is first turned into entities holding resolved
 * items. All modification references, from items and upgrades, are then resolved through the
 * modification repository. They are grouped by the parameter they change, and each group is folded
 * by the calculator into the unit's current value for that parameter, which is written back.
 */
using System.Linq;
using Apocalypse.Commands.UnitAction;
using Apocalypse.Model.Entity;
using Apocalypse.Services.Network;
using Apocalypse.Utils;

namespace Apocalypse.Services.LevelInit {

  public class UnitModificationsLoader {
    private readonly ParametersCalculator _calculator;
    private readonly EntityUpgradeRepository _upgradeRepository;
    private readonly ModificatorItemRepository _modificatorItemRepository;
    private readonly ModificationRepository _modificationRepository;

    public UnitModificationsLoader(ParametersCalculator calculator, EntityUpgradeRepository upgradeRepository,
      ModificatorItemRepository modificatorItemRepository, ModificationRepository modificationRepository) {
      _calculator = calculator;
      _upgradeRepository = upgradeRepository;
      _modificatorItemRepository = modificatorItemRepository;
      _modificationRepository = modificationRepository;
    }

    /// <summary>
    /// Empty slots are dropped. Every other slot's modificator id is looked up in the item
    /// repository before the shared overload runs.
    /// </summary>
    public void ApplyModifications(HumanUnit unit, ModifiableEntity[] modifiableEntities) {
      var modifiedEntities = modifiableEntities
        .Select(x => new ModifiedEntity() {
          EntityId = x.EntityId,
          UpgradeLevel = x.UpgradeLevel,
          Modificators = x.Slots
            .Where(slot => !slot.IsEmpty())
            .Select(slot => GetModificator(slot.ModificatorId))
            .ToArray(),
        })
        .ToArray();
      ApplyModifications(unit, modifiedEntities);
    }

    /// <summary>
    /// Grouping by parameter means each property is read and written once, with all of its
    /// modifications applied together. The base is the unit's current value, so a second call
    /// stacks the same modifications again.
    /// </summary>
    public void ApplyModifications(HumanUnit unit, ModifiedEntity[] modifiedEntities) {
      var modifications = GetModifications(modifiedEntities)
        .Select(x => _modificationRepository.GetModification(x.Id, x.Level))
        .ToArray();
      var modificationsGroup = modifications.GroupBy(x => x.Parameter);
      foreach (var modificationItem in modificationsGroup) {
        var parameter = modificationItem.Key;
        var property = _calculator.GetPropertyModification(parameter);
        float baseValue = property.GetValue(unit);
        float newValue = _calculator.CalculateValue(baseValue, modificationItem);
        property.SetValue(unit, newValue);
      }
    }

    /// <summary>
    /// A null entity array, or a null Modificators or Modifications array, counts as empty. Item
    /// modifications come before upgrade ones, and the sequence stays lazy until the caller's
    /// ToArray.
    /// </summary>
    private System.Collections.Generic.IEnumerable<ModificationReference> GetModifications(
      ModifiedEntity[] modifiedEntities) {
      if (modifiedEntities == null) {
        return new ModificationReference[0];
      }
      var upgradeModifications = modifiedEntities.SelectMany(x => GetUpgrades(x.EntityId, x.UpgradeLevel));
      return modifiedEntities.SelectMany(x => x.Modificators ?? new ModificatorItem[0])
        .SelectMany(x => x.Modifications ?? new ModificationReference[0])
        .Concat(upgradeModifications);
    }

    private ModificationReference[] GetUpgrades(string entityId, int upgradeLevel) {
      // Level 0 means the entity is not upgraded, so the upgrade repository is not queried.
      if (upgradeLevel == 0) {
        return new ModificationReference[0];
      }
      EntityUpgrade upgrade = _upgradeRepository.GetEntityUpgrade(entityId, upgradeLevel);
      return upgrade.Modifications;
    }

    private ModificatorItem GetModificator(string modificatorId) {
      return _modificatorItemRepository.GetById(modificatorId);
    }
  }
}
