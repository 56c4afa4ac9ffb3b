/*
 * Zenject signals about unit skills, covering scheduling one and starting and ending its
 * application at a point, plus a hunter start for a unit. Each has a nested Trigger.
 */
using Apocalypse.Model.Entity.Skill;
using UnityEngine;
using Apocalypse.Model.Entity;
using Apocalypse.Model;

namespace Apocalypse.Signals
{
	public class PlayerUnitScheduledSkillSignal : Zenject.Signal<PlayerUnitScheduledSkillSignal.Data>
	{
		public class Trigger : TriggerBase
		{
		}

		public struct Data
		{
			public Unit Unit { get; set; }
			public UnitSkill Skill { get; set; }
            public WorldPosition TargetPosition { get; set; }
            public bool IsOwnUnit { get; set; }
		}
	}

	public class UnitStartApplySkillSignal : Zenject.Signal<UnitStartApplySkillSignal.Data>
	{
		public class Trigger : TriggerBase
		{
		}

		/// <summary>
		/// A class rather than a struct, so every handler of one firing receives the same Data
		/// instance and sees changes another handler made to it.
		/// </summary>
		public class Data
		{
			public Vector3 Point;
			public UnitSkill Skill;
			public Unit Unit;
		}
	}

	public class UnitEndApplySkillSignal : Zenject.Signal<UnitEndApplySkillSignal.Data>
	{
		public class Trigger : TriggerBase
		{
		}

		public class Data
		{
			public Vector3 Point;
			public UnitSkill Skill;
			public Unit Unit;
		}
	}

    public class UnitStartHunterSignal : Zenject.Signal<UnitStartHunterSignal.Data>
    {
        public class Trigger : TriggerBase
        {
        }

        public class Data
        {
            public Unit Unit;
        }
    }
}
