using Apocalypse.Data.Spatial;
using Apocalypse.Model;
using Apocalypse.Services.LevelGen.Generators;
using Zenject;

namespace Apocalypse.Services.LevelGen
{
	/// <summary>
	/// Runs the generator chain over a region: the entry generator hands sub-regions on to the
	/// next generators, and each generator that generated its region decorates it once the
	/// generators below it are done.
	/// </summary>
	public class RegionGenerator : IRegionGenerator
	{
		private readonly IGenerator _entryGenerator;

		[Inject]
		public RegionGenerator(IGenerator entryGenerator)
		{
			_entryGenerator = entryGenerator;
		}

		public void GenerateRegion(LevelData levelData, PageData pageData, WorldRect region)
		{
			Generate(levelData, pageData, _entryGenerator, region);
		}

		private void Generate(LevelData levelData, PageData page, IGenerator generator, WorldRect region)
		{
			if (generator.GenerateRegion(levelData, page, region, Generate))
			{
				generator.DecorateRegion(levelData, page, region);
			}
		}
	}
}
