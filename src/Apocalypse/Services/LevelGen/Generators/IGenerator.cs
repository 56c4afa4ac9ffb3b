/*
 * Fills a world rectangle of a page with generated content and can decorate it. GenerateRegion
 * returns a bool and receives a callback that is handed the next generator.
 */
using Apocalypse.Data.Spatial;
using Apocalypse.Model;
using System;

namespace Apocalypse.Services.LevelGen.Generators
{
    public interface IGenerator
    {
        bool GenerateRegion(LevelData levelData, PageData page, WorldRect region, Action<LevelData, PageData, IGenerator, WorldRect> nextGenerator);
        void DecorateRegion(LevelData levelData, PageData page, WorldRect region);
    }
}
