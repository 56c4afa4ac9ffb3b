namespace Apocalypse.Model.Entity.Behavior
{
    /// <summary>
    /// A unit's behaviour: how it picks its target.
    /// </summary>
    public class Behavior
    {
        public SelectTargetStrategy SelectTargetStrategy;
    }
}
