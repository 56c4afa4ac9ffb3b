/*
 * Holds parent objects that group entity views by kind, plus a list of unit views.
 */
using System.Collections.Generic;
using Apocalypse.View.Profiler;
using UnityEngine;

namespace Apocalypse.View.Entity
{
	public class EntityRootView : ProfiledMonoBehaviour
	{
		public GameObject HumanUnits;
		public GameObject RobotUnits;
		public GameObject DroneUnits;
		public GameObject CoreUnits;
		public GameObject ActivatableMechanisms;
		public GameObject Resources;
		public GameObject ResourceSupplies;
		public GameObject WarnSigns;
		public GameObject CropContainers;
		public GameObject ActivatorContainers;
		public GameObject UnitColliders;

		public List<BaseUnitView> UnitList = new List<BaseUnitView>();

		/// <summary>
		/// Returns components of type T on this object and its active descendants.
		/// </summary>
		public T[] GetViewList<T>() {
			return GetComponentsInChildren<T>();
		}
	}
}
