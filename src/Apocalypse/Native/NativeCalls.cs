/*
 * Declares P/Invoke entry points into the library named native for a grid priority queue of a
 * given width and height. The IntPtr returned by init is an opaque handle that the other calls
 * take, and delete is the call that releases it.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Security;
using UnityEngine;

namespace Apocalypse.Native
{
    /// <summary>
    /// SuppressUnmanagedCodeSecurity skips the runtime's security stack walk on each call into
    /// these native functions.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    public static class NativeCalls
    {
        #region Dll management
        // PriorityQueue
        [DllImport("native")]
        public static extern IntPtr WFPriorityQueue_init(uint width, uint height);

        [DllImport("native")]
        public static extern void WFPriorityQueue_clear(IntPtr ptr);

        /// <summary>
        /// Int32 arrays are marshaled as pointers to their elements, so dataArrayLen is the only
        /// length the native side receives for dataArray.
        /// </summary>
        [DllImport("native")]
        public static extern IntPtr WFPriorityQueue_calculate(IntPtr ptr, uint goalX, uint goalY, int goalWeight, int stepWeight, Int32[] costArr, Int32[] dataArray, uint dataArrayLen);

        /// <summary>
        /// goalX, goalY and goalWeight are parallel arrays, with goalCount entries read from each.
        /// </summary>
        [DllImport("native")]
        public static extern IntPtr WFPriorityQueue_calculate_multi(IntPtr ptr, uint[] goalX, uint[] goalY, Int32[] goalWeight, uint goalCount, int stepWeight, Int32[] costArr, Int32[] dataArray, uint dataArrayLen);

        [DllImport("native")]
        public static extern void WFPriorityQueue_delete(IntPtr ptr);

        #endregion
    }
}
