using System;
using Apocalypse.NetClient.Models.Config;
using Apocalypse.Services.Network;

namespace Apocalypse.Model.Config
{
    /// <summary>
    /// An inventory modificator: the modifications it grants.
    /// </summary>
    [Serializable]
    public class ModificatorConfig : IConfig
    {
        /// <summary>
        /// Name also serves as the config Id.
        /// </summary>
        public string Name;
        public ModificationReference[] Modifications;

        public string Id => Name;
    }
}
