/*
 * Queues actions by client tick number. ScheduleAtTick appends under a lock, while the other
 * members read and remove entries without locking. GetThreadLocker hands out that lock object so
 * callers can hold it around those calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Apocalypse.NetClient.Utils;
using JetBrains.Annotations;

public class TickScheduler
{
    private readonly Dictionary<int, List<Action>> _scheduledActions = new Dictionary<int, List<Action>>();
    private readonly object _threadLocker = new object();

    public void ScheduleAtTick(int clientTick, [NotNull]Action action)
    {
        var clientActions = new List<Action>();

        lock (_threadLocker) {

            if (_scheduledActions.ContainsKey(clientTick))
                clientActions = _scheduledActions[clientTick];

            clientActions.Add(action);
            _scheduledActions[clientTick] = clientActions;
        }
    }

    public object GetThreadLocker()
    {
        return _threadLocker;
    }

    public bool IsThereActionsFor(int tick)
    {
        return _scheduledActions.ContainsKey(tick);
    }

    public List<Action> GetActionsFor(int tick)
    {
        // Throws KeyNotFoundException when the tick has nothing scheduled, so check
        // IsThereActionsFor first.
        return this._scheduledActions[tick];
    }

    public void ClearActionsFor(int tick)
    {
        this._scheduledActions.Remove(tick);
        // Earlier ticks still holding actions are logged as missed, with how many ticks ago each
        // was, and are discarded without running. For example, clearing tick 10 while tick 7 is
        // queued logs 3.
        KeyValuePair<int, List<Action>>[] missedActionRecords = this._scheduledActions.Where(x=>x.Key < tick).ToArray();
        if (missedActionRecords.Length > 0) {
            UnityEngine.Debug.LogError("There are missed scheduled actions: " + Formatter.ToString(missedActionRecords.Select(x => tick - x.Key)));
            for (int i = 0; i < missedActionRecords.Length; i++) {
                this._scheduledActions.Remove(missedActionRecords[i].Key);
            }
        }
    }
}
