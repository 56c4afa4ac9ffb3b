/*
 * Tuning for the potential-field navigation grid, plus the cost formula that turns a destroyable
 * obstacle's health, armour and damage reduction into a path cost. Both CalculateNavigationCost
 * overloads spell out the same formula, one for raw numbers and one for an IDestroyableGeometry,
 * so a change to one must be mirrored in the other.
 */
using System;
using static Apocalypse.Model.PotentialField;
using Apocalypse.Model.Spatial;
using Apocalypse.Setup.Shared;

namespace Apocalypse.Setup.Settings
{
    [Serializable]
    public class NavigationSettings : SharedKeyValueSettings
    {
        public int PFRecalculateGridDelayTicksAfterObstacleUpdates;

        public bool UseHexasquareGrid;
        public float NavigationCostPerHp = 0.01f; //NVM-02
        public float NavigationCostPerDamageReduction = 0.1f; //NVM-02

        public int GridNodesPerUnit = 4;
        public int NavigationAreaPadding = 6;

        public int PFClearLastPositionsOnPushCount = 1;
        public float PFEnemyClearLastPositionsTime = 5;

        public int PFFrequentCheckpointUpdatesCountToFreeze = 2;
        public int PFFrequentCheckpointUpdatesFreezeSteps = 15;
        public float PFFrequentCheckpointUpdatesFreezeTime = 0.3f;
        public float PFFrequentCheckpointUpdatesMonitoringPeriod = 0.1f;

        /// <summary>
        /// MagneticField and SquareWeightMap come from PotentialField through the static using.
        /// Each field initializer creates a new instance, so settings objects do not share them.
        /// </summary>
        public MagneticField PFMobOccupierRepellingField = new MagneticField
        {
            Waves = new[] {0.25f, 0.25f}
        };

        public SquareWeightMap PFMobReservedNodeMap = new SquareWeightMap
        {
            Radius = 2,
            ReduceWeightStep = 0,
            WeightInCenter = 1000
        };

        public MagneticField PFObstacleRepellingField = new MagneticField
        {
            Waves = new[] {0.01f, 0.5f, 0.5f, 0.5f}
        };
        
        public float PFObstacleWeightModifier = 0.001f;
        public float PFReachTargetDistance = 0.35f;
        public float PFScaleWallsOnGrid = 1.05f;
        public float PFStepWeight = 1;
        public MagneticField PFTargetAttractiveField = new MagneticField
        {
            Waves = new[] {0.5f, 0.5f, 0.5f}
        };

        public float PFUnbreakableObstacleCost = 100000f; //NVM-02
        public MagneticField PFUnitOccupierRepellingField = new MagneticField
        {
            Waves = new[] { 0.05f }
        };

        public float PFUnitReachTargetDistance = 0.05f;
        public int PFUnitRemembersLastPositionsCount = 7;

        public SquareWeightMap PFUnitReservedNodeMap = new SquareWeightMap
        {
            Radius = 1,
            ReduceWeightStep = 0,
            WeightInCenter = 1000
        };

        public float PFVisitedNodeCost = 100f;
        public float WallToWindowVisionOffset = 0.1f;

        public float ObstacleWeightForHumanUnit = 9999f;

        /// <summary>
        /// Cost is hp * NavigationCostPerHp * (1 + armor / 100) plus a damage term. A negative
        /// damageReduction marks the obstacle unbreakable and adds PFUnbreakableObstacleCost
        /// instead. Example with the defaults: hp 200, armor 50 and damageReduction 10 give 200 *
        /// 0.01 * 1.5 + 10 * 0.1 = 3 + 1 = 4, while damageReduction -1 gives 3 + 100000.
        /// </summary>
        public float CalculateNavigationCost(float hp, float armor, float damageReduction) //NVM-02
        {
            return hp * NavigationCostPerHp * (1 + armor / 100) + (damageReduction < 0 ? PFUnbreakableObstacleCost : (damageReduction * NavigationCostPerDamageReduction));
        }

        /// <summary>
        /// Reads Health.Value, Armor and DamageReduction from the geometry and applies the same
        /// formula as the overload above.
        /// </summary>
        public float CalculateNavigationCost(IDestroyableGeometry geometry) //NVM-02
        {
            return geometry.Health.Value * NavigationCostPerHp * (1 + geometry.Armor / 100) + (geometry.DamageReduction < 0 ? PFUnbreakableObstacleCost : (geometry.DamageReduction * NavigationCostPerDamageReduction));
        }
    }
}
