/*
 * Editor asset that lists structure view configs and makes itself injectable. RegisterCustom binds
 * this asset instance as a singleton, and GetViewConfig searches the list linearly by StructureId.
 */
using System.Collections.Generic;
using Apocalypse.NetClient.Models.Config;
using UnityEngine;
using Zenject;
using Apocalypse.Setup;
using System;

namespace Apocalypse.Settings.Prefabs
{
    [CreateAssetMenu(menuName = "Prefabs/StructurePrefabs", fileName = "StructurePrefabs")]
    [Serializable]
    public class StructurePrefabs :  ScriptableObject, IPrefabs, ICustomSetupLogic
    {
        [SerializeField] private StructureViewConfig[] _structures;

        public void RegisterCustom(DiContainer container)
        {
            container.Bind<StructurePrefabs>().FromInstance(this).AsSingle();
        }

        public StructureViewConfig GetViewConfig(string id)
        {
            // Returns the first config whose StructureId equals id, or null when none does.
            return Array.Find(_structures,  config => config.StructureId == id);
        }

        /// <summary>
        /// Hands out the backing array itself as a sequence, not a copy.
        /// </summary>
        public IEnumerable<StructureViewConfig> GetEnumerator()
        {
            return _structures;
        }
    }
}
