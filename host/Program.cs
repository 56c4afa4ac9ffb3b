using System;

namespace Apocalypse.Host
{
    /// <summary>
    /// dotnet run --project host [-- --server HOST:PORT --http URL]: starts the game, prints its log
    /// and reads a person's commands from standard input.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            string mqtt = null;
            string http = null;
            for (var i = 0; i + 1 < args.Length; i += 2)
            {
                if (args[i] == "--server") mqtt = args[i + 1];
                else if (args[i] == "--http") http = args[i + 1];
            }

            using (var host = new GameHost())
            {
                host.Start(mqtt, http);
                Console.WriteLine(GameHost.Help);
                string line;
                while ((line = Console.ReadLine()) != null && host.Execute(line, Console.WriteLine))
                {
                }
            }
            return 0;
        }
    }
}
