/*
 * A labeled game entity placed at a given world position and built with fixed construction values.
 * It is serialized through the base entity fields alone, written into a plain GameEntityData.
 */
using Apocalypse.Model.Entity.ConstructionParams;
using Apocalypse.Services.Network;
using Apocalypse.Setup.Settings;

namespace Apocalypse.Model.Entity
{
	public class WarnSign : GameEntity
	{
		public WarnSign(WorldPosition position, string label, NavigationSettings navigationSettings) :
			base(new EntityConstructionParams(null, 0, position, navigationSettings, 0, "move", "on_hit")) 
		{
			Label = label;
		}

		public string Label
		{
			get;
			private set;
		}

		public override GameEntityData GetSerializationData()
		{
			return FillBaseSerializationData(new GameEntityData());
		}
	}
}
