/*
 * Declares the outbound analytics channel: screen views, business events given either with report
 * options or as action, label and counter (optionally under an overriding category), session end,
 * and the player's id and name.
 */
using Apocalypse.Reports;

namespace Apocalypse
{
    public interface IBusinessEventSender
    {
        void SendUserScreen(string screen);
        
        void SendBusinessEvent(string eventName, ReportOptions reportOptions);

        void SendBusinessEvent(string eventAction, string eventLabel, int counter);
        
        void SendBusinessEvent(string overrideEventCategory, string eventAction, string eventLabel, int counter);
        
        void SendEndSession();
        
        void SendUserId(string playerId, string name);
    }
}
