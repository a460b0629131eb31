/*
 * Checks that clearing the status of the top running rule broadcasts, to a connected WebSocket
 * client, the command of the rule that now runs highest.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xunit;
using Manager = melsaTor.BusylightManager.BusylightManager;

namespace melsaTor.Tests
{
    public class HttpServerTests
    {
        [Fact]
        public async Task ClearingAStatusTellsClientsWhatNowShows()
        {
            int port = BusylightManagerTests.FreePort();
            HttpServer.HttpServer.Start(port);
            try
            {
                using (var client = new ClientWebSocket())
                using (var timeout = new CancellationTokenSource(TimeSpan.FromSeconds(10)))
                {
                    await client.ConnectAsync(new Uri($"ws://localhost:{port}/"), timeout.Token);
                    var top = BusylightManagerTests.RunningRule(1, true, "HTTP", "Notification", "New IM");
                    Manager.priorities.Clear();
                    Manager.priorities.AddRange(new[] { top, BusylightManagerTests.RunningRule(2, true, "Outlook", "Presence", "In a Meeting") });

                    // Prio 1 stops running, which leaves the Outlook rule at prio 2 as the
                    // highest; the test expects this call alone to send the message.
                    top.blstatus.Clear();

                    // 4096 bytes are taken to hold the whole JSON command in one receive.
                    var buffer = new ArraySegment<byte>(new byte[4096]);
                    var received = await client.ReceiveAsync(buffer, timeout.Token);
                    var command = JObject.Parse(Encoding.UTF8.GetString(buffer.Array, 0, received.Count));
                    Assert.Equal("Outlook", (string)command["sender"]);
                    Assert.Equal("Presence", (string)command["eventtype"]);
                    Assert.Equal("In a Meeting", (string)command["eventname"]);
                }
            }
            finally
            {
                // Stop frees the port and nulls the server, so later notifications send nothing.
                HttpServer.HttpServer.Stop();
            }
        }
    }
}
