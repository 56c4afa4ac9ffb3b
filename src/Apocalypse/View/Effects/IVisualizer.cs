using System;
using UnityEngine;

namespace Apocalypse.View.Effects
{
    /// <summary>
    /// Definition of visualization helper for better UX.
    /// Is used to visualize something specific for gameplay on map.
    /// 
    /// Every map visualization has a specific label assigned (if something more than just a special shape is required)
    /// and a set of control points to construct the actual shape this visualizer represents.
    /// Control points are represented by game-relative world coordinates.
    /// 
    /// Visualizatons are intended to be used exclusively with <see cref="GameOverlay"/>.
    /// </summary>
    public interface IVisualizer : IDisposable
    {
        /// <summary>
        /// Gets visualization label.
        /// </summary>
        string Label { get; }

        /// <summary>
        /// Gets visualization position.
        /// </summary>
        Vector3 Position { get; }

        /// <summary>
        /// Gets visualization shape control points.
        /// </summary>
        /// <returns>Points that will be used to construct a shape for this visualization.</returns>
        Vector3[] GetShapePoints();
    }
}
