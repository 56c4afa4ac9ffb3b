/*
 * Wraps a SharedRegistryWithCustomName base as an IConfigProvider that can only be enumerated.
 * GetById, GetRandom and SetData all throw NotSupportedException, so callers have to enumerate and
 * filter the configs themselves.
 */
using System;
using Apocalypse.Model.Config;
using Apocalypse.Setup.Shared;
using System.Collections.Generic;
using Apocalypse.NetClient.Models.Config;
using UnityEngine;

namespace Apocalypse.Setup.Registry
{
    [Serializable]
    [CreateAssetMenu(menuName = "Registry/View/BindingsToModels", fileName = "ViewBindingRegistry")]
    public class ViewBindingRegistry :  SharedRegistryWithCustomName<ViewBindingConfig>, IConfigProvider<ViewBindingConfig>
    {
        public ViewBindingConfig GetById(string id)
        {
            throw new NotSupportedException();
        }

        public ViewBindingConfig GetRandom(System.Random random)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// This explicit interface method forwards to the public GetEnumerator, so both ways of
        /// reading the registry yield the same configs.
        /// </summary>
        IEnumerator<ViewBindingConfig> IConfigProvider<ViewBindingConfig>.GetEnumerator()
        {
            return GetEnumerator();
        }

        public void SetData(List<ViewBindingConfig> data)
        {
            throw new NotSupportedException();
        }
    }
}
