/*
 * Adds a fixed energy recovery to every human unit each tick and keeps the result within the
 * configured min/max cap. On the first step it also records, for each unit, the current value of
 * every parameter named in the energy modification settings. It then subscribes to new units being
 * added so their values are recorded too. The subscription lives in a composite disposable that
 * Dispose clears.
 */
using System.Collections.Generic;
using Apocalypse.Commands.UnitAction;
using Apocalypse.Model;
using Apocalypse.Model.Entity;
using Apocalypse.NetClient.Models.Settings;
using Apocalypse.Services.Network;
using Apocalypse.Utils;
using UniRx;
using UnityEngine;
using Zenject;
using Unit = Apocalypse.Model.Entity.Unit;

namespace Apocalypse.Commands.Game
{
    public class EnergyMechanicsCommand : GameCommand
    {
        private readonly ParametersCalculator _calculator;
        private readonly World _world;
        private readonly GameSettings _settings;
        private bool _isInitialized;
        /// <summary>
        /// Per-unit snapshot of the parameter values taken when the unit was first seen, keyed by
        /// unit instance.
        /// </summary>
        private readonly Dictionary<Unit, List<ParameterValue>> _unitInitialValues = new Dictionary<Unit, List<ParameterValue>>();
        private readonly CompositeDisposable _disposables = new CompositeDisposable();

        public class ParameterValue
        {
            public ParameterType ParameterType;
            public NetClient.Models.Data.Fixed4X4 Value;
        }

        [Inject]
        public EnergyMechanicsCommand(ParametersCalculator calculator, World world, GameSettings settings)
        {
            _calculator = calculator;
            _world = world;
            _settings = settings;
        }

        public override void Dispose()
        {
            _disposables.Clear();
        }

        protected override GameCommandStatus PerformStep()
        {
            if (!_isInitialized)
            {
                // Units already in the world are recorded here. Later arrivals are caught by the
                // ObserveAdd subscription below, which is created once because of the
                // _isInitialized guard.
                foreach (HumanUnit unit in _world.HumanUnits)
                {
                    SaveUnitInitialValues(unit);
                }

                _world.HumanUnits
                    .ObserveAdd()
                    .ProfiledSubscribe(unit => SaveUnitInitialValues(unit.Value), "EnergyMechanicsCommand.AddHumanUnit")
                    .AddTo(_disposables);
                _isInitialized = true;
            }

            // Recovery is applied to every human unit each step, with no check on IsFunctional.
            foreach (HumanUnit humanUnit in _world.HumanUnits)
            {
                UpdateUnitEnergy(humanUnit);
            }

            return GameCommandStatus.InProgress;
        }

        private void SaveUnitInitialValues(HumanUnit unit)
        {
            // Missing settings are treated as an empty list, so the unit still gets an entry with
            // no values.
            EnergyMod[] mods = _settings.EnergyModifications ?? new EnergyMod[0];
            // Recording the same unit again replaces its earlier snapshot.
            _unitInitialValues[unit] = new List<ParameterValue>();
            for (int i = 0; i < mods.Length; i++)
            {
                ParameterType parameter = mods[i].Parameter;
                ParametersCalculator.PropertyModification property = _calculator.GetPropertyModification(parameter);
                _unitInitialValues[unit].Add(new ParameterValue
                {
                    ParameterType = parameter,
                    Value = new NetClient.Models.Data.Fixed4X4(property.GetValue(unit))
                });
            }
        }

        private void UpdateUnitEnergy(HumanUnit unit)
        {
            float newEnergy = unit.Energy.Value;
            newEnergy += _settings.EnergyRecoveryAtTick;

            // Example: energy 99.5, recovery 1 and cap (0, 100) gives 100.5, which is clamped to
            // 100. X is the lower bound and Y the upper bound.
            unit.Energy.Value = Mathf.Clamp(newEnergy, _settings.EnergyMinMaxCap.X, _settings.EnergyMinMaxCap.Y);
        }

        public class Factory : Factory<EnergyMechanicsCommand>
        {
        }
    }
}
