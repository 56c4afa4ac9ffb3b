using System;
using Apocalypse.Native;

namespace Apocalypse.Model
{
    /// <summary>
    /// Owns a native wavefront queue (libnative) with the grid's cost and result arrays, stored row by
    /// row (x + y * Width). SetCost fills the per-cell cost, Calculate fills this[x, y] with each cell's
    /// wavefront value (int.MaxValue when no goal lies inside the grid). Dispose frees the native queue.
    /// </summary>
    public class WaveFrontMatrix : IDisposable
    {
        private readonly int[] _costs;
        private readonly int[] _data;
        private IntPtr _queue;

        public uint Width { get; }
        public uint Height { get; }

        public WaveFrontMatrix(uint width, uint height)
        {
            Width = width;
            Height = height;
            _costs = new int[width * height];
            _data = new int[width * height];
            _queue = NativeCalls.WFPriorityQueue_init(width, height);
        }

        public int this[uint x, uint y] => _data[x + y * Width];

        public void SetCost(uint x, uint y, int cost)
        {
            _costs[x + y * Width] = cost;
        }

        public void Clear()
        {
            NativeCalls.WFPriorityQueue_clear(_queue);
            Array.Clear(_costs, 0, _costs.Length);
            Array.Clear(_data, 0, _data.Length);
        }

        /// <summary>
        /// False when the goal lies outside the grid (every cell is then int.MaxValue).
        /// </summary>
        public bool Calculate(uint goalX, uint goalY, int goalWeight, int stepWeight)
        {
            return NativeCalls.WFPriorityQueue_calculate(_queue, goalX, goalY, goalWeight, stepWeight, _costs, _data,
                (uint) _data.Length) != IntPtr.Zero;
        }

        public void Dispose()
        {
            if (_queue == IntPtr.Zero)
                return;
            NativeCalls.WFPriorityQueue_delete(_queue);
            _queue = IntPtr.Zero;
        }
    }
}
