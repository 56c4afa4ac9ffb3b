/*
 * Zenject signal for accepting a friend's battle invitation; its payload names the inviter and the
 * game mode.
 */
namespace Apocalypse.GameMenu.Service
{
    using Zenject;

    public class AcceptInvitationToBattleSignal : Signal<AcceptInvitationToBattleSignal.Data>
    {
        public class Trigger : TriggerBase { }
        
        public class Data
        {
            public string WhoInvites;
            public string GameMode;
        }
    }
}
