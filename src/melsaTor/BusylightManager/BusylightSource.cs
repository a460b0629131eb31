/*
 * Describes a data source of light events and the event types it offers, and keeps that
 * description in the registry under BusylightSources\<name>. Each key of eventnames is an event
 * type, stored as one subkey holding an IsAlertPriority DWORD and an eventnames string list. The
 * name-taking constructor loads the version and event types from the registry; SaveToRegistry
 * writes them back and RemoveFromRegistry drops the source key. Static instances describe built-in
 * sources, are built in code with version "internal", and skip ReadFromRegistry.
 */
using melsaTor.Properties;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;

namespace melsaTor.BusylightManager
{
    public class BusylightSource : ViewModelBase
    {
        /// <summary>
        /// Root registry key; each source lives under BusylightSources\&lt;DataSourceName&gt; and
        /// each of its event types under a further subkey.
        /// </summary>
        internal const string BLS_Regkey = "BusylightSources";

        public string DataSourceName { get; set; } = string.Empty;
        public string Version { get; set; } = string.Empty;
        
        /// <summary>
        /// Despite the name, keys are event types such as "Presence", and each value carries that
        /// type's event names and its IsAlertPriority flag.
        /// </summary>
        public Dictionary<string, BusylightEventType> eventnames { get; set; } = new Dictionary<string, BusylightEventType>();
        /// <summary>
        /// Built fresh on every read from the dictionary keys; a label_all entry is appended only
        /// when there are at least two keys, so bls_http yields Presence, Notification and that
        /// label, bls_timemanagement yields just Presence, and an empty dictionary gives an empty
        /// list.
        /// </summary>
        public List<string> eventtypes
        {
            get
            {
                var listOfEventtypes = eventnames.Keys.ToList();
                if (listOfEventtypes.Count > 1)
                {
                    listOfEventtypes.Add(Resources.label_all);
                }
                return listOfEventtypes;
            }
        }

        /// <summary>
        /// Leaves the registry untouched; the static built-in sources use it together with object
        /// initializers.
        /// </summary>
        public BusylightSource()
        {
        }

        /// <summary>
        /// Version falls back to an empty string when the registry has no value, and
        /// ReadFromRegistry then adds any stored event types to the still empty dictionary.
        /// </summary>
        public BusylightSource(string name)
        {
            DataSourceName = name;
            Version = Registry.GetStringValue( $"{BLS_Regkey}\\{DataSourceName}", "Version", "" );
            ReadFromRegistry();
        }
        private bool _visible = true;
        /// <summary>
        /// The setter raises a change notification named "visible", which must match the property
        /// name for bound views to pick up the new value.
        /// </summary>
        public bool visible { 
            get
            {
                return _visible;
            }
            set
            {
                _visible = value;
                RaisePropertyChanged("visible");
            }
        }

        public override string ToString()
        {
            // Event types are rendered as JSON, so the text shows each type with its event names
            // and priority flag.
            var _eventnames = JsonConvert.SerializeObject(eventnames);
            return string.Format("DataSourcename [{0}] Eventnames [{1}]", DataSourceName, _eventnames);
        }
        public string NameAndVersion()
        {
            return string.Format("{0} Version: [{1}]", DataSourceName, Version);
        }

        /// <summary>
        /// Does nothing when the source key is missing. It uses Dictionary.Add, which throws if a
        /// subkey name is already a key; because the name-taking constructor already calls it, a
        /// second call on such an instance throws whenever the source has subkeys.
        /// </summary>
        public void ReadFromRegistry()
        {
            if (Registry.KeyExists(BLS_Regkey, DataSourceName))
            {
                var subKeys = Registry.GetSubkeyList($"{BLS_Regkey}\\{DataSourceName}");
                foreach (var subkey in subKeys)
                {
                    BusylightEventType eventType = new BusylightEventType();
                    // Any DWORD above zero counts as true; a missing value falls back to 0 and so
                    // to false.
                    eventType.IsAlertPriority = Registry.GetDwordValue( $"{BLS_Regkey}\\{DataSourceName}\\{subkey}", "IsAlertPriority", 0 ) > 0;
                    // The out value from GetStringList is discarded; only the returned list is
                    // kept.
                    eventType.EventNames = Registry.GetStringList( $"{BLS_Regkey}\\{DataSourceName}\\{subkey}", "eventnames", out _ );
                        
                    eventnames.Add(subkey, eventType);
                }
            }
        }
        /// <summary>
        /// Creates missing keys before writing, so it works both for a new source and for one
        /// already stored. Subkeys of event types no longer in eventnames are left as they are.
        /// </summary>
        internal void SaveToRegistry()
        {
            if (!Registry.KeyExists(BLS_Regkey, DataSourceName))
            {
                Registry.CreateKey(BLS_Regkey, DataSourceName);
            }
            Registry.SetStringValue($"{BLS_Regkey}\\{DataSourceName}", "Version", Version);

            foreach (var _eventname in eventnames.Keys)
            {
                if (!Registry.KeyExists(String.Format("{0}\\{1}", BLS_Regkey, DataSourceName), _eventname))
                {
                    Registry.CreateKey(String.Format("{0}\\{1}", BLS_Regkey, DataSourceName), _eventname);
                }
                // The flag is stored as DWORD 1 or 0, which the greater-than-zero test in
                // ReadFromRegistry turns back into the same boolean.
                Registry.SetDwordValue( $"{BLS_Regkey}\\{DataSourceName}\\{_eventname}", "IsAlertPriority", eventnames[_eventname].IsAlertPriority ? 1 : 0);
                Registry.SetStringListValue($"{BLS_Regkey}\\{DataSourceName}\\{_eventname}", "eventnames", eventnames[_eventname].EventNames.ToArray());
            }
        }
        /// <summary>
        /// Removes the source key named by DataSourceName; the in-memory eventnames dictionary is
        /// not changed.
        /// </summary>
        internal void RemoveFromRegistry()
        {
            if (Registry.KeyExists(BLS_Regkey, DataSourceName))
            {
                Registry.RemoveKey(BLS_Regkey, DataSourceName);
            }
        }

        /// <summary>
        /// Built-in source for events arriving over HTTP; only its Notification type is flagged as
        /// alert priority.
        /// </summary>
        internal static BusylightSource bls_http =
        new BusylightSource
        {
            DataSourceName = "HTTP",
            Version = "internal",
            eventnames = new Dictionary<string, BusylightEventType>
            {
                { "Presence", new BusylightEventType
                    {
                        IsAlertPriority=false,
                        EventNames=new List<string>
                        {
                            "Available",
                            "Away",
                            "Busy",
                            "Do not Disturb",
                            "Lunch",
                            "Listen to music",
                            "Not at Work",
                            "Off",
                            "Other Presence"
                        }
                    }
                },
                { "Notification", new BusylightEventType
                    {
                        IsAlertPriority=true,
                        EventNames=new List<string>
                        {
                            "Call Alert",
                            "New IM",
                            "Other Notification"
                        }
                    }
                }
            }};

        /// <summary>
        /// Built-in timer source with a single Presence type, so eventtypes offers no label_all
        /// entry for it.
        /// </summary>
        internal static BusylightSource bls_timemanagement =
        new BusylightSource
        {
            DataSourceName = "daldebex TIMER",
            Version = "internal",
            eventnames = new Dictionary<string, BusylightEventType>
            {
                { "Presence", new BusylightEventType
                    {
                        IsAlertPriority=true,
                        EventNames=new List<string>
                        {
                            "Work Time",
                            "Short Break",
                            "Long Break"
                        }
                    }
                }
            }
        };

        /// <summary>
        /// The Hotkey names are the subkeys of HotKeys, read once when this class's static fields
        /// are initialized, so hotkeys added later do not appear here. Color+Sound starts with no
        /// event names.
        /// </summary>
        internal static BusylightSource bls_manual =
        new BusylightSource
        {
            DataSourceName = "Manual Changer",
            Version = "internal",
            eventnames = new Dictionary<string, BusylightEventType>
            {
                { "Color+Sound", new BusylightEventType
                    {
                        IsAlertPriority=false,
                        EventNames=new List<string>()
                    }
                },
                { "Hotkey", new BusylightEventType
                    {
                        IsAlertPriority=true,
                        EventNames=Registry.GetSubkeyList("HotKeys").ToList()
                    }
                }
            }
        };

        /// <summary>
        /// Built-in source with two event types, both flagged as alert priority.
        /// </summary>
        internal static BusylightSource bls_outlook =
        new BusylightSource
        {
            DataSourceName = "Outlook",
            Version = "internal",
            eventnames = new Dictionary<string, BusylightEventType>
            {
                { "Notification", new BusylightEventType
                    {
                        IsAlertPriority=true,
                        EventNames=new List<string>
                        {
                            "New Mail",
                            "Calendar Reminder"
                        }
                    }
                },
                { "Presence", new BusylightEventType
                    {
                        IsAlertPriority=true,
                        EventNames=new List<string>
                        {
                            "In a Meeting"
                        }
                    }
                }
            }
        };

        /// <summary>
        /// Built-in source for SDK requests; the Light type lists "Light" among its own event
        /// names.
        /// </summary>
        internal static BusylightSource bls_sdk =
        new BusylightSource
        {
            DataSourceName = "SDK",
            Version = "internal",
            eventnames = new Dictionary<string, BusylightEventType>
            {
                { "Light", new BusylightEventType
                    {
                        IsAlertPriority=true,
                        EventNames = new List<string> {"Light", "Green", "Red", "Yellow", "Off"}
                    }
                },
                { "Alert", new BusylightEventType
                    {
                        IsAlertPriority=true,
                        EventNames = new List<string> {"Alert", "Other Notification"}
                    }
                }
            }
        };

        /// <summary>
        /// visible copies BLPropertyBase.PrineniaBoxConnected once, at static initialization; later
        /// changes have to go through the visible setter.
        /// </summary>
        internal static BusylightSource bls_kuandobox =
        new BusylightSource
        {
            DataSourceName = "daldebexBOX",
            Version = "internal",
            eventnames = new Dictionary<string, BusylightEventType>
            {
                { "Presence", new BusylightEventType
                    {
                        IsAlertPriority=true,
                        EventNames = new List<string> {"In-A-Call", "Free"}
                    }
                }
            },
            visible = BLPropertyBase.PrineniaBoxConnected
        };
    }
}
