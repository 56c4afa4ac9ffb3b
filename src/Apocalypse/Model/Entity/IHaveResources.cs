/*
 * Declares an entity whose resources others can observe: its position, alive flag and resource
 * amounts are reactive properties, and it exposes the navigation occupier that stands for it.
 */
using System.Collections.Generic;
using Apocalypse.Navigation;
using Apocalypse.Model;
using UniRx;
using Zenject;

namespace Apocalypse.Model.Entity
{
    public interface IHaveResources
    {
        ReactiveProperty<WorldPosition> Position { get; }

        ReactiveProperty<bool> IsAlive { get; }
        
        ICollection<ReactiveProperty<ResourceAmount>> Resources { get; }

        INavOccupier NavOccupier { get; }
    }
}
