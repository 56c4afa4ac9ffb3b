/*
 * Defines a Unity asset, created from the Prefabs/Instance Map menu, that wraps one set of bitmap
 * generator settings for a map.
 */
using UnityEngine;

namespace Apocalypse.Services.LevelGen.Instance
{
    [CreateAssetMenu(fileName = "New Map", menuName = "Prefabs/Instance Map")]
    [System.Serializable]
    public class InstanceMapConfig : ScriptableObject
    {
        public BitmapGeneratorSettings MapSettings;
    }
}
