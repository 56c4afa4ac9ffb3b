/*
 * Resolves a single seed and world rect for level generation and exposes them, together with
 * pass-through level generator settings, through guarded getters. Initialize, the IInitializable
 * entry point, first picks the string seed from settings, session, debug override or test chunk
 * and derives the int seed and mode. It then builds the world rect from the viewport or from the
 * custom chunk registry, depending on that mode. Generators such as HouseGenerator read IntSeed
 * and the settings only after this, since each guarded getter calls CheckState.
 */
using Apocalypse.Model;
using Apocalypse.Model.Spatial;
using Apocalypse.NetClient.Models.Settings;
using Apocalypse.Setup.Registry;
using Apocalypse.Setup.Settings;
using Zenject;

namespace Apocalypse.Services.LevelGen.Generators
{
	/// <summary>
	/// Seed and world rect are fixed in Initialize. Every public value, settings included, throws
	/// until then.
	/// </summary>
	public class LevelGeneratorContext : IInitializable
	{
		/// <summary>
		/// Each pass-through getter reads this object on every access rather than storing a copy
		/// during Initialize.
		/// </summary>
		readonly LevelGeneratorSettings _levelGeneratorSettings;
		readonly GameSessionData _gameSessionData;
		/// <summary>
		/// Used in Random mode, and in Instance mode when the chunk id is not registered.
		/// </summary>
		readonly IGameViewportSizeResolver _gameViewportSizeResolver;
		/// <summary>
		/// Optional injection, so it may be null; InitializeSeed checks for that before asking for
		/// a seed override.
		/// </summary>
		readonly DebugSettings _debugSettings;
		/// <summary>
		/// Looked up by the string seed for the world rect in Instance and TestChunk modes and for
		/// spawn positions.
		/// </summary>
		readonly CustomChunkRegistry _customChunkRegistry;

		/// <summary>
		/// Set only as the last step of Initialize; CheckState throws while it is false.
		/// </summary>
		bool _initialized;
		string _seed;
		/// <summary>
		/// Numeric form of the seed. For "42" it is 42; for a non-numeric seed it is the string's
		/// hash code.
		/// </summary>
		int _intSeed;
		WorldRect _worldRect;
		/// <summary>
		/// Chosen in InitializeSeed: Random by default, Instance for a non-numeric seed, TestChunk
		/// in test chunk debug mode.
		/// </summary>
		public WorldGeneratorType SeedType { get; private set; }

		public LevelGeneratorContext(LevelGeneratorSettings levelGeneratorSettings
			, GameSessionData gameSessionData
			, IGameViewportSizeResolver gameViewportSizeResolver
			, [InjectOptional] DebugSettings debugSettings
			, CustomChunkRegistry customChunkRegistry)
		{
			_levelGeneratorSettings = levelGeneratorSettings;
			_gameSessionData = gameSessionData;
			_gameViewportSizeResolver = gameViewportSizeResolver;
			_debugSettings = debugSettings;
			_customChunkRegistry = customChunkRegistry;
			_initialized = false;
		}

		public string Seed
		{
			// Returns the resolved seed, which may be a debug override or a chunk id rather than
			// the settings value.
			get {CheckState(); return _seed; }
		}

		public int IntSeed
		{
			// HouseGenerator seeds its region stream with this value and adds page and house
			// origin hashes to it for decoration.
			get { CheckState(); return _intSeed;  }
		}

		public double MaxCustomChunkWhitespace
		{
			get { CheckState(); return _levelGeneratorSettings.MaxCustomChunkWhitespace; }
		}

		public float OutdoorStructureProbabilty
		{
			get { CheckState(); return _levelGeneratorSettings.OutdoorStructureProbabilty; }
		}

		public int BuildingSpacing
		{
			get { CheckState(); return _levelGeneratorSettings.BuildingSpacing; }
		}

		public int RoadSize
		{
			get { CheckState(); return _levelGeneratorSettings.RoadSize; }
		}

		public int RoadPavementSize
		{
			get { CheckState(); return _levelGeneratorSettings.RoadPavementSize; }
		}

		public int HouseBlockMinSize
		{
			get { CheckState(); return _levelGeneratorSettings.HouseBlockMinSize; }
		}

		public int HouseBlockSpacing
		{
			get { CheckState(); return _levelGeneratorSettings.HouseBlockSpacing; }
		}

		public double GardenSqureFrequency
		{
			get { CheckState(); return _levelGeneratorSettings.GardenSqureFrequency; }
		}

		/// <summary>
		/// HouseGenerator passes the negation of this flag to the house builder.
		/// </summary>
		public bool DebugNoRooms
		{
			get { CheckState(); return _levelGeneratorSettings.DebugNoRooms; }
		}

		/// <summary>
		/// HouseGenerator skips a cell when NextDouble() &gt;= this value. Since NextDouble is
		/// below 1, a value of 1 tries every cell, 0 tries none, and 0.3 tries about 30%.
		/// </summary>
		public float IndoorStructureProbabilty
		{
			get { CheckState(); return _levelGeneratorSettings.IndoorStructureProbabilty; }
		}

		public float BuildingPredefinedHousesFrequency
		{
			get { CheckState(); return _levelGeneratorSettings.BuildingPredefinedHousesFrequency; }
		}

		public bool DebugNoEndians
		{
			get { CheckState(); return _levelGeneratorSettings.DebugNoEndians; }
		}

		public float BuildingMinRoomSizeFactor
		{
			get { CheckState(); return _levelGeneratorSettings.BuildingMinRoomSizeFactor; }
		}

		public int BuildingMinRoomVolume
		{
			get { CheckState(); return _levelGeneratorSettings.BuildingMinRoomVolume; }
		}

		public float BuildingRoomSplitVariation
		{
			get { CheckState(); return _levelGeneratorSettings.BuildingRoomSplitVariation; }
		}

		public bool DebugDontRemoveDoors
		{
			get { CheckState(); return _levelGeneratorSettings.DebugDontRemoveDoors; }
		}

		public int BuildingMinBuildingArea
		{
			get { CheckState(); return _levelGeneratorSettings.BuildingMinBuildingArea; }
		}

		public int BuildingMaxBuildingArea
		{
			get { CheckState(); return _levelGeneratorSettings.BuildingMaxBuildingArea; }
		}

		public int BuildingMinDoorCount
		{
			get { CheckState(); return _levelGeneratorSettings.BuildingMinDoorCount; }
		}

		public int BuildingMaxDoorCount
		{
			get { CheckState(); return _levelGeneratorSettings.BuildingMaxDoorCount; }
		}

		public int BuildingExtraDoorPerWallCount
		{
			get { CheckState(); return _levelGeneratorSettings.BuildingExtraDoorPerWallCount; }
		}

		public int BuildingWindowPerWallCount
		{
			get { CheckState(); return _levelGeneratorSettings.BuildingWindowPerWallCount; }
		}

		public int BuildingMaxWindowSize
		{
			get { CheckState(); return _levelGeneratorSettings.BuildingMaxWindowSize; }
		}

		public float CustomChunkFrequency
		{
			get { CheckState(); return _levelGeneratorSettings.CustomChunkFrequency; }
		}

		public float MaxStructuresPerPageVolume
		{
			get { CheckState(); return _levelGeneratorSettings.MaxStructuresPerPageVolume; }
		}

		public int PageWidth
		{
			get { CheckState(); return _levelGeneratorSettings.PageWidth; }
		}
		
		public int PageHeight
		{
			get { CheckState(); return _levelGeneratorSettings.PageHeight; }
		}

		public int MaxPageSize
		{
			get { CheckState(); return _levelGeneratorSettings.MaxPageSize; }
		}

		public float PowerupFrequency
		{
			get { CheckState(); return _levelGeneratorSettings.PowerupFrequency; }
		}
		
		public int MaxPowerupPerPage
		{
			get { CheckState(); return _levelGeneratorSettings.MaxPowerupPerPage; }
		}

		public float PowerupAmount
		{
			get { CheckState(); return _levelGeneratorSettings.PowerupAmount; }
		}

		public float PowerupMinDistance
		{
			get { CheckState(); return _levelGeneratorSettings.PowerupMinDistance; }
		}

		public WorldRect WorldRect
		{
			// In TestChunk mode this is the chunk rect grown by 6 around its centre.
			get { CheckState(); return _worldRect; }
		}

		/// <summary>
		/// The seed must come first, because the world rect depends on SeedType and _seed.
		/// </summary>
		public void Initialize()
		{
			InitializeSeed();
			InitializeWordRect();
			// Because the flag is set last, an exception in either step leaves every guarded
			// getter throwing.
			_initialized = true;
		}

		void InitializeWordRect()
		{
			// An unknown mode only logs an error and leaves _worldRect at its default, yet the
			// context is still marked initialized.
			switch (SeedType)
			{
				case WorldGeneratorType.Random:
					_worldRect = _gameViewportSizeResolver.GetWorldRect();
					break;
				case WorldGeneratorType.Instance:
					// Only a non-numeric seed reaches Instance mode, so the seed here is treated
					// as a chunk id.
					var instanceChunk = _customChunkRegistry.GetById(_seed);
					// With an unknown id the viewport rect is used, while the int seed stays the
					// hash of that id.
					_worldRect = instanceChunk != null ? instanceChunk.WorldRect : _gameViewportSizeResolver.GetWorldRect();
					break;
				case WorldGeneratorType.TestChunk:
					// The test chunk rect is grown by 6 around its centre.
					_worldRect = _customChunkRegistry.GetById(_seed).WorldRect.ExpandFromCenter(6f);
					break;
				default:
					UnityEngine.Debug.LogErrorFormat("LevelGenerator > seed mode {0} unsupported", SeedType);
					break;
			}
		}

		/// <summary>
		/// Order of precedence, lowest to highest: settings seed, session map seed (outside debug
		/// core mode), debug override, test chunk.
		/// </summary>
		void InitializeSeed()
		{
			// The settings seed and Random mode are the starting point that later sources
			// overwrite.
			_seed = _levelGeneratorSettings.Seed;
			SeedType = WorldGeneratorType.Random;
			if (!View.Entity.DebugData.IsDebugCoreMode)
				_seed = _gameSessionData.MapData.SeedStr;
			// An empty override keeps the seed chosen so far.
			if (_debugSettings != null && !string.IsNullOrEmpty(_debugSettings.GetSeedOverride()))
				_seed = _debugSettings.GetSeedOverride();

			if (View.Entity.DebugData.IsTestChunk)
			{
				// The test chunk id replaces every earlier seed source.
				_seed = View.Entity.DebugData.GetDebugTestChunk();
				// string.GetHashCode is not guaranteed to be the same across runtimes or
				// processes, so a named seed may produce a different layout elsewhere.
				_intSeed = _seed.GetHashCode();
				SeedType = WorldGeneratorType.TestChunk;
			}
			else
			{
				// An empty seed becomes "0", which parses to int seed 0 in Random mode.
				if(string.IsNullOrEmpty(_seed))
					_seed = "0";
				// A numeric seed means random generation. Any other string is read as a custom
				// chunk id.
				if (!int.TryParse(_seed, out _intSeed))
				{
					SeedType = WorldGeneratorType.Instance;
					_intSeed = _seed.GetHashCode();
				}
			}

			// Logs the final string seed, int seed and mode.
			UnityEngine.Debug.LogFormat("LevelGenerator > seed {0}, int {1}, mode {2}", _seed, _intSeed, SeedType);
		}

		void CheckState()
		{
			if (!_initialized) throw new System.InvalidOperationException("Level context used before it's ready!");
		}

		/// <summary>
		/// This method does not call CheckState, yet it reads SeedType and _seed, so its result is
		/// only meaningful after Initialize.
		/// </summary>
		public WorldPosition[] GetSpawnPositionsForAlliance(int allianceIdx, int playerIdx)
		{
			// Random worlds, and chunk ids the registry does not know, have no fixed spawns and
			// return null.
			if (SeedType == WorldGeneratorType.Random) return null;
			var customChunkData = _customChunkRegistry.GetById(_seed);
			if (customChunkData == null) return null;
			// Instance and TestChunk modes both reach this lookup with the chunk id held in _seed.
			return customChunkData.GetPlayerPositionForAlliance(allianceIdx, playerIdx);
		}

	}
}
