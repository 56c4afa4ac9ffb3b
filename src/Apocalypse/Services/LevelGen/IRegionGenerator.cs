/*
 * Generates content for one region rectangle within a page of level data.
 */
using Apocalypse.Data.Spatial;
using Apocalypse.Model;

namespace Apocalypse.Services.LevelGen
{
    public interface IRegionGenerator
    {
        void GenerateRegion(LevelData levelData, PageData pageData, WorldRect region);
    }
}
