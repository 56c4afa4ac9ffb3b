/*
 * Visualizes a wall repair with a "Repair" label and an outline of the wall, placed 0.2 above the
 * repairable geometry's centre. The outline is built on the first GetShapePoints call and cached
 * in _shape for later calls.
 */
using Apocalypse.Commands.UnitAction;
using Apocalypse.Commands.UnitAction.Infrastructure;
using Apocalypse.Model.Spatial;
using Apocalypse.View.Utils;
using UnityEngine;

namespace Apocalypse.View.Effects
{
    public class RepairWallVisualizer : ActionVisualizer<RepairGeometryActionSequence>
    {
        private readonly IRepairableGeometry _repairable;
        private Vector3[] _shape;

        public RepairWallVisualizer(RepairGeometryActionSequence action)
            : base(action)
        {
            _repairable = action.Geometry;
            Position = _repairable.CenterPosition.ToVector3() + Vector3.up*0.2f;
        }

        public override string Label
        {
            get { return "Repair"; }
        }

        public override Vector3[] GetShapePoints()
        {
            if (_shape != null)
            {
                return _shape;
            }

            var wall = _repairable as Wall;
            // Only Wall geometry yields an outline. For any other repairable a new empty array is
            // returned, and since _shape stays null it is rebuilt on every call.
            if (wall == null)
            {
                return new Vector3[0];
            }

            var center = wall.CenterPosition.ToVector3();
            // Endpoints are made relative to the centre, so the outline is expressed around
            // Position rather than in world coordinates.
            var startPos = wall.Data.GetStartCoordinates().ToWorldPosition().ToVector3() - center;
            var endPos = wall.Data.GetEndCoordinates().ToWorldPosition().ToVector3() - center;

            return _shape = MeshGenerator.BuildWallOutline(startPos, endPos, wall.Data.Thickness);
        }
    }
}
