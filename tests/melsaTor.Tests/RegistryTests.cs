/*
 * Round-trips a data source and a priority rule through the per-user registry. Each is saved, read
 * back by its key name, compared and then removed, and a read after removal is checked for empty
 * values.
 */
using melsaTor.BusylightManager;
using melsaTor.Model;
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace melsaTor.Tests
{
    // Mono gives key names back in lower case, so names read back from keys are lower case here.
    public class RegistryTests
    {
        [Fact]
        public void DataSourceIsSavedReadBackByNameAndRemoved()
        {
            var source = new BusylightSource { DataSourceName = "testsource", Version = "1.2" };
            source.eventnames.Add("calls", new BusylightEventType { IsAlertPriority = true, EventNames = new List<string> { "Ring", "Missed" } });
            // An event type with no names checks that an empty list survives the round trip.
            source.eventnames.Add("chat", new BusylightEventType { EventNames = new List<string>() });
            source.SaveToRegistry();
            try
            {
                var read = new BusylightSource("testsource");
                Assert.Equal("1.2", read.Version);
                // Sorted because the order in which subkeys come back is not relied on.
                Assert.Equal(new[] { "calls", "chat" }, read.eventnames.Keys.OrderBy(k => k));
                // Reading adds All after the saved event types.
                Assert.Equal("All", read.eventtypes.Last());
                Assert.True(read.eventnames["calls"].IsAlertPriority);
                Assert.Equal(new[] { "Ring", "Missed" }, read.eventnames["calls"].EventNames);
                Assert.False(read.eventnames["chat"].IsAlertPriority);
                Assert.Empty(read.eventnames["chat"].EventNames);
            }
            finally
            {
                source.RemoveFromRegistry();
            }
            var removed = new BusylightSource("testsource");
            // Once removed, the name reads back with an empty version and no event types.
            Assert.Equal("", removed.Version);
            Assert.Empty(removed.eventtypes);
        }

        [Fact]
        public void PriorityIsSavedReadBackDescribedAndRemoved()
        {
            BusylightManager.BusylightManager.ReadFromRegistry();
            var rule = new Priority { prio = 901, enabled = true, datasourceproperty = BusylightSource.bls_http };
            // Checks only Busy and Lunch, which the description then lists in that order.
            rule.availableevents.ForEach(item => item.IsChecked = item.label == "Busy" || item.label == "Lunch");
            rule.SaveToRegistry();
            try
            {
                var read = new Priority("901");
                Assert.Equal("Priority [901]: Enabled [True] Sender [HTTP] EventType [Presence] Eventnames [Busy, Lunch] IsAlertPriority [False]", read.ToString());

                // A null event type is saved and must read back as null, not as empty text.
                read.eventtype = null;
                read.SaveToRegistry();
                Assert.Null(new Priority("901").eventtype);
            }
            finally
            {
                rule.RemoveFromRegistry();
            }
            // After removal the rule's sender reads as empty text.
            Assert.Equal("", new Priority("901").sender);
        }
    }
}
