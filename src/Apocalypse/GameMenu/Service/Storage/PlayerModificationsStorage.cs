/*
 * Reads the player's per-unit modification state from PlayerStateStorage and turns it into
 * modificator items, upgrade levels, upgrade costs and resolved modifications. Every lookup goes
 * through GetModifiableUnit, which reads the state again on each call.
 * PlayerStateStorage.Initialize must have run first; otherwise GetState returns null and reading
 * Storage throws NullReferenceException. GetModifications first takes the modifications of the
 * modificators in filled slots, then those of each entity's upgrade level. It resolves each
 * reference through the modification repository by Id and Level.
 */
using System.Linq;
using Apocalypse.Services.Common;
using Apocalypse.Services.LevelInit;
using Apocalypse.Services.Network;
using JetBrains.Annotations;

namespace Apocalypse.GameMenu.Service.Storage
{
    public class PlayerModificationsStorage
    {
        readonly PlayerStateStorage _playerStateStorage;
        readonly ModificatorItemRepository _modificatorItemRepository;
        readonly ModificationRepository _modificationRepository;
        readonly EntityUpgradeRepository _entityUpgradeRepository;

        public PlayerModificationsStorage(
            PlayerStateStorage playerStateStorage,
            ModificatorItemRepository modificatorItemRepository,
            EntityUpgradeRepository entityUpgradeRepository,
            ModificationRepository modificationRepository)
        {
            _playerStateStorage = playerStateStorage;
            _modificatorItemRepository = modificatorItemRepository;
            _entityUpgradeRepository = entityUpgradeRepository;
            _modificationRepository = modificationRepository;
        }

        /// <summary>
        /// Re-read on every access, so a state replaced by PlayerStateStorage.Initialize is seen
        /// without rebuilding this object.
        /// </summary>
        PlayerModifications Storage => _playerStateStorage.GetState().PlayerModifications;

        /// <summary>
        /// Returns null only when the state has no unit list. Single throws if the unit id is
        /// missing or appears twice.
        /// </summary>
        public ModifiedEntity[] GetModifiedEntities(string unitId)
        {
            var unit = GetModifiableUnit(unitId);
            if (unit == null)
            {
                return null;
            }
            
            // Empty slots are skipped, so Modificators holds only items from filled slots. For
            // example, an entity with three slots and one filled yields a one-element array.
            var items = unit.ModifiableEntities
                .Select(x => new ModifiedEntity
                {
                    EntityId = x.EntityId,
                    UpgradeLevel = x.UpgradeLevel,
                    Modificators = x.Slots
                        .Where(slot => !slot.IsEmpty())
                        .Select(slot => GetModificator(slot.ModificatorId))
                        .ToArray()
                })
                .ToArray();

            return items;
        }

        /// <summary>
        /// Unlike GetModifiedEntities, this has no null check. If the state has no unit list, unit
        /// is null and the next line throws. Single also throws when the entity id is absent or
        /// duplicated.
        /// </summary>
        public ModifiableEntity GetEntity(string unitId, string entityId)
        {
            var unit = GetModifiableUnit(unitId);
            var entity = unit.ModifiableEntities.Single(x => x.EntityId == entityId);
            return entity;
        }

        /// <summary>
        /// Returns the first empty slot in slot order, or null when every slot is filled.
        /// </summary>
        public SlotInEntity GetFreeItemSlot(string owner, string item)
        {
            var slots = GetEntity(owner, item).Slots;
            foreach (var slot in slots)
            {
                if (slot.IsEmpty())
                {
                    return slot;
                }
            }

            return null;
        }

        /// <summary>
        /// The upgrade is available only when the repository holds an entry for the current level
        /// plus one. For example, an entity at level 2 needs a level 3 entry. SingleOrDefault
        /// throws if two entries share that level.
        /// </summary>
        public bool IsUpgradeAvailable(string owner, string entityId)
        {
            var entityLevel = GetEntity(owner, entityId).UpgradeLevel;
            var upgrades = _entityUpgradeRepository.GetUpgradesFor(entityId);
            var nextLevelUpgrade = upgrades.SingleOrDefault(x => x.Level == entityLevel + 1);            
            return null != nextLevelUpgrade;
        }

        /// <summary>
        /// Level 0 means not upgraded, and this returns null for it. GetUpgrades filters that null
        /// out.
        /// </summary>
        public EntityUpgrade GetUpgradedEntityParameters(string entityOwner, string entityId)
        {
            var unitEntity = GetEntity(entityOwner, entityId);
            if (unitEntity.UpgradeLevel == 0)
            {
                return null;
            }

            var upgradedEntity = _entityUpgradeRepository.GetEntityUpgrade(entityId, unitEntity.UpgradeLevel);
            return upgradedEntity;
        }

        /// <summary>
        /// Checking availability first keeps the Single below from throwing when there is no next
        /// level. The returned cost is for moving from the current level to the next one.
        /// </summary>
        public PlayerResources GetEntityUpgradeCost(string entityOwner, string entityId)
        {
            if (!IsUpgradeAvailable(entityOwner, entityId))
            {
                throw new System.InvalidOperationException("Upgrade is not availabe: " + entityOwner + " " + entityId);
            }

            var entityLevel = GetEntity(entityOwner, entityId).UpgradeLevel;
            var upgrades = _entityUpgradeRepository.GetUpgradesFor(entityId);
            var nextLevelUpgrade = upgrades.Single(x => x.Level == entityLevel + 1);
            return nextLevelUpgrade.Cost;
        }

        /// <summary>
        /// Null only when the unit list itself is null. A missing or duplicated unit id throws
        /// instead of returning null.
        /// </summary>
        [CanBeNull]
        ModifiableUnit GetModifiableUnit(string unitOwner)
        {
            if (Storage.ModifiableUnits == null)
            {
                return null;
            }

            return Storage.ModifiableUnits.Single(x => x.UnitId == unitOwner);
        }

        ModificatorItem GetModificator(string modificatorId)
        {
            return _modificatorItemRepository.GetById(modificatorId);
        }

        /// <summary>
        /// Gives an empty array instead of null when there is no unit list. Modificator
        /// modifications come before upgrade modifications in the result.
        /// </summary>
        public Modification[] GetModifications(string unitOwner)
        {
            var entities = GetModifiedEntities(unitOwner);
            if (entities == null)
            {
                return new Modification[0];
            }
            
            var upgrades = GetUpgrades(unitOwner,entities);
            

            var result = GetModifications(entities)
                .Concat(upgrades)
                .Select(x => _modificationRepository.GetModification(x.Id, x.Level))
                .ToArray();
            
            return result;
        }

        /// <summary>
        /// Lazy sequence, evaluated when ToArray runs in GetModifications. It drops entities at
        /// level 0 and upgrades whose Modifications list is null.
        /// </summary>
        System.Collections.Generic.IEnumerable<ModificationReference> GetUpgrades(string unit, ModifiedEntity[] entities)
        {
            return entities
                .Select(x => GetUpgradedEntityParameters(unit, x.EntityId))
                .Where(x => x != null && x.Modifications != null)
                .SelectMany(x => x.Modifications);
        }

        /// <summary>
        /// Flattens the modificators of all entities without removing duplicates. A reference that
        /// appears twice is resolved twice and appears twice in the result.
        /// </summary>
        static System.Collections.Generic.IEnumerable<ModificationReference> GetModifications(ModifiedEntity[] modifiedEntities)
        {
            return modifiedEntities
                .SelectMany(x => x.Modificators)
                .SelectMany(x => x.Modifications);
        }
    }
}
