/*
 * Serializable config entry that pairs an entity id with an effect id and is keyed by its Name
 * through Id.
 */
using System;
using Apocalypse.NetClient.Models.Config;

namespace Apocalypse.Model.Config
{
    [Serializable]
    public class ViewBindingConfig : IConfig
    {
        public string Name;
        public string EntityId;
        public string EffectId;

        public string Id => Name;
    }
}
