/*
 * Shows a robot unit's codename, health, armor, speed and damage as text and keeps them current by
 * subscribing to the unit's observable stats. Setup must be called for each unit shown. All
 * subscriptions go into one shared container, which is cleared on re-setup, on disable and on
 * destroy. After a disable, Setup is needed again before the texts update.
 */
using UnityEngine;
using UnityEngine.UI;
using Apocalypse.Model.Entity;
using Apocalypse.NetClient.Models.Data;
using Apocalypse.Utils;
using Apocalypse.View.Profiler;
using UniRx;
using Unit = Apocalypse.Model.Entity.Unit;

namespace Apocalypse.View.UI
{
    public class UIEnemyInfo : ProfiledMonoBehaviour
    {
        public Text Armor;
        public Text Codename;
        public Text Damage;
        public Text Health;
        public Text Speed;

        /// <summary>
        /// Holds every stat subscription so that one Clear drops them all together.
        /// </summary>
        private readonly UniRx.CompositeDisposable _disposables = new UniRx.CompositeDisposable();

        public void Setup(RobotUnit entity)
        {
            // Drops the previous unit's subscriptions first, so a reused panel does not go on
            // writing stats from an old unit.
            Unsubscribe();

            Codename.text = entity.ConfigId;
            entity.HitPoints.ProfiledSubscribe(x => { Health.text = Fixed4X4.ToInt(x).ToString(); }, "UIEnemyInfo.1").AddTo(_disposables);
            // A null armor reads as "0"; otherwise the shield shows with one decimal, e.g. 12.34
            // becomes "12.3".
            entity.Armor.ProfiledSubscribe(x => { Armor.text = x == null ? "0" : x.ShieldValue.ToString("0.0"); }, "UIEnemyInfo.2").AddTo(_disposables);
            entity.MovementSpeed.ProfiledSubscribe(x => { Speed.text = x.ToString(); }, "UIEnemyInfo.3").AddTo(_disposables);
            // The damage text depends on both Damage and IsFunctional, so a change in either one
            // redraws it from the current values of both.
            entity.Damage.ProfiledSubscribe(x => { UpdateDamage(entity); }, "UIEnemyInfo.4").AddTo(_disposables);
            entity.IsFunctional.ProfiledSubscribe(x => { UpdateDamage(entity); }, "UIEnemyInfo.5").AddTo(_disposables);
            // Deactivating the panel runs OnDisable, which then clears these subscriptions.
            entity.IsAlive.Where(x => !x).ProfiledSubscribe(_ => { gameObject.SetActive(false); }, "UIEnemyInfo.5").AddTo(_disposables);
        }

        void UpdateDamage(Unit entity)
        {
            // A non-functional unit shows "---" whatever its damage value is.
            Damage.text = entity.IsFunctional.Value ? entity.Damage.Value.ToString() : "---";
        }

        void Unsubscribe()
        {
            _disposables.Clear();
        }

        protected override void OnDestroy()
        {
            Unsubscribe();
            base.OnDestroy();
        }

        public void OnDisable()
        {
            Unsubscribe();
        }
    }
}
