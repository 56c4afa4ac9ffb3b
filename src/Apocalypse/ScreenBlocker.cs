using Apocalypse.View.Profiler;

namespace Apocalypse
{
    /// <summary>
    /// Full-screen cover over the battle's panels; while active it takes every touch.
    /// </summary>
    public class ScreenBlocker : ProfiledMonoBehaviour
    {
    }
}
