/*
 * Serialized offsets, hide timeout and colours for the health, energy, activation and repair bars,
 * each with a default. By default the activating bar sits furthest along z at 0.5, the health bar
 * at 0.25 and the energy bar at 0.
 */
using System;
using Apocalypse.Setup.Shared;
using UnityEngine;

namespace Apocalypse.Setup.Settings
{
    [Serializable]
    public class HitPointBarSettings : SharedKeyValueSettings
    {
        public Vector3 BarWorldOffset = new Vector3(0, 0, 0.25f);
        public Vector3 EnergyBarWorldOffset = new Vector3(0, 0, 0);
        public Vector3 ActivatingBarWorldOffset = new Vector3(0, 0, 0.5f);
        public float HideTimeout = 3;
        public Color HpUnitBarColor = Color.green;
        public Color EnergyBarColor = Color.blue;
        public Color ActivatingBarColor = Color.yellow;
        public Color HpEnemyBarColor = Color.red;
        public Color RepairBarColor = Color.white;
    }
}
