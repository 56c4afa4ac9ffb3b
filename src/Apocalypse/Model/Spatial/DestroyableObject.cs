/*
 * Tracks the health of a rectangular piece of destructible level geometry and publishes each
 * change through a reactive Health property. ApplyDamage lowers health through UpdateHp, which
 * keeps it between zero and Durability. GetTransportData copies the current state and the
 * rectangle corners into a transport object. GetNearestPoint answers position queries from the
 * stored rectangle.
 */
using System;
using Apocalypse.Services.Network;
using Apocalypse.Utils;
using UniRx;
using UnityEngine;

namespace Apocalypse.Model.Spatial
{
    public class DestroyableObject : IDestroyableGeometry, IConfigurabeModelContract
    {
        private readonly WorldRect _worldRect;

        public DestroyableObject(float hp, float durability, WorldRect worldRect, string damagedEventId,
            string destroyedEventId)
        {
            _worldRect = worldRect;
            Health = new FloatReactiveProperty(hp);
            Durability = durability;
            CenterPosition = worldRect.Center;
            OnDamagedEventId = damagedEventId;
            OnDestroyedEventId = destroyedEventId;
        }

        public IReactiveProperty<float> Health { get; private set; }

        public float ApplyDamage(float damage)
        {
            // Destroyed objects and damage that is zero or negative return 0 and leave Health
            // untouched, so no change notification fires.
            if (Health.Value <= 0f || damage <= 0f) return 0f;
            // The return value is the damage actually absorbed. With 30 hp and 50 damage it
            // returns 30, and UpdateHp clamps the new value of -20 to 0.
            var totalDamage = Math.Min(Health.Value, damage);
            UpdateHp(Health.Value - damage);
            return totalDamage;
        }

        public DestroyableGeometryTransportData GetTransportData()
        {
            return new DestroyableGeometryTransportData()
            {
                Armor = Armor,
                CenterPosition = CenterPosition.ToFloat3(),
                DamageReduction = DamageReduction,
                Durability = Durability,
                Health = Health.Value,
                IsDamaged = IsDamaged,
                WorldRectMin = _worldRect.Min.ToFloat3(),
                WorldRectMax = _worldRect.Max.ToFloat3()
            };
        }

        private void UpdateHp(float hp)
        {
            // Health never goes below zero or above Durability, whatever damage is applied.
            var healthClamped = Mathf.Clamp(hp, 0, Durability);
            Health.Value = healthClamped;
        }

        public float Durability { get; private set; }
        public float Armor { get; private set; }
        public float DamageReduction { get; private set; }
        /// <summary>
        /// The object counts as damaged as soon as health is below Durability, even by a fraction.
        /// </summary>
        public bool IsDamaged => Health.Value < Durability;
        public WorldPosition CenterPosition { get; private set; }

        public string OnDamagedEventId { get; private set; }
        public string OnDestroyedEventId { get; private set; }

        public WorldPosition GetNearestPoint(WorldPosition position)
        {
            return _worldRect.ClampPoint(position);
        }
    }
}
