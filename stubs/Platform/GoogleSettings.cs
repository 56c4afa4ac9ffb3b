// Stand-in for the GoogleSettings plugin (settings kept in step with spreadsheets in the editor): the interfaces the game's settings implement.
using System;
using System.Collections.Generic;

namespace GoogleSettings
{
    /// <summary>
    /// A settings sheet: its name and its fields by name.
    /// </summary>
    public interface ISynchronizedData
    {
        string Name { get; }

        Dictionary<string, Type> Fields { get; }
    }

    /// <summary>
    /// A sheet of rows.
    /// </summary>
    public interface ISynchronizedList<T> : ISynchronizedData, IEnumerable<T>
    {
        void Add(T item);

        void Clear();

        void SetFieldValue<TValue>(T obj, string fieldName, TValue value);

        object GetFieldValue(T obj, string fieldName);
    }

    /// <summary>
    /// A sheet of one row of named values.
    /// </summary>
    public interface ISynchronizedKeyValue : ISynchronizedData
    {
        void SetFieldValue<T>(string name, T value);

        object GetFieldValue(string name);
    }

    /// <summary>
    /// The set of sheets a settings holder keeps in step.
    /// </summary>
    public interface ISynchronizedState
    {
        ISynchronizedData[] Data { get; }
    }
}
