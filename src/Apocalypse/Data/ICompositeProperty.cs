namespace Apocalypse.Data
{
    /// <summary>
    /// A value scaled by multiplicators that can be added and removed. Removal takes the same float
    /// value that was added, so equal factors cannot be told apart.
    /// </summary>
    public interface ICompositeProperty
    {
        /// <summary>
        /// Значення властивості.
        /// </summary>
        float Value { get; }

        /// <summary>
        /// Множник, впливаючий на значення властивості.
        /// </summary>
        /// <param name="multiplicator">Множник</param>
        void AddMultiplicator(float multiplicator);

        /// <summary>
        /// Видаляє множник із властивості.
        /// </summary>
        /// <param name="multiplicator">Множник</param>
        void RemoveMultiplicator(float multiplicator);
    }
}
