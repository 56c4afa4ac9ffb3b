namespace Apocalypse.Services.Entity
{
    /// <summary>
    /// Bound by GameInstaller as a battle singleton; nothing in the game calls it yet.
    /// </summary>
    public class EntityIndexer
    {
    }
}
