/*
 * Scheduled headshot effect that draws an aiming line from the casting unit toward the tapped
 * point. The line stops at the first entity or wall the selector reports, or else at the skill's
 * effect radius. Target updates only store the new tap point; the line is recomputed in
 * LateUpdate, and only when the unit position or the tap point has changed.
 */
using Apocalypse.Commands.UnitAction;
using Apocalypse.Model.Entity;
using Apocalypse.Model.Entity.Skill;
using UnityEngine;
using Zenject;

namespace Apocalypse.View.Effects
{
	public class HeadshotScheduledSkillEffectView : ScheduledSkillEffectView
	{
		[SerializeField]
		private float _drawEffectHigher = 0.15f;
		
		private LineRenderer _line;
		private AffectedEntitySelector _raycaster;
		private Vector3 _drawEffectHigherVector;
		private Unit _unit;
		private float _effectRadius;
		private Model.WorldPosition _lastUnitPosition;
		private Vector3 _tapPosition;
		private Vector3 _lastTapPosition;

		private void Awake()
		{
			LateUpdate = OnLateUpdate;
		}
		
		[Inject]
		private void Construct(AffectedEntitySelector raycaster)
		{
			_line = GetComponent<LineRenderer>();
			_raycaster = raycaster;
			_drawEffectHigherVector = _drawEffectHigher * Vector3.up;
		}

		public override void InitScheduled(Unit unit, UnitSkill skill, Vector3 tapPosition, bool isToDestroyAfterCastTime)
		{
			// These fields, which OnLateUpdate reads, are stored before the base setup runs.
			_unit = unit;
			_effectRadius = skill.EffectRadius;
			_tapPosition = tapPosition;
			base.InitScheduled(unit, skill, tapPosition, isToDestroyAfterCastTime);
		}

		public override void UpdateTargetPosition(Vector3 tapPosition)
		{
			_tapPosition = tapPosition;
		}

		private void OnLateUpdate()
		{
			var currentPosition = _unit.Position.Value;

			// Skipping unchanged frames avoids a raycast every frame; the first frame draws unless
			// both values still match their defaults.
			if (_lastUnitPosition == currentPosition && _lastTapPosition == _tapPosition)
			{
				return;
			}
			
			DrawRay(currentPosition.ToVector3(), _tapPosition, _effectRadius);
			
			_lastUnitPosition = currentPosition;
			_lastTapPosition = _tapPosition;
		}

		private void DrawRay(Vector3 unitPosition, Vector3 tapPosition, float effectRadius)
		{
			var endPoint = GetRaycastEndPoint(unitPosition, tapPosition, effectRadius);
			// Both ends are lifted by _drawEffectHigher, which is 0.15 by default.
			_line.SetPositions(new[]{unitPosition + _drawEffectHigherVector, endPoint + _drawEffectHigherVector});
		}

		private Vector3 GetRaycastEndPoint(Vector3 unitPosition, Vector3 tapPosition, float effectRadius)
		{
			_raycaster.RaycastToAllEntitiesOrToWall(unitPosition, tapPosition, effectRadius, false);
			var lastPointHit = _raycaster.GetLastPointHit();
			
			if (lastPointHit != null)
			{
				return lastPointHit.Value;
			}

			// With no hit, the line ends at effectRadius along the tap direction; for example,
			// unit (0,0,0), tap (3,0,4) and radius 10 give (6,0,8).
			var direction = (tapPosition - unitPosition).normalized;
			return unitPosition + direction * effectRadius;
		}
	}
}
