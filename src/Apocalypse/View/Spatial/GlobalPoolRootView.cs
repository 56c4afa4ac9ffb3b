/*
 * Scene root holding the pool's container objects.
 */
using JetBrains.Annotations;
using UnityEngine;

namespace Apocalypse.View.Spatial
{
    public class GlobalPoolRootView : MonoBehaviour
    {
        [UsedImplicitly] public GameObject Structures;
        [UsedImplicitly] public GameObject Walls;
        [UsedImplicitly] public GameObject Powerups;
        [UsedImplicitly] public GameObject Entities;

		/// <summary>
		/// Includes inactive objects and this object itself, so pooled views that are currently
		/// hidden are returned too.
		/// </summary>
		public T[] GetViewList<T>()
		{
			return this.GetComponentsInChildren<T>(true);
		}
    }
}
