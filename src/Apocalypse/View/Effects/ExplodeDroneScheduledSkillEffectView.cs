/*
 * Scheduled skill effect that runs the base scheduled setup, then follows the drone that
 * DronePosessionManager returns for the casting unit and moves to each new drone position.
 */
using Apocalypse.Model;
using Apocalypse.Model.Entity;
using Apocalypse.Model.Entity.Skill;
using Apocalypse.Services.Entity;
using Apocalypse.Utils;
using UniRx;
using Zenject;

namespace Apocalypse.View.Effects
{
    public class ExplodeDroneScheduledSkillEffectView : ScheduledSkillEffectView
    {
        private DronePosessionManager _dronePosessionManager;

        [Inject]
        private void Construct(DronePosessionManager dronePosessionManager)
        {
            _dronePosessionManager = dronePosessionManager;
        }
        
        public override void InitScheduled(Apocalypse.Model.Entity.Unit unit, UnitSkill skill, UnityEngine.Vector3 tapPosition, bool isToDestroyAfterCastTime)
        {
            base.InitScheduled(unit, skill, tapPosition, isToDestroyAfterCastTime);
            
            var drone = _dronePosessionManager.GetDrone(unit);
            // Unlike the heal effect, this does not go through ObserveOnUpdate, so positions apply
            // as soon as the drone publishes them; AddTo ties the subscription to this component's
            // lifetime.
            drone.Position
                .ProfiledSubscribe(
                    x => { transform.position = x.ToVector3(); }, 
                    "ExplodeDroneScheduledSkillEffectView")
                .AddTo(this);
        }
    }
}
