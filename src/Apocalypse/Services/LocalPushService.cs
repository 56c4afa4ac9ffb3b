/*
 * Declares a service type that has no members.
 */
namespace Apocalypse.Services
{
    public class LocalPushService
    {
    }
}
