/*
 * Defaults for floating combat text, weapon status messages, name labels and health-bar colours.
 * As shared key-value settings, every public field here is found by reflection and exposed under
 * its own name. Renaming a field therefore renames its synchronized key. Synchronized data can
 * overwrite any default below through SetFieldValue.
 */
using System;
using Apocalypse.Setup.Shared;
using UnityEngine;

namespace Apocalypse.Setup.Settings
{
    [Serializable]
    public class TextPopupSettings : SharedKeyValueSettings
    {
        /// <summary>
        /// Colour fields hold RGBA components between 0 and 1.
        /// </summary>
        public Color GenericColor = Color.white;
        public Color InformationColor = Color.green;
        public Color ImportantColor = Color.red;
        public float GrouppingTime = 0.2f;
        public Color PlayerHealColor = Color.green;
        public Color EnemyHealColor = Color.red;
        public float HideTimeout = 3;
        public float MessageHideTimeout = 5;
        public Color PlayerHitColor = Color.green;
        public Color EnemyHitColor = Color.red;
        public Color PlayerCritColor = Color.red;
        public Color EnemyCritColor = Color.red;
        public float FloatDistance = 50f;
        /// <summary>
        /// Offsets are built per instance, so each settings object owns its own vector values.
        /// </summary>
        public Vector3 UnitCenterWorldOffset = new Vector3(0, 0.5f, 0);
        public Vector2 UnitTopScreenOffset = new Vector2(0, 30);
        public Vector2 UnitHudScreenOffset = new Vector2(0, 30);

        public float ReloadWeaponAppearDelay = 0.3f;
        public float WarmupWeaponAppearDelay = 0.3f;
        /// <summary>
        /// Vector3.up * 0.5f gives (0, 0.5, 0); the warmup shift below gives (0, 1, 0).
        /// </summary>
        public Vector3 ReloadWeaponMessageShift = Vector3.up * 0.5f;
        public Vector3 WarmupWeaponMessageShift = Vector3.up * 1f;
        /// <summary>
        /// Default message text; a synchronized string value replaces it through SetFieldValue by
        /// field name.
        /// </summary>
        public String ReloadWeaponMessage = "Reloading";
        public String WarmupWeaponMessage = "Warmup weapon";
        public String CooldownWeaponAfterWarmupMessage = "Cooldown weapon";
        public float ReloadWeaponDotsUpdateTime = 0.3f;

        public String ActivateContainerMessage = "Gathering";
        public Color ActivateContainerMessageColor = Color.yellow;
        public Vector2 ActivateContainerMessageShift = new Vector2(0f, -2f);
        public float ActivateContainerUpdateTime = 0.3f;

        public Color PlayerNameColor = Color.green;
        public Color AllyNameColor = Color.yellow;
        public Color EnemyNameColor = Color.red;

        public float DamageFalloutDistance = 0.5f;
        public float DamageFalloutTime = 2f;

        public float HpBarCellSize = 400;
        public float EnergyBarCellSize = 20f;

        public Vector2 LimitDamageAngle = new Vector2(-20f, 20f);
        public float RandomDamageAngle = 15f;
        public float DamageCircleFadeoutTime = 0.5f;
        public Color PlayerHpColor = Color.green;
        public Color PlayerHpDamageColor = Color.white;
        /// <summary>
        /// Color32 bytes convert implicitly to a Color by dividing each by 255, so (215,148,56,255)
        /// becomes about (0.84, 0.58, 0.22, 1).
        /// </summary>
        public Color AllyHpColor = new Color32(215, 148, 56, 255);
        public Color EnemyHpColor = Color.red;
        public Color SecondaryHpColor = Color.white;
        public Color SecondaryHpDamageColor = Color.red;

        public float HpFlashDuration = 1.5f;
        public float HpFlashHealthPercent = 0.3f;

        public Color ResurrectPlayerColor = Color.green;
        public Color ResurrectAllyColor = Color.yellow;
        public Color ResurrectEnemyColor = Color.red;
    }
}
