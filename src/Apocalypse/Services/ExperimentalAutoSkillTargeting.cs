/*
 * Finds and holds an automatic skill target. The constructor resolves the single-click preference
 * from player settings, falling back to the game default, and writes it back;
 * NotifyPlayerSettingsUpdated rereads it later. TryLockTargetForSkill stores the result of
 * GetLockedTargetPosition, GetLockedTarget reads it and ResetTargetForSkill clears it, so a lock
 * stays until it is reset or replaced by the next try.
 */
using UnityEngine;
using Apocalypse.Commands.UnitAction;
using Apocalypse.Data.Spatial;
using Apocalypse.Model;
using Apocalypse.Model.Entity;
using Apocalypse.Model.Entity.Skill;
using Apocalypse.NetClient.Models.Config;
using Apocalypse.NetClient.Models.Settings;
using Apocalypse.Navigation;
using Apocalypse.Settings;

namespace Apocalypse.Services
{
  public class ExperimentalAutoSkillTargeting
  {
    private readonly GameSettings _gameSettings;
    private readonly INavProvider _navProvider;
    private readonly PrototypeAutoAttackController.Factory _prototypeAutoattackControllers;
    private readonly IPlayerSettings _playerSettings;

    private bool _isApplySkillInSingleClick;
    /// <summary>
    /// Null means no target is locked.
    /// </summary>
    private Vector3? _lockedTargetForSkill;
    public ExperimentalAutoSkillTargeting(
        GameSettings gameSettings,
        INavProvider navProvider,
        PrototypeAutoAttackController.Factory prototypeAutoattackControllers,
        IPlayerSettings playerSettings)
    {
      _gameSettings = gameSettings;
      _navProvider = navProvider;
      _prototypeAutoattackControllers = prototypeAutoattackControllers;
      _playerSettings = playerSettings;
      var gameSetting = gameSettings.UseSingleClickToApplySkillByDefault;
      var val = _playerSettings.GetOrDefault(PlayerSettingKey.IsSingleClickSkills, gameSetting);
      // Writing the resolved value back means the player setting exists after construction even if
      // it was never stored.
      _playerSettings.Set(PlayerSettingKey.IsSingleClickSkills, val);
      _isApplySkillInSingleClick = val;
    }

    public void ResetTargetForSkill()
    {
      _lockedTargetForSkill = null;
    }

    public void TryLockTargetForSkill(Unit unit, UnitSkill skill)
    {
      _lockedTargetForSkill = GetLockedTargetPosition(unit, skill);
    }
    
    public Vector3? GetLockedTarget()
    {
      return _lockedTargetForSkill;
    }
    
    public bool IsExperimentalAutoTargetting(UnitSkill skill)
    {
      return _gameSettings.ExperimentalAutoSkillTarget && skill.IsAutomaticTargetting;
    }
    
    public bool IsApplySkillInSingleClick()
    {
      return _isApplySkillInSingleClick;
    }

    private Vector3? GetLockedTargetPosition(Unit unit, UnitSkill skill)
    {
      // Contact mines lock onto the owner's own position with no range or sight check.
      if (skill is ContactMineSkill)
      {
        return unit.Position.Value.ToVector3();
      }
      
      var autoAttackController = _prototypeAutoattackControllers.GetUnitController(unit);
      if (autoAttackController != null)
      {
        var target = autoAttackController.GetCurrentTarget();
        if (target != null)
        {
          // Flying targets are never locked; a ground target must be within CastRadius and in
          // sight using Observer vision flags, not the skill's own mask.
          if (!target.IsFlyingEntity)
          {
            var sourcePosition = unit.Position.Value;
            var targetPosition = target.Position.Value;
            if (WorldPosition.IsInRange(sourcePosition, targetPosition, skill.CastRadius)
            && _navProvider.IsLineOfSight(
              sourcePosition, 
              targetPosition,
              NavPointFlags.ViewBlocker,
              VisionFlags.Observer))
            {
               return targetPosition.ToVector3(); 
            }
          }
        }
      }

      // Null when there is no controller, no current target, or the target is flying, out of range
      // or out of sight.
      return null;
    }
    
    public void NotifyPlayerSettingsUpdated()
    {
      // Rereads the preference without writing it back.
      _isApplySkillInSingleClick = _playerSettings.GetOrDefault(PlayerSettingKey.IsSingleClickSkills, _gameSettings.UseSingleClickToApplySkillByDefault);
    }

  }
}
