/*
 * Holds the PlayerState a new player starts with, as shared key-value settings; by default the
 * inventory and modifications are empty, with 100 Banks and 1000 Spares.
 */
using System;
using Apocalypse.Services.Common;
using Apocalypse.Services.Network;
using Apocalypse.Setup.Shared;
using UnityEngine;

namespace Apocalypse.Setup.Settings
{
    [Serializable]
    public class PlayerInitialStateSettings : SharedKeyValueSettings
    {
        
        public PlayerState PlayerState = new PlayerState
        {
            Inventory = new Inventory(),
            PlayerResources = new PlayerResources { Banks = 100, Spares = 1000 },
            PlayerModifications = new PlayerModifications()
        };
        
    }
}
