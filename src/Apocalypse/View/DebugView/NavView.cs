/*
 * MonoBehaviour that derives from ProfiledMonoBehaviour and adds no members of its own.
 */
using Apocalypse.View.Profiler;

namespace Apocalypse.View.DebugView
{
    public class NavView : ProfiledMonoBehaviour
    {
        
    }
}
