/*
 * Declares the messaging client contract for a broker whose host is given by MqttHost. A client,
 * identified by a client id and a player id, connects either with a user and token or with an
 * access token plus a last-will channel and message. It then sends transport objects on channels,
 * optionally tracking a response through callbacks with a timeout, subscribes and unsubscribes,
 * and raises events for received messages, closed connections and errors. A serializer turns
 * transport objects into bytes and back, and a factory creates clients with a logger.
 */
using System;
using System.Collections.Generic;

namespace Apocalypse.NetClient.Network
{
    using Utils;

    /// <summary>
    /// The three MQTT delivery guarantees; because the enum is backed by byte, their values are 0,
    /// 1 and 2.
    /// </summary>
    public enum QosLevel : byte
    {
        AtMostOnce,
        AtLeastOnce,
        ExactlyOnce,
    }

    public delegate void MessageReceivedEventHandler(object sender, MessageReceivedEventArgs e);

    public delegate void CommExceptionEventHandler(object sender, CommException e);

    public delegate void ConnectionClosedEventHandler(object sender);

    public interface ISerializer
    {
        byte[] Serialize<T>(T value) where T : ATransportObject;

        T Deserialize<T>(byte[] bytes) where T : ATransportObject;
    }

    public interface ICommClient
    {
        string ClientId { get; }

        Guid PlayerId { get; }

        bool IsConnected { get; }

        event MessageReceivedEventHandler MessageReceived;

        event ConnectionClosedEventHandler ConnectionClosed;

        event CommExceptionEventHandler ExceptionRaised; 

        void Connect(string user, string token);

        void Connect(Guid accessToken, CommChannel willChannel, ATransportObject willMessage);

        void Disconnect();

        void Send(CommChannel channel, ATransportObject data, bool retain = false);

        void SendAndTrack(CommChannel channel, ATransportObject message, 
            Action<IResponseMessage> callback, Action<CommException> errorHandler = null, 
            uint timeout = 0, bool retain = false);

        void Subscribe(List<CommChannel> channels);

        void Unsubscribe(List<string> channels);
    }

    public interface ICommClientFactory
    {
        ICommClient GetClient(string clientId, Guid playerId, ILogger logger);
    }

    public interface ICommClientSettings
    {
        string MqttHost { get; }
    }
}
