using System;

namespace melsaTor
{
    internal static class Program
    {
        private const int DefaultPort = 8989;

        /// <summary>
        /// Loads the data sources and rules, opens the WebSocket endpoint on the port given as the
        /// first argument, and runs until Enter is pressed.
        /// </summary>
        internal static void Main(string[] args)
        {
            BusylightManager.BusylightManager.ReadFromRegistry();
            int port = args.Length > 0 ? int.Parse(args[0]) : DefaultPort;
            HttpServer.HttpServer.Start(port);
            Console.WriteLine($"WebSocket endpoint: ws://localhost:{port}/");
            foreach (var source in BusylightManager.BusylightManager.datasources.Values)
            {
                Console.WriteLine(source.NameAndVersion());
            }
            foreach (var priority in BusylightManager.BusylightManager.priorities)
            {
                Console.WriteLine(priority.ToString());
            }
            Console.WriteLine("Press Enter to stop.");
            Console.ReadLine();
            HttpServer.HttpServer.Stop();
        }
    }
}
