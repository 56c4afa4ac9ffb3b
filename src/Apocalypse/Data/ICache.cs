/*
 * Declares a disposable keyed cache that is filled on demand by a factory function.
 */
using System;

namespace Apocalypse.Data
{
    public interface ICache<in TKey,TData> : IDisposable
    {
        TData GetOrCreate(TKey key, Func<TData> createFun);

        void Invalidate(TKey key);

        void Clear();
    }
}
