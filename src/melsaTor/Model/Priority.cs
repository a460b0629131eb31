/*
 * Models one numbered priority rule that links a sender data source, an optional event type and a
 * set of event names to a busylight status. The rule is persisted under a registry key built from
 * the priority number. Editing goes through datasourceproperty and Eventtypeproperty, which
 * rebuild availableevents as checkable items; SaveToRegistry folds those check states back into
 * eventnames before writing. An empty eventnames list means all events of the type, and a null
 * event type is stored as "*". Only priorities above zero touch the registry.
 */
using melsaTor.BusylightManager;
using System;
using System.Collections.Generic;
using System.Linq;
using melsaTor.Converters;
using System.Globalization;
using Newtonsoft.Json;

namespace melsaTor.Model
{
    public class Priority : ViewModelBase
    {
        /// <summary>
        /// The default of -2 stops every registry method here from reading or writing until a
        /// positive number is assigned.
        /// </summary>
        public int prio { get; set; } = -2;
        public bool enabled { get; set; }
        public string sender { get; set; }
        public string eventtype { get; set; }
        private List<string> _eventnames = new List<string>();
        public List<string> eventnames { get {
                return _eventnames;
            } set {
                _eventnames = value;
                RaisePropertyChanged("eventnames");
            } }
        /// <summary>
        /// Copied from the source's event type configuration when the type changes, or loaded from
        /// the registry.
        /// </summary>
        public bool IsAlertPriority { get; set; } = false;

        /// <summary>
        /// Kept out of JSON because the getter looks the value up in the shared datasources
        /// dictionary and may rewrite sender and eventtype.
        /// </summary>
        [JsonIgnore]
        public BusylightSource datasourceproperty
        {
            get
            {
                if (sender != null)
                {
                    if (BusylightManager.BusylightManager.datasources.ContainsKey(sender))
                    {
                        return BusylightManager.BusylightManager.datasources[sender];
                    }
                }
                // When sender is null or unknown, the getter falls back to the first registered
                // source and its first event type. It overwrites sender and eventtype without
                // raising change notifications, and ElementAt(0) throws if no sources are
                // registered.
                sender = BusylightManager.BusylightManager.datasources.ElementAt(0).Value.DataSourceName;
                eventtype = BusylightManager.BusylightManager.datasources.ElementAt(0).Value.eventtypes[0];
                return BusylightManager.BusylightManager.datasources[sender];
            }
            set {
                sender = value.DataSourceName;
                blstatus.ActualDataSource = value.DataSourceName;
                // Choosing a source resets the event type to that source's first type.
                // RefreshAvailableEvents runs afterwards so the checklist matches the new type.
                eventtype = value.eventtypes[0];
                RefreshAvailableEvents();
                RaisePropertyChanged("datasourceproperty");
                RaisePropertyChanged("Eventtypeproperty");
                RaisePropertyChanged("availableevents");
            }
        }
        public string Eventtypeproperty
        {
            get
            {
                return eventtype;
            }
            set
            {
                eventtype = value;
                if(value != null)
                {
                    // Takes the alert flag from the source's configuration for this event type.
                    // The indexer throws if the source has no entry for the type.
                    IsAlertPriority = datasourceproperty.eventnames[eventtype].IsAlertPriority;
                }
                else
                {
                    IsAlertPriority = false;
                }
                RefreshAvailableEvents();
                RaisePropertyChanged("Eventtypeproperty");
                RaisePropertyChanged("availableevents");
            }
        }

        internal void RefreshAvailableEvents()
        {
            List<CheckedListItems> tmpList = new List<CheckedListItems>();
            // Hotkey events of the manual source come from the HotKeys registry subkeys rather
            // than from the source's configured event names.
            if (sender == "Manual Changer" && eventtype == "Hotkey")
            {
                // An empty eventnames list means every event is selected, so all items start
                // checked. Otherwise only the stored names are checked.
                if (eventnames.Count > 0)
                {
                    foreach (string eventname in Registry.GetSubkeyList("HotKeys"))
                    {
                        if (!string.IsNullOrEmpty(eventname))
                        {
                            tmpList.Add(new CheckedListItems() { label = eventname, IsChecked = eventnames.Contains(eventname) });
                        }
                    }
                }
                else
                {
                    if (!string.IsNullOrEmpty(eventtype))
                    {
                        foreach (string eventname in Registry.GetSubkeyList("HotKeys"))
                        {
                            if (!string.IsNullOrEmpty(eventname))
                            {
                                tmpList.Add(new CheckedListItems() { label = eventname, IsChecked = true });
                            }
                        }
                    }
                }
            }
            else
            {
                // With no event type there is nothing to list, so availableevents ends up as an
                // empty list.
                if (!string.IsNullOrEmpty(eventtype))
                {
                    if (eventnames.Count > 0)
                    {
                        foreach (string eventname in datasourceproperty.eventnames[eventtype].EventNames)
                        {
                            if (!string.IsNullOrEmpty(eventname))
                            {
                                tmpList.Add(new CheckedListItems() { label = eventname, IsChecked = eventnames.Contains(eventname) });
                            }
                        }
                    }
                    else
                    {
                        if (!string.IsNullOrEmpty(eventtype))
                        {
                            foreach (string eventname in datasourceproperty.eventnames[eventtype].EventNames)
                            {
                                if (!string.IsNullOrEmpty(eventname))
                                {
                                    tmpList.Add(new CheckedListItems() { label = eventname, IsChecked = true });
                                }
                            }
                        }
                    }
                }
            }
            // The list is replaced rather than edited in place, so bindings receive a new
            // instance.
            availableevents = tmpList;
            RaisePropertyChanged("availableevents");
        }

        public List<CheckedListItems> availableevents { get; set; }

        private void SaveAvailableEvents()
        {
            // Nothing is reconciled when the checklist was never built, and eventnames keeps its
            // stored value.
            if(availableevents == null) { return; }
            bool allavailwereconfigured = true;
            foreach(CheckedListItems item in availableevents)
            {
                if(!item.IsChecked)
                {
                    allavailwereconfigured = false;
                    break;
                }
            }
            // If every item is checked, eventnames is cleared so the rule covers all events
            // instead of an explicit list; checked A and B give []. An empty availableevents list
            // also counts as all checked and clears the names.
            if (allavailwereconfigured)
            {
                eventnames.Clear();
            }
            else

            {
                // Additions and removals are collected first because eventnames cannot be changed
                // while it is being enumerated.
                List<string> toAdd = new List<string>();
                List<string> toRemove = new List<string>();

                foreach (CheckedListItems item in availableevents)
                {
                    if (item.IsChecked)
                    {
                        if (!eventnames.Contains(item.label))
                            toAdd.Add(item.label);
                    }
                }
                // Stored names that are unchecked or no longer offered are removed. Example:
                // stored [A, C] with A and B checked adds B, removes C and leaves [A, B].
                foreach(string eventname in eventnames)
                {
                    var result = from x in availableevents where x.label == eventname && x.IsChecked select x;
                    if(result.Count() == 0)
                    {
                        toRemove.Add(eventname);
                    }
                }

                eventnames.AddRange(toAdd);
                foreach(string eventname in toRemove)
                {
                    eventnames.Remove(eventname);
                }
            }
            RaisePropertyChanged("eventnames");
        }

        public BusylightStatus blstatus { get; set; } = new BusylightStatus();

        public Priority()
        {

        }

        public Priority(string key)
        {
            // A key that is not numeric leaves prio at -2 and loads nothing.
            if (int.TryParse(key, out int keyprio))
            {
                this.prio = keyprio;
                ReadFromRegistry();
            }
        }

        internal void ReadFromRegistry()
        {
            if(this.prio > 0)
            {
                // Missing values default to enabled, alert, an empty sender and the "*" wildcard
                // event type.
                this.enabled = Registry.GetDwordValue("BusylightPriorities\\" + this.prio.ToString(), "enabled", 1) > 0;
                this.sender = Registry.GetStringValue("BusylightPriorities\\" + this.prio.ToString(), "sender", "");
                this.eventtype = Registry.GetStringValue("BusylightPriorities\\" + this.prio.ToString(), "eventtype", "*");
                this.IsAlertPriority = Registry.GetDwordValue("BusylightPriorities\\" + this.prio.ToString(), "IsAlertPriority", 1) > 0;
                // The stored wildcard becomes null in memory; SaveToRegistry writes null back as
                // "*".
                if (this.eventtype == "*") { this.eventtype = null; }
                this.eventnames = Registry.GetStringList("BusylightPriorities\\" + this.prio.ToString(), "eventnames", out _);
            }
        }

        internal void SaveToRegistry()
        {
            if (this.prio > 0)
            {
                // Runs first so that eventnames reflects the current check states before it is
                // written.
                SaveAvailableEvents();
                Registry.SetDwordValue("BusylightPriorities\\" + this.prio.ToString(), "enabled", this.enabled ? 1 : 0);
                Registry.SetStringValue("BusylightPriorities\\" + this.prio.ToString(), "sender", this.sender);
                if(this.eventtype == null)
                {
                    Registry.SetStringValue("BusylightPriorities\\" + this.prio.ToString(), "eventtype", "*");
                } else
                {
                    Registry.SetStringValue("BusylightPriorities\\" + this.prio.ToString(), "eventtype", this.eventtype);
                }
                
                Registry.SetStringListValue("BusylightPriorities\\" + this.prio.ToString(), "eventnames", this.eventnames.ToArray());
                Registry.SetDwordValue("BusylightPriorities\\" + this.prio.ToString(), "IsAlertPriority", this.IsAlertPriority ? 1 : 0);
            }
        }

        internal void RemoveFromRegistry()
        {
            if (this.prio > 0)
            {
                // Targets the subkey named by the priority number under BusylightPriorities, the
                // same path the read and save methods build.
                Registry.RemoveKey("BusylightPriorities", this.prio.ToString());
            }
        }

        public override string ToString()
        {
            // The event names are turned into one string through StringlistToStringConverter,
            // using the invariant culture.
            return string.Format("Priority [{0}]: Enabled [{1}] Sender [{2}] EventType [{3}] Eventnames [{4}] IsAlertPriority [{5}]", this.prio, this.enabled, this.sender, this.eventtype, new StringlistToStringConverter().Convert(eventnames, typeof(string), null, CultureInfo.InvariantCulture), this.IsAlertPriority);
        }
    }
}
