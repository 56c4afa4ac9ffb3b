namespace Apocalypse.Services.Network
{
    /// <summary>
    /// Marks a model that is built from a config. It declares no members: several implementers
    /// (e.g. Road) carry neither ConfigId nor InstanceId.
    /// </summary>
    public interface IConfigurabeModelContract
    {
    }
}
