/*
 * Options view that can be told whether to sit on the left.
 */
namespace Apocalypse.View.UI
{
    public interface IOptionsView
    {
        void PlaceLeft(bool isToPlaceOnLeft);
    }
}
