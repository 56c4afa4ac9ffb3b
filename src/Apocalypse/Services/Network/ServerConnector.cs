/*
 * Owns the communication client to the game server and keeps it connected. SetupConnection creates
 * the client and hooks its events, and Connect stores the last-will channel and message and makes
 * the first attempt. From then on ProfiledTick polls IsConnected: on each change from disconnected
 * to connected it notifies the server and every listener, and while disconnected it retries once
 * the reconnection delay has passed. ErrorOnlyLogger is the logger handed to the client and passes
 * on only errors and exceptions.
 */
using System;
using System.Collections.Generic;
using Apocalypse.Commands.UnitAction.Infrastructure;
using Apocalypse.NetClient.Api.Player;
using Apocalypse.NetClient.Network;
using Apocalypse.Services;
using Apocalypse.Services.Network;
using Apocalypse.Utils;
using UnityEngine;

namespace Apocalypse.Services.Network
{
    public class ServerConnector : ProfiledTickable, IDisposable
    {
        public ICommClient Client { get; private set; }

        private readonly List<IListener> _listeners;
        private readonly Apocalypse.Utils.ILogger _logger;
        /// <summary>
        /// Compared against Time.fixedTime, so it is measured in the same seconds.
        /// </summary>
        private float _reconnectionDelay;
        private Guid _accessToken;

        private float _lastConnectionAttemptTime;
        /// <summary>
        /// Edge detector for the connection state; it is reset when the connection drops so that a
        /// later reconnect reports established again.
        /// </summary>
        private bool _wasConnectedPrevTick;
        private CommChannel _willChannel;
        private ATransportObject _willMessage;
        private string _serverAddress;

        [Zenject.InjectAttribute]
        public ServerConnector(Apocalypse.Utils.ILogger logger)
        {
            _logger = logger;
            _listeners = new List<IListener>();
        }

        public void Dispose()
        {
            if (Client != null)
            {
                Client.ConnectionClosed -= OnConnectionClosed;
                Client.ExceptionRaised -= OnCommClientExceptionRaised;

                if (Client.IsConnected)
                {
                    Client.Disconnect();
                }
            }
        }

        /// <summary>
        /// Must run before either Connect overload, since Connect calls into Client without a null
        /// check. Each call generates a new random client id.
        /// </summary>
        public void SetupConnection(string serverAddress, Guid playerId, Guid accessToken, float reconnectionDelay)
        {
            _reconnectionDelay = reconnectionDelay;
            _accessToken = accessToken;
            _serverAddress = serverAddress;
            GameLog.Write(GameLog.Category.Network, "Server: " + serverAddress);  
            var clientId = "client_" + Guid.NewGuid();
            Client = new CommClient(serverAddress, clientId, playerId,
                new DefaultSerializer(), new ErrorOnlyLogger(_logger));
            Client.ConnectionClosed += OnConnectionClosed;
            Client.ExceptionRaised += OnCommClientExceptionRaised;
        }

        public void AddListener(IListener listener)
        {
            _listeners.Add(listener);
        }

        public void RemoveListener(IListener listener)
        {
            _listeners.Remove(listener);
        }

        /// <summary>
        /// The will channel and message are kept in fields so that every automatic reconnect from
        /// KeepConnectionActive sends the same ones.
        /// </summary>
        public void Connect(CommChannel willChannel, ATransportObject willMessage)
        {
            _willChannel = willChannel;
            _willMessage = willMessage;
            Connect();
        }

        protected override void ProfiledTick()
        {
            // Does nothing until SetupConnection has created the client.
            if (Client == null)
                return;

            // Establishment is detected by polling here rather than through a client event, so
            // listeners are notified from the tick, at most one tick after the connection comes
            // up.
            if (!_wasConnectedPrevTick && Client.IsConnected)
            {
                OnConnectionEstablished(this);
                _wasConnectedPrevTick = true;
            }
            else if (_wasConnectedPrevTick && !Client.IsConnected)
            {
                _wasConnectedPrevTick = false;
            }

            KeepConnectionActive();
        }

        private void Connect()
        {
            GameLog.Write(GameLog.Category.Network, "Attempting to connect...");
            // A failed attempt is only logged. The timestamp below is set either way, so the next
            // retry waits a full delay after a failure as well.
            try
            {
                Client.Connect(_accessToken, _willChannel, _willMessage);
                GameLog.Write(GameLog.Category.Network, "Connection established | Client id: " + Client.ClientId);
            }
            catch (Exception ex)
            {
                GameLog.Error("Error while trying to connect: " + ex);
            }

            _lastConnectionAttemptTime = Time.fixedTime;
        }

        private void OnCommClientExceptionRaised(object sender, CommException commException)
        {
            Debug.LogError(commException);
        }

        private void KeepConnectionActive()
        {
            if (Client.IsConnected)
                return;

            // Example: with a delay of 5 and the last attempt at fixedTime 10, every tick before
            // 15 returns here, and the first tick at or after 15 tries again.
            if (Time.fixedTime < _lastConnectionAttemptTime + _reconnectionDelay)
            {
                return;
            }

            Connect();
        }

        private void OnConnectionEstablished(object sender)
        {
            GameLog.Write(GameLog.Category.Network, "Connection established... " + _serverAddress);  

            // The server is told the player is alive before any listener runs.
            PlayerApi.NotifyAlive(Client);

            for (int i = 0; i < _listeners.Count; i++)
            {
                IListener listener = _listeners[i];
                listener.OnConnectionEstablished(this);
            }
        }

        private void OnConnectionClosed(object sender)
        {
            GameLog.Write(GameLog.Category.Network, "Connection lost... " + _serverAddress);  

            for (int i = 0; i < _listeners.Count; i++)
            {
                IListener listener = _listeners[i];
                // Each listener is wrapped in try/catch, so a listener that throws does not stop
                // the rest from hearing about the loss, unlike the established notification.
                try
                {
                    listener.OnConnectionClosed(this);
                }
                catch (Exception loopEx)
                {
                    UnityEngine.Debug.LogException(loopEx);
                }
            }
        }

        public interface IListener
        {
            void OnConnectionEstablished(ServerConnector connector);
            void OnConnectionClosed(ServerConnector connector);
        }
    }

    /// <summary>
    /// Debug, Info and Warning are discarded. Error formats its message with string.Format before
    /// forwarding it, so a format string whose placeholders don't match args throws
    /// FormatException.
    /// </summary>
    public class ErrorOnlyLogger : Apocalypse.NetClient.Utils.ILogger
    {
        private readonly Apocalypse.Utils.ILogger _fallback;

        public ErrorOnlyLogger(Apocalypse.Utils.ILogger logger)
        {
            _fallback = logger;
        }

        public void Debug(string format, params object[] args)
        { }

        public void Info(string format, params object[] args)
        { }

        public void Warning(string format, params object[] args)
        { }

        public void Error(string format, params object[] args)
        {
            _fallback.Error(string.Format(format, args));
        }

        public void Exception(Exception ex)
        {
            _fallback.Exception(ex);
        }
    }
}
