/*
 * Adapts Zenject's ITickable: Tick forwards to the abstract ProfiledTick. All subclasses share one
 * static MetricsMetaFactory built with "ProfiledTickable" and the keys "typeName" and "method",
 * and each instance keeps its concrete type name.
 */
using Apocalypse.NetClient.Metrics;
using Zenject;

namespace Apocalypse.Services
{

    public abstract class ProfiledTickable : ITickable
    {
        private readonly string _typeName;

        public static readonly MetricsMetaFactory MetricsFactory = new MetricsMetaFactory("ProfiledTickable", "typeName", "method");


        protected ProfiledTickable()
        {

            _typeName = GetType().Name;
        }

        public void Tick()
        {
            ProfiledTick();
        }

        protected abstract void ProfiledTick();
    }
}
