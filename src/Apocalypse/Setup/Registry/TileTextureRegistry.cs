/*
 * Editor asset that pairs a material array with a list of tile texture configs and exposes both as
 * settings, with no logic of its own.
 */
using System;
using System.Collections.Generic;
using Apocalypse.Model.Config;
using UnityEngine;





namespace Apocalypse.Setup.Registry
{
    [CreateAssetMenu(menuName = "Registry/TileTextureConfig", fileName = "TileTextureRegistry")]
    [Serializable]
    public class TileTextureRegistry : ScriptableObject, ISettings
    {
        [SerializeField] public Material[] Materials;
        [SerializeField] public List<TileTextureConfig> Data;
    }
}
