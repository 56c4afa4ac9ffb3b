/*
 * Selectable view that can be switched on or off for carrying out player orders.
 */
namespace Apocalypse.View.Entity
{
    public interface ISelectableToExecutePlayerOrders : ISelectableView
    {
        bool IsActivatedToExecutePlayerOrder { get; }

        void ActivateToExecutePlayerOrder(bool isToActivate);
    }
}
