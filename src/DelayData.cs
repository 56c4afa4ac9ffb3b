/*
 * Mutable per-bot, per-command scheduling state that BotDelayController reads and updates on Delay
 * calls.
 */
using System.Collections.Generic;
using Apocalypse.Model.Entity;

internal class DelayData
{
    public int NextTick;
    public bool IsInitialized;
    public bool IsNextTickRecalculationRequired;
    public int TeamUnitNextTick;
    public Dictionary<DelayCommandType, DelayData> TeammateDelayInfo;
}
