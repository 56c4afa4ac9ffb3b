/*
 * Looks up a structure placement rule by its ruleset id string.
 */
namespace Apocalypse.Services.LevelGen.PlacementRules
{
    public interface IPlacementRuleset
    {
        IOuterStructurePlacementRule GetPlacementRule(string rulesetId);
    }
}
