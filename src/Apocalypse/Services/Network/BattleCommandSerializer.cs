/*
 * Maps game commands to packets that carry only instance ids, and maps packets back by finding
 * those ids in the local World and rebuilding the command through its factory. Each direction
 * tests the concrete types in turn and throws NotImplementedException for anything else. A new
 * command type therefore needs a branch in both methods.
 */
using System;
using System.Linq;
using Apocalypse.Commands;
using Apocalypse.Commands.Entity;
using Apocalypse.Model;
using Apocalypse.Model.Entity;

namespace Apocalypse.Services.Network
{
    /// <summary>
    /// Packs the game commands a player gives (change weapon, clear a chest) into battle command
    /// packets and unpacks them back against this client's world by instance id.
    /// </summary>
    public class BattleCommandSerializer
    {
        private readonly World _world;
        private readonly ChangeUnitWeaponCommand.Factory _changeUnitWeaponFactory;
        private readonly ClearCropContainerCommand.Factory _clearCropContainerFactory;

        public BattleCommandSerializer(World world, ChangeUnitWeaponCommand.Factory changeUnitWeaponFactory,
            ClearCropContainerCommand.Factory clearCropContainerFactory)
        {
            _world = world;
            _changeUnitWeaponFactory = changeUnitWeaponFactory;
            _clearCropContainerFactory = clearCropContainerFactory;
        }

        public BattleCommandPacket Serialize(GameCommand gameCommand)
        {
            var changeWeapon = gameCommand as ChangeUnitWeaponCommand;
            if (changeWeapon != null)
            {
                // Only instance ids travel, so the receiving world must hold objects with the same
                // ids.
                return new ChangeUnitWeaponPacket { Unit = changeWeapon.Unit.InstanceId, Weapon = changeWeapon.NewWeapon.InstanceId };
            }

            var clearContainer = gameCommand as ClearCropContainerCommand;
            if (clearContainer != null)
            {
                return new ClearChestPacket { Container = clearContainer.Container.InstanceId };
            }

            throw new NotImplementedException("No serialization for " + gameCommand);
        }

        public GameCommand Deserialize(BattleCommandPacket packet)
        {
            var changeWeapon = packet as ChangeUnitWeaponPacket;
            if (changeWeapon != null)
            {
                // Single throws when no unit, or more than one, has the id. For the weapon, First
                // takes the earliest match across chest contents and set-aside contents, and
                // throws if there is none.
                var unit = _world.GetObjects().OfType<Unit>().Single(x => x.InstanceId == changeWeapon.Unit);
                // The new weapon lies in a chest; a chest cleared on the same tick keeps it aside.
                var weapon = _world.CropContainers
                    .SelectMany(x => new[] { x.Content, x.TempFieldWasContent })
                    .OfType<Weapon>()
                    .First(x => x.InstanceId == changeWeapon.Weapon);
                return _changeUnitWeaponFactory.Create(unit, weapon);
            }

            var clearChest = packet as ClearChestPacket;
            if (clearChest != null)
            {
                // Single throws when no chest, or more than one, has the id.
                var container = _world.CropContainers.Single(x => x.InstanceId == clearChest.Container);
                // Only the container comes from the packet; the factory's first argument is left
                // null.
                return _clearCropContainerFactory.Create(null, container);
            }

            throw new NotImplementedException("No deserialization for " + packet);
        }
    }
}
