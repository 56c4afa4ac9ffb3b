using System;
using Apocalypse.Model;
using UnityEngine;

namespace Apocalypse.View.Effects
{
    /// <summary>
    /// Ring around the selected unit showing how far its weapon shoots; it follows the weapon and
    /// grows or shrinks with its attack distance.
    /// </summary>
    public class UxUnitAttackRange : UxFollowEffectView
    {
        private IDisposable _attackDistance;

        public void BindWeapon(Weapon weapon)
        {
            Init(ResourceId, weapon.Position);

            if (_attackDistance != null)
            {
                _attackDistance.Dispose();
            }

            SetRadius(weapon.AttackDistance.Value);
            _attackDistance = weapon.AttackDistance.ProfiledSubscribe(SetRadius, "UxUnitAttackRange.AttackDistance");
        }

        /// <summary>
        /// The ring is one unit across at scale 1, so a radius of 3 scales it to 6.
        /// </summary>
        private void SetRadius(float radius)
        {
            transform.localScale = new Vector3(radius * 2f, 1f, radius * 2f);
        }

        protected override void OnDestroy()
        {
            if (_attackDistance != null)
            {
                _attackDistance.Dispose();
                _attackDistance = null;
            }
            base.OnDestroy();
        }
    }
}
