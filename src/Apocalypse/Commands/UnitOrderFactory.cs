using Apocalypse.Model.Entity;
using Zenject;

namespace Apocalypse.Commands
{
    /// <summary>
    /// Factory to create player commands. all of them need a unit as parameter
    /// </summary>
    public class UnitOrderFactory<T> : IFactory<Unit, T> where T : IGameCommand
    {
        private readonly DiContainer _container;

        public UnitOrderFactory(DiContainer container)
        {
            _container = container;
        }

        public T Create(Unit unit)
        {
            return _container.Instantiate<T>(new object[] { unit });
        }
    }
}
