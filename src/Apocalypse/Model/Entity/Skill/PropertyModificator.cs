/*
 * Defines reversible property changes on game entities. PropertySetterFactory creates a
 * PropertySetter<T> through Zenject's instantiator: it passes the entity, the property and the
 * value, and the container supplies the signal trigger, behavior manager and visibility service.
 * Apply saves what it needs for undoing, changes the property and fires an
 * UpdatedEntityPropertySignal with IsApplied true. Cancel reverses the change and fires the signal
 * with IsApplied false. Cancel throws unless Apply has run since the last Cancel.
 */
using System;
using Apocalypse.Data;
using Apocalypse.Model.Entity.Behavior;
using Apocalypse.NetClient.Models.Config;
using Apocalypse.Services.Entity;
using Apocalypse.Signals;
using Assets.Scripts.Services.Utils;
using Zenject;

namespace Apocalypse.Model.Entity.Skill
{
	public abstract class PropertyModificator
	{
        public AffectedProperty Property { get; private set; }
		/// <summary>
		/// PropertySetter always passes priority 0. Other subclasses choose it through this
		/// constructor.
		/// </summary>
		public int Priority { get; private set; }

		protected PropertyModificator(AffectedProperty property, int priority)
		{
			Property = property;
			Priority = priority;
		}

		public abstract void Cancel();
		public abstract void Apply();
		
	}

	public class PropertySetterFactory
    {
	    private readonly IInstantiator _instantiator;

		public PropertySetterFactory(IInstantiator instantiator)
	    {
		    _instantiator = instantiator;
	    }

	    public PropertySetter<T> Create<T>(GameEntity entity, AffectedProperty property, T modifier)
	    {
		    // The explicit arguments are matched to PropertySetter's constructor parameters by
		    // type, and the container injects the rest.
		    return _instantiator.Instantiate<PropertySetter<T>>(new object[] { entity, property, modifier });
	    }
    }

	public class PropertySetter<T> : PropertyModificator
	{
		private readonly UnitBehaviorManager _behaviorManager;
		private readonly VisibilityProperties _visibilityProperties;
		private readonly GameEntity _entity;
		/// <summary>
		/// For identification and visibility this is the replacement value. For the numeric
		/// properties it is the multiplicator to add and later remove.
		/// </summary>
		private readonly T _newValue;
		private readonly UpdatedEntityPropertySignal.Trigger _updatedPropertyTrigger;
		private bool _isApplied;
		/// <summary>
		/// Captured only for identification and visibility. The numeric cases undo by removing the
		/// same multiplicator rather than by restoring a saved value.
		/// </summary>
		private T _originalValue;

		public PropertySetter(
			GameEntity entity,
			AffectedProperty property,
			T newValue,
			UpdatedEntityPropertySignal.Trigger updatedPropertyTrigger,
			UnitBehaviorManager behaviorManager,
			VisibilityProperties visibilityProperties)
			: base(property, 0)
		{
			_entity = entity;
			_newValue = newValue;
			_updatedPropertyTrigger = updatedPropertyTrigger;
			_behaviorManager = behaviorManager;
			_visibilityProperties = visibilityProperties;
		}

		public override void Apply()
		{
			// The casts through object require T to match the property: IFriendOrFoeIdentification
			// for the identification system, bool for visibility and float for the numeric
			// properties. A mismatch throws InvalidCastException here.
			switch (Property)
			{
				case AffectedProperty.FriendOrFoeIdentificationSystem:
					var selectTarget = _behaviorManager.GetBehavior((RobotUnit)_entity).SelectTargetStrategy;
					// Saves the strategy's current identification before replacing it, so Cancel
					// puts back exactly this object.
					_originalValue = (T)(object)selectTarget.FriendOrFoeIdentification;
					selectTarget.FriendOrFoeIdentification = (IFriendOrFoeIdentification) (object) _newValue;
					break;

				case AffectedProperty.VisibleForEnemy:
					_originalValue = (T) (object) _visibilityProperties.GetVisibleForEnemy(_entity);
					_visibilityProperties.SetVisibleForEnemy(_entity, (bool)(object)_newValue);
					break;

                // Each of these properties gets _newValue added as a multiplicator on its
                // composite property, and Cancel removes the same value.
                case AffectedProperty.UnitSpeed:
                case AffectedProperty.VisibleRange:
                case AffectedProperty.AttackRadius:
                case AffectedProperty.WarmupTime:
                case AffectedProperty.CritChance:
                case AffectedProperty.WeaponDamage:
					var compProperty = _entity.GetCompositeProperty(Property);
					compProperty.AddMultiplicator((float) (object) _newValue);
					break;

				default:
					// Any other property throws, so a new property must be handled in both Apply
					// and Cancel.
					throw new ArgumentOutOfRangeException(Property.ToString());
			}

			_updatedPropertyTrigger.Fire(new UpdatedEntityPropertySignal.Data
			{
				Entity = _entity,
				Property = Property,
				NewValue = _newValue,
				IsApplied = true
			});

			// Set only after the change and the signal succeed, so a throw above leaves the setter
			// marked as not applied.
			_isApplied = true;
		}

		public override void Cancel()
		{
			// Stops a second Cancel, or a Cancel before Apply, from removing a multiplicator that
			// was never added or restoring an unset value.
			if (!_isApplied)
				throw new InvalidOperationException("Modificator was not applied!");

			switch (Property)
			{
				case AffectedProperty.FriendOrFoeIdentificationSystem:
					var selectTarget = _behaviorManager.GetBehavior((RobotUnit) _entity).SelectTargetStrategy;
					selectTarget.FriendOrFoeIdentification = (IFriendOrFoeIdentification) (object) _originalValue;
                    break;

				case AffectedProperty.VisibleForEnemy:
					_visibilityProperties.SetVisibleForEnemy(_entity, (bool)(object)_originalValue);
					break;

                case AffectedProperty.UnitSpeed:
                case AffectedProperty.VisibleRange:
                case AffectedProperty.AttackRadius:
                case AffectedProperty.WarmupTime:
                case AffectedProperty.CritChance:
                case AffectedProperty.WeaponDamage:
					var compProperty = _entity.GetCompositeProperty(Property);
					compProperty.RemoveMultiplicator((float)(object)_newValue);
					break;

                default:
					throw new ArgumentOutOfRangeException(Property.ToString());
			}

			_updatedPropertyTrigger.Fire(new UpdatedEntityPropertySignal.Data
			{
				Entity = _entity,
				Property = Property,
				NewValue = _originalValue,
				IsApplied = false
			});

			// Clearing the flag lets the same setter be applied again later.
			_isApplied = false;
		}
	}
}
