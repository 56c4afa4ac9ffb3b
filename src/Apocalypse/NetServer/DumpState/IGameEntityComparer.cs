/*
 * Internal check of whether two objects count as equal game entities.
 */
namespace Apocalypse.NetServer.DumpState
{
    internal interface IGameEntityComparer
    {
        bool AreEqual(object x, object y);
    }
}
