/*
 * Describes a game event as a configurable model. It has an id, a configurable source, a world
 * position, a radius and a duration.
 */
using Apocalypse.Model;
using Apocalypse.Services.Network;

namespace Apocalypse.Services.Events
{
    public interface IEvent : IConfigurabeModelContract
    {
        string Id { get; }
        IConfigurabeModelContract Source { get; }
        WorldPosition Position { get; }
        float Radius { get; }
        float Duration { get; }
    }
}
