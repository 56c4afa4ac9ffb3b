using System;
using Zenject;

namespace Apocalypse.Services.UI
{
    /// <summary>
    /// Entity for <see cref="IUIWindowFactories"/> implementation.
    /// </summary>
    public interface IUIWindowFactories
    {
        /// <summary>
        /// Searches for factory for provided type of window.
        /// </summary>
        /// <param name="type">Type of window.</param>
        /// <returns>Factory for provided window.</returns>
        IFactory<UIWindowView> GetFactory(Type type);
    }
}
