using System;
using System.Collections.Generic;
using System.Linq;
using Apocalypse.Model;
using Apocalypse.Model.Entity.Skill;
using Apocalypse.NetClient.Models.Config;
using Apocalypse.NetClient.Models.Registry;
using Zenject;

namespace Apocalypse.Services.LevelInit
{
    /// <summary>
    /// Makes powerups from their configs by id; the config's type picks the powerup class.
    /// </summary>
    public class PowerupRepository
    {
        private readonly List<PowerupConfig> _powerups;
        private readonly GameTime _gameTime;
        private readonly PropertySetterFactory _propertySetterFactory;
        private int _index;

        [Inject]
        public PowerupRepository(PowerupConfigRegistry powerupConfig, GameTime gameTime, PropertySetterFactory propertySetterFactory)
        {
            _powerups = powerupConfig.Data.ToList();
            _gameTime = gameTime;
            _propertySetterFactory = propertySetterFactory;
            RepositoryUtils.PrintConfig(powerupConfig);
        }

        public IEnumerable<PowerupConfig> GetConfigs()
        {
            return _powerups;
        }

        /// <summary>
        /// Null when no config has the powerup's config id.
        /// </summary>
        public PowerupConfig GetConfigForPowerup(IPowerup powerup)
        {
            var configId = powerup.GetSerializationData().ConfigId;
            return _powerups.FirstOrDefault(x => x.Id == configId);
        }

        /// <summary>
        /// A new powerup with its own instance id for each call; an unknown id throws.
        /// </summary>
        public IPowerup Generate(string id)
        {
            var config = _powerups.FirstOrDefault(x => x.Id == id);
            if (config == null)
                throw new InvalidOperationException("Powerup not found: " + id);
            AbstractPowerup powerup;
            switch (config.Type)
            {
                case PowerupType.Heal:
                    powerup = new HealPowerup(config);
                    break;
                case PowerupType.Cooldown:
                    powerup = new CooldownPowerup(config, _gameTime);
                    break;
                case PowerupType.BuffPowerup:
                    powerup = new BuffPowerup(config, _propertySetterFactory);
                    break;
                case PowerupType.Reload:
                    powerup = new ReloadPowerup(config, _gameTime);
                    break;
                case PowerupType.Energy:
                    powerup = new EnergyPowerup(config);
                    break;
                default:
                    throw new ArgumentOutOfRangeException("config", config.Type, "Unknown powerup type");
            }
            powerup.InstanceId = config.Id + " " + ++_index;
            return powerup;
        }

        /// <summary>
        /// Bound by GameInstaller as a battle singleton; nothing in the game calls it yet.
        /// </summary>
        public class Factory
        {
        }
    }
}
