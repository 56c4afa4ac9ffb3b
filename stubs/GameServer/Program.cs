// Stand-in for the game's server: runs it alone until SIGINT (Ctrl+C) or SIGTERM.
using System;
using System.Runtime.InteropServices;
using System.Threading;

namespace Apocalypse.ServerStandIn
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            var server = new GameServer(GameServerSettings.FromArgs(args));
            server.Start();
            Console.WriteLine("Game server: MQTT " + server.MqttAddress + ", HTTP " + server.HttpAddress);
            var stop = new ManualResetEventSlim();
            Action<PosixSignalContext> onSignal = context =>
            {
                context.Cancel = true;
                stop.Set();
            };
            using (PosixSignalRegistration.Create(PosixSignal.SIGINT, onSignal))
            using (PosixSignalRegistration.Create(PosixSignal.SIGTERM, onSignal))
            {
                stop.Wait();
            }

            server.Stop();
        }
    }
}
