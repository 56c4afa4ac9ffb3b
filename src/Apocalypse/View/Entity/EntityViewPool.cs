/*
 * Pool of RobotView objects for RobotUnit entities, built by the injected factory and starting
 * with no pre-created views.
 */
using Apocalypse.Data;
using Apocalypse.Model.Entity;
using Zenject;

namespace Apocalypse.View.Entity
{
    public class EntityViewPool : ObjectPool<RobotUnit, RobotView, Factory<RobotView>>
    {
	    public static readonly int InitSize = 0;
        public static readonly int MaxSize;

        [Inject]
	    public EntityViewPool(Factory<RobotView> factory) : base(InitSize, MaxSize, factory) {
		    
	    }
    }
}
