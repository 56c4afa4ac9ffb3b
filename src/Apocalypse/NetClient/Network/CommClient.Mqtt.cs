/*
 * Carries game messages over MQTT. Send publishes a serialized transport object. SendAndTrack also
 * stamps a request id and parks the callbacks in _trackedRequests until one of four things removes
 * them: a reply on the player's channel, a timeout, a send failure or a closed link.
 * OnPublishReceived routes replies and server errors to their tracked request and passes
 * everything else to MessageReceived. The subscription table is kept whether or not the client is
 * connected, and Connect subscribes all of it. Errors from background paths go through Report or
 * Raise, and every outward callback runs inside Invoke.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Apocalypse.NetClient.Api;
using Apocalypse.NetClient.Utils;
using uPLibrary.Networking.M2Mqtt;
using uPLibrary.Networking.M2Mqtt.Messages;

namespace Apocalypse.NetClient.Network
{
    /// <summary>
    /// ICommClient over an MQTT broker at "host" or "host:port". Replies come on the player's own
    /// channel cl/{playerId}, which Connect subscribes together with every channel subscribed
    /// before, so a reconnect restores them. Handlers run on the client's dispatcher thread, and a
    /// timeout on the timer's thread.
    /// </summary>
    public class CommClient : ICommClient
    {
        /// <summary>
        /// Used when the server address has no port part.
        /// </summary>
        private const int DefaultPort = 1883;
        /// <summary>
        /// Passed to the broker on every Connect as the keep-alive period.
        /// </summary>
        private const ushort KeepAliveSeconds = 60;

        private readonly string _serverAddress;
        private readonly ISerializer _serializer;
        private readonly ILogger _logger;
        private readonly MqttClient _client;
        private readonly string _responseChannel;
        /// <summary>
        /// Maps channel name to channel, so subscribing a name again replaces its QoS instead of
        /// adding a duplicate. Every read or write takes a lock on this map.
        /// </summary>
        private readonly Dictionary<string, CommChannel> _subscriptions = new Dictionary<string, CommChannel>();
        /// <summary>
        /// Holds pending SendAndTrack requests by message id. The reply, the timeout timer, a
        /// failed publish and the close handler all race to remove the same entry. TryRemove lets
        /// exactly one of them win, so a request's callback or error handler runs at most once.
        /// </summary>
        private readonly ConcurrentDictionary<uint, TrackedRequest> _trackedRequests = new ConcurrentDictionary<uint, TrackedRequest>();
        /// <summary>
        /// Incremented atomically to mint request ids; the first request gets 1. After int overflow
        /// the uint cast keeps ids distinct until 2^32 requests.
        /// </summary>
        private int _lastMessageId;

        public CommClient(string serverAddress, string clientId, Guid playerId, ISerializer serializer, ILogger logger)
        {
            _serverAddress = serverAddress;
            _serializer = serializer;
            _logger = logger;
            ClientId = clientId;
            PlayerId = playerId;
            _responseChannel = Channels.GetPlayerChannel(playerId);
            // The reply channel sits in the table from the start. Every Connect therefore
            // subscribes it with at-least-once delivery, and only an explicit Unsubscribe of its
            // name drops it.
            _subscriptions[_responseChannel] = new CommChannel(_responseChannel, QosLevel.AtLeastOnce);

            // Splits at the last colon. "broker:1884" gives host "broker" and port 1884, while
            // "broker" alone keeps port 1883. A non-numeric port makes int.Parse throw in the
            // constructor.
            var separator = serverAddress.LastIndexOf(':');
            var host = separator < 0 ? serverAddress : serverAddress.Substring(0, separator);
            var port = separator < 0 ? DefaultPort : int.Parse(serverAddress.Substring(separator + 1));
            _client = new MqttClient(host, port);
            _client.MqttMsgPublishReceived += OnPublishReceived;
            _client.ConnectionClosed += OnConnectionClosed;
        }

        public string ClientId { get; private set; }

        public Guid PlayerId { get; private set; }

        public bool IsConnected
        {
            get { return _client.IsConnected; }
        }

        public event MessageReceivedEventHandler MessageReceived;

        public event ConnectionClosedEventHandler ConnectionClosed;

        public event CommExceptionEventHandler ExceptionRaised;

        /// <summary>
        /// Connects with no will message. Failures and refusals are thrown as CommException here
        /// rather than raised.
        /// </summary>
        public void Connect(string user, string token)
        {
            Connect(user, token, null, null);
        }

        /// <summary>
        /// Signs in as the player with the access token; the broker publishes the will message on
        /// the will channel if the link drops.
        /// </summary>
        public void Connect(Guid accessToken, CommChannel willChannel, ATransportObject willMessage)
        {
            Connect(PlayerId.ToString(), accessToken.ToString(), willChannel, willMessage);
        }

        public void Disconnect()
        {
            try
            {
                _client.Disconnect();
            }
            catch (Exception ex)
            {
                Raise(new CommException("Could not disconnect from " + _serverAddress, ex));
            }
        }

        public void Send(CommChannel channel, ATransportObject data, bool retain = false)
        {
            // A failed publish is reported through ExceptionRaised, not thrown to the caller.
            try
            {
                Publish(channel, data, retain);
            }
            catch (CommException ex)
            {
                Raise(ex);
            }
        }

        /// <summary>
        /// Sets the request's MessageId and waits for the reply naming it. The error handler gets a
        /// server's CommExceptionWrapper, a send failure, a closed link or, when timeout (ms) is not
        /// 0, the timeout; with no error handler these go to ExceptionRaised.
        /// </summary>
        public void SendAndTrack(CommChannel channel, ATransportObject message,
            Action<IResponseMessage> callback, Action<CommException> errorHandler = null,
            uint timeout = 0, bool retain = false)
        {
            var messageId = (uint) Interlocked.Increment(ref _lastMessageId);
            ((IRequestMessage) message).MessageId = messageId;
            var request = new TrackedRequest { Callback = callback, ErrorHandler = errorHandler };
            // Stored before publishing, so a reply that arrives at once on the dispatcher thread
            // finds its entry.
            _trackedRequests[messageId] = request;
            if (timeout > 0)
            {
                var description = message.GetType().Name + " on " + channel.Name;
                // A one-shot timer: it is due after timeout ms and its period is Timeout.Infinite.
                // With timeout 5000 and a reply after 200 ms, the reply removes the entry and
                // disposes the timer first. If the timer still fires, Fail finds nothing.
                request.Timer = new Timer(state => Fail(messageId,
                    new CommException("No response to " + description + " within " + timeout + " ms")),
                    null, timeout, Timeout.Infinite);
            }

            try
            {
                Publish(channel, message, retain);
            }
            catch (CommException ex)
            {
                // A failed publish removes the entry and stops the timer. The error handler then
                // runs once, on the caller's thread, and the request can no longer time out.
                Fail(messageId, ex);
            }
        }

        public void Subscribe(List<CommChannel> channels)
        {
            lock (_subscriptions)
            {
                foreach (var channel in channels)
                {
                    _subscriptions[channel.Name] = channel;
                }
            }

            // While offline the channels are only recorded; the next Connect subscribes them with
            // the rest of the table.
            if (IsConnected)
            {
                SubscribeOnBroker(channels);
            }
        }

        public void Unsubscribe(List<string> channels)
        {
            lock (_subscriptions)
            {
                channels.ForEach(x => _subscriptions.Remove(x));
            }

            // Offline, only the table changes; an empty list also skips the broker call. Names
            // that were never in the table are still sent to the broker.
            if (!IsConnected || channels.Count == 0)
            {
                return;
            }

            try
            {
                _client.Unsubscribe(channels.ToArray());
            }
            catch (Exception ex)
            {
                Raise(new CommException("Could not unsubscribe from " + string.Join(", ", channels), ex));
            }
        }

        private void Connect(string user, string password, CommChannel willChannel, ATransportObject willMessage)
        {
            byte returnCode;
            try
            {
                // In order, the arguments are: client id, credentials, will retain off, will QoS,
                // will flag, will topic, will payload, clean session on and keep-alive. With no
                // will channel, the flag is off and QoS is at-most-once. A clean session leaves no
                // broker-side subscriptions from earlier connections, which is why the whole table
                // is subscribed again below.
                returnCode = _client.Connect(ClientId, user, password, false,
                    willChannel == null ? MqttMsgBase.QOS_LEVEL_AT_MOST_ONCE : (byte) willChannel.Qos,
                    willChannel != null, willChannel == null ? null : willChannel.Name,
                    willMessage == null ? null : _serializer.Serialize(willMessage), true, KeepAliveSeconds);
            }
            catch (Exception ex)
            {
                throw new CommException("Could not connect to " + _serverAddress, ex);
            }

            // Any broker answer other than accepted becomes a thrown CommException, and no channel
            // is subscribed.
            if (returnCode != MqttMsgConnack.CONN_ACCEPTED)
            {
                throw new CommException("Connection to " + _serverAddress + " refused with code " + returnCode);
            }

            _logger.Info("Connected to {0} as {1}", _serverAddress, ClientId);
            List<CommChannel> channels;
            lock (_subscriptions)
            {
                // Copied under the lock, then subscribed outside it, so the broker call never
                // holds the table.
                channels = _subscriptions.Values.ToList();
            }

            SubscribeOnBroker(channels);
        }

        private void SubscribeOnBroker(List<CommChannel> channels)
        {
            try
            {
                // Names and QoS levels go as two parallel arrays in the same order.
                _client.Subscribe(channels.Select(x => x.Name).ToArray(), channels.Select(x => (byte) x.Qos).ToArray());
            }
            catch (Exception ex)
            {
                Raise(new CommException("Could not subscribe to " + string.Join(", ", channels), ex));
            }
        }

        private void Publish(CommChannel channel, ATransportObject data, bool retain)
        {
            try
            {
                // Serializer and client errors alike become one CommException naming the message
                // type and channel. Send raises it, and SendAndTrack hands it to the request.
                _client.Publish(channel.Name, _serializer.Serialize(data), (byte) channel.Qos, retain);
            }
            catch (Exception ex)
            {
                throw new CommException("Could not send " + data.GetType().Name + " to " + channel.Name, ex);
            }
        }

        private void OnPublishReceived(object sender, MqttMsgPublishEventArgs e)
        {
            ATransportObject message;
            try
            {
                // Every payload is read as an ATransportObject. One that fails is raised and
                // dropped, and no tracked request is touched.
                message = _serializer.Deserialize<ATransportObject>(e.Message);
            }
            catch (Exception ex)
            {
                Raise(new CommException("Could not read a message on " + e.Topic, ex));
                return;
            }

            var response = message as IResponseMessage;
            var error = message as CommExceptionWrapper;
            // Only replies on this player's own channel are matched to requests. A response
            // arriving on any other topic goes to MessageReceived like ordinary traffic.
            if (e.Topic == _responseChannel && (response != null || error != null))
            {
                TrackedRequest request;
                var requestId = response != null ? response.RequestMessageId : error.RequestMessageId;
                // A reply for a request that already timed out, failed or was never tracked finds
                // no entry and is only logged.
                if (!_trackedRequests.TryRemove(requestId, out request))
                {
                    _logger.Warning("Dropped {0}: request {1} is not awaited", message.GetType().Name, requestId);
                    return;
                }

                // The timer is stopped only after this path has won TryRemove. If the timer fires
                // in between, its Fail finds no entry.
                request.Stop();
                if (response != null)
                {
                    Invoke(() => request.Callback(response));
                }
                else
                {
                    // A server error wrapper becomes a CommException reading "Type: Message".
                    Report(request, new CommException(error.Type + ": " + error.Message));
                }

                return;
            }

            // The event is copied to a local so that a handler removed between the null check and
            // the call cannot cause a null reference.
            var handler = MessageReceived;
            if (handler != null)
            {
                // Listeners get the topic and QoS the message arrived with, as a new CommChannel.
                Invoke(() => handler(this, new MessageReceivedEventArgs(new CommChannel(e.Topic, (QosLevel) e.QosLevel), message)));
            }
        }

        private void OnConnectionClosed(object sender, EventArgs e)
        {
            _logger.Info("Connection to {0} closed", _serverAddress);
            // Keys is a snapshot, so Fail may remove entries during the loop. Each pending request
            // hears of the close once, before ConnectionClosed listeners do.
            foreach (var messageId in _trackedRequests.Keys)
            {
                Fail(messageId, new CommException("Connection to " + _serverAddress + " closed"));
            }

            var handler = ConnectionClosed;
            if (handler != null)
            {
                Invoke(() => handler(this));
            }
        }

        private void Fail(uint messageId, CommException exception)
        {
            TrackedRequest request;
            // TryRemove makes the first of reply, timeout, send failure or close the only path
            // that reports.
            if (_trackedRequests.TryRemove(messageId, out request))
            {
                request.Stop();
                Report(request, exception);
            }
        }

        private void Report(TrackedRequest request, CommException exception)
        {
            // An error handler takes the error instead of ExceptionRaised. The error is then
            // neither raised nor logged here.
            if (request.ErrorHandler != null)
            {
                Invoke(() => request.ErrorHandler(exception));
            }
            else
            {
                Raise(exception);
            }
        }

        private void Raise(CommException exception)
        {
            // Every raised error is logged, even when nobody listens to ExceptionRaised.
            _logger.Error("{0}", exception);
            var handler = ExceptionRaised;
            if (handler != null)
            {
                Invoke(() => handler(this, exception));
            }
        }

        /// <summary>
        /// A throwing handler is logged, so it does not stop the dispatcher or timer thread.
        /// </summary>
        private void Invoke(Action action)
        {
            try
            {
                action();
            }
            catch (Exception ex)
            {
                _logger.Exception(ex);
            }
        }

        private class TrackedRequest
        {
            public Action<IResponseMessage> Callback;
            public Action<CommException> ErrorHandler;
            public Timer Timer;

            /// <summary>
            /// Disposing cancels a timer that has not fired yet; a request sent with timeout 0 has
            /// no timer.
            /// </summary>
            public void Stop()
            {
                if (Timer != null)
                {
                    Timer.Dispose();
                }
            }
        }
    }
}
