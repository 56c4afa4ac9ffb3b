/*
 * Checks whether a resource can appear at a page grid position, then rolls its amount with
 * System.Random.
 */
using Apocalypse.Data;
using Apocalypse.Data.Spatial;
using Apocalypse.Model;
using System;

namespace Apocalypse.Services.LevelGen
{
    public interface IResourceGenerator
    {
        bool CanGenerateAt(IntVector2 position, PageData page);
        ResourceAmount Generate(Random rand);
    }
}
