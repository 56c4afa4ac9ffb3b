/*
 * Minimal contract for config entries: each exposes a string identifier.
 */
namespace Apocalypse.NetClient.Models.Config
{
    public interface IConfig
    {
        string Id { get; }
    }
}
