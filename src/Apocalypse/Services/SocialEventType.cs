/*
 * Social event kinds; KillUnit, as 0, is the only one defined.
 */
namespace Apocalypse.Services
{
    public enum SocialEventType
    {
        KillUnit = 0
    }
}
