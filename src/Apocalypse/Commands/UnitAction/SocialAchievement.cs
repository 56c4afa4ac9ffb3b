/*
 * Names the achievements that can be granted: throwing a grenade and completing the tutorial.
 */
namespace Apocalypse.Commands.UnitAction
{
    public enum SocialAchievement
    {
        ThrowGrenade,
        TutorialCompleted,
    }
}
