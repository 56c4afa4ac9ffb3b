/*
 * Builds per-target navigation grids by layering precomputed potential fields over a wavefront
 * distance field. The constructor derives every field from NavigationSettings. BuildPathGrid then
 * takes the wavefront result for a target and turns it into node weights. Next it adds an
 * attractive field at the target and reserved and repelling fields around each occupier. Last,
 * unless told to skip it, it adds repelling fields around active obstacles. All field application
 * adds or subtracts square stamps of weights, so occupier marking can be undone by a matching call
 * with isOccupied false. The same class also keeps obstacle and occupier weights on the global
 * grid up to date.
 */
using Apocalypse.Data.Spatial;
using Apocalypse.Model.Entity;
using Apocalypse.Navigation;
using Apocalypse.Navigation.Core;
using Apocalypse.Setup.Settings;
using UnityEngine;
using Unit = Apocalypse.Model.Entity.Unit;

namespace Apocalypse.Model
{
    public class NavigationFieldBuilder
    {
        private readonly ITargetFieldMarkingAlgorithm _baseMarkingAlgorithm;
        private readonly NavigationSettings _settings;

        /// <summary>
        /// Reserved fields cover the square next to an occupier; repelling fields are rings that
        /// start just outside the matching reserved radius.
        /// </summary>
        private PotentialField _mobReservedField;
        private PotentialField _unitReservedField;
        private PotentialField _mobRepellingField;
        private PotentialField _unitRepellingField;
        private PotentialField _unitAttractiveField;
        private PotentialField _obstacleRepellingField;
        /// <summary>
        /// Holds the mob reserved square and the mob repelling rings in one field, so a robot
        /// occupier needs only one stamp.
        /// </summary>
        private PotentialField _mobSummaryOccupierField;


        private bool _debug;

        /// <summary>
        /// Checked only when _debug is true, to log weight changes at this single cell.
        /// </summary>
        private GridPos _debugNode = new GridPos(67, 77);

        public NavigationFieldBuilder(ITargetFieldMarkingAlgorithm baseMarkingAlgorithm, NavigationSettings settings)
        {
            _baseMarkingAlgorithm = baseMarkingAlgorithm;
            _settings = settings;
            // Fields are built once here; _settings must already be assigned because every field
            // is derived from it.
            CalculatePotentialFields();
        }


        /// <summary>
        /// Adds weights when isOccupied is true and subtracts the same stamp when false, so a mark
        /// and an unmark at the same cell cancel out. Robot occupiers use the combined mob field;
        /// every other occupier gets the unit reserved field, plus the unit repelling field unless
        /// the cell is the target.
        /// </summary>
        public void MarkOccupier(NavigationGrid grid, int x, int y, bool isOccupied, INavOccupier occupier)
        {
            grid.SetOccupier(x, y, isOccupied, occupier);
            if (occupier is RobotUnit)
                ApplyFieldWeights(grid, x, y, _mobSummaryOccupierField, isOccupied);
            else
            {
                ApplyFieldWeights(grid, x, y, _unitReservedField, isOccupied);
                if (!grid.GetNodeAt(x, y).IsTarget)
                    ApplyFieldWeights(grid, x, y, _unitRepellingField, isOccupied);    
            }
        }

        public void SetObstacleForUnitMovement(NavigationGrid globalGrid, int x, int y, INavObstacle newObstacle)
        {
            // Obstacles flagged as door move blockers are ignored completely here: they are not
            // listed, and the cell weight is not touched.
            if (newObstacle != null && newObstacle.Flags.Match(NavPointFlags.DoorMoveBlocker))
                return;
            if(newObstacle != null)
                globalGrid.AddObstacleInList(x, y, newObstacle);
            // The node's obstacle becomes the costliest active obstacle in its list, or an
            // inactive one if no active one has a positive cost.
            var mostExpensiveObstacle = globalGrid.GetMostExpensiveObstacle(x, y);
            globalGrid.SetObstacle(x, y, mostExpensiveObstacle);
            // For human movement the weight is a flat setting and does not depend on the
            // obstacle's cost; an inactive or missing obstacle gives 0.
            var weight = mostExpensiveObstacle == null || !mostExpensiveObstacle.Active
                ? 0
                : _settings.ObstacleWeightForHumanUnit;
			globalGrid.SetWeight(x, y, weight);
        }

        public void SetObstacle(NavigationGrid globalGrid, int x, int y, INavObstacle newObstacle)
        {
            if (_debug && x == _debugNode.X && y == _debugNode.Y)
                Debug.LogError($"SetObstacle ({x},{y}) = {(newObstacle == null ? "null" : newObstacle.Cost.Value + " " + newObstacle.Active)}");
            if(newObstacle != null)
                globalGrid.AddObstacleInList(x, y, newObstacle);
            var mostExpensiveObstacle = globalGrid.GetMostExpensiveObstacle(x, y);
            globalGrid.SetObstacle(x, y, mostExpensiveObstacle);
            var weight = mostExpensiveObstacle == null || !mostExpensiveObstacle.Active
                ? 0
                : mostExpensiveObstacle.Cost.Value;
            // The chosen obstacle's cost is scaled by the settings modifier: a cost of 5 with a
            // modifier of 2 gives a weight of 10.
            globalGrid.SetWeight(x, y, weight * _settings.PFObstacleWeightModifier);
            if (_debug && x == _debugNode.X && y == _debugNode.Y)
                Debug.LogError("weight: " + globalGrid.GetNodeAt(x, y).Weight);
        }
        
        /// <param name="occupier">Occupier of `strength`, actually unit or mob</param>
        /// <param name="occupierPos">Position of the unit or mob at the field, used for calculating distance between node and unit</param>
        /// <param name="node">A point of grid to get the weight from the field</param>
        public float GetOccupierWeightAt(Unit occupier, GridPos occupierPos, GridPos node)
        {
            // Chebyshev distance: an occupier at (3,3) and a node at (5,4) give dx 2 and dy 1, so
            // the distance is 2.
            var xDistance = node.X - occupierPos.X;
            var yDistance = node.Y - occupierPos.Y;
            var absX = (xDistance > 0) ? xDistance : -xDistance;
            var absY = (yDistance > 0) ? yDistance : -yDistance;
            var distance = (absX > absY) ? absX : absY;
            
            // Human units read the unit fields; any other Unit reads the mob fields.
            if (occupier is HumanUnit)
                return GetWeightFromPotentialField(_unitReservedField, _unitRepellingField, distance);
            return GetWeightFromPotentialField(_mobReservedField, _mobRepellingField, distance);
        }

        private float GetWeightFromPotentialField(PotentialField reservedField, PotentialField repellingField, int distance)
        {
            // The repelling radius is the reserved radius plus its wave count, so it is the outer
            // edge of both fields; anything beyond it weighs 0.
            if (distance > repellingField.Radius)
                return 0;
            var inReservedZone = distance <= reservedField.Radius;
            if (inReservedZone)
                return reservedField[distance, distance];
            return repellingField[distance, distance];
        }

        /// <summary>
        /// The order matters: the target is marked before occupiers, so an occupier of the target
        /// cell adds no repelling field there, and obstacle repelling comes last. Each step adds to
        /// the current weights.
        /// </summary>
        public NavigationGrid BuildPathGrid(NavigationGrid globalGrid, GridPos target, bool ignoreObstacleRepelling, NavigationGrid gridToReuse)
        {
            // A new wavefront array is computed for every call; the global grid itself is only
            // read.
            var wavefrontGrid = _baseMarkingAlgorithm.MarkPathToTarget(globalGrid, target.X, target.Y, _settings.PFStepWeight);
            // Turns the wavefront sums into node weights, reusing gridToReuse when one is given.
            var pathGrid = CreateGrid(gridToReuse, wavefrontGrid);
            var nodes = globalGrid.GetNodes();
            AddTarget(pathGrid, target);
            // Occupiers are read from the global grid but stamped onto pathGrid, and MarkOccupier
            // checks pathGrid's target flag, which AddTarget has just set.
            AddOccupiers(pathGrid, nodes);
            if (!ignoreObstacleRepelling)
                AddRepellingFields(pathGrid, nodes);
            return pathGrid;
        }

        public PotentialField.Node[,] MarkDistanceNodes(NavigationGrid globalGrid, GridPos target)
        {
            // Returns the raw wavefront nodes without any potential fields applied.
            var wavefrontGrid = _baseMarkingAlgorithm.MarkPathToTarget(globalGrid, target.X, target.Y, _settings.PFStepWeight);
            return wavefrontGrid;
        }

        private static NavigationGrid CreateGrid(NavigationGrid gridToReuse, PotentialField.Node[,] nodes)
        {
            // A reused grid must be no larger than the wavefront array on either axis, since the
            // loop runs over the reused grid's size. Only IsTarget and Weight are reset; the
            // reused nodes keep their obstacle and occupier values.
            var grid = gridToReuse ?? new NavigationGrid(nodes.GetLength(0), nodes.GetLength(1));
            var readyNodes = grid.GetNodes();
            for (var x = 0; x < grid.SizeX; x++)
            {
                for (var y = 0; y < grid.SizeY; y++)
                {
                    readyNodes[x, y].IsTarget = false;
                    readyNodes[x, y].Weight = nodes[x, y].Sum;
                }
            }

            return grid;
        }

        private void AddTarget(NavigationGrid pathGrid, GridPos target)
        {
            pathGrid.SetTarget(target.X, target.Y);
            // The attractive field is always added, never subtracted, at the target cell.
            ApplyFieldWeights(pathGrid, target.X, target.Y, _unitAttractiveField, isToAddWeight: true);
        }

        private void AddOccupiers(NavigationGrid pathGrid, NavigationNode[,] occupiers)
        {
            for (var x = 0; x < pathGrid.SizeX; x++)
            {
                for (var y = 0; y < pathGrid.SizeY; y++)
                {
                    var node = occupiers[x, y];
                    // Only cells with an occupier are stamped, each with isOccupied true.
                    if (node.Occupier != null)
                        MarkOccupier(pathGrid, x, y, true, node.Occupier);
                }
            }
        }

        private void AddRepellingFields(NavigationGrid pathGrid, NavigationNode[,] obstacles)
        {
            for (var x = 0; x < pathGrid.SizeX; x++)
            {
                for (var y = 0; y < pathGrid.SizeY; y++)
                {
                    var node = obstacles[x, y];
                    var obstacle = node.Obstacle;
                    // Skips cells with no obstacle, an inactive one or a zero-cost one, so those
                    // cells get no repelling stamp.
                    if (obstacle == null || !obstacle.Active || obstacle.Cost.Value == 0)
                        continue;
                    
                    MarkObstacleRepellingField(pathGrid, x, y, node.Obstacle);
                }
            }
        }

        private void MarkObstacleRepellingField(NavigationGrid grid, int x, int y, INavObstacle obstacle)
        {
            var node = grid.GetNodeAt(x, y);
            if (_debug && x == _debugNode.X && y == _debugNode.Y)
                Debug.LogError($"mark obstacle ({x},{y}) = {(obstacle == null ? "null" : obstacle.Cost.Value + " " + obstacle.Active)}");
            // Copies the obstacle onto the path grid before its repelling field is added around
            // the cell.
            grid.SetObstacle(x, y, obstacle);
            ApplyFieldWeights(grid, x, y, _obstacleRepellingField, isToAddWeight: true);
            if (_debug && x == _debugNode.X && y == _debugNode.Y)
                Debug.LogError("weight: " + node.Weight);
        }

        private void ApplyFieldWeights(NavigationGrid grid, int centerX, int centerY, PotentialField potentialField, bool isToAddWeight)
        {
            var nodes = grid.GetNodes();
            // Visits the whole square of offsets from -Radius to Radius; for radius 2 that is 25
            // cells, of which only 9 are inside the grid when the center is the corner (0,0).
            for (var x = -potentialField.Radius; x <= potentialField.Radius; x++)
            {
                for (var y = -potentialField.Radius; y <= potentialField.Radius; y++)
                {
                    var gridX = centerX + x;
                    var gridY = centerY + y;
                    // Offsets that fall off the grid are skipped, so stamps near edges are clipped
                    // rather than wrapped.
                    if (gridX < 0 || gridX > grid.SizeX - 1 || gridY < 0 || gridY > grid.SizeY - 1)
                        continue;
                        
                    var wavefrontWeight = nodes[gridX, gridY].Weight;
                    // The field is indexed by signed offset from the center, not by grid
                    // coordinates.
                    var fieldWeight = potentialField[x, y];
                    var newWeight = wavefrontWeight + (isToAddWeight ? fieldWeight : -fieldWeight);
                    grid.SetWeight(gridX, gridY, newWeight);    
                }
            }
        }

        private void CalculatePotentialFields()
        {
            _mobReservedField = CalculatePotentialField(_settings.PFMobReservedNodeMap);
            _unitReservedField = CalculatePotentialField(_settings.PFUnitReservedNodeMap);
            // Repelling rings start at the matching reserved radius, so they surround the reserved
            // square instead of overlapping it.
            _mobRepellingField =
                CalculatePotentialField(_settings.PFMobOccupierRepellingField, _settings.PFMobReservedNodeMap.Radius);
            _unitRepellingField = CalculatePotentialField(_settings.PFUnitOccupierRepellingField,
                _settings.PFUnitReservedNodeMap.Radius);
            _unitAttractiveField = CalculatePotentialField(_settings.PFTargetAttractiveField);
            // Starts at radius 1, so with 3 waves the field radius becomes 4.
            _obstacleRepellingField = CalculatePotentialField(_settings.PFObstacleRepellingField, 1);
            _mobSummaryOccupierField = CalculatePotentialField(_settings.PFMobReservedNodeMap,
                _settings.PFMobOccupierRepellingField);
        }

        private PotentialField CalculatePotentialField(PotentialField.SquareWeightMap reservedNodes)
        {
            var field = new PotentialField(reservedNodes.Radius);
            field.MarkReservedNodes(reservedNodes);
            return field;
        }

        private PotentialField CalculatePotentialField(PotentialField.MagneticField magneticField,
            int startRadius = 0)
        {
            // The field radius is the start radius plus one per wave: a start of 2 with 3 waves
            // gives a radius of 5.
            var radius = startRadius + magneticField.Waves.Length;
            var field = new PotentialField(radius);
            field.SetMagneticField(magneticField, startRadius);
            return field;
        }

        private PotentialField CalculatePotentialField(PotentialField.SquareWeightMap reservedNodes,
            PotentialField.MagneticField magneticField)
        {
            var radius = reservedNodes.Radius + magneticField.Waves.Length;
            var field = new PotentialField(radius);
            // The reserved nodes are marked first, then the magnetic waves are laid from the
            // reserved radius outward.
            field.MarkReservedNodes(reservedNodes);
            field.SetMagneticField(magneticField, reservedNodes.Radius);
            return field;
        }
    }
}
