/*
 * Base class whose public ProfiledTick forwards to the abstract ClientTick. It implements no
 * Zenject interface, so ClientTick runs only when something calls ProfiledTick directly.
 */
namespace Apocalypse.Services
{

    public abstract class SynchronizedTickable
    {
        private readonly string _typeName;

        protected SynchronizedTickable()
        {

            _typeName = GetType().Name;
        }

        public void ProfiledTick()
        {
            ClientTick();
        }



        protected abstract void ClientTick();
    }
}
