namespace Apocalypse.Model
{
    /// <summary>
    /// Унікальні номери слоїв які використовуються в проєкті.
    /// </summary>
    public enum UnityLayers
    {
        Default = 0,
        BulletHits = 8,
        PushEachOther = 9,
        PushBlocker = 10
    }
}
