/*
 * Exposes the modificator configs held by its SharedRegistry base through IConfigProvider, but
 * only for enumeration. Lookup by id and replacing the data both throw NotSupportedException.
 */
using System;
using System.Collections.Generic;
using Apocalypse.NetClient.Models.Config;
using Apocalypse.Setup.Shared;
using Apocalypse.Model.Config;
using UnityEngine;

namespace Apocalypse.Setup.Registry
{
    [Serializable]
    [CreateAssetMenu(menuName = "Registry/ModificatorConfig", fileName = "ModificatorRegistry")]
    public class ModificatorConfigRegistry :  SharedRegistry<ModificatorConfig>, IConfigProvider<ModificatorConfig>
    {
        public ModificatorConfig GetById(string id)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// This explicit interface method forwards to the public GetEnumerator, so the interface
        /// and the registry enumerate the same items.
        /// </summary>
        IEnumerator<ModificatorConfig> IConfigProvider<ModificatorConfig>.GetEnumerator()
        {
            return GetEnumerator();
        }

        public void SetData(List<ModificatorConfig> data)
        {
            throw new NotSupportedException();
        }
    }
}
