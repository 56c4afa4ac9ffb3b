/*
 * Visualizer for a dynamic light, adding a radius, an integer mask and an outline flag.
 */
namespace Apocalypse.View.Effects
{
    public interface IDynamicLightVisualizer : IVisualizer
    {
        float Radius { get; }
        int Mask { get; }
        bool IsOutlineRequired { get; }
    }
}
