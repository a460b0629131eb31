using System.Collections.Generic;

namespace melsaTor.BusylightManager
{
    /// <summary>
    /// One event type of a data source: whether it is an alert, and the names of its events.
    /// </summary>
    public class BusylightEventType
    {
        public bool IsAlertPriority { get; set; }
        public List<string> EventNames { get; set; } = new List<string>();
    }
}
