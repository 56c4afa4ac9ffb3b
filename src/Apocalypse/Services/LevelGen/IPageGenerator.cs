/*
 * Generates level data with pages for a given active world rectangle.
 */
using Apocalypse.Data.Spatial;
using Apocalypse.Model;

namespace Apocalypse.Services.LevelGen
{
    public interface IPageGenerator
    {
        LevelData GeneratePagesForArea(WorldRect activeArea);
    }
}
