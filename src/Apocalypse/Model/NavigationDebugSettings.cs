/*
 * A Unity ScriptableObject asset, created from the Debug menu, that holds tuning values for
 * navigation debug display: a grid index, label visibility and hide distance, and a cube size
 * factor.
 */
using UnityEngine;

namespace Apocalypse.Model
{
    [System.Serializable]
    [CreateAssetMenu(fileName = "NavigationDebugSettings", menuName = "Debug/NavigationDebugSettings")]
    public class NavigationDebugSettings : ScriptableObject
    {
        /// <summary>
        /// The inspector limits GridIndex to the range 0 to 20.
        /// </summary>
        [Range(0, 20)]
        public int GridIndex = 1;
        public bool IsToShowMajorLabels = true;
        public bool IsToShowMinorLabels = false;
        public float DistanceToHideLabels = 7;
        
        
        public float CubeSizeModificator = 1;
    }
}
