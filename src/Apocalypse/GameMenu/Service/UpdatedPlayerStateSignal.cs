/*
 * Zenject signal with no payload announcing that the player's state was updated.
 */
using Zenject;

namespace Apocalypse.GameMenu.Service
{
    public class UpdatedPlayerStateSignal : Signal
    {
        public class Trigger : TriggerBase { }
    }
}
