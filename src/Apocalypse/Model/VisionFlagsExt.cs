/*
 * Maps vision flags to Unity physics layers. Only VisionPhysics, which maps to Default, and
 * BulletsPhysics, which maps to BulletHits, are recognized. Other bits in the flags are ignored.
 */
using System.Collections.Generic;
using Apocalypse.NetClient.Models.Config;

namespace Apocalypse.Model
{
	/// <summary>
	/// Extension methods for VisionFlags.
	/// </summary>
	public static class VisionFlagsExt
	{
		private static readonly Dictionary<VisionFlags, UnityLayers> _visionFlagsToUnityLayerMask = new Dictionary<VisionFlags, UnityLayers> {
			{ VisionFlags.VisionPhysics, UnityLayers.Default },
			{ VisionFlags.BulletsPhysics, UnityLayers.BulletHits },
		};

		private static readonly VisionFlags[] _flags = {
			VisionFlags.VisionPhysics,
			VisionFlags.BulletsPhysics,
		};

		public static int ToUnityLayerMask(this VisionFlags flags)
		{
			int mask = 0;

			foreach (var layerMask in _flags) {
				// A flag counts only when all its bits are set. Each flag found sets the bit at
				// its layer's index, so both flags together give a mask with both layer bits.
				if ((flags & layerMask) == layerMask)
					mask |= 1 << (int)_visionFlagsToUnityLayerMask[layerMask];
			}

			return mask;
		}

		public static int ToUnityLayer(this VisionFlags flags) {
			// The first match in _flags order wins, so VisionPhysics takes precedence over
			// BulletsPhysics. When neither flag is set, the method returns 0.
			foreach (var layerMask in _flags) {
				if ((flags & layerMask) == layerMask)
					return (int)_visionFlagsToUnityLayerMask[layerMask];
			}
			return 0;
		}
	}
}
