using System.Web.Script.Serialization;
using WebSocketSharp.Server;

namespace melsaTor.HttpServer
{
    /// <summary>
    /// The WebSocket endpoint: its clients hear which event the light shows.
    /// </summary>
    public static class HttpServer
    {
        private static WebSocketServer _server;

        private class WebSocketClient : WebSocketBehavior
        {
        }

        public static void Start(int port)
        {
            _server = new WebSocketServer($"ws://localhost:{port}");
            _server.AddWebSocketService<WebSocketClient>("/");
            _server.Start();
        }

        public static void Stop()
        {
            _server?.Stop();
            _server = null;
        }

        /// <summary>
        /// Sends every client the command of the highest running rule; before Start there is no
        /// client.
        /// </summary>
        public static void NotifyWebSocketClient_PriorityChanged()
        {
            if (_server == null) { return; }
            var priority = BusylightManager.BusylightManager.FindHighestRunningPriority();
            var command = new Busylight.BusylightHubCommand
            {
                sender = priority.sender,
                eventtype = priority.blstatus.ActualEventType,
                eventname = priority.blstatus.ActualEventName
            };
            _server.WebSocketServices["/"].Sessions.Broadcast(new JavaScriptSerializer().Serialize(command));
        }
    }
}
