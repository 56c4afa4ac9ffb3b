/*
 * Base class for units: game entities with a weapon, a movement speed, a turning view heading and
 * one of two movement modes. IsRigidbodyEnabled selects the mode. With it, position and velocity
 * come from the Rigidbody. Without it, MoveTo moves the Transform, updates Position and
 * re-registers grid occupancy. Impulses added in the same tick are summed, so GetActualVelocity
 * can add them to the Rigidbody velocity for that tick. The constructor subscribes so that Damage
 * and the weapon's position follow the current Weapon and the unit's Position.
 */
using System.Collections.Generic;
using System.Linq;
using Apocalypse.Data.Geometry;
using Apocalypse.Model.Entity.ConstructionParams;
using Apocalypse.Navigation;
using Apocalypse.NetClient.Models.Data;
using Apocalypse.Services;
using Apocalypse.Services.Network;
using Apocalypse.Utils;
using UniRx;
using UnityEngine;
using Fixed4X4CompositeProperty = Apocalypse.Data.Fixed4X4CompositeProperty;

namespace Apocalypse.Model.Entity
{
	public abstract class Unit : GameEntity
	{
		/// <summary>
		/// Tolerance in degrees: within it the view heading snaps to the target and counts as
		/// facing it.
		/// </summary>
		private static readonly float HeadingPrecision = 0.001f;

		public readonly List<ResourceAmount> Bag;
		public readonly Apocalypse.Data.CompositeProperty Damage;
		public readonly ReactiveProperty<float> HeadingView;
		public readonly ReactiveProperty<float> TurnSpeedView;
		public readonly Apocalypse.Data.Spatial.NavPointFlags MoveBlockerFlags;
		public readonly Fixed4X4CompositeProperty MovementSpeed;

		/// <summary>
		/// Tick in which _savedVelocityImpulse was last reset; impulses from that tick add up, and
		/// a later tick starts a new sum.
		/// </summary>
		private int _tickWhenSavedVelocityImpulse;
		private Vector3 _savedVelocityImpulse;

		public WorldPosition Destination;
		public ReactiveProperty<bool> IsFunctional;
		public ReactiveProperty<bool> IsMoving;
		public ReactiveProperty<int> LastAttackTick;
		public ReactiveProperty<Weapon> Weapon;
		private bool _isAttackingThisTick;

		protected Unit(UnitConstructionParams constructionParams) : base(constructionParams)
		{
			// Units start in Transform mode, so RigidBody is not used until this flag is set.
			IsRigidbodyEnabled = false;
			MovementSpeed = new Fixed4X4CompositeProperty(new Fixed4X4(constructionParams.MovementSpeed));
			TurnSpeedView = new ReactiveProperty<float>(constructionParams.TurnSpeed);
			Weapon = new ReactiveProperty<Weapon>(constructionParams.Weapon);
			VisibleRange = new Apocalypse.Data.CompositeProperty(constructionParams.VisibleRange); 
			// Base damage is the midpoint of the weapon's damage range, or 0 without a weapon.
			Damage =
				new Apocalypse.Data.CompositeProperty(constructionParams.Weapon != null
					? constructionParams.Weapon.Damage.Middle
					: 0);
			LastAttackTick = new ReactiveProperty<int>();
			IsMoving = new ReactiveProperty<bool>();
			MoveBlockerFlags = constructionParams.MoveBlockerFlags;
			Drag = constructionParams.Drag;
			Bag = new List<ResourceAmount>();
			// The view heading starts facing north.
			HeadingView = new ReactiveProperty<float>(DirectionExtensions.ToHeading(Direction.North));
			Radius = constructionParams.Radius;
			// Replacing the weapon updates Damage to the new weapon's midpoint, or 0 for null, and
			// moves the new weapon to the unit's current position.
			Weapon.ProfiledSubscribe(newWeapon =>
				{
					Damage.BaseValue = newWeapon != null ? newWeapon.Damage.Middle : 0;
					if (newWeapon != null) newWeapon.Position.Value = Position.Value;
				}, "Unit.Weapon");
			// Keeps the current weapon's position equal to the unit's position each time Position
			// reports a change.
			Position.ObserveOnUpdate().ProfiledSubscribe(x =>
				{
					if (Weapon.Value != null)
					{
						Weapon.Value.Position.Value = x;
					}
				}, "Unit.Position.Weapon");
			PushDamageModifier = constructionParams.PushDamageModifier;
			PushFragileModifier = constructionParams.PushFragileModifier;				
		}

		public int TempSkillBotApplyTime{ get; set; }

		public bool IsRigidbodyEnabled { get; set; }

		public Apocalypse.Data.CompositeProperty VisibleRange { get; set; }

		public Rigidbody RigidBody { get; set; }

		public Transform Transform { get; set; }

		public float Drag { get; private set; }

		public float PathDistance { get; set;}
		public float PushDamageModifier { get; protected set; }
		public float PushFragileModifier { get; protected set; }

		public bool IsAttacking { get; set; }
		public bool IsReloading { get; set; }

		/// <summary>
		/// Needs RigidBody or Transform depending on IsRigidbodyEnabled, or this throws. Without a
		/// weapon no weapon id is written. Damage is written as the same value for both ends of the range.
		/// </summary>
		protected override GameEntityData FillBaseSerializationData(GameEntityData data)
		{
			// The data passed in must be UnitEntityData, or this cast throws.
			var unitData = (UnitEntityData) data;
			var navAnchor = Destination.ToVector3();
			// Damage is truncated to an int, so 12.9 is written as 12.
			unitData.Damage = new Int2((int) Damage.Value, (int) Damage.Value);
			unitData.NavFlags = (int) MoveBlockerFlags;
			unitData.Speed = Fixed4X4.ToFloat(MovementSpeed.Value);
			unitData.SpeedBaseValue = Fixed4X4.ToFloat(MovementSpeed.BaseValue);
			unitData.SpeedMultiplicators = MovementSpeed.GetMultiplicators().Select(x => Fixed4X4.ToFloat(x)).ToArray();
			unitData.SpeedMultiplicator = Fixed4X4.ToFloat(MovementSpeed.GetMultiplicator());
			unitData.SpeedAddititveValue = Fixed4X4.ToFloat(MovementSpeed.GetAddititve());
			unitData.FrameWhenSavedVelocityImpulse = _tickWhenSavedVelocityImpulse;
			unitData.SavedVelocityImpulse = new Float3(_savedVelocityImpulse.x, _savedVelocityImpulse.y, _savedVelocityImpulse.z);
			unitData.Destination = new Float3(navAnchor.x, navAnchor.y, navAnchor.z);
			unitData.IsFunctional = IsFunctional.Value;
			unitData.IsMoving = IsMoving.Value;
			unitData.LastAttackTick = LastAttackTick.Value;
			if (Weapon.Value != null)
				unitData.WeaponInstanceId = Weapon.Value.InstanceId;
			unitData.Radius = VisibleRange.Value;
			unitData.TempRigidbodyData = IsRigidbodyEnabled ?
				new Float3(RigidBody.position.x, RigidBody.position.y, RigidBody.position.z): 
				new Float3(Transform.position.x, Transform.position.y, Transform.position.z);
			unitData.Drag = Drag;
			unitData.PathDistance = PathDistance;
			unitData.PushDamageModifier = PushDamageModifier;
			unitData.PushFragileModifier = PushFragileModifier;
			unitData.IsAttacking = IsAttacking;
			unitData.IsReloadingDuringAttack = IsReloading;
			unitData.IsAttackingThisTick = _isAttackingThisTick;
			// The base fields are filled after the unit fields, on the same object.
			return base.FillBaseSerializationData(data);
		}

		/// <summary>
		/// In Rigidbody mode only the body is moved: Position and grid occupancy are left unchanged
		/// here, and navTools and navModel are not used.
		/// </summary>
		public void MoveTo(WorldPosition newPos, NavigationTools navTools, NavModel navModel)
		{
			if (IsRigidbodyEnabled)
			{
				RigidBody.position = newPos.ToVector3();
			}
			else
			{
				var previousGridPos = navTools.WorldPositionToGridPos(Position.Value);
				var newGridPos = navTools.WorldPositionToGridPos(newPos);
				// Moves inside one grid cell skip both occupancy updates.
				var isGridPosChanged = previousGridPos != newGridPos;
				if (isGridPosChanged)
				{
					// Occupancy is released while Position still holds the old cell and claimed
					// again after Position holds the new one.
					OccupyGridPosition(navModel, false);					
				}
					
				Transform.localPosition = newPos.ToVector3();
				Position.Value = newPos;
				
				if (isGridPosChanged)
				{
					OccupyGridPosition(navModel, true);					
				}
			}
		}

		public void OccupyGridPosition(NavModel navModel, bool isToOccupy)
		{
			// Flying entities never claim or release grid points.
			if (!IsFlyingEntity)
			{
				navModel.OccupyPoints(this, isToOccupy);				
			}
		}

		/// <summary>
		/// The impulse is divided by Weight to get a velocity change. For example, with Weight 2,
		/// an impulse of (4,0,0) saves (2,0,0), and a second (2,0,0) in the same tick brings it to
		/// (3,0,0). It is saved in both modes, but only Rigidbody mode reads it back.
		/// </summary>
		public void AddImpulse(Vector3 impulse, int currentTick)
		{
			if (IsRigidbodyEnabled)
				RigidBody.AddForce(impulse, ForceMode.Impulse);

			var actualImpulse = impulse / Weight;
			if (currentTick == _tickWhenSavedVelocityImpulse)
			{					
				_savedVelocityImpulse += actualImpulse;
			}
			else
			{
				_savedVelocityImpulse = actualImpulse;
				_tickWhenSavedVelocityImpulse = currentTick;
			}
		}

		/// <summary>
		/// Transform mode always reports zero. In Rigidbody mode the saved impulse is added only
		/// during the tick it was recorded.
		/// </summary>
		public Vector3 GetActualVelocity(int currentTick)
		{
			if (!IsRigidbodyEnabled)
				return Vector3.zero;

			if (currentTick == _tickWhenSavedVelocityImpulse)
			{
				return RigidBody.velocity + _savedVelocityImpulse;
			}
			return RigidBody.velocity;
		}

		/// <summary>
		/// Turns the view heading toward the target by at most TurnSpeedView times deltaTime, the
		/// short way round. For example, from 350 toward 10 with a turn speed of 90 and a deltaTime
		/// of 0.1, the delta is +20 but is capped at 9, giving 359. The next step gives 368,
		/// clamped to 8.
		/// </summary>
		public void RotateTowardsView(WorldPosition target, float deltaTime)
		{
			float current = HeadingView.Value;
			var angleTo = Position.Value.HeadingTo(target);
			var angleDelta = DeltaSigned(current, angleTo);
			var angleDeltaSign = angleDelta > 0 ? 1 : -1;
			var maximumAngleTraveled = TurnSpeedView.Value * deltaTime;
			// Caps the magnitude of the delta at the allowed turn and keeps its sign.
			angleDelta = angleDeltaSign * angleDelta > maximumAngleTraveled ? angleDeltaSign * maximumAngleTraveled : angleDelta;
			// When the remaining turn is within the tolerance, the heading is set to the target to
			// avoid leftover error.
			if (angleDeltaSign * angleDelta <= HeadingPrecision)
			{
				HeadingView.Value = Clamp360(angleTo);
			}
			else
			{
				var newHeading = current + angleDelta;
				HeadingView.Value = Clamp360(newHeading);
			}
		}

		/// <summary>
		/// Returns the shortest signed turn in degrees from one heading to another, positive toward
		/// larger headings. From 0 to 90 it gives 90. From 10 to 350 the raw gap of 340 becomes -20
		/// and comes out as -20.
		/// </summary>
		private static float DeltaSigned(float from, float to)
		{
			from = Clamp360(from);
			to = Clamp360(to);
			var delta = Mathf.Abs(to - from);
			if (delta > 180f)
				delta -= 360;
			return to > from ? delta : -delta;
		}       

		private static float Clamp360(float value)
		{
			// Negative values get 360 added once, so -30 becomes 330. Other values are reduced
			// modulo 360, so 370 becomes 10.
			return (value < 0) ? (360F + value) : (value % 360F);            
		}

		public bool IsRotatedTowards(WorldPosition target)
		{
			float current = HeadingView.Value;
			var angleTo = Position.Value.HeadingTo(target);
			var angleDelta = DeltaSigned(current, angleTo);
			var absAngle = Mathf.Abs(angleDelta);

			// True only when the shortest turn to the target is within HeadingPrecision degrees.
			return absAngle <= HeadingPrecision;
		}

        public bool IsRotatedTowards(WorldPosition target, float allowedDelta)
        {
            float current = HeadingView.Value;
            var angleTo = Position.Value.HeadingTo(target);
            var angleDelta = DeltaSigned(current, angleTo);
            var absAngle = Mathf.Abs(angleDelta);

            // Same check as the overload above, but with a caller-chosen tolerance in degrees.
            return absAngle <= allowedDelta;
        }

		public void RotateTowardsInstantly(WorldPosition target)
		{
			var position = Position.Value.ToVector3();
			var targetVector = target.ToVector3();
			var direction = (targetVector - position).normalized;
			// Atan2 gives a heading from -180 to 180 degrees, measured from +z toward +x. The
			// result is not clamped here, but DeltaSigned clamps both headings before it compares
			// them.
			HeadingView.Value = Mathf.Atan2(direction.x, direction.z) * Mathf.Rad2Deg;
		}

		/// <summary>
		/// Checks if entity will collide with wall in next step.
		/// </summary>        
		/// <returns>The wall hit if it will take place, otherwise null</returns>
        public RaycastHit? CheckCollisionsWithWalls(Vector3 velocity)
        {
            RaycastHit? hit = GetIfCollidedWithWallInNextStep(velocity);
            if (hit.HasValue)
            {
                // On a hit the unit is moved right away, so it stops with its edge at the wall.
                StopWhereColliderHit(hit.Value, velocity.normalized);
            }
            return hit;
        }

        /// <summary>
        /// Projects one physics step: the velocity is reduced by the drag factor, scaled by
        /// fixedDeltaTime, and extended by Radius so the ray reaches the unit's edge. For example,
        /// a speed of 10 with a fixedDeltaTime of 0.02 and a drag of 5 gives 9, then 0.18, plus a
        /// radius of 0.5, giving a ray of 0.68.
        /// </summary>
        private RaycastHit? GetIfCollidedWithWallInNextStep(Vector3 velocity)
        {
            // Transform mode never reports a hit, so StopWhereColliderHit is only reached in
            // Rigidbody mode.
            if (!IsRigidbodyEnabled)
                return null;

            velocity *= 1f - Time.fixedDeltaTime * RigidBody.drag; 
            var raycastVector = velocity * Time.fixedDeltaTime;
            raycastVector += raycastVector.normalized * Radius;
            RaycastHit hit;

            // Only colliders on the "Push Blockers" layer count as walls.
            bool hitWall = global::Services.Utils.ProfiledPhysics.Raycast3D("Unit.GetIfCollidedWithWallInNextStep",
                new Ray(Position.Value.ToVector3(), raycastVector), out hit, raycastVector.magnitude, LayerMask.GetMask(new[] { "Push Blockers" }));

			if (Application.isEditor)
			{
	            // Editor-only debug line, raised one unit: green up to the hit point, yellow for
	            // the full ray on a miss, shown for 5 seconds.
	            Debug.DrawRay(Position.Value.ToVector3() + Vector3.up, hitWall ? raycastVector.normalized * hit.distance : raycastVector, hitWall ? Color.green : Color.yellow, 5f);
			}

            return hitWall ? hit : (RaycastHit?)null;
        }
        
        private void StopWhereColliderHit(RaycastHit raycastHit, Vector3 movementVector)
        {            
            // Moves along the direction by the hit distance minus Radius. For example, a hit at
            // 0.68 with a radius of 0.5 moves the unit 0.18.
            movementVector *= raycastHit.distance - Radius;
            var position = Position.Value.ToVector3() + movementVector;
            // The null nav arguments go unused, because this path only runs in Rigidbody mode,
            // where MoveTo ignores them.
            MoveTo(WorldPosition.FromVector3(position), null, null);           
        }

		public bool GetIsAttackingThisTick()
		{
			return _isAttackingThisTick;
		}

		/// <summary>
		/// Per-tick attack flag, written into serialization data as IsAttackingThisTick.
		/// </summary>
		public void SetIsAttackingThisTick(bool isAttackingThisTick)
		{
			_isAttackingThisTick = isAttackingThisTick;
		}

		public override string ToString()
		{
			return string.Format("{0}, Weapon: {1}, VisibleRange: {2}, Name: {3}, Destination: {4}, Damage: {5}", 
				base.ToString(), Weapon, VisibleRange, ConfigId, Destination, Damage);
		}
	}
}
