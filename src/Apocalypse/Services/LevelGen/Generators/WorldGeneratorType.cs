/*
 * Chooses the world generator kind: random, instance or test chunk.
 */
namespace Apocalypse.Services.LevelGen.Generators
{
    public enum WorldGeneratorType
    {
        Random,
        Instance,
        TestChunk
    }
}
