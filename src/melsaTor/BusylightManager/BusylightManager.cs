using melsaTor.Model;
using System.Collections.Generic;
using System.Linq;

namespace melsaTor.BusylightManager
{
    /// <summary>
    /// The data sources and priority rules that the program runs with.
    /// </summary>
    public static class BusylightManager
    {
        internal const string Priorities_Regkey = "BusylightPriorities";

        /// <summary>
        /// Keyed by DataSourceName: the built-in sources first, then those registered in the
        /// registry.
        /// </summary>
        public static Dictionary<string, BusylightSource> datasources { get; private set; } = new Dictionary<string, BusylightSource>();

        /// <summary>
        /// The saved rules, in prio order.
        /// </summary>
        public static List<Priority> priorities { get; private set; } = new List<Priority>();

        public static void ReadFromRegistry()
        {
            var sources = new List<BusylightSource>
            {
                BusylightSource.bls_http,
                BusylightSource.bls_timemanagement,
                BusylightSource.bls_manual,
                BusylightSource.bls_outlook,
                BusylightSource.bls_sdk,
                BusylightSource.bls_kuandobox
            };
            sources.AddRange(Registry.GetSubkeyList(BusylightSource.BLS_Regkey).Select(name => new BusylightSource(name)));
            var newDatasources = new Dictionary<string, BusylightSource>();
            foreach (var source in sources)
            {
                newDatasources[source.DataSourceName] = source;
            }
            datasources = newDatasources;
            priorities = Registry.GetSubkeyList(Priorities_Regkey).Select(key => new Priority(key)).OrderBy(p => p.prio).ToList();
        }

        /// <summary>
        /// The running rule with the lowest prio (1 is the top); an empty rule where none runs.
        /// </summary>
        public static Priority FindHighestRunningPriority()
        {
            return priorities.Where(p => p.blstatus.status_set).OrderBy(p => p.prio).FirstOrDefault() ?? new Priority();
        }
    }
}
