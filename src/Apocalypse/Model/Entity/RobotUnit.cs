/*
 * Builds a robot unit either from a config record or as a copy of another robot. Both routes go
 * through one private constructor that sets identity, visible range, radius, skin, armor, weapon
 * and the IsFunctional stream. The construction params object is kept, so a copy is built from the
 * same params instance as its source. Serialization adds the robot-specific fields on top of the
 * base unit data.
 */
using UniRx;

namespace Apocalypse.Model.Entity
{
	using Config = Apocalypse.NetClient.Models.Config;
	public class RobotUnit : Unit
	{
		private readonly ConstructionParams.UnitConstructionParams _constructionParams;

		public Config.SelectTargetWeight SelectTargetWeights { get; private set; }

		public string Skin { get; private set; }

		public int AppearDelayTime { get; set; }

		/// <summary>
		/// Config route: armor and weapon start as null, and the construction params are built from
		/// the config, its nav point flags and the navigation settings.
		/// </summary>
		public RobotUnit(
			Setup.Settings.NavigationSettings navigationSettings, 
			Config.RobotUnitConfig config) 
			: this(config.Id, config.VisibleRange, config.Radius, config.IsFlyingUnit, config.AttackStrategy, config.Skin, null, null, new ConstructionParams.UnitConstructionParams(config, (Data.Spatial.NavPointFlags)config.NavPointFlags, navigationSettings))
		{

		}

		/// <summary>
		/// Copy route: takes the source's current visible-range value, armor and weapon.
		/// AppearDelayTime is not copied and restarts at zero.
		/// </summary>
		public RobotUnit(RobotUnit unit) 
			: this(unit.ConfigId, unit.VisibleRange.Value, unit.Radius, unit.IsFlyingEntity, unit.SelectTargetWeights, unit.Skin, unit.Armor.Value, unit.Weapon.Value, unit._constructionParams)
		{

		}

		private RobotUnit(
			string name, 
			float visibleRange, 
			float radius, 
			bool isFlyingUnit, 
			Config.SelectTargetWeight selectTargetWeight,
			string skin,
		    Services.Network.Armor armor,
		    Weapon weapon,

		    ConstructionParams.UnitConstructionParams constructionParams) 
			: base(constructionParams)
		{
			ConfigId = name;
			AppearDelayTime = 0;
			VisibleRange = new Data.CompositeProperty(visibleRange);
			SelectTargetWeights = selectTargetWeight;
            Skin = skin;
			// IsFunctional follows whichever source emitted last, IsAlive or HitPoints > 0, so a
			// hit-point drop to 0 turns it false even if IsAlive has not changed.
			IsFunctional = IsAlive.Select(x => x).Merge(HitPoints.Select(x => x > 0)).ToReactiveProperty();
			Radius = radius;
			IsFlyingEntity = isFlyingUnit;
			Armor.Value = armor;
			Weapon.Value = weapon;

			_constructionParams = constructionParams;
		}

		public override Services.Network.GameEntityData GetSerializationData()
		{
			var data = new Services.Network.RobotUnitData
			{
				SelectTargetWeights = SelectTargetWeights,
				AppearDelayTime = AppearDelayTime
			};

			// FillBaseSerializationData adds the shared unit fields to this robot-specific record
			// before it is returned.
			return FillBaseSerializationData(data);
		}

		public override string ToString()
		{
			return string.Format("Name: {0}. {1}", this.ConfigId+" "+this.InstanceId, base.ToString());
		}
	}
}
