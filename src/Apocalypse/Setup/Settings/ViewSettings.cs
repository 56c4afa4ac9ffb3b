/*
 * Holds a single view tunable, exposed through the shared key-value settings mechanism.
 */
using System;
using Apocalypse.Setup.Shared;
using UnityEngine;

namespace Apocalypse.Setup.Settings
{
    [Serializable]
    public class ViewSettings : SharedKeyValueSettings
    {
        public float ShowEnergyRecoveryTimeOnSkillButton = 1f;
    }
}
