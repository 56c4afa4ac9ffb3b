/*
 * Declares an obstacle known to navigation: its flags say what it blocks, it can be inactive, and
 * it has a reactive cost, a buff provider, a destroyable part, world outline points, a bounding
 * rectangle, a height and transport data.
 */
using Apocalypse.Data.Spatial;
using Apocalypse.Model;
using Apocalypse.Model.Spatial;
using Apocalypse.Services.Network;
using UniRx;

namespace Apocalypse.Navigation
{
	public interface INavObstacle
	{
		string InstanceId { get; }
		
		NavPointFlags Flags { get; }

		bool Active { get; }
		
		IReactiveProperty<float> Cost { get; }

		IBuffProvider BuffProvider { get; }

        IDestroyableGeometry Destroyable { get; }

        WorldPosition[] GetWorldPoints();

		WorldRect Rect { get; }
		
		float Height { get; }

		ObstacleTransportData GetTransportData();
	}

}
