using System.Collections.Generic;
using Apocalypse.NetClient.Models.Config;
using UnityEngine;

namespace Apocalypse.Services.LevelInit
{
    /// <summary>
    /// Helpers shared by the repositories built from server config registries.
    /// </summary>
    public static class RepositoryUtils
    {
        /// <summary>
        /// Logs the registry type and the ids it holds, in registry order.
        /// </summary>
        public static void PrintConfig<T>(IConfigProvider<T> registry) where T : IConfig
        {
            var ids = new List<string>();
            var items = registry.GetEnumerator();
            while (items.MoveNext())
            {
                ids.Add(items.Current.Id);
            }

            Debug.Log($"{registry.GetType().Name} > {ids.Count} configs: {string.Join(", ", ids)}");
        }
    }
}
