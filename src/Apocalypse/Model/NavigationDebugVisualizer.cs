/*
 * Declares an empty class with no members.
 */
namespace Apocalypse.Model
{
    public class NavigationDebugVisualizer
    {
        
    }
}
