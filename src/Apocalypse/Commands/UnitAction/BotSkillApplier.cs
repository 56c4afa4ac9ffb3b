/*
 * Lets a bot unit fire one of its active skills at an enemy once the skill is off cooldown.
 * TryApplySkill walks the unit's skills in order, skips jetpack and drone-explosion skills, and
 * stops at the first skill that passes the availability check and finds a target. That skill is
 * wrapped in a command and queued on PlayerCommandProcessor rather than run directly. Availability
 * combines the skill's own cooldown with a global pause after the owner's last bot-applied skill.
 */
using System.Collections.Generic;
using System.Linq;
using Apocalypse.Commands.UnitAction.Infrastructure;
using Apocalypse.Model;
using Apocalypse.Model.Entity;
using Apocalypse.Model.Entity.Skill;
using Apocalypse.NetClient.Models.Settings;
using Apocalypse.Services.Entity;
using Zenject;

namespace Apocalypse.Commands.UnitAction
{
    public class BotSkillApplier
    {
        private readonly UnitSkillAction.Factory _unitSkillActionFactory;
        private readonly GameTime _gameTime;
        private readonly PlayerCommandProcessor _playerCommandProcessor;
        private readonly World _world;
        private readonly UnitAlianceManager _alianceManager;
        private readonly GameSettings _gameSettings;

        public BotSkillApplier(GameTime gameTime, UnitSkillAction.Factory unitSkillActionFactory, PlayerCommandProcessor playerCommandProcessor, World world, UnitAlianceManager alianceManager, GameSettings gameSettings)
        {
            _gameTime = gameTime;
            _unitSkillActionFactory = unitSkillActionFactory;
            _playerCommandProcessor = playerCommandProcessor;
            _world = world;
            _alianceManager = alianceManager;
            _gameSettings = gameSettings;
        }

        public void TryApplySkill(HumanUnit unit)
        {
            for (int i = 0; i < unit.ActiveSkills.Length; i++)
            {
                var skill = unit.ActiveSkills[i];
                if (skill is JetpackSkill || skill is ExplodeDroneSkill)
                {
                    continue;
                }

                if (IsSkillAvailable(skill))
                {
                    var isApplied = TryApply(unit, skill);
                    if (isApplied)
                    {
                        break;
                    }
                }
            }
        }

        private bool IsSkillAvailable(UnitSkill skill)
        {
            var nextTimeToUseSeconds = skill.NextTimeToUse;
            var currentTimeSeconds = _gameTime.TotalSeconds.Value;
            // A value of -1 marks a skill already queued by TryApply. Otherwise the skill needs
            // its own NextTimeToUse passed, and also the owner's last bot cast plus the global
            // cooldown scaled by 60; e.g. a setting of 0.5 waits 30 seconds.
            var isAvailable = skill.NextTimeToUse != -1 && currentTimeSeconds > nextTimeToUseSeconds &&
                   currentTimeSeconds >
                    skill.GetOwner().TempSkillBotApplyTime + _gameSettings.SkillGlobalCooldownAfterUse * 60f;
            return isAvailable;
        }

        private bool TryApply(HumanUnit unit, UnitSkill skill)
        {
            var target = TryFindTarget(unit, skill.CastRadius);
            if (target != null)
            {
                var unitSkillAction = _unitSkillActionFactory.Create(unit, skill, target.Position.Value);
                // Setting -1 blocks the skill in IsSkillAvailable until NextTimeToUse is set again
                // elsewhere; the time stamp starts the global cooldown for this unit.
                skill.NextTimeToUse = -1;
                unit.TempSkillBotApplyTime = _gameTime.TotalSeconds.Value;
                _playerCommandProcessor.AddPlayerCommand(new SingleUnitInTeamAction(unitSkillAction));
                return true;
            }

            return false;
        }

        private Unit TryFindTarget(Unit unit, float castRadius)
        {
            // The weapon's current target wins when it is in cast range, with no check on its
            // lives or alliance.
            var targetEntity = (Unit)unit.Weapon.Value.Target.Value;
            var unitPosition = unit.Position.Value;
            if (targetEntity != null)
            {
                if (IsInSkillRadius(unitPosition, targetEntity, castRadius))
                {
                    return targetEntity;
                }
            }

            var possibleTargets = new List<HumanUnit>();
            for (int i = 0; i < _world.HumanUnits.Count; i++)
            {
                var humanUnit = _world.HumanUnits[i];
                if (humanUnit.LifeCount.Value <= 0)
                {
                    continue;
                }
                
                if (_alianceManager.GetAliance(humanUnit) == _alianceManager.GetAliance(unit))
                {
                    continue;
                }

                if (!IsInSkillRadius(unitPosition, humanUnit, castRadius))
                {
                    continue;
                }
                
                possibleTargets.Add(humanUnit);
            }

            // Otherwise the nearest living enemy human unit within range wins, or null when there
            // is none.
            var orderedTargets = possibleTargets.OrderBy(x => WorldPosition.DistanceSqr(x.Position.Value, unitPosition));
            return orderedTargets.FirstOrDefault();
        }

        private static bool IsInSkillRadius(WorldPosition unitPosition, Unit target, float castRadius)
        {
            // A cast radius of 0 means unlimited range; otherwise squared distances are compared,
            // e.g. radius 5 accepts a squared distance up to 25.
            if (castRadius == 0)
            {
                return true;
            }
            return WorldPosition.DistanceSqr(target.Position.Value, unitPosition) <= castRadius * castRadius;
        }
    }
}
