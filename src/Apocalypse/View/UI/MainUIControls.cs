using Apocalypse.View.Profiler;
using UnityEngine;

namespace Apocalypse.View.UI
{
    /// <summary>
    /// The battle's control layer: the unit panel, placed on either side of the screen, and the
    /// player's controls, hidden once the player only watches.
    /// </summary>
    public class MainUIControls : ProfiledMonoBehaviour
    {
        [SerializeField] protected RectTransform UnitPanel;
        [SerializeField] protected GameObject[] PlayerControls = new GameObject[0];

        public bool IsSpectateMode { get; private set; }

        public void SwitchToSpectateMode()
        {
            IsSpectateMode = true;
            foreach (var control in PlayerControls)
            {
                control.SetActive(false);
            }
        }

        /// <summary>
        /// Anchors the panel to the left or right edge and mirrors its offset from that edge.
        /// </summary>
        public void PlaceUnitPanelOnLeft(bool isOnLeft)
        {
            var x = isOnLeft ? 0f : 1f;
            UnitPanel.anchorMin = new Vector2(x, UnitPanel.anchorMin.y);
            UnitPanel.anchorMax = new Vector2(x, UnitPanel.anchorMax.y);
            UnitPanel.pivot = new Vector2(x, UnitPanel.pivot.y);
            var position = UnitPanel.anchoredPosition;
            UnitPanel.anchoredPosition = new Vector2(isOnLeft ? Mathf.Abs(position.x) : -Mathf.Abs(position.x), position.y);
        }
    }
}
