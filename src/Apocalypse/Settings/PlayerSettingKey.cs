/*
 * Keys for stored player settings. They cover tutorial, navigation, fog of war, music, UI layout,
 * squad size, PvP limits, saved player state, debug mode, locale and camera.
 */
namespace Apocalypse.Settings
{
	public enum PlayerSettingKey
	{
		IsTutorialRequired,
		UseHexasquareNavigation,
		IsFogOfWarEnabled,
		IsMusicOn,
        IsPlaceUIUnitAvatarsOnLeft,
        DefaultUnitsInSquad,
        IsTakeCoreInPvp,
        PlayerStateVersion,
        PlayerState,
        TechnicalDebugMode,
        MaxPvp1X1Battles,
        MaxPvp2X2Battles,
        IsSingleClickSkills,
        PlayerEfficiencyLevel,
        LanguageLocale,
        IsAutoCamera
    }
}
