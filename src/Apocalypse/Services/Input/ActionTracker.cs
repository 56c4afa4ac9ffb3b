/*
 * Keeps a rolling average of registered actions over a fixed number of periods, each
 * trackingInterval/periods seconds long. For example, 10 and 5 give 2-second buckets, and the
 * average is actions per bucket, not per second.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Zenject;

namespace Apocalypse.Services.Input
{
	public class ActionTracker : ProfiledTickable, IActionTracker, IDisposable
	{
		private readonly LinkedList<long> _lastActions;
		private readonly float _updateInterval;
		private float _avgActions;
		private long _currentActions;
		private float _intervalLeft;

		public ActionTracker([Inject(Id = "trackingInterval")] int trackingInterval, [Inject(Id = "periods")] int periods)
		{
			_updateInterval = (float)trackingInterval / periods;
			_intervalLeft = _updateInterval;
			_avgActions = 0;
			_lastActions = new LinkedList<long>();
			for (int i = 0; i < periods; i++)
			{
				_lastActions.AddFirst(0L);
			}
		}

		public void RegisterAction()
		{
			_currentActions++;
		}

		public float GetActionAvg()
		{
			return _avgActions;
		}

		public void Dispose()
		{
			_lastActions.Clear();
		}

		protected override void ProfiledTick()
		{
			// Only one bucket rotates per tick, and the overshoot is dropped because Recalculate
			// resets to the full interval.
			_intervalLeft -= Time.deltaTime;
			if (_intervalLeft < 0)
			{
				Recalculate();
			}
		}

		private void Recalculate()
		{
			_intervalLeft = _updateInterval;
			// The oldest count is dropped and the newest appended, so the list always holds
			// periods entries.
			_lastActions.RemoveFirst();
			_lastActions.AddLast(_currentActions);
			_currentActions = 0;
			_avgActions = (float) _lastActions.Sum()/_lastActions.Count;
		}
	}
}
