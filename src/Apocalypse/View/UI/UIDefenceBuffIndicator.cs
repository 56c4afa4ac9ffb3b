/*
 * Shows a unit's defence indicator while that unit has at least one obstacle buff. The state is
 * read once from the buff storage when the indicator is bound to a unit. After that, the
 * buff-updated signal keeps it in step, filtered to the bound unit. Inject has to run before
 * Initialize for that first read to happen.
 */
using Apocalypse.Model.Entity;
using Apocalypse.Navigation;
using Apocalypse.Services;
using Apocalypse.Signals;
using Zenject;

namespace Apocalypse.View.UI
{
    internal class UIDefenceBuffIndicator : UIUnitStateIndicator
    {
        private UnitBuffStorage _unitBuffStorage;
        private UnitBuffUpdatedSignal _unitBuffUpdatedSignal;

        [Inject]
        public void Inject(UnitBuffStorage unitBuffStorage, UnitBuffUpdatedSignal unitBuffUpdatedSignal)
        {
            _unitBuffUpdatedSignal = unitBuffUpdatedSignal;
            _unitBuffStorage = unitBuffStorage;
            _unitBuffUpdatedSignal.Event += OnUnitBuffUpdated;
        }

        public override void Initialize(HumanUnit unit)
        {
            base.Initialize(unit);
            // This is skipped when injection has not run yet. The indicator then stays hidden from
            // base.Initialize until the first buff update for this unit arrives.
            if (_unitBuffStorage != null)
            {
                var obstacleBuffs = _unitBuffStorage.GetBuffObstacles(unit);
                UpdateBuffIndicator(obstacleBuffs);
            }
        }

        private void OnUnitBuffUpdated(UnitBuffUpdatedSignal.Data data)
        {
            if (data.Unit != Unit)
            {
                return;
            }

            UpdateBuffIndicator(data.ObstacleBuffs);
        }

        private void UpdateBuffIndicator(System.Collections.Generic.List<IBuffProvider> obstacleBuffs)
        {
            ShowOrHide(obstacleBuffs.Count > 0);
        }

        protected override void Dispose()
        {
            base.Dispose();
            _unitBuffUpdatedSignal.Event -= OnUnitBuffUpdated;
            _unitBuffUpdatedSignal = null;
            _unitBuffStorage = null;
        }
    }
}
