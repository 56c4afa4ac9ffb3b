/*
 * A heal indicator that adds no behaviour to its base class; its inject method is empty.
 */
using Zenject;

namespace Apocalypse.View.UI
{
    public class UIHealIndicator : UIUnitStateIndicator
    {
        [Inject]
        public void Inject()
        {
        }
    }
}
