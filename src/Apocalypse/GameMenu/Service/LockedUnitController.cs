/*
 * LockUnits has no state and returns the window data it is given, unchanged.
 */
using Apocalypse.GameMenu.UI.Notifications;
using Apocalypse.Services;
using Apocalypse.Services.Network;

namespace Apocalypse.GameMenu.Service
{
    public class LockedUnitController
    {
        public LockedUnitController()
        { }

        public SelectCharacterWindowData LockUnits(SelectCharacterWindowData windowData)
        {
            return windowData;
        }
    }
}
