/*
 * Contract for models exposing config and instance ids and producing their SerializableModelData;
 * T is covariant, so a model of a derived data type also fits the base type.
 */
using Apocalypse.NetClient.Models;

namespace Apocalypse.Services.Network
{
	public interface ISerializableModel<out T> where T:SerializableModelData
	{
		string ConfigId { get; }
		string InstanceId { get; }
		T GetSerializationData();
	}
}
