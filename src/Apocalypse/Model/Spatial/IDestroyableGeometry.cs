/*
 * Declares level geometry that can be damaged: its health is reactive, it exposes durability,
 * armour and damage reduction next to ApplyDamage, and it reports its centre and nearest point,
 * event ids for being damaged and destroyed, and its transport data.
 */
using Apocalypse.Services.Network;
using UniRx;
using Zenject;

namespace Apocalypse.Model.Spatial
{
	public interface IDestroyableGeometry : IConfigurabeModelContract
	{

		IReactiveProperty<float> Health { get; }

		float Durability { get; }

		float Armor { get; }

		float DamageReduction { get; }

		bool IsDamaged { get; }

        WorldPosition CenterPosition { get; }

        WorldPosition GetNearestPoint(WorldPosition position);

        string OnDamagedEventId { get; }

        string OnDestroyedEventId { get; }

		float ApplyDamage(float damage);

        DestroyableGeometryTransportData GetTransportData();
	}

}
