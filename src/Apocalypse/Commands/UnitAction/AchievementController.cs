/*
 * Reports achievement progress from two signals, subscribed in the constructor and unsubscribed in
 * Dispose. When one of the player's units finishes applying a grenade skill, progress toward
 * ThrowGrenade is reported. When a battle ends while the tutorial controller reports tutorial
 * mode, TutorialCompleted is reported at 100.
 */
using System;
using Apocalypse.Model.Entity;
using Apocalypse.Model.Entity.Skill;
using Apocalypse.Services;
using Apocalypse.Signals;
using Zenject;

namespace Apocalypse.Commands.UnitAction
{
    public class AchievementController : IDisposable
    {
        private readonly PlayerUnitManager _playerUnitManager;
        private readonly AchievementReporter _achievementReporter;
        private readonly BattleEndSignal _battleEndSignal;
        private readonly TutorialController _tutorialController;
        private readonly UnitEndApplySkillSignal _unitEndApplySkillSignal;

        public AchievementController(PlayerUnitManager playerUnitManager, AchievementReporter achievementReporter, BattleEndSignal battleEndSignal,
            TutorialController tutorialController, UnitEndApplySkillSignal unitEndApplySkillSignal)
        {
            _playerUnitManager = playerUnitManager;
            _achievementReporter = achievementReporter;
            _battleEndSignal = battleEndSignal;
            _tutorialController = tutorialController;
            _unitEndApplySkillSignal = unitEndApplySkillSignal;

            _unitEndApplySkillSignal.Event += OnUnitEndApplySkill;
            _battleEndSignal.Event += OnBattleEnd;
        }

        public void Dispose()
        {
            _unitEndApplySkillSignal.Event -= OnUnitEndApplySkill;
            _battleEndSignal.Event -= OnBattleEnd;
        }

        private void OnUnitEndApplySkill(UnitEndApplySkillSignal.Data data)
        {
            // Skills applied by units that are not the player's are ignored.
            if(!_playerUnitManager.IsPlayerEntity(data.Unit))
                return;

            if (data.Skill is GrenadeSkill)
            {
                // Each qualifying throw reports 33.334, and three such values sum to 100.002, just
                // over 100.
                _achievementReporter.SaveAchievementProgress(SocialAchievement.ThrowGrenade, 33.334f);
            }
        }

        private void OnBattleEnd(BattleEndSignal.Data data)
        {
            // This checks tutorial mode at the moment the battle ends, so any battle ending while
            // IsInTutorial is true reports completion.
            if(_tutorialController.IsInTutorial())
                _achievementReporter.SaveAchievementProgress(SocialAchievement.TutorialCompleted, 100);
        }
    }
}
