/*
 * Contract for responses: RequestMessageId names the request being answered.
 */
namespace Apocalypse.NetClient.Network
{
    public interface IResponseMessage
    {
        uint RequestMessageId { get; set; }
    }
}
