/*
 * Lists the main activities a bot can pursue; only GotoBattle exists.
 */
namespace Apocalypse.Commands.UnitAction
{
    public enum BotMainActivity
    {
        GotoBattle
    }
}
