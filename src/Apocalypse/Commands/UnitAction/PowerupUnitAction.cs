/*
 * Keeps a powerup active on a unit for its duration. The powerup is applied and the activation
 * signal fired as soon as the action is constructed, and the play time at that moment is the start
 * of the countdown. Steps report completion once the duration has passed; disposal fires the
 * deactivation signal and then clears the powerup from the unit.
 */
namespace Apocalypse.Commands.UnitAction
{
	using Infrastructure;
	using Model;
	using Model.Entity;
	using Signals;
	using Zenject;

	public class PowerupUnitAction : UnitActionSequence
	{
		private readonly GameTime _time;
		private readonly PowerupDeactivatedSignal.Trigger _powerupDeactivatedTrigger;

		public IPowerup Powerup { get; private set; }
		public float ActivateTime { get; private set; }
		public float TimeLeft
		{
			// Duration 10, activated at play time 3, now 8: 10 - (8 - 3) = 5 left; it goes
			// negative once the duration is exceeded.
			get { return Powerup.Duration - (_time.PlayTime - ActivateTime); }
		}

		public PowerupUnitAction(IPowerup powerup, Unit unit, GameTime time, PowerupActivatedSignal.Trigger powerupActivatedTrigger,
			PowerupDeactivatedSignal.Trigger powerupDeactivatedTrigger, UnitCommandProcessor processor)
			: base(unit, processor)
		{
			Powerup = powerup;
			// The amount the powerup reports on apply is passed on in the activation signal.
			var amount = Powerup.Apply(unit);
			ActivateTime = time.PlayTime;
			_time = time;
			_powerupDeactivatedTrigger = powerupDeactivatedTrigger;
			var data = new PowerupActivatedSignal.Data {Amount = amount, Powerup = powerup, Unit = Unit};
			powerupActivatedTrigger.Fire(data);
		}

		public override void Dispose()
		{
			var data = new PowerupDeactivatedSignal.Data {Powerup = Powerup, Unit = Unit};
			_powerupDeactivatedTrigger.Fire(data);
			Powerup.Clear(Unit);
		}

		protected override ActionStatus Step()
		{
			// A zero duration completes on the first step, so the effect lasts until disposal.
			if (Powerup.Duration == 0)
			{
				return ActionStatus.Complete;
			}
			if (_time.PlayTime - ActivateTime >= Powerup.Duration)
			{
				return ActionStatus.Complete;
			}
			return ActionStatus.InProgress;
		}

		/// <summary>
		/// Zenject factory taking the powerup and unit; the remaining constructor arguments come
		/// from the container.
		/// </summary>
		public class Factory : Factory<IPowerup, Unit, PowerupUnitAction>
		{
		}
	}
}
