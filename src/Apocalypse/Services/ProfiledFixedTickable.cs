/*
 * Adapts Zenject's IFixedTickable: FixedTick forwards each call to the abstract ProfiledFixedTick,
 * and the constructor records the concrete subclass's type name.
 */
using Zenject;

namespace Apocalypse.Services
{

    public abstract class ProfiledFixedTickable : IFixedTickable
    {
        private readonly string _typeName;

        protected ProfiledFixedTickable()
        {

            _typeName = GetType().Name;
        }

        public void FixedTick()
        {
            ProfiledFixedTick();
        }

        protected abstract void ProfiledFixedTick();
    }
}
