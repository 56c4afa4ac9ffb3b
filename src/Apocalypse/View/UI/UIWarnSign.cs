/*
 * Holds a reference to the Text element shown on a warning sign.
 */
using Apocalypse.View.Profiler;
using UnityEngine;
using UnityEngine.UI;

namespace Apocalypse.View.UI
{
    public class UIWarnSign : ProfiledMonoBehaviour
    {
        public Text Text;
    }
}
