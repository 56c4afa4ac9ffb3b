/*
 * Three-state enum with explicit values 0 to 2; NonActivated is the zero default.
 */
using System;

namespace Apocalypse.Services.Network
{
	[Serializable]
    [ProtoBuf.ProtoContract]
	public enum ActivatableMechanismState
	{
		NonActivated = 0,
		IsBeingActivated = 1,
		IsActivated = 2
	}
}
