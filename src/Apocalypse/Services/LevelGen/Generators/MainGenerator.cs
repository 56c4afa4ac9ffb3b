/*
 * Starts the generator chain by passing each region unchanged to the road generator through the
 * nextGenerator callback; it adds no content and does nothing when decorating.
 */
using System;
using Apocalypse.Data.Spatial;
using Apocalypse.Model;

namespace Apocalypse.Services.LevelGen.Generators 
{
	/// <summary>
	/// entry generator, hands the region over to the road generator
	/// </summary>
	public class MainGenerator : IGenerator
	{
	    readonly RoadGenerator _roadGenerator;

	    #region Init

	    public MainGenerator(RoadGenerator roadGenerator)
	    {
		    _roadGenerator = roadGenerator;
	    }

	    #endregion

        public bool GenerateRegion(LevelData levelData, PageData page, WorldRect region, Action<LevelData, PageData, IGenerator, WorldRect> nextGenerator)
        {
            // The whole region is handed over; nothing is written to the page here.
            nextGenerator.Invoke(levelData, page, _roadGenerator, region);
            
            return true;
        }

        public void DecorateRegion(LevelData levelData, PageData page, WorldRect region)
        {
        }
    }
}
