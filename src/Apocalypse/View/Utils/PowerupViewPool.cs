/*
 * Pools powerup views from the Entities/Skins/Powerups/ resource folder, preloading at most 3 per
 * prefab under the shared powerup root. The powerup's ConfigId picks the prefab, so prefab names
 * must equal config ids.
 */
using Apocalypse.Model.Entity;
using Apocalypse.Services;
using Apocalypse.TempCode;
using Zenject;
using Apocalypse.View.Entity;
using Apocalypse.View.Spatial;
using Apocalypse.Utils;

namespace Apocalypse.View.Utils
{
	public class PowerupViewPool : ResourcePool<PowerupPlaceView, PowerupPlace>
	{
		[Inject]
		public PowerupViewPool(DiContainer container, ILogger logger, GlobalPoolRootView rootView)
			: base(container, "Entities/Skins/Powerups/", 3, logger, rootView.Powerups.transform)
		{
		}

		public PowerupPlaceView Create(PowerupPlace powerup)
		{
			var resource = powerup.Powerup.ConfigId;
			return Create(resource, powerup);
		}
	}
}
