/*
 * Plain data carriers handed through the effect factory and pools to the effect views; they hold
 * no logic, and every field is public and can be written.
 */
using Apocalypse.Model.Entity;
using Apocalypse.Model.Entity.Skill;
using UnityEngine;

namespace Apocalypse.View.Effects
{
    public class HitData
    {
        public Vector3 AttackerPoint;
        public Vector3 TargetPoint;
        public float Radius;
    }
    
    public class PowerupEffectData
    {
        public Model.IPowerup Powerup;
        public Unit Activator;
        public Vector3 ActivatePoint;
    }
    
    public class SkillData
    {
        public Unit Caster;
        public Vector3 CastPoint;
        /// <summary>
        /// GrenadeEffectView uses this as the flight time and replaces 0 with 0.01 seconds.
        /// </summary>
        public float EffectTimeout;
        public Vector3? HitPoint;
        public float Radius;
        public Vector3 TargetPoint;
    }
    public class ShootData
    {
        public Vector3 AttackerPoint;
        public Vector3 TargetPoint;
        public float? Speed;
    }

	public class ScheduledEffectData
	{
		public Unit Unit;
		public UnitSkill Skill;
		public Vector3 TapPosition;
		public bool IsToDestroyAfterCastTime;
	}
}
