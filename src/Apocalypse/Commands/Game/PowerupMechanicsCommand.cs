/*
 * Manages powerup pickups for a match. Construction places the first powerups. It uses the level's
 * fixed data, unless the generator seed type is Random; then it spreads a computed number over the
 * level's powerup points, cycling through the configs. Each step runs three phases in order:
 * activation checks for human units touching activatable places, stepping of running effect
 * actions, then respawn of places whose timeout has passed. Activation starts an effect,
 * deactivates the place, may schedule a respawn, and sends the config's activate event. Respawn
 * may move the place and sends the respawn event.
 */
using System.Collections.Generic;
using System.Linq;
using Apocalypse.Commands.UnitAction;
using Apocalypse.Commands.UnitAction.Infrastructure;
using Apocalypse.Data.Spatial;
using Apocalypse.Model;
using Apocalypse.Model.Entity;
using Apocalypse.Model.Spatial;
using Apocalypse.NetClient.Models.Config;
using Apocalypse.Services;
using Apocalypse.Services.Common;
using Apocalypse.Services.Events;
using Apocalypse.Services.LevelGen.Generators;
using Apocalypse.Services.LevelInit;
using Apocalypse.Settings;
using Services.Commands.UnitAction.Components;
using UnityEngine;
using Zenject;

namespace Apocalypse.Commands.Game
{
    public class PowerupMechanicsCommand : GameCommand
    {
        private readonly World _world;
        private readonly Level _level;
        private readonly IFactory<IPowerup, Unit, PowerupUnitAction> _powerupAction;
        private readonly PowerupRepository _powerupRepository;
        private readonly EventBridge _eventBridge;
        private readonly LevelGeneratorContext _levelGeneratorContext;
        private readonly IRandom _random;
        private readonly PowerupEffectPlayer _effectPlayer;
        /// <summary>
        /// Running powerup actions. Each is stepped once per PerformStep until it reports a status
        /// other than InProgress, and is then disposed and removed.
        /// </summary>
        private readonly List<PowerupUnitAction> _currentEffects = new List<PowerupUnitAction>();
        /// <summary>
        /// Maps a place to the PlayTime at or after which it respawns.
        /// </summary>
        private readonly Dictionary<PowerupPlace, float> _waitingForRespawn = new Dictionary<PowerupPlace, float>();

        [Inject]
        public PowerupMechanicsCommand(World world, PowerupUnitAction.Factory powerupAction, PowerupRepository powerupRepository, EventBridge eventBridge,
            LevelGeneratorContext levelGeneratorContext, IRandom random, GameSessionData gameSessionData, PlayerSettings playerSettings, PowerupEffectPlayer effectPlayer)
        {
            _world = world;
            _level = world.Level;
            _powerupAction = powerupAction;
            _powerupRepository = powerupRepository;
            _eventBridge = eventBridge;
            _levelGeneratorContext = levelGeneratorContext;
            _random = random;
            _effectPlayer = effectPlayer;

            // Runs during construction, so the level taken from world.Level must already hold its
            // powerup points.
            GenerateInitialPowerups(gameSessionData, playerSettings);
        }

        public override void Dispose()
        {
        }

        protected override GameCommandStatus PerformStep()
        {
            CheckActivations();
            FinishEffects();
            RespawnPowerups();

            return GameCommandStatus.InProgress;
        }

        private void GenerateInitialPowerups(GameSessionData gameSessionData, PlayerSettings playerSettings)
        {
            if (_levelGeneratorContext.SeedType == WorldGeneratorType.Random)
            {
                GenerateRandomPowerups(GetTotalHumanUnits(gameSessionData, playerSettings));
            }
            else
            {
                GenerateFixedPowerups();
            }
        }

        private void GenerateFixedPowerups()
        {
            for (int i = 0; i < _level.LevelData.PowerupPoints.Count; i++)
            {
                PowerupData powerupData = _level.LevelData.PowerupPoints[i];
                Page page = _level.GetPageContains(powerupData.Position);
                page.CreatePowerup(powerupData, true);
            }
        }

        private int GetTotalHumanUnits(GameSessionData gameSessionData, PlayerSettings playerSettings)
        {
            if (View.Entity.DebugData.IsDebugCoreMode)
            {
                // Debug core mode uses the length of the default squad setting, falling back to a
                // one-element array when the setting is missing.
                return playerSettings.GetOrDefault(PlayerSettingKey.DefaultUnitsInSquad, new string[1]).Length;
            }

            // Uses the smallest squad among the PvP players. LINQ Min throws on an empty player
            // list.
            return gameSessionData.PvpPlayers.Min(player => player.Units.Length);
        }
        
        private void GenerateRandomPowerups(int totalHumanUnits)
        {
            PowerupConfig[] powerupConfigs = _powerupRepository.GetConfigs().ToArray();
            // Example: 4 human units, PowerupAmount 0.5 and 3 configs give Max(1, RoundToInt(2)) *
            // 3 = 6. The Max keeps at least one round of configs even when the product rounds to
            // 0.
            int totalPowerupsRequired = Mathf.Max(1, Mathf.RoundToInt(totalHumanUnits * _levelGeneratorContext.PowerupAmount)) * powerupConfigs.Length;
            int count = 0;
            List<PowerupData> powerupPoints = _level.LevelData.PowerupPoints;
            // Points are used in list order, and the number of points in the level caps how many
            // powerups are placed.
            while (count <= totalPowerupsRequired && count < powerupPoints.Count)
            {
                PowerupData point = powerupPoints[count];
                // Point k gets config k modulo the config count. With 3 configs, points 0, 1, 2, 3
                // get configs 0, 1, 2, 0.
                PowerupConfig config = powerupConfigs[count % powerupConfigs.Length];
                var powerupData = new PowerupData
                {
                    Position = point.Position,
                    PowerupId = config.Id
                };

                Page page = _level.GetPageContains(point.Position);
                page.CreatePowerup(powerupData, false);
                ++count;
            }
        }

        private void RespawnPowerups()
        {
            float now = _world.GameTime.PlayTime;

            var readyToRespawn = new List<PowerupPlace>();
            // Ready places are collected before any are removed, because removing from a
            // Dictionary while enumerating it throws.
            foreach (var pair in _waitingForRespawn)
            {
                // Uses <=, so a place whose respawn time equals the current PlayTime respawns in
                // this step.
                if (pair.Value <= now)
                {
                    readyToRespawn.Add(pair.Key);
                }
            }
            
            readyToRespawn.ForEach(place => {
                RespawnPowerupPlace(place);
                _waitingForRespawn.Remove(place);
            });
        }

        private void FinishEffects()
        {
            var delete = new List<PowerupUnitAction>();

            for (var i = 0; i < _currentEffects.Count; i++)
            {
                PowerupUnitAction current = _currentEffects[i];
                ActionStatus status = current.InvokeStep();

                if (status != ActionStatus.InProgress)
                {
                    current.Dispose();
                    delete.Add(current);
                }
            }

            // Removal happens after the loop so that indexing _currentEffects is not disturbed.
            delete.ForEach(item => _currentEffects.Remove(item));
        }

        private void CheckActivations()
        {
	        // Only human units are tested, each against every place. Places that cannot currently
	        // be activated are skipped.
	        for (int i = 0; i < _world.HumanUnits.Count; i++)
	        { 
                HumanUnit unit = _world.HumanUnits[i];
                for (int j = 0; j < _world.PowerupPlaces.Count; j++)
                {
                    PowerupPlace place = _world.PowerupPlaces[j];
                    
                    if(!place.CanBeActivated.Value)
                        continue;
                    
                    bool intersect = place.CircleCast(unit.Position.Value, unit.Radius);
                    if (intersect)
                    {
                        ActivatePowerupWithUnit(place, unit);
                    }
                }
	        }
        }

        private void RespawnPowerupPlace(PowerupPlace place)
        {
            // Fixed places respawn where they stood; the others ask for a free point.
            WorldPosition newPosition = place.IsFixedPoint ? place.Position.Value : GetNewPointForPowerup(place);
            place.Respawn(newPosition);

            Debug.LogFormat("Respawn powerup {0} at {1} ", place.Powerup.ConfigId, newPosition);

            PowerupConfig config = _powerupRepository.GetConfigForPowerup(place.Powerup);
	        if (config != null)
	        {
	        	_eventBridge.SendEventById(config.RespawnEventId, place, place.Position.Value);
	        }
        }

        private WorldPosition GetNewPointForPowerup(PowerupPlace place)
        {
            List<PowerupData> points = _level.LevelData.PowerupPoints;

            // With at least as many places as points, no point can be free, so the place stays
            // where it is.
            if (_world.PowerupPlaces.Count >= points.Count)
            {
                return place.Position.Value;
            }

            //search random point
            List<PowerupData> removableList = points.ToList();

            // Random draw without replacement, so each point is tried at most once. The first
            // point that lies inside no place's Range wins. The place being respawned is itself in
            // PowerupPlaces, so its current spot counts as taken.
            while (removableList.Count > 0)
            {
                int index = _random.Range(0, removableList.Count);
                PowerupData point = removableList[index];
                removableList.RemoveAt(index);

                bool powerupExist = _world.PowerupPlaces.Any(otherPlace => otherPlace.Range.ContainsPoint(point.Position));
                if (powerupExist == false)
                {
                    return point.Position;
                }
            }

            // Every point is occupied, so the place keeps its current position.
            return place.Position.Value;
        }

        private void ActivatePowerupWithUnit(PowerupPlace place, HumanUnit unit)
        {
            // The effect starts before the place is deactivated and before the events are sent.
            ApplyEffect(place.Powerup, place.Position.Value, unit);
            place.Activate();
            PowerupConfig config = _powerupRepository.GetConfigForPowerup(place.Powerup);
	        if (config != null)
	        {
		        if (config.RespawnTimeout > 0f)
		        {
			        // Example: at PlayTime 40 with RespawnTimeout 15, the place respawns on the
			        // first step where PlayTime is at least 55. A place with no config, or with a
			        // timeout of 0 or less, is not scheduled here.
			        _waitingForRespawn.Add(place, _world.GameTime.PlayTime + config.RespawnTimeout);
		        }

		        _eventBridge.SendEventById(config.ActivateEventId, place, place.Position.Value);
	        }
        }

        private bool ApplyEffect(IPowerup powerup, WorldPosition point, HumanUnit unit)
        {
	        // Only timed powerups merge. An existing action of the same type on the same unit is
	        // disposed, and its remaining time is added to the new powerup. For example, 4 seconds
	        // left on the old action extends the new one by 4. Powerups with no duration always
	        // add a separate action.
	        if (powerup.Duration > 0f)
	        {
		        PowerupUnitAction existedEffect = _currentEffects.Find(effect => effect.Unit == unit && effect.Powerup.IsSameType(powerup));

		        if (existedEffect != null)
		        {
			        float timeLeft = existedEffect.TimeLeft;
			        existedEffect.Dispose();
			        _currentEffects.Remove(existedEffect);

			        powerup.Extend(timeLeft);
		        }
	        }

	        PowerupUnitAction action = _powerupAction.Create(powerup, unit);
	        _currentEffects.Add(action);
	        
	        _effectPlayer.PlayEffectFor(powerup, point, unit);
	        return false;
        }

        public class Factory : Zenject.Factory<PowerupMechanicsCommand> { }
    }
}
