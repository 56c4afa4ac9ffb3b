using System.Collections.Generic;
using Apocalypse.Model;
using Apocalypse.NetClient.Models.Config;
using Apocalypse.NetClient.Models.Registry;
using Apocalypse.Services.Events;
using Apocalypse.Services.Network;
using Zenject;

namespace Apocalypse.Services.LevelInit
{
    /// <summary>
    /// Makes game events from their configs by id.
    /// </summary>
    public class EventRepository
    {
        private readonly Dictionary<string, EventConfig> _events = new Dictionary<string, EventConfig>();

        [Inject]
        public EventRepository(EventConfigRegistry eventConfig)
        {
            foreach (var config in eventConfig.Data)
            {
                _events[config.Id] = config;
            }
            RepositoryUtils.PrintConfig(eventConfig);
        }

        /// <summary>
        /// A new event from the source at the position; null for an empty or unknown id, as many
        /// entities name no event.
        /// </summary>
        public IEvent GetById(string id, IConfigurabeModelContract source, WorldPosition position)
        {
            EventConfig config;
            if (string.IsNullOrEmpty(id) || !_events.TryGetValue(id, out config))
                return null;
            return new EventBase(config, source, position);
        }
    }
}
