namespace Apocalypse.Setup.Registry
{
    /// <summary>
    /// Marks an asset that holds settings.
    /// </summary>
    public interface ISettings
    {
    }
}
