/*
 * Record for one daily scheduled action, holding its hour and the last day it ran, which is -1
 * before any run.
 */
using System;

namespace Apocalypse.Services.DayTime
{
    internal class ScheduleInfo
    {
        public int DayWhenExecuted = -1;
        public int Hours;
        public Action Action;

    }
}
