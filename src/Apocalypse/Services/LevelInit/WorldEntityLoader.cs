/*
 * Populates a level with its starting entities when the dependency container initialises it. In
 * debug-core mode it places a friendly core at the origin, optionally spawns a robot wave, and
 * builds a test squad from saved player settings or presets. Otherwise it walks the session's
 * alliances and squads, creating cores and human units at resolved spawn points, then activator
 * containers from map data, and finally demands at least one registered player unit. Each unit is
 * positioned, registered with PlayerUnitManager, created through EntityManager and handed an
 * autopilot action through UnitCommandProcessor. A unitIndex counter passed by ref numbers
 * instance ids across cores and humans.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Apocalypse.Commands.UnitAction;
using Apocalypse.Commands.UnitAction.Infrastructure;
using Apocalypse.Data.Spatial;
using Apocalypse.Model;
using Apocalypse.Model.Entity;
using Apocalypse.NetClient.Models.Settings;
using Apocalypse.Services.Common;
using Apocalypse.Services.Enemy;
using Apocalypse.Services.Entity;
using Apocalypse.Services.Network;
using Apocalypse.Setup.Settings;
using Apocalypse.Settings;
using Apocalypse.View.Entity;
using Services.LevelInit;
using UnityEngine;
using Zenject;
using Debug = UnityEngine.Debug;

namespace Apocalypse.Services.LevelInit {
    public class WorldEntityLoader : IInitializable {
        private readonly UnitCommandProcessor _unitCommandProcessor;
        private readonly WeaponRepository _weaponRepository;
        private readonly UnitModificationsLoader _unitModificationsLoader;
        private readonly EnemyRobotSpawner _enemyRobotSpawner;


        private readonly DebugSettings _debugSettings;
        private readonly GameTime _gameTime;
        private readonly EntityManager _entityManager;
        private readonly CoreUnitRepository _coreUnitRepository;
        private readonly PlayerUnitManager _playerUnitManager;
        private readonly IRandom _random;
        private readonly IPlayerSettings _playerSettings;
        private readonly GameSessionData _session;
        private readonly GameSettings _gameSettings;
        private readonly NavModel _navModel;
        private readonly HumanUnitRepository _humanUnitRepository;
        private readonly UnitAutopilotSequence.Factory _unitAutopilotFactory;
        private readonly DebugBotAutopilotSequence.Factory _debugBotAutopilotFactory;
        private readonly ActiveGameplayBotSequence.Factory _pvpBotAutopilotFactory;
        private readonly OldSelfGuardingActionSequence.Factory _selfGuardingActionFactory;
        private readonly SpawnPointResolver _spawnPointResolver;

        // В текущем сетапе контейнеры создаются в отдаленном беклог лагере.
        // В PvP с ботами / PvE нет доступа к беклогу, поэтому контейнеры создаем на на начальной локе. => создаем здесь.
        private readonly bool _areContainersPostponedFar = true;

        /// <summary>
        /// debugSettings is optional and may be null, so every use below checks it before reading
        /// flags.
        /// </summary>
        [Inject]
        public WorldEntityLoader(
            [InjectOptional] DebugSettings debugSettings,
            GameTime gameTime,
            EntityManager entityManager,
            UnitCommandProcessor unitCommandProcessor,
            UnitAutopilotSequence.Factory unitAutopilotFactory,
            GameSettings gameSettings,
            HumanUnitRepository humanUnitRepository,
            CoreUnitRepository coreUnitRepository,
            PlayerUnitManager playerUnitManager,
            IRandom random,
            IPlayerSettings playerSettings,
            GameSessionData session,
            NavModel navModel,
            WeaponRepository weaponRepository,
            UnitModificationsLoader unitModificationsLoader,
            EnemyRobotSpawner enemyRobotSpawner,
            DebugBotAutopilotSequence.Factory debugBotAutopilotFactory,
            SpawnPointResolver spawnPointResolver,
            OldSelfGuardingActionSequence.Factory selfGuardingActionFactory,
            ActiveGameplayBotSequence.Factory pvpBotAutopilotFactory
        ) {
            _debugSettings = debugSettings;
            _gameTime = gameTime;
            _entityManager = entityManager;
            _unitCommandProcessor = unitCommandProcessor;
            _unitAutopilotFactory = unitAutopilotFactory;
            _gameSettings = gameSettings;
            _humanUnitRepository = humanUnitRepository;
            _coreUnitRepository = coreUnitRepository;
            _playerUnitManager = playerUnitManager;
            _random = random;
            _playerSettings = playerSettings;
            _session = session;
            _navModel = navModel;
            _weaponRepository = weaponRepository;
            _unitModificationsLoader = unitModificationsLoader;
            _enemyRobotSpawner = enemyRobotSpawner;
            _debugBotAutopilotFactory = debugBotAutopilotFactory;
            _spawnPointResolver = spawnPointResolver;
            _selfGuardingActionFactory = selfGuardingActionFactory;
            _pvpBotAutopilotFactory = pvpBotAutopilotFactory;
        }

        public void Initialize() {
            if (!_areContainersPostponedFar) {
                _entityManager.CreateWarnSign(new TileCoordinates(5, 5), "Keep calm and kill these frobots");

                var smgWeapon = _weaponRepository.GetById("Weapon_SMG_normal");
                var shotgunWeapon = _weaponRepository.GetById("Weapon_Shotgun_normal");
                var rifleWeapon = _weaponRepository.GetById("Weapon_Rifle_normal");
                var grenadeGunWeapon = _weaponRepository.GetById("Weapon_GrenadeGun_normal");

                _entityManager.CreateCropContainer(new TileCoordinates(10, -5), smgWeapon, "Open in case of zombies");
                _entityManager.CreateCropContainer(new TileCoordinates(0 + 3, -5 + 1), shotgunWeapon, "Kitchen tools");
                _entityManager.CreateCropContainer(new TileCoordinates(5, 6), rifleWeapon, "Weaponz crate");
                _entityManager.CreateCropContainer(new TileCoordinates(-8, 3), grenadeGunWeapon, "Starter kit");
            }

            // Debug-core mode replaces all session-driven spawning, including the container loop
            // and the player-unit check.
            if (DebugData.IsDebugCoreMode) {
                CreateEntitiesInDebugCoreMode();
            } else {
                // The counter starts at 0; inside CreateNetworkHumanSquads it is threaded by ref
                // through every core and human created.
                var unitIndex = 0;
                CreateNetworkHumanSquads(unitIndex);

                // Создание контейнеров с активаторами спавна волн ботов в PvE
                foreach (var container in _session.MapData.BattleContainersToActivate
                    ?? new BattleContainerToActivate[0]) {
                    var position = new TileCoordinates(
                        container.Position.X,
                        container.Position.Y
                    );
                    int appearTime = container.AppearTime;
                    _entityManager.CreateContainerToActivate(
                        position,
                        appearTime,
                        _gameSettings.PlaytestActivatorContainerVisibleRadius,
                        string.Empty
                    );
                }

                // Runs after all squads are created; a session that produced no player units fails
                // here instead of starting an empty game.
                if (_playerUnitManager.GetPlayerUnits(null).Length < 1) {
                    throw new InvalidOperationException("No player units in game");
                }
            }
        }

        private void CreateNetworkHumanSquads(int unitIndex) {
            var aliances = _session.PvpPlayerAliances.Aliances;
            for (int aliIndex = 0; aliIndex < aliances.Length; aliIndex++) {
                var aliance = aliances[aliIndex];
                // Friendliness is per alliance: with alliances A {local, p2} and B {p3}, both A
                // squads become SimpleFriendlyHuman and p3 becomes SimpleEnemyHuman.
                bool hasLocalPlayer = aliance.Players.Any(x => x.PlayerId == _session.PlayerId);
                int squadIndexInAliance = 0;
                foreach (var squad in aliance.Players) {
                    // Only the local player's own squad is marked as ours; allied squads are
                    // friendly but not local.
                    bool isOurSquad = squad.PlayerId == _session.PlayerId;
                    bool isFriendly = isOurSquad || hasLocalPlayer;
                    var squadAliance = isFriendly
                        ? Aliance.SimpleFriendlyHuman
                        : Aliance.SimpleEnemyHuman;

                    var spawnPosition = WorldPosition.FromVector2(new Vector2(squad.StartPosition.X, squad.StartPosition.Y));
                    var unitModels = GetUnitModels(squad.Units);

                    // The core is created before the humans and placed at the start position minus
                    // (0.5, 0.5); it also consumes one unitIndex.
                    if (squad.Core) {
                        CreateCoreUnit(squadAliance, isOurSquad, spawnPosition - WorldPosition.FromVector2(new Vector2(0.5f, 0.5f)), squad.PlayerId, ref unitIndex);
                    }

                    // Расставить юнитов в формации, выделяя место для ядра
                    var unitPositions = _spawnPointResolver.GetSpawnPositionsForSquad(unitModels.Count,
                        isOurSquad, squad.PlayerId, aliIndex, squadIndexInAliance);
                    CreateHumanUnits(unitModels, isOurSquad, squadAliance, unitPositions,
                        squad.PlayerId, ref unitIndex);

                    // Counts squads within the current alliance only; together with aliIndex it
                    // selects the formation slot in the resolver.
                    squadIndexInAliance++;
                }
            }
        }

        /// <summary>
        /// Takes the repository's first core model and overwrites its position, destination, hit
        /// points outside debug-core mode, and resources with a fixed set of four amounts. It names
        /// it "Core " plus the counter, registers it for the player, creates its entity with the
        /// given alliance and queues a standard autopilot. For example, unitIndex 0 yields "Core 0"
        /// and leaves the counter at 1.
        /// </summary>
        private void CreateCoreUnit(Aliance aliance, bool isCurrentPlayer, WorldPosition position, Guid playerId, ref int unitIndex) {
            var crysiumCoreResources = new ResourceAmount[] {
                new ResourceAmount {Amount = 12, Resource = ResourceType.Food},
                new ResourceAmount {Amount = 13, Resource = ResourceType.Water},
                new ResourceAmount {Amount = 14, Resource = ResourceType.BuildingMaterials},
                new ResourceAmount {Amount = 15, Resource = ResourceType.Drugs},
            };

            var crysiumCoreUnit = _coreUnitRepository.GetFirst();
            crysiumCoreUnit.Position.Value = position;
            // Destination is set to the same point as Position.
            crysiumCoreUnit.Destination = position;
            if (!DebugData.IsDebugCoreMode) {
                crysiumCoreUnit.DebugSetHitpointsInNetworkGame();
            }
            crysiumCoreUnit.SetResources(crysiumCoreResources);
            crysiumCoreUnit.InstanceId = "Core " + unitIndex;
            unitIndex++;


            _playerUnitManager.RegisterPlayerUnit(crysiumCoreUnit, isCurrentPlayer, playerId);
            _entityManager.CreateCoreUnit(crysiumCoreUnit, aliance);
            UnitAutopilotSequence unitAutopilotSequence = _unitAutopilotFactory.Create(crysiumCoreUnit);
            _unitCommandProcessor.AddTeamAction(new SingleUnitInTeamAction(unitAutopilotSequence));

        }

        /// <summary>
        /// If the player saved a list of unit ids, the squad follows that list in order, applying
        /// any saved modifications. Otherwise it is the debug preset list topped up with random
        /// units until PlayerUnitCount is reached.
        /// </summary>
        private List<HumanUnit> GetSquadInDebugCoreMode() {
            var savedUnits = GetModifiableUnits();
            var playerCustomizedUnits = _playerSettings.GetOrDefault<string[]>(PlayerSettingKey.DefaultUnitsInSquad, null);
            if (playerCustomizedUnits != null) {
                var result = new List<HumanUnit>();
                foreach (var playerUnit in playerCustomizedUnits) {
                    var unit = _humanUnitRepository.GetById(playerUnit);
                    if (unit == null) {
                        Debug.LogWarning($"Not found unit from player saved data {playerUnit}");
                        // break ends the whole loop: units before the unknown id are kept and
                        // every id after it is dropped.
                        break;
                    }

                    // SingleOrDefault throws if the saved data holds more than one entry with the
                    // same UnitId.
                    var savedUnit = savedUnits.SingleOrDefault(x => x.UnitId == playerUnit);
                    if (savedUnit != null) {
                        _unitModificationsLoader.ApplyModifications(unit, savedUnit.ModifiableEntities);
                    }
                    result.Add(unit);
                }
                return result;
            }else {
                var presetUnits = _humanUnitRepository.GetUnitsForDebugCore();

                // With PlayerUnitCount 5 and 3 presets, 2 random units are added. If there are at
                // least as many presets as that count, the result is negative, no units are added
                // and the presets are returned untrimmed.
                var testUnitCount = _gameSettings.PlayerUnitCount - presetUnits.Count;
                for (int i = 0; i < testUnitCount; ++i) {
                    var unit = _humanUnitRepository.GetRandom();
                    // Random units are matched to saved modifications by ConfigId, not by an id
                    // from the saved list.
                    var savedUnit = savedUnits.SingleOrDefault(x => x.UnitId == unit.ConfigId);
                    if (savedUnit != null) {
                        _unitModificationsLoader.ApplyModifications(unit, savedUnit.ModifiableEntities);
                    }
                    presetUnits.Add(unit);
                }
                return presetUnits;
            }
        }

        /// <summary>
        /// A null anywhere in PlayerState → PlayerModifications → ModifiableUnits yields an empty
        /// array, so callers never see null.
        /// </summary>
        private ModifiableUnit[] GetModifiableUnits() {
            var playerState = _playerSettings.GetOrDefault<PlayerState>(PlayerSettingKey.PlayerState, null);
            var result = (playerState == null || playerState.PlayerModifications == null 
                          || playerState.PlayerModifications.ModifiableUnits == null) 
                ? new ModifiableUnit[0] 
                : playerState.PlayerModifications.ModifiableUnits;
            return result;
        }

        /// <summary>
        /// One model per BattleUnitData, in order, each with the modifications sent in the session
        /// data applied unconditionally.
        /// </summary>
        private List<HumanUnit> GetUnitModels(BattleUnitData[] unitData) {
            var models = new List<HumanUnit>();
            for (int unitI = 0; unitI < unitData.Length; unitI++) {
                var unit = _humanUnitRepository.GetById(unitData[unitI].UnitId);
                _unitModificationsLoader.ApplyModifications(unit, unitData[unitI].ModifiedEntities);
                models.Add(unit);
            }
            return models;
        }


        /// <summary>
        /// unitPositions is indexed in parallel with units, so it must hold at least units.Count
        /// entries. Each unit is placed, registered and created. It then gets a random heading, an
        /// instance id, a life count and started skill cooldowns. It also gets one autopilot action
        /// and optional debug hit-point overrides, and the counter advances once per unit.
        /// </summary>
        private void CreateHumanUnits(IList<HumanUnit> units, bool isLocalPlayerUnits, Aliance aliance, WorldPosition[] unitPositions, Guid playerId, ref int unitIndex) {
            for (int unitI = 0; unitI < units.Count; unitI++) {
                var unit = units[unitI];
                var unitPosition = unitPositions[unitI];

                // The position is clamped through the nav model before the unit is registered or
                // created.
                SetOccupierPosition(unit, unitPosition);
                _playerUnitManager.RegisterPlayerUnit(unit, isLocalPlayerUnits, playerId);
                _entityManager.CreateUnit(unit, aliance);
                unit.HeadingView.Value = _random.Range(0f, 360f);
                // For example, ConfigId "X" with counter 3 gives "X 3"; cores and humans share the
                // counter, so ids stay distinct within one load.
                unit.InstanceId = unit.ConfigId + " " + unitIndex;
                unit.LifeCount.Value = _gameSettings.ExperimentalUnitLifeCount;

                for (int skillIndex = 0; skillIndex < unit.ActiveSkills.Length; skillIndex++) {
                    var skill = unit.ActiveSkills[skillIndex];
                    // Each active skill starts on its configured start cooldown, measured against
                    // the shared GameTime.
                    skill.SetCooldown(skill.StartCooldownSeconds, _gameTime);
                }

                // The first true case picks the autopilot: active-gameplay bot, then PvE bot, then
                // self-guarding, then default. Local player units always get the default.
                bool isBotHuman = !isLocalPlayerUnits && _session.TempHasActiveGameplayBots;
                bool isPveEnemy = !isLocalPlayerUnits && DebugData.IsPlayAgainstBots;
                bool shouldDefend = !isLocalPlayerUnits 
                    && (_session.GameMode == GameSessionData.Mode.Practice || DebugData.IsDebugNetworkGame );
                if (isBotHuman) {
                    var unitAutopiolotSequence = _pvpBotAutopilotFactory.Create(unit);
                    _unitCommandProcessor.AddTeamAction(new SingleUnitInTeamAction(unitAutopiolotSequence));
                } else if (isPveEnemy) {
                    var unitAutopiolotSequence = _debugBotAutopilotFactory.Create(unit);
                    _unitCommandProcessor.AddTeamAction(new SingleUnitInTeamAction(unitAutopiolotSequence));
                } else if (shouldDefend) {
                    var unitAutopiolotSequence = _selfGuardingActionFactory.Create(unit);
                    _unitCommandProcessor.AddTeamAction(new SingleUnitInTeamAction(unitAutopiolotSequence));
                } else {
                    var unitAutopiolotSequence = _unitAutopilotFactory.Create(unit);
                    _unitCommandProcessor.AddTeamAction(new SingleUnitInTeamAction(unitAutopiolotSequence));
                }

                // The 1 HP overrides run after autopilot setup and pick units by their alliance
                // value, so allied non-local squads count as friendly.
                if (_debugSettings != null
                    && _debugSettings.IsDebugSettingsEnabled
                    && _debugSettings.IsEnemyUnitsHave1Hp()
                    && aliance == Aliance.SimpleEnemyHuman
                ) {
                    unit.HitPoints.Value = 1;
                }
                if (_debugSettings != null
                    && _debugSettings.IsDebugSettingsEnabled
                    && _debugSettings.IsFriendlyUnitsHave1Hp()
                    && aliance == Aliance.SimpleFriendlyHuman
                ) {
                    unit.HitPoints.Value = 1;
                }

                unitIndex++;
            }
        }

        private void SetOccupierPosition(HumanUnit unit, WorldPosition position) {
            // Clamps against MoveBlocker cells, then sets both Position and Destination to the
            // clamped point.
            var pos = _navModel.ClampPosition(position, NavPointFlags.MoveBlocker);
            unit.Position.Value = pos;
            unit.Destination = pos;
        }

        /// <summary>
        /// Для тестов спавнятся юниты, отличные от состава стартовой партии.
        /// </summary>
        private void CreateEntitiesInDebugCoreMode() {
            var unitIndex = 0;
            // The debug core always belongs to the local player, is friendly and sits at
            // WorldPosition.Zero, taking unitIndex 0.
            CreateCoreUnit(Aliance.SimpleFriendlyHuman, true, WorldPosition.Zero, _session.PlayerId, ref unitIndex);

            // The robot wave spawns before the test squad, and only when debug settings exist, are
            // enabled and request it.
            if (_debugSettings != null && _debugSettings.IsDebugSettingsEnabled && _debugSettings.GetIsToSpawnBotAtStart()) {
                _enemyRobotSpawner.SpawnWave(1f);
            }

            var testSquad = GetSquadInDebugCoreMode();

            // Расставить юнитов в формации, выделяя место для ядра
            var unitPositions = _spawnPointResolver.GetSpawnPositionsForSquad(testSquad.Count, 
                true, _session.PlayerId, 0, 0);
            // The whole test squad counts as local-player friendly units, using alliance slot 0
            // and squad slot 0 for formation placement.
            CreateHumanUnits(testSquad, true, Aliance.SimpleFriendlyHuman, unitPositions, 
                _session.PlayerId, ref unitIndex);
        }
    }
}
