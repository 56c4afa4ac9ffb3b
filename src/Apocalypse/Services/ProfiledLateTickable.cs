/*
 * Adapts Zenject's ILateTickable: LateTick forwards to the abstract ProfiledLateTick, and the
 * constructor keeps the concrete subclass's type name.
 */
using Zenject;

namespace Apocalypse.Services
{

    public abstract class ProfiledLateTickable : ILateTickable
    {
        private readonly string _typeName;

        protected ProfiledLateTickable()
        {

            _typeName = GetType().Name;
        }

        public void LateTick()
        {
            ProfiledLateTick();
        }

        protected abstract void ProfiledLateTick();
    }
}
