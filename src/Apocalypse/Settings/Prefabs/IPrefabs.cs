using Apocalypse.Setup;

namespace Apocalypse.Settings.Prefabs
{
    /// <summary>
    /// A group of prefabs that binds itself into the container.
    /// </summary>
    public interface IPrefabs : ICustomSetupLogic
    {
    }
}
