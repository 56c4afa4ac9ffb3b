using Zenject;

namespace Apocalypse.Commands
{
    /// <summary>
    /// Factory to create commands. use when a command depends on another command
    /// </summary>
    public class CommandFactory<T> : IFactory<T> where T : IGameCommand
    {
        private readonly DiContainer _container;

        public CommandFactory(DiContainer container)
        {
            _container = container;
        }

        public T Create()
        {
            return _container.Instantiate<T>();
        }
    }
}
