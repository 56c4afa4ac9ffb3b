/*
 * Provides preset SurfaceData values that pair each surface kind with a texture and a speed
 * modifier, extension tests on a SurfaceData's Type, and helpers that read and rewrite bit fields
 * of a packed int cell. The int helpers never change a value in place: each setter returns the new
 * value, so callers must assign it back, as in cell = cell.SetDecoration(d).
 */
using UnityEngine;
using System;
using Apocalypse.View.Utils;

namespace Apocalypse.Data.Spatial
{
	public static class SurfaceTypes
	{
		/// <summary>
		/// Speed modifiers differ only for Grass (0.8) and Gravel (0.9); every other preset uses 1,
		/// and Unknown has no preset.
		/// </summary>
		public static readonly SurfaceData Ground = new SurfaceData 
		{ Type = SurfaceType.Ground, SpeedMod = 1f, Texture = TextureType.Ground }; 
		public static readonly SurfaceData Grass = new SurfaceData 
		{ Type = SurfaceType.Grass, SpeedMod = 0.8f, Texture = TextureType.Grass };
		public static readonly SurfaceData Gravel = new SurfaceData 
		{ Type = SurfaceType.Gravel, SpeedMod = 0.9f, Texture = TextureType.Gravel };
		public static readonly SurfaceData Asphalt = new SurfaceData 
		{ Type = SurfaceType.Asphalt, SpeedMod = 1f, Texture = TextureType.Asphalt };
		public static readonly SurfaceData HouseFloor = new SurfaceData 
		{ Type = SurfaceType.HouseFloor, SpeedMod = 1f, Texture = TextureType.HouseFloor };
		public static readonly SurfaceData Pavement = new SurfaceData 
		{ Type = SurfaceType.Pavement, SpeedMod = 1f, Texture = TextureType.Pavement };
		public static readonly SurfaceData Concrete = new SurfaceData 
		{ Type = SurfaceType.Concrete, SpeedMod = 1f, Texture = TextureType.Concrete };
	}

	public static class SurfaceExtensions
	{
		public static bool IsHouseFloor(this SurfaceData surface)
		{
			return surface.Type == SurfaceType.HouseFloor;
		}

		public static bool IsGround(this SurfaceData surface)
		{
			return surface.Type == SurfaceType.Ground;
		}

		public static bool IsGrass(this SurfaceData surface)
		{
			return surface.Type == SurfaceType.Grass;
		}

		public static bool IsGravel(this SurfaceData surface)
		{
			return surface.Type == SurfaceType.Gravel;
		}

		public static bool IsPavement(this SurfaceData surface)
		{
			return surface.Type == SurfaceType.Pavement;
		}

		public static bool IsAsphalt(this SurfaceData surface)
		{
			return surface.Type == SurfaceType.Asphalt;
		}
		
		public static bool IsConcrete(this SurfaceData surface)
		{
			return surface.Type == SurfaceType.Concrete;
		}
	}

	// Cell format is 32 bit:
	// 0-7 bit - surface type
	// 8-15 bit - surface sub-type (color, i.e. decoration)
	// 16-23 bit - decoration
	// 24-31 bit - unused
	public static class SurfaceRegionExtensions
	{
		/// <summary>
		/// Masks for the packed layout above: type in 0x0000FF, subtype in 0x00FF00 and decoration
		/// in 0xFF0000.
		/// </summary>
		public const int SurfaceTypeMask = 0xff;
		public const int SurfaceSubTypeMask = 0xff << 8;
		public const int DecorationMask = 0xff << 16;
		public const int FullSurfaceMask = SurfaceTypeMask | SurfaceSubTypeMask | DecorationMask;

		public static short GetSurface(this int cell)
		{
			return (short)(cell&FullSurfaceMask);
		}

		public static byte GetSurfaceType(this int cell)
		{
			return (byte)(cell&SurfaceTypeMask);
		}

		/// <summary>
		/// Clears the low byte and adds the type's low byte: cell 0x010203 with type 0x1FF becomes
		/// 0x0102FF.
		/// </summary>
		public static int SetSurfaceType(this int cell, int type)
		{
			return (cell&~SurfaceTypeMask) + (type&SurfaceTypeMask);
		}

		public static byte GetSurfaceSubType(this int cell)
		{
			return (byte)((cell&SurfaceSubTypeMask) >> 8);
		}

		public static int SetSurfaceSubType(this int cell, int type)
		{
			// Masking with SurfaceTypeMask before the shift keeps only the subtype's low byte:
			// cell 0x000005 with subtype 2 becomes 0x000205.
			return (cell&~SurfaceSubTypeMask) + ((type&SurfaceTypeMask) << 8);
		}

		/// <summary>
		/// Returned as an int but never above 255.
		/// </summary>
		public static int GetDecoration(this int cell)
		{
			return (byte)((cell&DecorationMask) >> 16);
		}

		public static int SetDecoration(this int cell, int decoration)
		{
			// Decoration 3 on cell 0x000205 gives 0x030205; bits of decoration above the low byte
			// are dropped.
			return (cell &~DecorationMask) + ((decoration&0xff) << 16);
		}

		/// <summary>
		/// Compares only the low type byte, ignoring subtype and decoration.
		/// </summary>
		public static bool IsRoad(this int cell)
		{
			return GetSurfaceType(cell) == SurfaceRegion.CellSurfaces.Road;
		}

		/// <summary>
		/// Compares only the low type byte, ignoring subtype and decoration.
		/// </summary>
		public static bool IsHouse(this int cell)
		{
			return GetSurfaceType(cell) == SurfaceRegion.CellSurfaces.House;
		}
	}
}
