/*
 * Declares constant names for a timer data source, its event type and its registry key; Action
 * does nothing with the action it receives.
 */
using System;
using System.Windows;
using melsaTor.BusylightManager;

namespace melsaTor.ViewModel
{
    class ViewModelTimeManagement
    {
        internal const string DataSourceName = "daldebex TIMER";
        internal const string EventTypeName = "Presence";
        private const string RegistryKeyName = "daldebex_TIMER";

        internal void Action(string action)
        {
        }
    }
}
