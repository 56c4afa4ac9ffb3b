/*
 * Presents an enemy robot unit. It loads the robot's skin, shows or hides it with the local
 * player's visibility, and fires the robot-selected signal on selection. Free deactivates the
 * object and hands back the unbound model, while Dispose does the same cleanup and destroys the
 * object.
 */
using Apocalypse.Data;
using Apocalypse.Model.Entity;
using Apocalypse.Signals;
using Apocalypse.Utils;
using UniRx;
using UnityEngine;
using Zenject;

namespace Apocalypse.View.Entity
{
    public class RobotView : BaseUnitView<RobotUnit>, IReusable<RobotUnit>
    {
        private EnemyRobotSelectedSignal.Trigger _selectedSignal;

        public override void Init(RobotUnit state)
        {
            base.Init(state);
            _skin = _resourceSkinLoader.LoadSkin(state, transform);

            // IsFunctional is read at each visibility change and passed along with it.
            Entity.IsVisibleForLocalPlayer.ObserveOnUpdate()
                 .ProfiledSubscribe(isVisible => UpdateVisibilty(isVisible, Entity.IsFunctional.Value), "RobotView.UpdateVisibilty")
                 .AddTo(_disposables);
        }

        public RobotUnit Free()
        {
            gameObject.SetActive(false);

            // The model is captured before the reference is cleared so it can be returned.
            var ret = Entity;
            Entity = null;
            _disposables.Dispose();

            // Only a HumanUnitSkin component is returned to the loader.
            var skin = _skin.GetComponent<HumanUnitSkin>();
            if (skin != null)
            {
                _resourceSkinLoader.FreeSkin(skin);
            }

            return ret;
        }

        public void Dispose()
        {
            Entity = null;
            _disposables.Dispose();
            var skin = _skin.GetComponent<HumanUnitSkin>();
            if (skin != null)
            {
                _resourceSkinLoader.FreeSkin(skin);
            }

            Destroy(gameObject);
        }

        public override void Select()
        {
            _selectedSignal.Fire(Entity);
        }

        [Inject]
        public void Construct(EnemyRobotSelectedSignal.Trigger selectedSignal)
        {
            _selectedSignal = selectedSignal;
        }

        /// <summary>
        /// Robots have no manual light reveal, so the call does nothing.
        /// </summary>
        public override void TempShowWithLight(bool isToShow)
        {
        }
    }
}
