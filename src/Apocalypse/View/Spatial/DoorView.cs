/*
 * Door variant of WallView that listens for the injected open/close door signal and reacts only
 * when the signal's door is this wall's obstacle. It then opens or closes every SlidingDoor child,
 * and it forwards health updates to them alongside the base wall view.
 */
using Apocalypse.Signals;
using UnityEngine;
using Zenject;

namespace Apocalypse.View.Spatial
{
	public class DoorView : WallView
	{
		[SerializeField] protected SlidingDoor[] Doors;

		private OpenCloseDoorSignal _openCloseDoorSignal;

		[Inject]
		void Construct(OpenCloseDoorSignal openCloseDoorSignal)
		{
			_openCloseDoorSignal = openCloseDoorSignal;
			_openCloseDoorSignal.Event += OnOpenCloseDoorSignal;
		}

		/// <summary>
		/// Unsubscribes before the base teardown so the signal stops calling into a destroyed view.
		/// </summary>
		protected override void OnDestroy()
		{
			_openCloseDoorSignal.Event -= OnOpenCloseDoorSignal;
			base.OnDestroy();
		}

		private void OnOpenCloseDoorSignal(OpenCloseDoorSignal.Data data)
		{
			if (data.Door != Wall.Obstacle)
				return;

			OpenDoors(data.IsOpened);
		}

		/// <summary>
		/// Runs the base wall update first, then passes the same health fraction to each sliding
		/// door.
		/// </summary>
		protected override void UpdateView(float healthPercent)
		{
			base.UpdateView(healthPercent);
			for(int i = 0; i < Doors.Length; i++)
			{
				var slidingDoor = Doors[i];
				slidingDoor.UpdateHealth(healthPercent);
			}
		}

		private void OpenDoors(bool doOpen)
		{
			for (int i = 0; i < Doors.Length; i++)
			{
				var slidingDoor = Doors[i];
				if (doOpen)
					slidingDoor.Open();
				else
					slidingDoor.Close();
			}
		}
	}
}
