namespace Apocalypse.Utils
{
    /// <summary>
    /// Key-value storage to be used in time-independent custom calculations.
    /// </summary>
    public interface IKvStorage
    {
        /// <summary>
        /// Retrives value as <see cref="string"/> by specified key.
        /// </summary>
        /// <param name="key">Key to search for.</param>
        /// <returns>Actual <see cref="string"/> value or null if not found.</returns>
        string GetValue(string key);

        /// <summary>
        /// Stores value as <see cref="string"/> in specified key.
        /// </summary>
        /// <param name="key">Key to search for.</param>
        /// <param name="value"><see cref="string"/> value to be stored.</param>
        void SetValue(string key, string value);

        /// <summary>
        /// Retrives value as <see cref="T"/> by specified key.
        /// <remarks>If value was stored as a string - try deserializing it.</remarks>
        /// </summary>
        /// <typeparam name="T">Type of value to be deserialized.</typeparam>
        /// <param name="key">Key to search for.</param>
        /// <returns><see cref="T"/> value.</returns>
        T GetValue<T>(string key) where T : class;

        /// <summary>
        /// Stores value by key.
        /// <remarks>Will force serializing <see cref="value"/> into a true-matching string format e.g. Json.</remarks>
        /// </summary>
        /// <param name="key">Key to search for.</param>
        /// <param name="value"><see cref="T"/> value to be serialized.</param>
        void SetValue<T>(string key, T value);
    }
}
