/*
 * Places one resource amount as a resource supply on a tile through the entity manager, completing
 * on its first step.
 */
using Apocalypse.Model;
using Apocalypse.Services.Entity;
using Zenject;

namespace Apocalypse.Commands.Entity
{
    public class AddResourceCommand : GameCommand
    {
        private readonly EntityManager _manager;
        private readonly TileCoordinates _position;
        private readonly ResourceAmount _resource;

        [Inject]
        public AddResourceCommand(TileCoordinates position, ResourceAmount resource, EntityManager manager)
        {
            _manager = manager;
            _position = position;
            _resource = resource;
        }

        public override void Dispose()
        {
        }

        /// <summary>
        /// Returns Complete straight away, so the processor removes and disposes the command once
        /// it reads that status. The supply is always built from a single-element array.
        /// </summary>
        protected override GameCommandStatus PerformStep()
        {
            _manager.CreateResourceSupply(_position, new[] { _resource });
            return GameCommandStatus.Complete;
        }

        public class Factory : Factory<TileCoordinates, ResourceAmount, AddResourceCommand>
        { }
    }
}
