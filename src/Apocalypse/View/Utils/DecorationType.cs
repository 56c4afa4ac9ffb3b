/*
 * Decoration style for the view: default or grassy.
 */
namespace Apocalypse.View.Utils
{
    public enum DecorationType
    {
        Default,
        Grassy,
    }
}
