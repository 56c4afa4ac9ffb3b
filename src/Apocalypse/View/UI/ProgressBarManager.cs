using Apocalypse.View.Profiler;

namespace Apocalypse.View.UI
{
    /// <summary>
    /// The canvas layer the battle's progress bars are drawn in.
    /// </summary>
    public class ProgressBarManager : ProfiledMonoBehaviour
    {
    }
}
