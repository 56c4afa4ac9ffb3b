/*
 * Connects channels to the server messenger. As a listener on the server connector, it hands the
 * connector's client to the messenger whenever a connection is established. It also turns channel
 * lists into topic subscriptions and unsubscriptions.
 */
using System;
using System.Collections.Generic;
using Apocalypse.Services.Network.Channels;

namespace Apocalypse.Services.Network
{
    public class NetworkSessionHandler : IDisposable, ServerConnector.IListener
    {
        private readonly ServerConnector _serverConnector;
        private readonly ServerMessenger _serverMessenger;

        public NetworkSessionHandler(ServerConnector serverConnector, ServerMessenger serverMessenger)
        {
            _serverConnector = serverConnector;
            _serverMessenger = serverMessenger;
            // Registering in the constructor means connection events reach this instance from its
            // creation until Dispose removes it.
            _serverConnector.AddListener(this);
        }

        public void Dispose()
        {
            _serverConnector.RemoveListener(this);
        }

        public void OnConnectionEstablished(ServerConnector connector)
        {
            _serverMessenger.CommunicateTo(_serverConnector.Client);
        }

        public void OnConnectionClosed(ServerConnector connector)
        {
        }

        public void RegisterChannels(List<NetworkChannel> channels)
        {
            // Topics and handlers are built as parallel arrays, so the handler at index i serves
            // the topic at index i. A channel with two receive topics, such as the matchmaking
            // channel, appears twice with the same handler.
            var topics = new List<string>();
            var actions = new List<Action<NetworkPacket>>();

            for (int i = 0; i < channels.Count; i++)
            {
                var channel = channels[i];
                for (int j = 0; j < channel.RecvTopics.Length; j++)
                {
                    topics.Add(channel.RecvTopics[j]);
                    actions.Add(channel.OnReceivePacket);
                }
            }

            _serverMessenger.SubscribeToTopics(topics.ToArray(), actions.ToArray());
        }
        
        public void UnregisterTopics(List<NetworkChannel> channels)
        {
            // Only topic names are collected. They match what RegisterChannels subscribed as long
            // as the channels' RecvTopics have not changed since then.
            var topics = new List<string>();

            for (int i = 0; i < channels.Count; i++)
            {
                var channel = channels[i];
                for (int j = 0; j < channel.RecvTopics.Length; j++)
                {
                    topics.Add(channel.RecvTopics[j]);
                }
            }

            _serverMessenger.Unsubscribe(topics.ToArray());
        }
    }
}
