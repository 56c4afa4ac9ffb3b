/*
 * Kinds of resource an entity can carry: building materials, food, water and drugs.
 */
namespace Apocalypse.Model
{
    public enum ResourceType
    {
        BuildingMaterials,
        Food,
        Water,
        Drugs
    }
}
