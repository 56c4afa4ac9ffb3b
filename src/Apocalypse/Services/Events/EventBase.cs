/*
 * Event record whose Id, Radius and Duration are taken from an event config, while Source and
 * Position come from the caller. All properties are assigned only in the constructor.
 */
using Apocalypse.Model;
using Apocalypse.NetClient.Models.Config;
using Apocalypse.Services.Network;

namespace Apocalypse.Services.Events
{
    public class EventBase : IEvent, IConfigurabeModelContract
    {
        public EventBase(EventConfig config, IConfigurabeModelContract source, WorldPosition position)
        {
            Id = config.Id;
            Position = position;
            Radius = config.Radius;
            Duration = config.Duration;
            Source = source;
        }

        public string Id { get; private set; }
        public IConfigurabeModelContract Source { get; private set; }
        public WorldPosition Position { get; private set; }
        public float Radius { get; private set; }
        public float Duration { get; private set; }
    }
}
