/*
 * Tests BusylightManager and the program's start against the real per-user registry and the
 * manager's static tables. Each test removes the registry keys it writes in its finally block, and
 * the static rule list is overwritten directly. FreePort and RunningRule are shared with
 * HttpServerTests.
 */
using melsaTor.BusylightManager;
using melsaTor.Model;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Net.WebSockets;
using System.Threading;
using Xunit;
using Manager = melsaTor.BusylightManager.BusylightManager;

namespace melsaTor.Tests
{
    public class BusylightManagerTests
    {
        internal static int FreePort()
        {
            // Port 0 lets the system choose an unused loopback port; the listener is stopped so
            // the server under test can bind it.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        /// <summary>
        /// Builds a rule in memory only, with its status marked running or not, so rule order can
        /// be tested without the registry.
        /// </summary>
        internal static Priority RunningRule(int prio, bool running, string sender = "SDK", string eventtype = "Light", string eventname = "Red")
        {
            var rule = new Priority { prio = prio, sender = sender };
            rule.blstatus.status_set = running;
            rule.blstatus.ActualEventType = eventtype;
            rule.blstatus.ActualEventName = eventname;
            return rule;
        }

        [Fact]
        public void RuleIsEditedAgainstTheDataSources()
        {
            var source = new BusylightSource { DataSourceName = "testeditsource", Version = "1" };
            source.eventnames.Add("calls", new BusylightEventType { IsAlertPriority = true, EventNames = new List<string> { "Ring", "Missed" } });
            source.eventnames.Add("chat", new BusylightEventType { EventNames = new List<string> { "Message" } });
            source.SaveToRegistry();
            // A key under HotKeys; the last step expects the manual source's Hotkey type to list
            // it.
            Registry.CreateKey("HotKeys", "testhotkey");
            try
            {
                Manager.ReadFromRegistry();
                // Built-in sources go in first and entries are only ever added, so the first value
                // is the HTTP source.
                Assert.Same(BusylightSource.bls_http, Manager.datasources.Values.First());
                var registered = Manager.datasources["testeditsource"];

                // Assigning a source is expected to fill in the sender, the first event type and a
                // fully checked list, while eventnames stays empty.
                var rule = new Priority { datasourceproperty = registered };
                Assert.Equal("testeditsource", rule.sender);
                Assert.Equal(registered.eventtypes[0], rule.eventtype);
                Assert.Equal(registered.eventnames[rule.eventtype].EventNames, rule.availableevents.Select(item => item.label));
                Assert.All(rule.availableevents, item => Assert.True(item.IsChecked));
                Assert.Empty(rule.eventnames);

                rule.Eventtypeproperty = "chat";
                Assert.False(rule.IsAlertPriority);
                // With eventnames set, switching type checks only the listed names: of Ring and
                // Missed, only Ring.
                rule.eventnames = new List<string> { "Ring" };
                rule.Eventtypeproperty = "calls";
                Assert.True(rule.IsAlertPriority);
                Assert.Equal(new[] { "Ring" }, rule.availableevents.Where(item => item.IsChecked).Select(item => item.label));
                Assert.Equal(2, rule.availableevents.Count);

                // Cleared so that every hotkey comes up checked for the manual source.
                rule.eventnames = new List<string>();
                rule.datasourceproperty = BusylightSource.bls_manual;
                rule.Eventtypeproperty = "Hotkey";
                Assert.Contains(rule.availableevents, item => item.label == "testhotkey" && item.IsChecked);
            }
            finally
            {
                source.RemoveFromRegistry();
                Registry.RemoveKey("HotKeys", "testhotkey");
            }
        }

        [Fact]
        public void HighestRunningPriorityHasTheLowestRunningPrio()
        {
            Manager.priorities.Clear();
            // Prio 1 is not running, so of the running 3 and 2 the lowest, 2, wins.
            Manager.priorities.AddRange(new[] { RunningRule(3, true), RunningRule(1, false), RunningRule(2, true) });
            Assert.Equal(2, Manager.FindHighestRunningPriority().prio);

            Manager.priorities.ForEach(rule => rule.blstatus.status_set = false);
            // With nothing running, the result is a fresh, empty rule, whose prio is -2.
            Assert.Equal(-2, Manager.FindHighestRunningPriority().prio);
        }

        /// <summary>
        /// Stands in for the console: when the start waits for Enter, it checks that a client can
        /// connect.
        /// </summary>
        private class ConnectOnEnter : TextReader
        {
            internal int Port { get; set; }
            internal WebSocketState State { get; private set; }

            /// <summary>
            /// Main blocks on Console.ReadLine, which this reader answers: it connects while the
            /// endpoint is open, records the state and returns, so Main goes on to Stop.
            /// </summary>
            public override string ReadLine()
            {
                using (var client = new ClientWebSocket())
                {
                    client.ConnectAsync(new Uri($"ws://localhost:{Port}/"), CancellationToken.None).Wait();
                    State = client.State;
                }
                return "";
            }
        }

        [Fact]
        public void StartLoadsSourcesAndRulesAndOpensTheEndpoint()
        {
            // Saved before Main so that ReadFromRegistry loads it and Main prints it; it is
            // removed by its prio, 902, used as the key name.
            new Priority { prio = 902, enabled = true, sender = "SDK", eventtype = "Alert" }.SaveToRegistry();
            var console = new StringWriter();
            var enter = new ConnectOnEnter { Port = FreePort() };
            // The real streams are kept so the finally block can put them back for later tests.
            TextReader stdin = Console.In;
            TextWriter stdout = Console.Out;
            Console.SetIn(enter);
            Console.SetOut(console);
            try
            {
                Program.Main(new[] { enter.Port.ToString() });
            }
            finally
            {
                Console.SetIn(stdin);
                Console.SetOut(stdout);
                Registry.RemoveKey("BusylightPriorities", "902");
            }
            // Open shows that a client connected while Main was waiting for Enter.
            Assert.Equal(WebSocketState.Open, enter.State);
            Assert.Contains("daldebexBOX Version: [internal]", console.ToString());
            Assert.Contains("Priority [902]: Enabled [True] Sender [SDK] EventType [Alert] Eventnames [] IsAlertPriority [False]", console.ToString());
        }
    }
}
