/*
 * Contract for requests: a settable numeric MessageId that responses echo back.
 */
namespace Apocalypse.NetClient.Network
{
    public interface IRequestMessage
    {
        uint MessageId { get; set; } 
    }
}
