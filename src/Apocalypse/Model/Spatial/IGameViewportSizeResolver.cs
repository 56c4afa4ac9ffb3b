/*
 * Gives the game view size as an integer vector and the world rectangle that the view covers.
 */
using Apocalypse.Data;

namespace Apocalypse.Model.Spatial
{
    public interface IGameViewportSizeResolver
    {
        IntVector2 GetViewSize();

        WorldRect GetWorldRect();
    }
}
